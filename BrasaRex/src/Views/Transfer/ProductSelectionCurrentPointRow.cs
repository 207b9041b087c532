/*
 * Builds a two-row strip that shows the user's available points. The top row pairs a caption on
 * the left with the passed point count and its unit on the right. The bottom row holds a thin gray
 * line across both columns. Colors are read from application resources once, at construction.
 * Styles are bound by dynamic resource key, so they follow later changes to those resources.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Cells;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public class ProductSelectionCurrentPointRow:Grid
    {
        public ProductSelectionCurrentPointRow(string currentPoint)
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star column lets the caption take the remaining width, while the Auto column
            // sizes itself to the point text.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });



            Padding = new Thickness(0, 0, 0, 0);
            Margin = new Thickness(0, 0, 0, 0);
            RowSpacing = 0;
            ColumnSpacing = 0;
            var label = new CustomLabel
            {
                TextColor = (Color)(Application.Current.Resources["BrownishGrayColor"]),
                Text = CreditCardResources.Redeem_label_avaliable_points,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,

                Margin = new Thickness(20, 17, 0, 17)
            };
            label.SetDynamicResource(StyleProperty, "Style-Label-SubNavigation");
            var pointLabel = new Label
            {
                TextColor = (Color)(Application.Current.Resources["BlackColor"]),
                Text = currentPoint + " " + CreditCardResources.Points,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 17, 20, 17)
            };
            pointLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            Children.Add(label, 0, 0);
            Children.Add(pointLabel, 1,0);

            var bottomSeparate = new BoxView { Color = (Color)(Application.Current.Resources["GrayColor"]), Opacity = 0.5, HeightRequest = 1, Margin=new Thickness(0)};

            Children.Add(bottomSeparate, 0, 1);

            // Spanning both columns makes the separator run under the caption and the points
            // alike.
            Grid.SetColumnSpan(bottomSeparate, 2);
            

        }
    }
}
