/*
 * Builds one list row in code: a ViewCell wrapping a four-row, two-column grid with a bound image
 * on the left, then the bound document type and display name on the right, then two separator
 * strips. The values come from the ImageShow, ReqDocType and DisplayName properties of each item's
 * binding context. Each call returns a new cell, and nothing is shared between rows.
 */
using Xamarin.Forms;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailConfirmPage : ContentPage
    {
        private sealed partial class ImageItemTemplate
        {
            /// <summary>
            /// Builds and returns a fresh ViewCell typed as object; no state is kept between calls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // Rows 0 to 2 size to their content; row 3 is fixed at 1 unit and holds only the
                // bottom separator.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // Column 0 has a fixed width of 110 for the image; column 1 takes the rest of the
                // width for the text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var imageShow = new Image
                {
                    WidthRequest = 103,
                    HeightRequest = 77,
                    Margin = new Thickness(20, 0, 0, 0),
                    Aspect = Aspect.AspectFill
                };
                imageShow.SetBinding(Image.SourceProperty, "ImageShow");
                Grid.SetColumn(imageShow, 0);
                // No row is set, so the image starts in row 0 and spans rows 0 and 1, beside both
                // text lines.
                Grid.SetRowSpan(imageShow, 2);
                grid.Children.Add(imageShow);

                var reqDocTypeLabel = new CustomLabel();
                reqDocTypeLabel.SetBinding(Label.TextProperty, "ReqDocType");
                Grid.SetColumn(reqDocTypeLabel, 1);
                Grid.SetRow(reqDocTypeLabel, 0);
                // A dynamic resource is used so that the label picks up style changes made at
                // runtime.
                reqDocTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                reqDocTypeLabel.Margin = new Thickness(16, 10, 0, 0);
                reqDocTypeLabel.VerticalOptions = LayoutOptions.Start;
                reqDocTypeLabel.IsEllipsize = true;
                grid.Children.Add(reqDocTypeLabel);

                // Row 1 holds this stack, which contains the display name label.
                var stack = new StackLayout
                {
                    Margin = new Thickness(16, 0, 0, 12),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(stack, 1);
                Grid.SetRow(stack, 1);

                var displayNameLabel = new Label();
                displayNameLabel.SetBinding(Label.TextProperty, "DisplayName");
                displayNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                displayNameLabel.TextColor = Color.FromRgb(111, 95, 94);
                displayNameLabel.VerticalOptions = LayoutOptions.Start;
                stack.Children.Add(displayNameLabel);
                grid.Children.Add(stack);

                // The top separator sits in row 2 across both columns and sets no color here.
                var topSeparator = new BoxView
                {
                    HeightRequest = 3
                };
                Grid.SetColumn(topSeparator, 0);
                Grid.SetRow(topSeparator, 2);
                Grid.SetColumnSpan(topSeparator, 2);
                grid.Children.Add(topSeparator);

                var bottomSeparator = new BoxView
                {
                    HeightRequest = 1
                };
                Grid.SetColumn(bottomSeparator, 0);
                Grid.SetRow(bottomSeparator, 3);
                Grid.SetColumnSpan(bottomSeparator, 2);
                // The cast throws if the WhiteFiveColor entry does not hold a Color.
                bottomSeparator.BackgroundColor = (Color)Application.Current.Resources["WhiteFiveColor"];
                // The 20-unit left inset matches the image's left margin.
                bottomSeparator.Margin = new Thickness(20, 0, 0, 0);
                grid.Children.Add(bottomSeparator);

                var cell = new ViewCell
                {
                    View = grid
                };
                return cell;
            }
        }
    }
}
