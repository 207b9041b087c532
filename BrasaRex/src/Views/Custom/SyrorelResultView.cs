/*
 * Builds a two-column Grid that shows a header on the left and a value, with optional extra lines,
 * on the right, all laid out inside the constructors. Each constructor or helper sets the margin,
 * zero spacing and star-sized columns. It then places the header at column 0, row 0 and stacks the
 * values and detail lines down column 1. A local row counter tracks the next free row in that
 * column, and each detail line adds its own Auto-height row definition before its label is placed.
 * Colors are read from the application resources, and styles are attached as dynamic resources by
 * key.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Grid subclass with no state of its own beyond the children and row and column definitions
    /// that a constructor adds once.
    /// </summary>
    public class SyrorelResultView : Grid
    {
        /// <summary>
        /// Variant that assigns automation ids to its labels and can append an ordinal suffix to
        /// the value; it shows a single value plus optional detail lines.
        /// </summary>
        public SyrorelResultView(string txtHeaderData,
                             string txtData,
                             string[] detail = null,
                             Color? detailTextColor = null,
                             string detailStyleName = "Style-Label-RoboSubBodyMedium",
                             string ordinalNumber = null,
                             SyrorelResultViewAutomationId automationId = null)
        {
            Margin = new Thickness(40, 10, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;

            // Star widths split the available width 1:2, so 300 units of width give 100 to the
            // header column and 200 to the value column.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            // Only the first row is declared up front; each detail line below adds its own
            // definition.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Next free row in column 1. It moves past 0 only when the value is shown, so with no
            // value the first detail line shares row 0 with the header.
            int row = 0;

            // With no ids supplied, a fresh instance gives empty strings, so the id lookups below
            // have an object to read from.
            if (automationId == null)
                automationId = new SyrorelResultViewAutomationId();

            if (!txtHeaderData.IsNullOrEmpty())
            {
                Label txtHeader = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    AutomationId = automationId.LabelHeaderAutomationId,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 10, 0),
                };
                // Set as a dynamic resource, so the style is looked up by key in the resources and
                // follows later changes to that entry.
                txtHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
                Children.Add(txtHeader, 0, 0);
            }
            if (!txtData.IsNullOrEmpty())
            {
                Label txtInfo = new Label
                {
                    Text = txtData,
                    VerticalOptions = LayoutOptions.Start,
                    AutomationId = automationId.LabelDataAutomationId
                };
                txtInfo.SetDynamicResource(VisualElement.StyleProperty, detailStyleName);

                // An ordinal suffix changes how the value is placed: the value label then goes
                // into a horizontal stack instead of straight into the grid.
                if (!string.IsNullOrEmpty(ordinalNumber))
                {
                    // The -2 left margin pulls the suffix tight against the value, because the
                    // stack below adds no spacing of its own.
                    Label txtOrdinalNumber = new Label
                    {
                        Text = ordinalNumber,
                        Margin = new Thickness(-2, 0, 0, 0),
                        AutomationId = automationId.LabelOrdinaryAutomationId
                    };
                    txtOrdinalNumber.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-datesuffix");


                    // The stack, not the value label, occupies column 1, row 0, so value and
                    // suffix share one cell.
                    var layout = new StackLayout() { Padding = 0, Spacing = 0, Margin = 0, Orientation = StackOrientation.Horizontal };
                    layout.Children.Add(txtInfo);
                    layout.Children.Add(txtOrdinalNumber);
                    Children.Add(layout, 1, 0);
                }
                else
                {
                    Children.Add(txtInfo, 1, 0);
                }
                // Moving past row 0 makes the detail lines start under the value rather than
                // beside the header.
                row++;
            }
            if (detail != null)
            {
                // Each line is paired with its position so that the matching detail automation id
                // can be picked by index.
                foreach (var (item, index) in detail.Select((item, index) => (item, index)))
                {
                    // Resolved on the first pass only; after that HasValue is true and the same
                    // resource color is reused for the remaining lines.
                    if (!detailTextColor.HasValue)
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];

                    // One Auto row per line: with a value and two detail lines, the grid ends with
                    // three row definitions and the lines sit in rows 1 and 2.
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    Label txtDetail = new Label
                    {
                        Text = item,
                        TextColor = (Color)detailTextColor,
                        AutomationId = automationId.SafeGetLabelDetailAutomationId(index)
                    };
                    txtDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    // Post-increment places the label on the current row, then advances row for
                    // the next line.
                    Children.Add(txtDetail, 1, row++);
                }
            }
        }

        /// <summary>
        /// Variant without automation ids or ordinal suffix that takes a second value, shown either
        /// as text or, when isQRCode is set, as an image built from Base64 data.
        /// </summary>
        public SyrorelResultView(string txtHeaderData,
                             string txtData,
                             string txtData2,
                             string[] detail = null,
                             Color? detailTextColor = null,
                             string detailStyleName = "Style-Label-RoboSubBodyMedium",
                             bool isQRCode = false)
        {
            #region Grid Generator Design
            Margin = new Thickness(40, 10, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            int row = 0;

            if (!txtHeaderData.IsNullOrEmpty())
            {
                Label txtHeader = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 10, 0),
                };
                txtHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
                Children.Add(txtHeader, 0, 0);
            }
            if (!txtData.IsNullOrEmpty())
            {
                // Unlike the first constructor, the value label here also gets an explicit color
                // from the BlackColor resource, alongside the caller's style.
                Label txtInfo = new Label
                {
                    Text = txtData,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start
                };
                txtInfo.SetDynamicResource(VisualElement.StyleProperty, detailStyleName);
                Children.Add(txtInfo, 1, 0);
                row++;
            }
            // The second value takes the next free row: row 0 when txtData was empty, else row 1.
            if (!txtData2.IsNullOrEmpty())
            {
                // The flag only changes how txtData2 is rendered; the row it takes and the row
                // advance are the same in both branches.
                if (isQRCode)
                {
                    // The 84 by 84 image reads its bytes through a stream factory, so txtData2 is
                    // decoded from Base64 when the source opens the stream, not at construction;
                    // text that is not valid Base64 throws FormatException at that point.
                    Image imgInfo = new Image
                    {
                        WidthRequest = 84,
                        HeightRequest = 84,
                        HorizontalOptions = LayoutOptions.Start,
                        Source = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(txtData2))),
                        Margin = new Thickness(0, 5, 5, 0),
                        BackgroundColor = Color.GreenYellow,
                    };
                    Children.Add(imgInfo, 1, row);
                    row++;
                }
                else
                {
                    Label txtInfo = new Label
                    {
                        Text = txtData2,
                        TextColor = (Color)Application.Current.Resources["BlackColor"],
                        VerticalOptions = LayoutOptions.Start
                    };
                    txtInfo.SetDynamicResource(VisualElement.StyleProperty, detailStyleName);
                    Children.Add(txtInfo, 1, row);
                    row++;
                }

            }
            if (detail != null)
            {
                // Here the default color is resolved once, before the loop, rather than inside it.
                if (!detailTextColor.HasValue)
                    detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];

                // With both values shown, row is 2 here, so the first detail line goes on row 2
                // and each further line one row lower.
                foreach (var item in detail)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    Label txtDetail = new Label
                    {
                        Text = item,
                        TextColor = (Color)detailTextColor
                    };
                    txtDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    Children.Add(txtDetail, 1, row++);
                }
            }
            #endregion
        }

        /// <summary>
        /// Chooses a layout by number: 2 selects ResultView2, and every other value, including 0 or
        /// negatives, selects ResultView1. Both helpers set fixed styles of their own on the header
        /// and value labels.
        /// </summary>
        public SyrorelResultView(int viewType,
                             string txtHeaderData,
                             string txtData,
                             string txtData2,
                             string[] detail = null,
                             Color? detailTextColor = null,
                             string detailStyleName = "Style-Label-RoboSubBodyMedium",
                             string ordinalNumber = null)
        {
            if (viewType == 2)
                ResultView2(txtHeaderData, txtData, txtData2, detail, detailTextColor, "Style-Label-RoboSubBodyMedium");
            else
                ResultView1(txtHeaderData, txtData, txtData2, detail, detailTextColor, "Style-Label-RoboSubBodyMedium");
        }



        /// <summary>
        /// Builds the 1:2 layout with a 20-unit left margin; the header and both values are text
        /// labels, and the row logic matches the second constructor without the image option.
        /// </summary>
        void ResultView1(string txtHeaderData,
                         string txtData,
                         string txtData2,
                         string[] detail = null,
                         Color? detailTextColor = null,
                         string detailStyleName = "Style-Label-RoboSubBodyMedium",
                         string ordinalNumber = null)
        {
            #region Grid Generator Design
            Margin = new Thickness(20, 10, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            int row = 0;

            // The header always takes column 0, row 0, whichever values follow it in column 1.
            if (!txtHeaderData.IsNullOrEmpty())
            {
                Label txtHeader = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 0, 0),
                };
                txtHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                Children.Add(txtHeader, 0, 0);
            }
            if (!txtData.IsNullOrEmpty())
            {

                Label txtInfo = new Label
                {
                    Text = txtData,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start
                };
                txtInfo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                Children.Add(txtInfo, 1, 0);
                row++;
            }
            // Placed on the next free row, so detail lines start below it.
            if (!txtData2.IsNullOrEmpty())
            {
                Label txtInfo = new Label
                {
                    Text = txtData2,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start
                };
                txtInfo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                Children.Add(txtInfo, 1, row);
                row++;
            }
            if (detail != null)
            {
                // Caller-supplied colors win; the resource color is used only when none was
                // passed.
                if (!detailTextColor.HasValue)
                    detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];

                foreach (var item in detail)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    Label txtDetail = new Label
                    {
                        Text = item,
                        TextColor = (Color)detailTextColor
                    };
                    txtDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    // Rows continue from wherever the values stopped: with only txtData2 shown, it
                    // sits on row 0 and the first detail line on row 1.
                    Children.Add(txtDetail, 1, row++);
                }
            }
            #endregion
        }

        /// <summary>
        /// Same placement as ResultView1; the difference is the wider 2:3 column split and the
        /// resulting header width.
        /// </summary>
        void ResultView2(string txtHeaderData,
                         string txtData,
                         string txtData2,
                         string[] detail = null,
                         Color? detailTextColor = null,
                         string detailStyleName = "Style-Label-RoboSubBodyMedium",
                         string ordinalNumber = null)
        {
            #region Grid Generator Design
            Margin = new Thickness(20, 10, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;

            // A 2:3 split gives the header two fifths, so 250 units of width give it 100 and the
            // values 150, compared with a third under the 1:2 split.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            int row = 0;

            if (!txtHeaderData.IsNullOrEmpty())
            {
                Label txtHeader = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 0, 0),
                };
                txtHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                Children.Add(txtHeader, 0, 0);
            }
            if (!txtData.IsNullOrEmpty())
            {
                Label txtInfo = new Label
                {
                    Text = txtData,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start
                };
                txtInfo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                Children.Add(txtInfo, 1, 0);
                row++;
            }
            if (!txtData2.IsNullOrEmpty())
            {
                Label txtInfo = new Label
                {
                    Text = txtData2,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start
                };
                txtInfo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                Children.Add(txtInfo, 1, row);
                row++;
            }
            // A detail array that is present but empty adds no rows and no labels.
            if (detail != null)
            {
                if (!detailTextColor.HasValue)
                    detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];

                foreach (var item in detail)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    Label txtDetail = new Label
                    {
                        Text = item,
                        TextColor = (Color)detailTextColor
                    };
                    txtDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    // Post-increment places each line on the current row and then moves on to the
                    // next.
                    Children.Add(txtDetail, 1, row++);
                }
            }
            #endregion
        }
    }
}
