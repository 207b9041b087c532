/*
 * Builds the row layout for a list of document images on the page. Each row is a ViewCell whose
 * grid binds an image, a document type label and a display name to one Imagedatalist item.
 * CreateImageItemTemplate returns a DataTemplate whose factory runs once per cell, so every row
 * gets its own set of views. The separator colour is looked up first in the page's resources and
 * then in the application's.
 */
using System.ComponentModel;
using System.Net.Http;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRegisterDetailConfirmPage : ContentPage
    {
        /// <summary>
        /// Item shape the template binds to; the binding paths below are plain strings, so renaming
        /// a property here leaves the matching view empty without any error.
        /// </summary>
        public class Imagedatalist
        {
            public string ReqDocType { get; set; }
            public string DisplayName { get; set; }
            public ImageSource ImageShow { get; set; }
        }

        private DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Three auto-height rows hold the type label, the name and a spacer, and the
                // fourth row is fixed at 1 unit for the separator line.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
                // Column 0 is fixed at 110 units for the image, and column 1 takes the remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var image = new Image
                {
                    WidthRequest = 103,
                    HeightRequest = 77,
                    Margin = new Thickness(20, 0, 0, 0),
                    Aspect = Aspect.AspectFit
                };
                image.SetBinding(Image.SourceProperty, "ImageShow");
                Grid.SetColumn(image, 0);
                // The image spans rows 0 and 1, so it sits beside both the type label and the
                // name.
                Grid.SetRowSpan(image, 2);
                grid.Children.Add(image);

                var docTypeLabel = new CustomLabel
                {
                    Margin = new Thickness(16, 10, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    IsEllipsize = true
                };
                docTypeLabel.SetBinding(Label.TextProperty, "ReqDocType");
                // A dynamic resource reference lets the label pick up a changed style entry while
                // the page is showing.
                docTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                Grid.SetColumn(docTypeLabel, 1);
                Grid.SetRow(docTypeLabel, 0);
                grid.Children.Add(docTypeLabel);

                var nameLayout = new StackLayout
                {
                    Margin = new Thickness(16, 0, 0, 12),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(nameLayout, 1);
                Grid.SetRow(nameLayout, 1);

                var nameLabel = new Label
                {
                    TextColor = Color.FromHex("#6F5F5E"),
                    VerticalOptions = LayoutOptions.Start
                };
                nameLabel.SetBinding(Label.TextProperty, "DisplayName");
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                nameLayout.Children.Add(nameLabel);
                grid.Children.Add(nameLayout);

                var spacer = new BoxView
                {
                    HeightRequest = 3
                };
                Grid.SetColumn(spacer, 0);
                Grid.SetRow(spacer, 2);
                // Spacer and separator span both columns so they run the full width of the row.
                Grid.SetColumnSpan(spacer, 2);
                grid.Children.Add(spacer);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(20, 0, 0, 0)
                };
                object separatorColor;
                // A page-level WhiteFiveColor wins over the application one. If neither defines
                // the key, the separator keeps its default background. A non-Color value would
                // throw at the cast.
                if (Resources.TryGetValue("WhiteFiveColor", out separatorColor)
                    || Application.Current.Resources.TryGetValue("WhiteFiveColor", out separatorColor))
                {
                    separator.BackgroundColor = (Color)separatorColor;
                }
                Grid.SetColumn(separator, 0);
                Grid.SetRow(separator, 3);
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                // The grid is wrapped in a ViewCell because list templates must produce Cell
                // objects, not bare views.
                return new ViewCell { View = grid };
            });
        }
    }
}
