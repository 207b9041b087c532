/*
 * Builds receipt rows for the transfer screens as a Grid of styled labels, with four constructors
 * for four row shapes: header, data and detail columns; a left and right label pair; a single
 * label; and an image beside right-aligned text. Each constructor sets margins and zero spacing
 * and defines the columns. It then places children with an incrementing row counter, so later
 * elements land below earlier ones. Optional separators come from AddBottomLine or
 * AddBottomLineNoTopMargin, which are static and can decorate any Grid. Colors are read from
 * Application.Current.Resources and styles are set as dynamic resources, so those keys must exist
 * when a view is built.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    public class ReceiptView : Grid
    {
        /// <summary>
        /// Lays out three string lists: HeaderData down column 0, Data down column 1 from row 0,
        /// and detail down column 1 below the data; a null array skips its section.
        /// </summary>
        public ReceiptView(string[] HeaderData, string[] Data, string[] detail, Color? detailTextColor = null, bool IsToppic = false)
        {
            Margin = new Thickness(28, 16, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            // Column 0 is fixed at 125 units for captions, and column 1 takes all remaining width,
            // since it is the only star column whatever its weight.
            ColumnDefinitions.Add(new ColumnDefinition { Width = 125 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // row3 counts header rows and row1 counts data rows. row2 is where detail starts: the
            // row after the last Data row (at least row 1) if Data is non-null, otherwise row 0. For example, with
            // Data = {"A"} and detail = {"x","y"}, the detail labels land in rows 1 and 2.
            int row1 = 0, row2 = 0, row3 = 0;
            if (HeaderData != null)
            {
                // Topic headers stay black and ordinary headers switch to warm gray; the color is
                // set as a local value, so it takes precedence over a TextColor setter in the
                // style applied below.
                Color c = (Color)Application.Current.Resources["BlackColor"];
                if (!IsToppic)
                {
                    c = (Color)Application.Current.Resources["WarmGrayColor"];
                }
                foreach (string item in HeaderData)
                {
                    var label = new Label
                    {
                        Text = item,
                        TextColor = c,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0,2,10,0)
                    };
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-Medium-12-Label-Gray");

                    // row3++ puts each header one row below the previous, starting at row 0.
                    this.Children.Add(label, 0, row3++);
                    // A topic header spans both columns, so it shares its row with any Data label
                    // placed in column 1 at the same index.
                    if (IsToppic)
                    {
                        Grid.SetColumnSpan(label, 2);
                    }
                }
            }
            if (Data != null)
            {
                foreach (string item in Data)
                {
                    var label = new Label
                    {
                        Text = item,
                        VerticalOptions = LayoutOptions.Start
                    };
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Black");

                    // Data runs down column 1 from row 0, beside the headers; after the loop row1
                    // equals the number of Data items.
                    this.Children.Add(label, 1, row1++);
                }
                // Detail starts after the last Data row, and at row 1 or later when Data is given.
                row2 = Math.Max(row1, 1);
            }

            // isHeader is true only for the first detail label, which alone gets a one-unit bottom
            // margin to set it off from the rest.
            bool isHeader = true;
            if (detail != null)
            {
                foreach (string item in detail)
                {                    
                    var label = new Label
                    {
                        Text = item,
                        Margin = isHeader ? new Thickness(0,0,0,1) : new Thickness(0,0,0,0),
                        VerticalOptions = LayoutOptions.Start
                    };
                    isHeader = false;
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-12-Receipt-Detail");
                    // row2++ stacks details in column 1; with Data null they start at row 0,
                    // beside the first header.
                    this.Children.Add(label, 1, row2++);
                }
            }
        }

        /// <summary>
        /// Builds one caption and value row, with left text in column 0 and right-aligned text in
        /// column 1 and the columns sized 2:3. isFixTopMargin is the top margin in units, 10 by
        /// default. Both texts are trimmed, and null becomes empty.
        /// </summary>
        public ReceiptView(string leftData, string leftStyle, string rightData, string rightStyle, bool isAddBottomLine = false, int isFixTopMargin = 10)
        {
            Margin = new Thickness(30, isFixTopMargin, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star)});
            int row1 = 0;
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var LeftLabel = new Label
            {
                Text = (leftData ?? "").Trim(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Maps the style name to a receipt label style; an unknown or null name falls to the
            // default case, NormalGray for the left label.
            switch (leftStyle)
            {
                case "normalgray":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalGray");
                    break;
                case "boldgray":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-BoldGray");
                    break;
                case "normalblack":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalBlack");
                    break;
                case "boldblack":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-BoldBlack");
                    break;
                case "largeblack":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-LargeBlack");
                    break;
                default:
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalGray");
                    break;
            }

            var RightLabel = new Label
            {
                Text = (rightData ?? "").Trim(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            switch (rightStyle)
            {
                case "normalgray":
                    RightLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalGray");
                    break;
                case "boldgray":
                    RightLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-BoldGray");
                    break;
                case "normalblack":
                    RightLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalBlack");
                    break;
                case "boldblack":
                    RightLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-BoldBlack");
                    break;
                case "largeblack":
                    RightLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-LargeBlack");
                    break;
                default:
                    // Unlike the left label, an unknown or null right style falls back to
                    // NormalBlack.
                    RightLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalBlack");
                    break;
            }

            // The label row is added only when at least one side has text after trimming, and
            // otherwise row1 stays 0. Example: leftData "  " and rightData null both trim to
            // empty, so only a bottom line, if requested, is placed, at row 0.
            if (LeftLabel.Text != "" || RightLabel.Text != "")
            {
                this.Children.Add(LeftLabel, 0, row1);
                this.Children.Add(RightLabel, 1, row1);
                row1++;
            }

            if (isAddBottomLine)
            {
                // The line goes in row 1 under the labels, or in row 0 when no labels were added.
                AddBottomLine(this, row1);
            }

        }

        /// <summary>
        /// Builds a row holding only a left label; isToppic spans it over both columns, so its text
        /// can use the full width instead of the 2/5 share of column 0.
        /// </summary>
        public ReceiptView(bool isToppic, string leftData, string leftStyle, bool isAddBottomLine = false, bool isBottomLineNoMargin = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            int row1 = 0;
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var LeftLabel = new Label
            {
                Text = (leftData ?? "").Trim(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };
            switch (leftStyle)
            {
                case "normalgray":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalGray");
                    break;
                case "boldgray":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-BoldGray");
                    break;
                case "normalblack":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalBlack");
                    break;
                case "boldblack":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-BoldBlack");
                    break;
                case "largeblack":
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-LargeBlack");
                    break;
                default:
                    LeftLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalGray");
                    break;
            }

            // Empty or whitespace-only leftData adds no label, and the bottom line then moves up
            // to row 0.
            if (LeftLabel.Text != "")
            {
                this.Children.Add(LeftLabel, 0, row1);
                if (isToppic)
                {
                    Grid.SetColumnSpan(LeftLabel, 2);
                }
                row1++;
            }

            if (isAddBottomLine)
            {
                // isBottomLineNoMargin picks the separator without the 10-unit top gap, and it
                // matters only when isAddBottomLine is true.
                if (isBottomLineNoMargin)
                {
                    AddBottomLineNoTopMargin(this, row1);
                }
                else
                {
                    AddBottomLine(this, row1);
                }
            }
        }

        /// <summary>
        /// Builds a header block: a 40 by 40 circular image in column 0 and, in column 1, a
        /// vertical stack holding txtData followed by each detail string, all right-aligned. The
        /// stack keeps row 0 a single grid row however many details there are, so the optional rows
        /// start at 1.
        /// </summary>
        public ReceiptView(ImageSource imgSourceHeader, string txtData, bool isAddBottomLine, bool isAddHeaderArrowDown, string[] detail = null, Color? detailTextColor = null)
        {
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            // Column 0 sizes to the image, and column 1 takes the rest of the width.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)});
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var logoOneImage = new Custom.CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = imgSourceHeader,
                Margin = new Thickness(0, 3, 0, 0)
            };

            this.Children.Add(logoOneImage, 0, 0);
            var layout = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Margin = new Thickness(20, 0, 0, 0),
                Orientation = StackOrientation.Vertical
            };
            this.Children.Add(layout, 1, 0);

            var rowData = new Label
            {
                Text = txtData,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            rowData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowData");
            layout.Children.Add(rowData);
            if(detail != null)
            {
                foreach(var item in detail)
                {
                    Label label = new Label
                    {
                        Text = item,
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Swift-Receipt-NormalBlack");
                    layout.Children.Add(label);
                }
            }
            
            // Row 0 holds the image and the stack. A requested arrow takes row 1 and pushes the
            // bottom line to row 2; otherwise the line takes row 1.
            int row1 = 1;
            if (isAddHeaderArrowDown)
            {
                AddHeaderArrowDown(row1++);
            }

            if (isAddBottomLine)
            {
                AddBottomLine(this, row1);
            }

        }

        /// <summary>
        /// Places a small arrow image, loaded from an embedded resource, centered in column 0 under
        /// the header image, and appends an Auto row definition for it.
        /// </summary>
        void AddHeaderArrowDown(int row)
        {
            var bottomLineImage = new Image
            {
                WidthRequest = 20,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png"),
                Margin = new Thickness(0, 10, 0, 0)
            };
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.Children.Add(bottomLineImage, 0, row);
        }

        /// <summary>
        /// Adds a separator to any grid at the given row: two one-unit-high BoxViews, one in column
        /// 0 and one in column 1, which together draw a full-width line in a two-column grid with
        /// zero column spacing. Each call appends one Auto row definition.
        /// </summary>
        public static void AddBottomLine(Grid grid, int row)
        {
            // Both BoxViews carry a 10-unit top margin that separates the line from the row above.
            var bottomLineImage = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"],
                Margin = new Thickness(0, 10, 0, 0)
            };
            var bottomLineImage2 = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"],
                Margin = new Thickness(0, 10, 0, 0)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(bottomLineImage, 0, row);
            grid.Children.Add(bottomLineImage2, 1, row);
        }

        /// <summary>
        /// Draws the same two-column separator as AddBottomLine but with zero margins, so the line
        /// sits directly under the previous row.
        /// </summary>
        public static void AddBottomLineNoTopMargin(Grid grid, int row)
        {
            var bottomLineImage = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"],
                Margin = new Thickness(0, 0, 0, 0)
            };
            var bottomLineImage2 = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"],
                Margin = new Thickness(0, 0, 0, 0)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(bottomLineImage, 0, row);
            grid.Children.Add(bottomLineImage2, 1, row);
        }

    }
}
