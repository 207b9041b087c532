/*
 * Builds receipt rows as a two-column Xamarin.Forms Grid, with one constructor per row shape: a
 * header beside a value, a value with an ordinal suffix, two values, an image beside stacked text,
 * or arrays of header and value pairs. Each constructor sets the margin, zero spacing and column
 * proportions, then adds rows in order with a local counter. The shared helpers AddRowData,
 * AddRowDetail and AddHeaderArrowDown each add one Auto row definition per call. AddBottomLine
 * closes the view with a divider in the next free row. Colors and styles come from application
 * resources, and styles are bound dynamically, so these keys must exist when a view is built.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Grid whose layout is fixed by which constructor is used; no member changes it after
    /// construction.
    /// </summary>
    public class SyrorelReceiptView : Xamarin.Forms.Grid
    {
        #region SetControls

        /// <summary>
        /// Header in column 0 and data in column 1, with optional detail lines beneath the data.
        /// Column 0 gets one third of the width and column 1 two thirds (1* against 2*). With isRSP
        /// the detail lines are right-aligned and span two columns; otherwise they are left-aligned
        /// in column 1. When isEllipsizeDetailLabel is set, detail lines are CustomLabel instances
        /// with IsEllipsize and NoWrap.
        /// </summary>
        public SyrorelReceiptView(string txtHeaderData, string txtData, string[] detail = null, Color? detailTextColor = null, string ordinalNumber = null, bool isEllipsizeDetailLabel = false, bool isRSP = false)
        {
            // The 30-unit side margins and 10-unit top margin recur in every constructor, so rows
            // stacked in a page line up.
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            
            // A 1:2 star ratio: on a 300-unit-wide row, the header column gets 100 and the data
            // column 200.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            // Row 0 holds the header and data; each detail line adds its own Auto row below it.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // A small top margin on the header lines its text up with the taller bold data label
            // beside it.
            Label lblHeader = new Label
            {
                Text = txtHeaderData,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 4, 0, 0)
            };
            // SetDynamicResource keeps the style bound to the resource key, so the label picks up
            // a new value if the resource dictionary entry is replaced at runtime.
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Children.Add(lblHeader, 0, 0);

            Label lblData = new Label
            {
                Text = txtData,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lblData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            // The RSP branch and the else branch build the same structure and differ only in
            // alignment and column spans.
            if (isRSP)
            {
                // A non-empty ordinalNumber is shown as a suffix right after the data text, in its
                // own smaller style, by placing both labels in one horizontal StackLayout.
                if (!string.IsNullOrEmpty(ordinalNumber))
                {
                    var lblStrikeThrough = new Label()
                    {
                        LineBreakMode = LineBreakMode.WordWrap,
                        Text = ordinalNumber,
                        Margin = 0,
                    };

                    // The suffix label is added after lblData in the stack, so it always follows
                    // the data text on the same line.
                    lblStrikeThrough.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-datesuffix");
                    var layout = new StackLayout()
                    {
                        Padding = 0,
                        Spacing = 0,
                        Margin = 0,
                        HorizontalOptions = LayoutOptions.End,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                    {
                    lblData,
                    lblStrikeThrough
                    }
                    };
                    // The stack spans two columns from column 1 and is aligned to the end, pushing
                    // the data and suffix toward the right edge.
                    Grid.SetColumnSpan(layout, 2);
                    Children.Add(layout, 1, 0);
                }
                else
                {
                    Children.Add(lblData, 2, 0);
                }

                // A null detail leaves the grid with one row; an empty array also adds no rows.
                if (detail != null)
                {
                    // Without a caller color, detail text falls back to the BrownishGrayColor
                    // resource; the same fallback is used in every detail path in this class.
                    if (!detailTextColor.HasValue) detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // Detail rows start at 1 because row 0 already holds the header and data;
                    // three details fill rows 1, 2 and 3.
                    int row = 1;
                    foreach (string item in detail)
                    {
                        // One Auto row definition is added per detail item before the label is
                        // placed, so the row index always refers to a defined row.
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        Label label;
                        if (!isEllipsizeDetailLabel)
                        {
                            label = new Label
                            {
                                Text = item,
                                TextColor = detailTextColor.Value,
                                HorizontalTextAlignment = TextAlignment.End
                            };
                        }
                        else
                        {
                            label = new CustomLabel
                            {
                                Text = item,
                                TextColor = detailTextColor.Value,
                                HorizontalTextAlignment = TextAlignment.End,
                                IsEllipsize = true,
                                LineBreakMode = LineBreakMode.NoWrap
                            };
                        }

                        // The SubBody style is bound after the properties above are set in the
                        // initializer.
                        label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                        // In the RSP layout each detail line spans two columns starting at column
                        // 1, matching the right-aligned data above it.
                        Grid.SetColumnSpan(label, 2);
                        Children.Add(label, 1, row++);
                    }
                }
            }
            else
            {
                // Same suffix layout as the RSP branch, but left-aligned and kept within column 1.
                if (!string.IsNullOrEmpty(ordinalNumber))
                {
                    var lblStrikeThrough = new Label()
                    {
                        LineBreakMode = LineBreakMode.WordWrap,
                        Text = ordinalNumber,
                        Margin = 0,
                    };

                    lblStrikeThrough.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-datesuffix");
                    var layout = new StackLayout()
                    {
                        Padding = 0,
                        Spacing = 0,
                        Margin = 0,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                    {
                    lblData,
                    lblStrikeThrough
                    }
                    };

                    Children.Add(layout, 1, 0);
                }
                else
                {
                    Children.Add(lblData, 1, 0);
                }

                // Detail handling here mirrors the RSP branch, with start alignment and no column
                // span.
                if (detail != null)
                {
                    if (!detailTextColor.HasValue) detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    int row = 1;
                    foreach (string item in detail)
                    {
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        Label label;
                        if (!isEllipsizeDetailLabel)
                        {
                            label = new Label
                            {
                                Text = item,
                                TextColor = detailTextColor.Value,
                                HorizontalTextAlignment = TextAlignment.Start
                            };
                        }
                        else
                        {
                            label = new CustomLabel
                            {
                                Text = item,
                                TextColor = detailTextColor.Value,
                                HorizontalTextAlignment = TextAlignment.Start,
                                IsEllipsize = true,
                                LineBreakMode = LineBreakMode.NoWrap
                            };
                        }

                        label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                        // row++ places the item at the current row and then advances the counter,
                        // so items appear in array order.
                        Children.Add(label, 1, row++);
                    }
                }
            }
        }

        /// <summary>
        /// Header in column 0 with two bold data lines stacked in column 1, rows 0 and 1, followed
        /// by optional detail lines from row 2 down.
        /// </summary>
        public SyrorelReceiptView(string txtHeaderData, string txtData, string txtData2, string[] detail = null, Color? detailTextColor = null)
        {
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            // Only row 0 is defined here; the second data label at row 1 relies on the grid's
            // automatic rows, and each detail item then adds an explicit Auto row.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Label lblHeader = new Label
            {
                Text = txtHeaderData,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 4, 0, 0)
            };
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Children.Add(lblHeader, 0, 0);

            Label lblData = new Label
            {
                Text = txtData,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lblData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            Children.Add(lblData, 1, 0);

            // The second data line takes an explicit BlackColor text color in addition to the bold
            // style.
            Label lblData2 = new Label
            {
                Text = txtData2,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalOptions = LayoutOptions.Start,
            };
            lblData2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            Children.Add(lblData2, 1, 1);

            if (detail != null)
            {
                if (!detailTextColor.HasValue) detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                // Details start at row 2 because rows 0 and 1 are taken by the two data lines; two
                // details land in rows 2 and 3.
                int row = 2;
                foreach (string item in detail)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    Label label = new Label
                    {
                        Text = item,
                        TextColor = detailTextColor.Value,
                        HorizontalTextAlignment = TextAlignment.Start
                    };
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    Children.Add(label, 1, row++);
                }
            }
        }

        /// <summary>
        /// An image in an Auto-width column 0 beside a vertical stack in column 1 that holds the
        /// data label and any detail lines. Detail lines go into the stack, not into separate grid
        /// rows, so grid rows are only used for the optional arrow and bottom line.
        /// </summary>
        public SyrorelReceiptView(ImageSource imgSourceHeader, string txtData, bool isAddBottomLine, bool isAddHeaderArrowDown, string[] detail = null, Color? detailTextColor = null)
        {
            Margin = new Thickness(30, 10, 30, 0);

            ColumnSpacing = 0;
            RowSpacing = 0;
            
            // Column 0 sizes to the 40-unit image and column 1 takes all remaining width.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // CircleImage is given a fixed 40x40 size; the small top margin aligns it with the
            // first line of text.
            var imgHeader = new CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = imgSourceHeader,
                Margin = new Thickness(0, 3, 0, 0)
            };
            Children.Add(imgHeader, 0, 0);

            var layout = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Margin = new Thickness(20, 0, 0, 0),
                Orientation = StackOrientation.Vertical
            };
            Children.Add(layout, 1, 0);

            var lblData = new Label
            {
                Text = txtData,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            lblData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowData");
            layout.Children.Add(lblData);

            if (detail != null)
            {
                if (!detailTextColor.HasValue) detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                foreach (var item in detail)
                {
                    var lblDetail = new Label
                    {
                        Text = item.GetValueOrDefault("").Trim(),
                        TextColor = detailTextColor.Value,
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    lblDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowDetail");
                    layout.Children.Add(lblDetail);
                }
            }
            // Grid row 0 holds the image and stack, so extra rows start at 1: the arrow takes row
            // 1 and the line row 2; without the arrow the line takes row 1.
            var row = 1;
            if (isAddHeaderArrowDown)
            {
                // Post-increment hands row 1 to the arrow and moves the counter on, so the bottom
                // line goes below it.
                AddHeaderArrowDown(row++);
            }

            if (isAddBottomLine) AddBottomLine(this, row);
        }

        /// <summary>
        /// Like the image constructor, but with isMF a default asset image is placed in cell (0,0)
        /// under the caller's image, and the NW style variants are used. Row 0 is Star-sized here,
        /// and the text stack spans two rows.
        /// </summary>
        public SyrorelReceiptView(bool isMF, ImageSource imgSourceHeader, string txtData, bool isAddBottomLine, bool isAddHeaderArrowDown, string[] detail = null, Color? detailTextColor = null)
        {
          // The top margin of 20 is larger than the 10 used by the other constructors.
          Margin = new Thickness(30, 20, 30, 0);
          ColumnSpacing = 0;
          RowSpacing = 0;

          ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
          ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
          RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

          // Both images go into cell (0,0); the caller's image is added later and so is layered
          // above the default one.
          if (isMF) {
            var imgHeaderFirst = new CircleImage
            {
              WidthRequest = 40,
              HeightRequest = 40,
              HorizontalOptions = LayoutOptions.Start,
              VerticalOptions = LayoutOptions.Start,
              Source = MutualFundUtils.GetAssetCompImage("iconDefault"),
              Margin = new Thickness(0, 3, 0, 0)
            };
            Children.Add(imgHeaderFirst, 0, 0);
          }
          var imgHeader = new CircleImage
          {
            WidthRequest = 40,
            HeightRequest = 40,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start,
            Source = imgSourceHeader,
            Margin = new Thickness(0, 3, 0, 0)
          };
          Children.Add(imgHeader, 0, 0);

          // With no row or column given, the arrow sits in cell (0,0) at its default values; its
          // 65-unit top margin pushes it below the 40-unit image in that same cell.
          if (isAddHeaderArrowDown)
          {
            Image imageArrow = new Image
            {
              Margin = new Thickness(0, 65, 0, 0),
              WidthRequest = 20,
              HeightRequest = 15,
              Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png"),
              VerticalOptions = LayoutOptions.Center
            };
                Children.Add(imageArrow);
          }

          var layout = new StackLayout
          {
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(20, 0, 0, 0),
            Orientation = StackOrientation.Vertical
          };
          // The row span lets the stack extend into row 1, which AddBottomLine creates when
          // isAddBottomLine is set.
          Grid.SetRowSpan(layout, 2);
          Children.Add(layout, 1, 0);

          var lblData = new Label
          {
            Text = txtData,
            HorizontalTextAlignment = TextAlignment.End,
            HorizontalOptions = LayoutOptions.EndAndExpand
          };
          // isMF switches both the data and detail labels to the NW style variants.
          string styleName = isMF ? "Style-Label-Main-Receipt-RowData-NW" : "Style-Label-Main-Receipt-RowData";
          lblData.SetDynamicResource(VisualElement.StyleProperty, styleName);
          layout.Children.Add(lblData);

          if (detail != null)
          {
            if (!detailTextColor.HasValue) detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
            foreach (var item in detail)
            {
              // No TextColor is set on these detail labels, so detailTextColor is resolved but the
              // color comes from the style alone.
              var lblDetail = new Label
              {
                Text = item.GetValueOrDefault("").Trim(),
                HorizontalTextAlignment = TextAlignment.End
              };
              string styleNameS = isMF ? "Style-Label-Main-Receipt-RowDetail-NW" : "Style-Label-Main-Receipt-RowDetail";
              lblDetail.SetDynamicResource(VisualElement.StyleProperty, styleNameS);
              layout.Children.Add(lblDetail);
            }
          }
          // With a bottom line, the stack gets a 10-unit bottom margin so the text does not touch
          // the divider placed in row 1.
          if (isAddBottomLine)
          {
            layout.Margin = new Thickness(20, 0, 0, 10);
            AddBottomLine(this, 1);
          }
        }

        /// <summary>
        /// Header and value rows, each with its own label pair. The first row comes from
        /// txtHeaderData and txtData, then one row per detail entry with its matching detailHeader.
        /// Columns are split 2:3, so a 300-unit row gives 120 to headers and 180 to values.
        /// </summary>
        public SyrorelReceiptView(string txtHeaderData, string txtData, bool isAddBottomLine, string[] detailHeader = null, string[] detail = null, Color? detailTextColor = null, bool isIncreaseDatFontSize = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            // The local row counter is advanced by every add, so after the loop it names the first
            // free row for the bottom line.
            var row = 0;
            ColumnSpacing = 0;
            RowSpacing = 0;
            
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            AddRowData(txtHeaderData, txtData, row++, isIncreaseDatFontSize);

            // A null detailHeader becomes a one-element array so the index check below has an
            // array to test.
            if (detailHeader == null) detailHeader = new string[] { "" };

            if (detail != null)
            {
                for (var i = 0; i < detail.Length; i++)
                {
                    // Headers run out gracefully: with detailHeader {"A"} and three details, the
                    // rows get headers "A", "", "".
                    AddRowDetail(i < detailHeader.Length ? detailHeader[i] : "", detail[i], row++, detailTextColor);
                }
            }

            // Without a bottom line the margin is replaced to add bottom spacing; this runs after
            // AddRowData, so it also replaces the 7-unit top margin that isIncreaseDatFontSize
            // sets.
            if (isAddBottomLine) AddBottomLine(this, row);
            else this.Margin = new Thickness(30, 10, 30, 10);
        }

        /// <summary>
        /// Same layout as the previous constructor, but passes isMF, sizeref and styleref to
        /// AddRowData, and isMF to AddRowDetail, to select the value styles.
        /// </summary>
        public SyrorelReceiptView(bool isMF, string txtHeaderData, string txtData, bool isAddBottomLine, string[] detailHeader = null, string[] detail = null, Color? detailTextColor = null, bool isIncreaseDatFontSize = false, bool sizeref = false, bool styleref = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            var row = 0;
            ColumnSpacing = 0;
            RowSpacing = 0;
            
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            // The style flags are resolved in AddRowData, where styleref takes priority over
            // sizeref, and sizeref over isMF.
            AddRowData(txtHeaderData, txtData, row++, isIncreaseDatFontSize, isMF, sizeref, styleref);

            if (detailHeader == null) detailHeader = new string[] { "" };

            if (detail != null)
            {
                for (var i = 0; i < detail.Length; i++)
                {
                    // With isMF, AddRowDetail uses the NW-Normal style and does not apply
                    // detailTextColor.
                    AddRowDetail(i < detailHeader.Length ? detailHeader[i] : "", detail[i], row++, detailTextColor, isMF);
                }
            }

            if (isAddBottomLine) AddBottomLine(this, row);
            else this.Margin = new Thickness(30, 10, 30, 10);
        }

        /// <summary>
        /// Two value rows, the second with an empty header, followed by detail rows.
        /// </summary>
        public SyrorelReceiptView(string txtHeaderData, string txtData, string txtData2, bool isAddBottomLine, string[] detailHeader = null, string[] detail = null, Color? detailTextColor = null, bool isIncreaseDatFontSize = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            var row = 0;
            ColumnSpacing = 0;
            RowSpacing = 0;
            
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            AddRowData(txtHeaderData, txtData, row++, isIncreaseDatFontSize);
            // An empty header keeps column 0 blank, so txtData2 reads as a continuation of the
            // first value.
            AddRowData("", txtData2, row++, isIncreaseDatFontSize);

            if (detail != null)
            {
                for (var i = 0; i < detail.Length; i++)
                {
                    // Each detail reads detailHeader at the same index with no length check, so
                    // detailHeader must be non-null and at least as long as detail whenever detail
                    // is given.
                    AddRowDetail(detailHeader[i], detail[i], row++, detailTextColor);
                }
            }

            if (isAddBottomLine) AddBottomLine(this, row);
            else this.Margin = new Thickness(30, 10, 30, 10);
        }

        /// <summary>
        /// One header and value row per entry of aryData, paired by index with aryHeader, so
        /// aryHeader must have at least as many entries as aryData.
        /// </summary>
        public SyrorelReceiptView(string[] aryHeader, string[] aryData, bool isAddBottomLine = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            var row = 0;

            ColumnSpacing = 0;
            RowSpacing = 0;
            
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            // An empty aryData adds no rows; with isAddBottomLine the line then goes into row 0.
            for (var i = 0; i < aryData.Length; i++)
            {
                AddRowData(aryHeader[i], aryData[i], row++);
            }

            if (isAddBottomLine) AddBottomLine(this, row);
            else this.Margin = new Thickness(30, 10, 30, 10);
        }
        /// <summary>
        /// Adds one Auto row with a trimmed header label in column 0 and a right-aligned, trimmed
        /// value label in column 1. The caller passes a row equal to the number of rows already
        /// added, so the new definition matches that index.
        /// </summary>
        private void AddRowData(string header, string data, int row, bool isIncreaseDatFontSize = false, bool isMF = false, bool sizeref=false, bool styleref=false)
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Label lblHeader = new Label
            {
                Text = (header ?? "").Trim(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };

            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowHeader");
            Children.Add(lblHeader, 0, row);

            var lblData = new Label
            {
                Text = (data ?? "").Trim(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };

            // The style is chosen in three steps, each able to override the one before: isMF=true,
            // sizeref=true, styleref=false gives "Style-Label-Main-Receipt-RowData-NW-Normal", and
            // styleref=true always gives "Style-Label-Main-Receipt-RowData".
            string styleName = isMF ? "Style-Label-Main-Receipt-RowData-NW-Big" : "Style-Label-Main-Receipt-RowData";
            styleName = sizeref ? "Style-Label-Main-Receipt-RowData-NW-Normal" : styleName;
            styleName = styleref ? "Style-Label-Main-Receipt-RowData" : styleName;
            lblData.SetDynamicResource(VisualElement.StyleProperty, styleName);
            Children.Add(lblData, 1, row);

            // The enlarged font is set directly after the dynamic style is bound, so it replaces
            // the style's font size on this label only. The grid's own top margin also shrinks to
            // 7, which affects the whole view, not just this row.
            if (isIncreaseDatFontSize)
            {
                this.Margin = new Thickness(30, 7, 30, 0);
                lblData.FontSize = (double)20;
            }
        }

        /// <summary>
        /// Adds one detail row: a header in column 0 and the detail text right-aligned in column 1.
        /// Without isMF the detail uses detailTextColor, falling back to BrownishGrayColor. With
        /// isMF it uses the NW-Normal style with no explicit color.
        /// </summary>
        private void AddRowDetail(string header, string detail, int row, Color? detailTextColor = null, bool isMF = false)
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Label lblHeader = new Label
            {
                Text = (header ?? "").Trim(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 10, 0)
            };

            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowHeader");
            Children.Add(lblHeader, 0, row);

            // The fallback color is resolved before the branch, although only the non-MF label
            // uses it.
            if (!detailTextColor.HasValue) detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
            if (isMF)
            {
                var lblDetail = new Label
                {
                    Text = (detail ?? "").Trim(),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                lblDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowData-NW-Normal");
                Children.Add(lblDetail, 1, row);
            }
            else
            {
                var lblDetail = new Label
                {
                    Text = (detail ?? "").Trim(),
                    TextColor = detailTextColor.Value,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                lblDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-Receipt-RowDetail");
                Children.Add(lblDetail, 1, row);
            }
        }

        /// <summary>
        /// Adds an Auto row holding a centered down-arrow image in column 0, loaded from the
        /// embedded resource, to link the header image above to what follows. The caller passes the
        /// next free row index.
        /// </summary>
        private void AddHeaderArrowDown(int row)
        {
            var sourceName = "BrasaRex.Images.Common.transfer_arrow.png";
            Image imageArrow = new Image
            {
                Margin = new Thickness(0, 10, 0, 0),
                WidthRequest = 20,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource(sourceName)
            };

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Children.Add(imageArrow, 0, row);
        }

        /// <summary>
        /// Adds an Auto row at the given index with a one-unit line in each of the first two
        /// columns. With zero column spacing the two lines meet and read as one divider across the
        /// row. It is public and static so it can be used on any Grid that has at least two
        /// columns, and the caller must pass the next free row index.
        /// </summary>
        public static void AddBottomLine(Grid grid, int row)
        {
            // Two BoxViews are needed because a view sits in one column unless given a span; both
            // use the ReceiptBottomLine color and a 10-unit gap above.
            BoxView line1 = new BoxView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"]
            };

            BoxView line2 = new BoxView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["ReceiptBottomLine"]
            };

            // The new row definition is Auto, so it sizes to the 1-unit line plus its 10-unit top
            // margin.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(line1, 0, row);
            grid.Children.Add(line2, 1, row);
        }
        #endregion
    }
}
