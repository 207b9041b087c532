/*
 * Builds one row of the locations list in code and wraps it in a ViewCell: a bound location icon,
 * a tappable name-and-address block, a tappable directions block showing the distance in km, and a
 * separator line. Text and image come from bindings on the row's binding context (LocationImage,
 * CustomName, CustomAddress, Distance). Taps are routed to handlers on the owning page through
 * root. Styles are attached as dynamic resources, and colours are looked up once from the page's
 * resources or, failing that, the application's. root must be assigned before LoadDataTemplate
 * runs, because both tap subscriptions and every colour lookup dereference it.
 */
using System;
using BrasaRex.ViewModels.Locate;
using BrasaRex.Models.Locate;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Locate
{
    public partial class LocateUsPage: ContentPage
    {
        private sealed partial class LocationRowTemplate
        {
            /// <summary>
            /// Owning page; supplies the tap handlers and the first resource dictionary searched by
            /// FindStaticResource.
            /// </summary>
            internal LocateUsPage root;

            /// <summary>
            /// Creates a new view tree on every call, so each row gets its own controls and gesture
            /// recognizers.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0.0,
                    ColumnSpacing = 0.0
                };
                // Three auto rows and columns auto/star/auto: rows 0–1 hold content, row 2 the
                // separator, and the star column lets the details absorb spare width between the
                // fixed-size icon and directions columns.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var locationImage = new Image
                {
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(24.0, 20.0, 15.0, 15.0),
                    WidthRequest = 18.0
                };
                locationImage.SetBinding(Image.SourceProperty, "LocationImage");
                // Spans rows 0–1 in column 0, the default column, so the icon sits beside the
                // whole content area.
                Grid.SetRowSpan(locationImage, 2);
                grid.Children.Add(locationImage);

                var detailLayout = new StackLayout
                {
                    Spacing = 0.0,
                    Margin = new Thickness(0.0, 15.0)
                };
                // Placed in row 0 only; tapping anywhere in the name/address block raises the
                // page's OnDetailTapped.
                Grid.SetColumn(detailLayout, 1);
                var detailTap = new TapGestureRecognizer();
                detailTap.Tapped += root.OnDetailTapped;
                detailLayout.GestureRecognizers.Add(detailTap);

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "CustomName");
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                nameLabel.VerticalOptions = LayoutOptions.StartAndExpand;
                detailLayout.Children.Add(nameLabel);

                var addressLabel = new Label();
                addressLabel.SetBinding(Label.TextProperty, "CustomAddress");
                Grid.SetRow(addressLabel, 1);
                addressLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                // Resolved once at build time, unlike the dynamic style; the cast throws
                // InvalidCastException if the resource is not a Color.
                addressLabel.TextColor = (Color)FindStaticResource("BrownishGrayColor");
                addressLabel.VerticalOptions = LayoutOptions.StartAndExpand;
                detailLayout.Children.Add(addressLabel);
                grid.Children.Add(detailLayout);

                var directionLayout = new StackLayout
                {
                    Margin = new Thickness(40.0, 0.0, 20.0, 0.0),
                    Spacing = 0.0
                };
                // Column 2 spanning rows 0–1 keeps the directions block beside both content rows;
                // its tap raises OnDirectionTapped.
                Grid.SetColumn(directionLayout, 2);
                Grid.SetRowSpan(directionLayout, 2);
                var directionTap = new TapGestureRecognizer();
                directionTap.Tapped += root.OnDirectionTapped;
                directionLayout.GestureRecognizers.Add(directionTap);

                // The icon is an embedded image resolved through ImageResourceExtension with no
                // service provider.
                var directionImage = new Image
                {
                    Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension
                    {
                        Source = "BrasaRex.Images.Locate.locate_detail_direction.png"
                    }).ProvideValue(null),
                    WidthRequest = 12.0,
                    Margin = new Thickness(0.0, 24.0, 0.0, 0.0)
                };
                directionLayout.Children.Add(directionImage);

                // Translated text is fetched once as a plain string from the LandingResources
                // class.
                var directionLabel = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension
                    {
                        ClassName = "LandingResources",
                        Text = "locate_directions"
                    }).ProvideValue(null)
                };
                directionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
                directionLayout.Children.Add(directionLabel);

                var distanceLayout = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Horizontal
                };

                var distanceLabel = new Label();
                // The format keeps one decimal place, so a Distance of 3.456 shows as "3.5" and 12
                // as "12.0"; the separate unit label follows it horizontally.
                distanceLabel.SetBinding(Label.TextProperty, new Binding("Distance", stringFormat: "{0:0.0}"));
                distanceLabel.HorizontalOptions = LayoutOptions.Center;
                distanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                distanceLabel.TextColor = (Color)FindStaticResource("BrownishGrayColor");
                distanceLayout.Children.Add(distanceLabel);

                var unitLabel = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension
                    {
                        ClassName = "LandingResources",
                        Text = "locate_km"
                    }).ProvideValue(null),
                    HorizontalOptions = LayoutOptions.Start
                };
                unitLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                unitLabel.TextColor = (Color)FindStaticResource("BrownishGrayColor");
                unitLabel.Margin = new Thickness(2.0, 0.0, 0.0, 0.0);
                distanceLayout.Children.Add(unitLabel);

                // The distance row sits under the "directions" label inside the same tappable
                // block, so tapping the distance also raises OnDirectionTapped.
                directionLayout.Children.Add(distanceLayout);
                grid.Children.Add(directionLayout);

                var separator = new BoxView
                {
                    HeightRequest = 1.0,
                    BackgroundColor = (Color)FindStaticResource("WhiteColor"),
                    Margin = new Thickness(20.0, 0.0, 0.0, 0.0)
                };
                // Row 2 spanning all three columns draws a 1-unit line under the whole row, inset
                // 20 on the left.
                Grid.SetRow(separator, 2);
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator);

                return new ViewCell { View = grid };
            }

            /// <summary>
            /// Searches the page's own resources first, so a page-level entry overrides an
            /// application-wide one with the same key.
            /// </summary>
            private object FindStaticResource(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                // Reached only when the page has no resources or no entry for the key.
                return Application.Current.Resources[key];
            }
        }
    }
}
