/*
 * Builds a two-column receipt row as a Grid: header text sits in the narrower left column, which
 * gets one third of the width from the 1* and 2* stars, and right-aligned values sit in the wider
 * right column. Each constructor lays its rows out top to bottom and keeps count of the next free
 * row index. It then either calls AddBottomLine with that index to draw a 1-unit separator across
 * both columns, or widens the bottom margin. The first constructor places its fee lines directly,
 * while the second hands each row to the private AddRow helpers, which add one auto-height row
 * apiece.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class ReceiptAmountView : Grid
    {
        /// <summary>
        /// Fee-list form: row 0 holds the header and amount, then each detail string gets its own
        /// right-column row. detailTextColor reaches only the last detail, and the first detail is
        /// black unless hasOneFee is set.
        /// </summary>
        public ReceiptAmountView(string txtHeaderData, string txtData, string[] detail = null, Color? detailTextColor = null, bool isAddBottomLine = true, bool hasOneFee = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            //0
            Label lblHeaderData = new Label
            {
                Text = txtHeaderData,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };
            lblHeaderData.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-RowHeader");

            Children.Add(lblHeaderData, 0, 0);


            //0
            Label lblData = new Label
            {
                Text = txtData,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            lblData.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            Children.Add(lblData, 1, 0);

            // Detail rows start under the amount row, so after the loop iRow is detail.Length + 1
            // (or 1 with no details), which is the row the bottom line takes.
            int iRow = 1;
            bool isFirstFee = true;

            if (detail != null)
            {
                foreach (string item in detail)
                {
                    if (detailTextColor == null)
                    {
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    }
                    // Because iRow starts at 1, only the last detail has iRow equal to
                    // detail.Length. With three details on rows 1, 2 and 3, only row 3 gets
                    // detailTextColor and the others get BrownishGrayColor.
                    Color color = iRow == detail.Length ? (Color)detailTextColor : (Color)Application.Current.Resources["BrownishGrayColor"];

                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // The first detail is forced to BlackColor unless hasOneFee is true, and gets
                    // 5 units of bottom spacing. A single detail with hasOneFee is both first and
                    // last, so it takes detailTextColor.
                    Label lblDetail = new Label
                    {
                        Text = item,
                        TextColor = isFirstFee && !hasOneFee ? (Color)Application.Current.Resources["BlackColor"] : color,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalTextAlignment = TextAlignment.End,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Margin = isFirstFee ? new Thickness(10, 0, 0, 5) : new Thickness(10, 0, 0, 0)
                    };
                    isFirstFee = false;
                    lblDetail.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                    Children.Add(lblDetail, 1, iRow++);
                }
            }
            if (isAddBottomLine)
            {
                AddBottomLine(this, iRow);
            }
            else
            {
                // Without a separator the grid gets 10 units of bottom margin instead of 0.
                Margin = new Thickness(30, 10, 30, 10);

            }
        }
        /// <summary>
        /// Appends a row definition to the given grid and puts a 1-unit-high BoxView with 10 units
        /// of top spacing in each of columns 0 and 1, so together they read as one line. Callers
        /// pass their next unused row index, so the line lands below all content.
        /// </summary>
        public void AddBottomLine(Grid grid, int row)
        {
            BoxView marginLeftLine = new BoxView { Margin = new Thickness(0, 10, 0, 0), HeightRequest = 1, BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"] };

            BoxView marginRightLine = new BoxView { Margin = new Thickness(0, 10, 0, 0), HeightRequest = 1, BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"] };

            //Totral line
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(marginLeftLine, 0, row);
            grid.Children.Add(marginRightLine, 1, row);

        }



        /// <summary>
        /// Labelled-detail form: row 0 holds the header and main amount, an optional second value
        /// follows, and each detail is paired with detailHeader at the same index. detailHeader
        /// therefore needs at least as many entries as detail whenever detail is given, and here
        /// every detail shares one colour.
        /// </summary>
        public ReceiptAmountView(string txtHeaderData, string txtData, string txtData2, bool isAddBottomLine, string[] detailHeader = null, string[] detail = null, Color? detailTextColor = null, bool isIncreaseDatFontSize = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // row is post-incremented after each helper call, so it always holds the next free
            // index. A header, a second value and two details use rows 0 to 3, and the line goes
            // in row 4. The main row is always built with the enlarged font.
            int row = 0;
            //row 0
            AddRowData_BigSize(txtHeaderData, txtData, row++, true);
            //row 1
            if (!txtData2.IsNullOrEmptyOrWhiteSpace())
            {
                // The second value has an empty header, leaving column 0 blank;
                // isIncreaseDatFontSize enlarges only this value, since the main amount is
                // enlarged regardless.
                AddRowData_SmallSize("", txtData2, row++, isIncreaseDatFontSize);
            }
            //row 2,3,...
            if (detail != null)
            {
                for (int i = 0; i < detail.Length; i++)
                {
                    AddRowDetail(detailHeader[i], detail[i], row++, detailTextColor);
                }
            }

            if (isAddBottomLine)
            {
                AddBottomLine(this, row);
            }
            else
            {
                // This runs after the helpers, so it replaces the 7-unit top margin they set with
                // 10.
                Margin = new Thickness(30, 10, 30, 10);
            }
        }

        /// <summary>
        /// Adds one auto row with a left header and a right-aligned bold value; null texts become
        /// empty and both are trimmed. The enlarge flag sets the value's font size to 20 and the
        /// whole view's top margin to 7, not just this row's.
        /// </summary>
        private void AddRowData_BigSize(string header, string data, int row, bool isIncreaseDatFontSize = false)
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            //0
            Label lblHeaderData = new Label
            {
                Text = (header?? "").Trim(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };
            lblHeaderData.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-RowHeader");

            Children.Add(lblHeaderData, 0, row);

            //0
            Label lblData = new Label
            {
                Text = (data ?? "").Trim(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            lblData.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            Children.Add(lblData, 1, row);

            if (isIncreaseDatFontSize)
            {
                Margin = new Thickness(30, 7, 30, 0);

                lblData.FontSize = 20;
            }

        }

        /// <summary>
        /// Same layout and enlarge behaviour as AddRowData_BigSize, except the value uses the
        /// SubBody style instead of MainBodyBold.
        /// </summary>
        private void AddRowData_SmallSize(string header, string data, int row, bool isIncreaseDatFontSize = false)
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            //0
            Label lblHeaderData = new Label
            {
                Text = (header ?? "").Trim(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };

            lblHeaderData.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-RowHeader");

            Children.Add(lblHeaderData, 0, row);

            //0
            Label lblData = new Label
            {
                Text = (data ?? "").Trim(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            lblData.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            Children.Add(lblData, 1, row);

            if (isIncreaseDatFontSize)
            {
                Margin = new Thickness(30, 7, 30, 0);

                lblData.FontSize = 20;
            }
        }

        /// <summary>
        /// Adds one auto row with a detail header in column 0 and its value right-aligned in column
        /// 1. The value is coloured with detailTextColor, or BrownishGrayColor when none is given.
        /// </summary>
        private void AddRowDetail(string header, string detail, int row, Color? detailTextColor = null)
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Label lblHeaderDetail = new Label
            {
                Text = (header ?? "").Trim(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0)
            };
            lblHeaderDetail.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-RowHeader");

            Children.Add(lblHeaderDetail, 0, row);

            if (detailTextColor == null)
            {
                detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
            }

            Label lblDetail = new Label
            {
                Text = (detail ?? "").Trim(),
                TextColor = (Color)detailTextColor,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            lblDetail.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-RowDetail");

            Children.Add(lblDetail, 1, row);
        }
    }
}
