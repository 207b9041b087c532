/*
 * Builds a two-column result grid: an optional WarmGray header sits in the left third, and the
 * amount and its fee lines stack in the right two thirds. Whether the amount is present decides
 * which row the fee lines start on, and that in turn decides which line, if any, gets the caller's
 * colour.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class ResultAmountView : Grid
    {
        public ResultAmountView(string txtHeaderData, string txtData, string[] detail = null, Color? detailTextColor = null, bool hasOneFee = false)
        {
            Margin = new Thickness(40, 10, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            int iRow = 0;

            // The header is placed only when non-empty; otherwise column 0 of row 0 stays blank.
            if (!txtHeaderData.IsNullOrEmpty())
            {
                Label lblHeaderData = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 4, 0, 0)
                };
                lblHeaderData.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");

                Children.Add(lblHeaderData, 0, 0);
            }


            //0
            if (!txtData.IsNullOrEmpty())
            {
                Label lblData = new Label
                {
                    Text = txtData,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, -5)
                };
                lblData.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

                Children.Add(lblData, 1, 0);
                // Fee lines start under the amount only when it is present; otherwise the first
                // fee line shares row 0 with the header.
                iRow++;
            }

            bool isFirstFee = true;

            if (detail != null)
            {
                foreach (string item in detail)
                {
                    if (detailTextColor == null)
                    {
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    }
                    // With an amount, iRow starts at 1, so the last fee line (row detail.Length)
                    // takes detailTextColor. Without one, rows run from 0 to detail.Length - 1 and
                    // no line matches: two fees land on rows 0 and 1, and neither equals 2.
                    Color color = iRow == detail.Length ? (Color)detailTextColor : (Color)Application.Current.Resources["BrownishGrayColor"];

                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // As in the receipt view, the first line is black unless hasOneFee is set, and
                    // it gets 5 units of bottom spacing.
                    Label lblDetail = new Label
                    {
                        Text = item,
                        TextColor = isFirstFee && !hasOneFee ? (Color)Application.Current.Resources["BlackColor"] : color,
                        Margin = isFirstFee ? new Thickness(0, 0, 0, 5) : new Thickness(0)
                    };
                    isFirstFee = false;
                    lblDetail.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                    Children.Add(lblDetail, 1, iRow++);
                }
            }


        }
    }
}
