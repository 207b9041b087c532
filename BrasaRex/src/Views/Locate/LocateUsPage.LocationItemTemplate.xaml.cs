/*
 * Builds the row template for the location list. Each row is a ViewCell holding a two-row grid.
 * The top row shows a bold name label bound to CustomName, and the bottom row holds a thin
 * divider.
 */
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
    public partial class LocateUsPage : ContentPage
    {
        private DataTemplate CreateLocationItemTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own grid,
            // label and divider.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // The star row takes all height left over after the auto row has sized itself to
                // the 1-unit divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new CustomLabel
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsEllipsize = true
                };
                nameLabel.SetBinding(Label.TextProperty, "CustomName");
                // A dynamic resource makes the label restyle if "Style-Label-MainBodyBold" is
                // later replaced.
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                grid.Children.Add(nameLabel);

                // The page dictionary is checked first. If it lacks the key, the application
                // dictionary is used, and its indexer throws when the key is missing there too.
                // The colour is read once per cell, not tracked afterwards.
                var whiteColor = Resources != null && Resources.TryGetValue("WhiteColor", out var pageColor)
                    ? pageColor
                    : Application.Current.Resources["WhiteColor"];

                // The cast throws if the resource is not a Color. The 20-unit left margin lines
                // the divider up with the name label.
                var divider = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)whiteColor,
                    Margin = new Thickness(20, 0, 0, 0)
                };
                Grid.SetRow(divider, 1);
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            });
        }
    }
}
