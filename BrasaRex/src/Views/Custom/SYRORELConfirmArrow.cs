/*
 * Stacks two confirm views one above the other with a small arrow image between them, in a
 * three-row grid where the middle row holds only the arrow, at the left.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    internal class SYRORELConfirmArrow : Grid
    {
        /// <summary>
        /// marginTop sets the space above the whole block. arrowSpace is the bottom margin of the
        /// arrow image, so a larger value lifts the arrow further from the bottom view.
        /// </summary>
        public SYRORELConfirmArrow(SYRORELConfirmView top, SYRORELConfirmView buttom, double marginTop = 20, int arrowSpace = 15)
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            Margin = new Thickness(0, marginTop, 0, 0);
            Padding = new Thickness(0, 0, 0, 0);
            RowSpacing = 0;

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Column 0 sizes to the arrow stack: 30 wide plus 20 margin on each side, so 70.
            // Column 1 takes the remaining width, and the top and bottom views span both columns
            // so they get the full width.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var stack = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(0, 0, 0, 0),
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Children ={
                    new Image
                    {
                        Margin = new Thickness(0 , 0, 0, arrowSpace),
                        WidthRequest =13,
                        HeightRequest =13,
                        HorizontalOptions= LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Source =ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png")
                    }
                }
            };

            Children.Add(top, 0, 0);
            Grid.SetColumnSpan(top, 2);
            // Grid.Children.Add takes the column before the row, so the arrow stack goes in column
            // 0 of row 1 and does not span.
            Children.Add(stack, 0, 1);
            Children.Add(buttom, 0, 2);
            Grid.SetColumnSpan(buttom, 2);
        }
    }
}
