/*
 * Builds a Grid summary block with an icon in an auto-width left column and text stacked to its
 * right: a grey header label, a bold black value label, then optional detail lines. Each
 * constructor is its own layout variant, and none calls another. Most variants put the header in
 * row 0 and the value in row 1, start detail rows at row 2, and set the icon's row span to the row
 * count they compute, so the icon sits beside the whole block. They share the style fields read
 * from application resources and the imgIcon field. LoadImageFromUrl later swaps that field's
 * image for a remote one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Extends Grid directly. Each constructor defines its own rows and columns and adds children
    /// by cell coordinates, so an instance's shape is fixed when it is built.
    /// </summary>
    public class SYRORELConfirmView : Grid
    {
        /// <summary>
        /// Main icon element. Most constructors assign it, but three (the array overload, the
        /// column_0/column_1 overload and the IsCropImage overload) declare a local icon instead,
        /// so on instances built by those this field stays null.
        /// </summary>
        Image imgIcon;
        /// <summary>
        /// Optional icon built from imgPathDefault. It shares the main icon's cell and is added to
        /// the grid before it, so the later-added main icon is drawn above it.
        /// </summary>
        Image imgIconDefault;
        /// <summary>
        /// Third icon layer, assigned only by the overload that takes imgPathUrl. It is added after
        /// the main icon, so it is drawn topmost.
        /// </summary>
        Image imgIconUrl;

        /// <summary>
        /// Field initializers run before any constructor body, so Application.Current and these
        /// resource keys must exist whenever the view is created.
        /// </summary>
        Style LblData = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        /// <summary>
        /// Detail lines use the same resource key as the header style below, so detail lines and
        /// headers share one style.
        /// </summary>
        Style LblDetail = (Style)Application.Current.Resources["Style-Label-SubBody"];
        Style LblHeaderData = (Style)Application.Current.Resources["Style-Label-SubBody"];
        Style LblDataWrap = (Style)Application.Current.Resources["Style-Label-MainBodyBold-Wrap"];

        /// <summary>
        /// Most configurable variant: icon size, vertical placement, circle shape, detail colour,
        /// single-line ellipsized details, automation ids and horizontal padding are all set by
        /// parameters. With detail of length 2 the grid has rows 0..3: header, value, and two
        /// details. The icon spans all four rows.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData, string txtData, string[] detail = null, double marginTop = 15, double marginBotton = 0, bool circleIcon = false, Color? detailTextColor = null, bool isEllipsizeDetailLabel = false, double detailLabelTopMargin = 3, SYRORELConfirmViewAutomationId automationId = null, double WidthRequestIcon = 30d, double HeightRequestIcon = 30d, bool imgLayout = false, ImageSource imgPathDefault = null, double paddingHorizontal = 20)
        {
            // InitialStyle has an empty body, so this call changes nothing on the view.
            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            // paddingHorizontal is applied to both the left and right margin. Top and bottom come
            // from marginTop and marginBotton.
            Margin = new Thickness(paddingHorizontal, marginTop, paddingHorizontal, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            // These two Auto rows hold the header (row 0) and the value (row 1). Each detail line
            // adds one more Auto row later.
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            // Column 0 sizes to the icon plus its 20-unit right margin. Column 1 takes all
            // remaining width for the text.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int countDetail = 0;
            if (detail != null)
                countDetail = detail.Length;

            // Total rows used by this layout, and the row span given to each icon. For example, 3
            // details give 5.
            var iRowCount = countDetail + 2;

            var lblDetails = new List<Label>();

            // A fresh id object is created when none is passed, so the automation-id reads below
            // always have a non-null instance.
            if (automationId == null)
            {
                automationId = new SYRORELConfirmViewAutomationId();
            }

            if (circleIcon)
            {
                // Only an exact match on "Schedule" with a circle icon takes this branch. Here
                // imgLayout true gives Center and false gives StartAndExpand, the reverse of every
                // other branch in this constructor.
                if (txtHeaderData == "Schedule")
                {
                    imgIcon = new CircleImage
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = WidthRequestIcon,
                        HeightRequest = HeightRequestIcon,
                        Source = imgPath,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = imgLayout ? LayoutOptions.Center : LayoutOptions.StartAndExpand,
                        Aspect = Aspect.AspectFill,
                        AutomationId = automationId.IconAutomationId
                    };
                }
                else
                {
                    imgIcon = new CircleImage
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = WidthRequestIcon,
                        HeightRequest = HeightRequestIcon,
                        Source = imgPath,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = imgLayout ? LayoutOptions.StartAndExpand : LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        AutomationId = automationId.IconAutomationId
                    };
                }
            }
            else
            {
                imgIcon = new Image
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = WidthRequestIcon,
                    HeightRequest = HeightRequestIcon,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = imgLayout ? LayoutOptions.StartAndExpand : LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    AutomationId = automationId.IconAutomationId
                };
            }

            // The default icon is built only when imgPathDefault is given. It gets the same size
            // and placement as the main icon so the two overlap exactly, but it has no automation
            // id.
            if(imgPathDefault != null)
            {
                if (circleIcon)
                {
                    imgIconDefault = new CircleImage
                    {

                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = WidthRequestIcon,
                        HeightRequest = HeightRequestIcon,
                        Source = imgPathDefault,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = imgLayout ? LayoutOptions.StartAndExpand : LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }
                else
                {
                    imgIconDefault = new Image
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = WidthRequestIcon,
                        HeightRequest = HeightRequestIcon,
                        Source = imgPathDefault,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = imgLayout ? LayoutOptions.StartAndExpand : LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }
            }

            // The header passes through GetValueOrDefault("") before Trim, so a null txtHeaderData
            // is not dereferenced directly by Trim.
            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = txtHeaderData.GetValueOrDefault("").Trim(),
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                AutomationId = automationId.LabelHeaderAutomationId
            };

            // Unlike the header, the value text goes through a second GetValueOrDefault with a
            // single space after trimming.
            var lblData = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = txtData.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                AutomationId = automationId.LabelDataAutomationId

            };

            if (detail != null && detail.Length > 0)
            {
                // Detail colour falls back to the BrownishGrayTwoColor resource when the caller
                // passes none.
                if (detailTextColor == null)
                    detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];
                for (var i = 0; i < countDetail; i++)
                {
                    // A detail turns black when its trimmed text contains "effective" in any
                    // letter case, or contains the given Thai phrase. detailTextColor is not reset
                    // per item, so every detail after the first match is black too. For example,
                    // details ["a", "Effective x", "b"] give grey, black, black.
                    if (detail[i].GetValueOrDefault("").Trim().ToLower().Contains("effective") || detail[i].GetValueOrDefault("").Trim().Contains("วันแรกที่รายการมีผล"))
                    {
                        detailTextColor = (Color)Application.Current.Resources["BlackColor"];
                    }

                    // Once the fallback above has run this is never null here. It keeps .Value
                    // below from throwing.
                    if (detailTextColor == null)
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];

                    // One Auto row is added per detail, which keeps RowDefinitions in step with
                    // iRowCount.
                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    // With ellipsizing on, each detail is a CustomLabel kept to one line (NoWrap)
                    // with its IsEllipsize flag set. Otherwise a plain Label is used, which wraps
                    // by the style's defaults.
                    if(isEllipsizeDetailLabel)
                    {
                        lblDetails.Add(new CustomLabel()
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.Start,
                            Style = LblDetail,
                            TextColor = detailTextColor.Value,
                            Text = detail[i].GetValueOrDefault("").Trim(),
                            LineBreakMode = LineBreakMode.NoWrap,
                            IsEllipsize = true,
                            AutomationId = automationId.SafeGetLabelDetailAutomationId(i)
                        });
                    }
                    else
                    {
                        lblDetails.Add(new Label()
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.Start,
                            Style = LblDetail,
                            TextColor = detailTextColor.Value,
                            Text = detail[i].GetValueOrDefault("").Trim(),
                            AutomationId = automationId.SafeGetLabelDetailAutomationId(i)
                        });
                    }
                }
            }

            // The default icon is added before imgIcon at the same cell. Grid draws later children
            // on top, so imgIcon covers it and the default shows only where imgIcon draws nothing.
            if (imgPathDefault != null)
            {
                Children.Add(imgIconDefault, 0, 0);
                Grid.SetRowSpan(imgIconDefault, iRowCount);
            }

            // The icon spans every row, so it stays beside the header, value and all detail lines.
            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, iRowCount);

            Children.Add(lblHeader, 1, 0);
            // The value always goes in row 1, directly under the header.
            Children.Add(lblData, 1, 1);

            // Detail rows start at 2 because rows 0 and 1 are taken by the header and value.
            int rowCounter = 2;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    // Only the first detail gets the top margin, which separates the detail block
                    // from the value. Later details keep a zero margin.
                    if (rowCounter == 2)
                    {
                        label.Margin = new Thickness(0, detailLabelTopMargin, 0, 0);
                    }

                    Children.Add(label, 1, rowCounter);
                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Fixed-style variant: 30x30 centred icon, horizontal margins of 20, grey details, a
        /// 3-unit gap before the first detail and no automation ids. The optional default icon is
        /// layered under the main icon as in the first constructor.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPathDefault , ImageSource imgPath, string txtHeaderData, string txtData, string[] detail, double marginTop = 15, double marginBotton = 0, bool circleIcon = false)
        {
            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            // Left and right margins are fixed at 20. Only the top and bottom are configurable.
            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int countDetail = 0;
            if (detail != null)
                countDetail = detail.Length;

            var iRowCount = countDetail + 2;

            var lblDetails = new List<Label>();

            if (circleIcon)
            {
                imgIcon = new CircleImage
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }
            else
            {
                imgIcon = new Image
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }

            if(imgPathDefault != null)
            {
                if (circleIcon)
                {
                    imgIconDefault = new CircleImage
                    {

                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = 30,
                        HeightRequest = 30,
                        Source = imgPathDefault,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }
                else
                {
                    imgIconDefault = new Image
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = 30,
                        HeightRequest = 30,
                        Source = imgPathDefault,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }
            }

            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = txtHeaderData.GetValueOrDefault("").Trim(),
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
            };

            var lblData = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = txtData.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            // Details here always use BrownishGrayTwoColor, with no keyword check and no
            // caller-supplied colour.
            if (detail != null && detail.Length > 0)
            {
                for (var i = 0; i < countDetail; i++)
                {
                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    lblDetails.Add(new Label()
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = LblDetail,
                        TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                        Text = detail[i].GetValueOrDefault("").Trim()
                    });
                }
            }


            // Added before imgIcon so the main icon is drawn above the default one.
            if (imgPathDefault != null)
            {
                Children.Add(imgIconDefault, 0, 0);
                Grid.SetRowSpan(imgIconDefault, iRowCount);
            }

            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, iRowCount);

            Children.Add(lblHeader, 1, 0);
            Children.Add(lblData, 1, 1);

            int rowCounter = 2;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    if (rowCounter == 2)
                    {
                        // The first detail gets a fixed 3-unit top gap. All later details keep
                        // zero.
                        label.Margin = new Thickness(0, 3, 0, 0);
                    }

                    Children.Add(label, 1, rowCounter);
                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Three-layer icon variant: default, main and URL icons share the cell at row 0, column 0,
        /// and all span the full text block. Otherwise it matches the imgPathDefault overload
        /// above.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPathDefault, ImageSource imgPathUrl, ImageSource imgPath, string txtHeaderData, string txtData, string[] detail, double marginTop = 15, double marginBotton = 0, bool circleIcon = false)
        {
            InitialStyle();

            // All layout work runs inside this try, and its catch discards any exception. A
            // failure partway leaves the grid with only the rows and children added up to that
            // point, and the caller is not told.
            try
            {

                RowSpacing = 0;
                ColumnSpacing = 0;

                Margin = new Thickness(20, marginTop, 20, marginBotton);
                Padding = new Thickness(0, 0, 0, 0);

                RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                int countDetail = 0;
                if (detail != null)
                    countDetail = detail.Length;

                var iRowCount = countDetail + 2;

                var lblDetails = new List<Label>();

                if (circleIcon)
                {
                    imgIcon = new CircleImage
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = 30,
                        HeightRequest = 30,
                        Source = imgPath,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }
                else
                {
                    imgIcon = new Image
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = 30,
                        HeightRequest = 30,
                        Source = imgPath,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }

                if (imgPathDefault != null)
                {
                    if (circleIcon)
                    {
                        imgIconDefault = new CircleImage
                        {

                            Margin = new Thickness(0, 0, 20, 0),
                            WidthRequest = 30,
                            HeightRequest = 30,
                            Source = imgPathDefault,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFill
                        };
                    }
                    else
                    {
                        imgIconDefault = new Image
                        {

                            Margin = new Thickness(0, 0, 20, 0),
                            WidthRequest = 30,
                            HeightRequest = 30,
                            Source = imgPathDefault,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFill
                        };
                    }
                }

                // The URL icon is built only when imgPathUrl is non-null, with the same size and
                // placement as the other layers so all three overlap exactly.
                if (imgPathUrl != null)
                {
                    if (circleIcon)
                    {
                        imgIconUrl = new CircleImage
                        {

                            Margin = new Thickness(0, 0, 20, 0),
                            WidthRequest = 30,
                            HeightRequest = 30,
                            Source = imgPathUrl,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFill
                        };
                    }
                    else
                    {
                        imgIconUrl = new Image
                        {
                            Margin = new Thickness(0, 0, 20, 0),
                            WidthRequest = 30,
                            HeightRequest = 30,
                            Source = imgPathUrl,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFill
                        };
                    }
                }

                var lblHeader = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblHeaderData,
                    Text = txtHeaderData.GetValueOrDefault("").Trim(),
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                };

                var lblData = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblData,
                    Text = txtData.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                };

                if (detail != null && detail.Length > 0)
                {
                    for (var i = 0; i < countDetail; i++)
                    {
                        RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        lblDetails.Add(new Label()
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.Start,
                            Style = LblDetail,
                            TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                            Text = detail[i].GetValueOrDefault("").Trim()
                        });
                    }
                }


                // Add order sets drawing order: default at the bottom, main icon above it, URL
                // icon on top.
                if (imgPathDefault != null)
                {
                    Children.Add(imgIconDefault, 0, 0);
                    Grid.SetRowSpan(imgIconDefault, iRowCount);
                }

                Children.Add(imgIcon, 0, 0);
                Grid.SetRowSpan(imgIcon, iRowCount);

                // Added last, so when present it covers the main and default icons in the shared
                // cell.
                if (imgPathUrl != null)
                {
                    Children.Add(imgIconUrl, 0, 0);
                    Grid.SetRowSpan(imgIconUrl, iRowCount);
                }

                Children.Add(lblHeader, 1, 0);
                Children.Add(lblData, 1, 1);

                int rowCounter = 2;
                foreach (var label in lblDetails)
                {
                    if (label != null)
                    {
                        if (rowCounter == 2)
                        {
                            label.Margin = new Thickness(0, 3, 0, 0);
                        }

                        Children.Add(label, 1, rowCounter);
                        rowCounter++;
                    }
                }
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Multi-pair variant: header/value pairs stack in a text column, with a fixed-height
        /// spacer row between pairs. Pair count is the longer array's length. A shorter array is
        /// padded with single-space labels.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string[] txtHeaderData, string[] txtData, double spacing = 15, double marginTop = 0, double marginBotton = 0)
        {
            // Throws only when both arrays are null. If one is null, the other alone sets the pair
            // count.
            if (txtHeaderData == null && txtData == null)
                throw new ArgumentNullException("txtHeaderData and txtData");

            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            // Three columns: the icon, a fixed 20-unit gap, and the text column. The text labels
            // go in column 2.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var lblColumn1s = new List<Label>();
            var lblColumn2s = new List<Label>();

            var iRowCount = 2;
            var rowDefinitionCount = 0;

            int countTxtHeaderData = 0;
            int countTxtData = 0;

            if (txtHeaderData != null)
                countTxtHeaderData = txtHeaderData.Length;

            if (txtData != null)
                countTxtData = txtData.Length;

            // Twice the larger array length. For example, 3 headers and 2 values give iRowCount 6.
            // Only the first half of it (3) is later used as the pair count.
            if (countTxtHeaderData >= countTxtData)
                iRowCount = countTxtHeaderData * 2;
            else
                iRowCount = countTxtData * 2;

            // A local variable, not the imgIcon field, so LoadImageFromUrl has no icon to update
            // on instances built here. The icon has no right margin because the 20-unit column
            // provides the gap.
            var imgIcon = new Image
            {
                Margin = new Thickness(0),
                WidthRequest = 30,
                HeightRequest = 30,
                Source = imgPath,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };

            // Adds a spacer row before every even x after 0, then one Auto row. For iRowCount 4
            // the rows are: auto, auto, spacer, auto, auto. That makes rowDefinitionCount 5, or
            // 3n−1 for n pairs. A spacing of zero or less turns the spacer row into an Auto row.
            for (int x = 0; x < iRowCount; x++)
            {
                if (x != 0 && x % 2 == 0)
                {
                    rowDefinitionCount++;
                    RowDefinitions.Add(new RowDefinition
                    {
                        Height = spacing > 0 ? new GridLength(spacing) : GridLength.Auto
                    });
                }
                rowDefinitionCount++;
                RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            }

            // iRowCount header labels are built, but the placement loop below uses only the first
            // iRowCount/2 of them.
            for (int i = 0; i < iRowCount; i++)
            {
                var lblHeader = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblHeaderData,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                };

                // Missing or blank entries fall back to a single space rather than an empty
                // string.
                lblHeader.Text = (txtHeaderData != null && txtHeaderData.Length > i) ? txtHeaderData[i].GetValueOrDefault("").Trim().GetValueOrDefault(" ") : " ";

                lblColumn1s.Add(lblHeader);
            }

            // Same padding rule for the values: an index past the end of txtData, or a null
            // txtData, gives a single-space label.
            for(int i = 0; i < iRowCount; i++)
            {
                var lblData = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblData,
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                };

                if(txtData !=null && txtData.Length > i)
                {
                    lblData.Text = txtData[i].GetValueOrDefault("").Trim();
                }

                else
                {
                    lblData.Text = " ";
                }
                lblColumn2s.Add(lblData);
            }

            // The icon spans every row including the spacers, so it sits centred beside the whole
            // list.
            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, rowDefinitionCount);

            int rowDesc = 0;
            // Each pair takes two rows and then skips the spacer. Pair 0 uses rows 0 and 1, pair 1
            // uses rows 3 and 4, and so on, matching the spacer positions created above.
            for(int i = 0; i < iRowCount/2; i++)
            {
                Children.Add(lblColumn1s[i], 2, rowDesc++);
                Children.Add(lblColumn2s[i], 2, rowDesc++);
                rowDesc++;
            }

        }

        /// <summary>
        /// Two-column footer variant: header, value and details span both star columns. When both
        /// column_0 and column_1 are non-empty, an extra row shows them side by side. An optional
        /// small arrow image goes in the icon column.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData, string txtData, string[] detail, string[] column_0, string[] column_1, double marginTop = 15, bool isAddImageArrow = false,ImageSource imgPathDefault = null)
        {
            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            // No horizontal margin on the grid itself. The icon's own 20-unit left margin provides
            // the indent.
            Margin = new Thickness(0, marginTop, 0, 0);
            Padding = new Thickness(0, 0, 0, 0);
            // The earlier RowSpacing of 0 is replaced here, so rows in this variant are 2 units
            // apart.
            RowSpacing = 2;

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Two equal star columns, so the side-by-side column stacks each get half of the text
            // width.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int countDetail = detail != null ? detail.Count() : 0;
            var hasColumn_0 = column_0 != null && column_0.Length > 0;
            var hasColumn_1 = column_1 != null && column_1.Length > 0;

            var iRowCount = countDetail + 2;
            // One extra Auto row exists only when both column arrays have content. iRowCount grows
            // with it so the icon spans that row too.
            if (hasColumn_0 && hasColumn_1)
            {
                RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                iRowCount += 1;
            }

            // Local icon, so the imgIcon field is not set by this constructor. The 20-unit margin
            // on both sides sets the indent of the whole block.
            Image imgIcon = new Image
            {
                Margin = new Thickness(20, 0, 20, 0),
                WidthRequest = 30,
                HeightRequest = 30,
                Source = imgPath,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };

            // The default icon here is always a CircleImage, whatever the main icon's shape.
            if (imgPathDefault != null)
            {
                imgIconDefault = new CircleImage
                {

                    Margin = new Thickness(20, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPathDefault,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }

            // Trim is called straight on txtHeaderData, and on txtData below, so both must be
            // non-null in this overload. Each detail element must be non-null for the same reason.
            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                Text = txtHeaderData.Trim()
            };

            var lblData = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Text = txtData.Trim()
            };
            var lblDetails = new List<Label>();
            // Each detail spans both text columns, and the row for it is added as the label is
            // built.
            if (detail != null && detail.Length > 0)
            {
                for (var i = 0; i < countDetail; i++)
                {
                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    var lblDetail = new Label()
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = LblDetail,
                        TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                        Text = detail[i].Trim(),
                    };

                    lblDetails.Add(lblDetail);
                }
            }

            // Starts as an empty StackLayout, so a missing or empty column array still gives a
            // valid, blank child.
            var lbl_0 = new StackLayout();
            if (column_0 != null && column_0.Length > 0)
            {
                lbl_0 = SetColumn(column_0);
            }
            var lbl_1 = new StackLayout();
            if (column_1 != null && column_1.Length > 0)
            {
                lbl_1 = SetColumn(column_1);
            }
            // Layered under imgIcon by add order, as in the other constructors.
            if (imgPathDefault != null)
            {
                Children.Add(imgIconDefault, 0, 0);
                Grid.SetRowSpan(imgIconDefault, iRowCount);
            }

            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, iRowCount);

            // Header and value span columns 1 and 2 so they can use the full text width.
            Children.Add(lblHeader, 1, 0);
            Grid.SetColumnSpan(lblHeader, 2);

            Children.Add(lblData, 1, 1);
            Grid.SetColumnSpan(lblData, 2);

            int rowCounter = 2;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    Children.Add(label, 1, rowCounter);
                    Grid.SetColumnSpan(label, 2);
                    rowCounter++;
                }
            }
            // The two column stacks go in the row after the last detail (rowCounter = 2 + number
            // of details), which is the extra row reserved above.
            if (hasColumn_0 && hasColumn_1)
            {
                Children.Add(lbl_0, 1, rowCounter);
                Children.Add(lbl_1, 2, rowCounter);
            }

            // The arrow goes in column 0 at rowCounter. When both column arrays are present that
            // is the column-stack row; otherwise it is the row right after the last detail. End
            // alignment pushes it to the bottom of that cell.
            if (isAddImageArrow)
            {
                Children.Add(new StackLayout
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    Children = {
                                    new Image
                                    {
                                        Margin = new Thickness(0),
                                        WidthRequest = 13,
                                        HeightRequest = 13,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center,
                                        Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png")
                                    },
                    }
                }, 0, rowCounter);
            }
        }
        /// <summary>
        /// Turns a two-entry array into a vertical pair: entry 0 as a grey header-style label and
        /// entry 1 as a bold black value 2 units below it. Entries past index 1 are ignored, and a
        /// missing entry 1 gives empty text. Text is not trimmed here. A null or empty array
        /// returns a bare StackLayout.
        /// </summary>
        private StackLayout SetColumn(string[] data)
        {
            StackLayout stack = new StackLayout();
            if (data != null && data.Count() > 0)
            {
                stack.Padding = new Thickness(0);
                stack.Margin = new Thickness(0, 0, 0, 0);
                stack.Spacing = 0;
                // Header-styled first line of the column, using the same style and colour as the
                // main header label.
                Label volume = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblHeaderData,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                    Text = data.Count() > 0 ? data[0] : ""
                };
                // Value-styled second line. Its 2-unit top margin adds to the stack's zero
                // spacing.
                Label balance = new Label()
                {
                    Margin = new Thickness(0, 2, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblData,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    Text = data.Count() > 1 ? data[1] : ""
                };
                stack.Children.Add(volume);
                stack.Children.Add(balance);
            }
            return stack;
        }

        /// <summary>
        /// Variant that picks at run time between a circular or square icon and between a bold or
        /// grey header. All four candidate elements are built, but only the chosen icon and header
        /// are added to the grid.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData, string txtData, string[] detail, bool IsCropImage, bool IsBigHeader, double marginTop = 15, double marginBotton = 0)
        {
            // This constructor does not call InitialStyle, which has an empty body anyway.
            RowSpacing = 0;
            ColumnSpacing = 0;

            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int countDetail = 0;
            if (detail != null)
                countDetail = detail.Length;

            var iRowCount = countDetail + 2;

            var lblDetails = new List<Label>();

            // Circular version of the icon, used when IsCropImage is true. It is a local, so the
            // imgIcon field is not set.
            var imgIcon = new CircleImage
            {
                Margin = new Thickness(0, 0, 20, 0),
                WidthRequest = 30,
                HeightRequest = 30,
                Source = imgPath,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };

            // Big header: uses the value style and black colour, so the header looks like the bold
            // value line.
            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Text = txtHeaderData.GetValueOrDefault("").Trim()
            };

            // Square fallback icon with the same source, used when IsCropImage is false.
            var imgIcon1 = new Image
            {
                Margin = new Thickness(0, 0, 20, 0),
                WidthRequest = 30,
                HeightRequest = 30,
                Source = imgPath,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };

            // Thin header: the usual grey sub-body style, used when IsBigHeader is false.
            var lblHeaderThin = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                Text = txtHeaderData.GetValueOrDefault("").Trim()
            };

            var lblData = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Text = txtData.GetValueOrDefault("").Trim().GetValueOrDefault(" ")
            };

            if (detail != null && detail.Length > 0)
            {
                for (var i = 0; i < countDetail; i++)
                {
                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    var lblDetail = new Label()
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = LblDetail,
                        TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                        Text = detail[i].GetValueOrDefault("").Trim()
                    };

                    lblDetails.Add(lblDetail);
                }
            }

            // Only one icon is added. The other built element is simply left unused.
            if (IsCropImage)
            {
                Children.Add(imgIcon, 0, 0);
                Grid.SetRowSpan(imgIcon, iRowCount);
            }
            else
            {
                Children.Add(imgIcon1, 0, 0);
                Grid.SetRowSpan(imgIcon1, iRowCount);
            }

            if (IsBigHeader)
            {
                Children.Add(lblHeader, 1, 0);
            }
            else
            {
                Children.Add(lblHeaderThin, 1, 0);
            }

            Children.Add(lblData, 1, 1);

            int rowCounter = 2;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    if (rowCounter == 2)
                    {
                        // The first detail here gets a 5-unit top gap, larger than the 3 used by
                        // other variants.
                        label.Margin = new Thickness(0, 5, 0, 0);
                    }

                    Children.Add(label, 1, rowCounter);
                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Two-level variant: a top section (header, value, details) over a lower area with an
        /// optional left section and an optional right section. The lower sections sit side by
        /// side, starting at the same row. The icon spans the top section plus the taller lower
        /// section.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData1, string txtData1, string[] detail1, string txtHeaderData2Left, string txtData2Left, string[] detail2Left,
            string txtHeaderData2Right, string txtData2Right, string[] detail2Right, double marginTop = 15, double marginBotton = 0, bool circleIcon = false,
            bool? isAddImageArrow= null)
        {
            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            // numberRowRemaining holds the number of grid columns: 2 by default, or 3 when a
            // right-hand header is given, which adds a column for the right section.
            var numberRowRemaining = 2;

            if (!((txtHeaderData2Right).GetValueOrDefault("").IsNullOrEmpty()))
            {
                numberRowRemaining = 3;
            }


            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Runs once when numberRowRemaining is 3, adding the second star column. With 2 the
            // loop body never runs.
            for (int i = 2; i < numberRowRemaining; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }



            int countDetail1 = 0;
            if (detail1 != null)
                countDetail1 = detail1.Length;

            // rc1 starts as the top section's row count. For example, two top details give rc1 4.
            var rc1 = countDetail1 + 2;

            var lblDetails = new List<Label>();

            if (circleIcon)
            {
                imgIcon = new CircleImage
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }
            else
            {
                imgIcon = new Image
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }

            // Separate counters track the next free row for the top section, the left section and
            // the right section.
            var rowCounter = 0;
            var rowCounterLeft = 0;
            var rowCounterRight = 0;

            lblDetails = new List<Label>();
            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = txtHeaderData1.GetValueOrDefault("").Trim(),
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
            };

            var lblData = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = txtData1.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            if (detail1 != null && detail1.Length > 0)
            {
                for (var i = 0; i < countDetail1; i++)
                {
                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    var lblDetail = new Label()
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = LblDetail,
                        TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                        Text = detail1[i].GetValueOrDefault("").Trim()
                    };

                    lblDetails.Add(lblDetail);
                }
            }

            // The top header goes in row 0 and its value in row 1, and rowCounter ends at 2.
            Children.Add(lblHeader, 1, rowCounter++);
            Children.Add(lblData, 1, rowCounter++);
            // With three columns, the top section spans both text columns so it is not squeezed
            // into the left one.
            if (numberRowRemaining > 2)
            {
                Grid.SetColumnSpan(lblHeader, numberRowRemaining - 1);
                Grid.SetColumnSpan(lblData, numberRowRemaining - 1);
            }


            // After the loop rowCounter equals 2 plus the number of top details, which is the
            // first row free for the lower sections.
            rowCounter = 2;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    if (rowCounter == 2)
                    {
                        label.Margin = new Thickness(0, 0, 0, 0);
                    }

                    Children.Add(label, 1, rowCounter);
                    rowCounter++;

                    if (numberRowRemaining > 2)
                    {
                        Grid.SetColumnSpan(label, numberRowRemaining - 1);
                    }
                }
            }

            // rc2 stays 0 when the left header is empty. It then counts as no rows in the icon
            // span.
            var rc2 = 0;
            if (!((txtHeaderData2Left).GetValueOrDefault("").IsNullOrEmpty()))
            {
                // countDetail1 is reassigned only when detail2Left is non-null. Otherwise it keeps
                // its previous value from the top section's detail count, and rc2 is computed from
                // that.
                if (detail2Left != null)
                    countDetail1 = detail2Left.Length;

                rc2 = countDetail1 + 2;

                lblDetails = new List<Label>();
                // A 5-unit top margin separates each lower section's header from the section
                // above.
                lblHeader = new Label()
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblHeaderData,
                    Text = txtHeaderData2Left.GetValueOrDefault("").Trim(),
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                };

                lblData = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblData,
                    Text = txtData2Left.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                };

                if (detail2Left != null && detail2Left.Length > 0)
                {
                    for (var i = 0; i < countDetail1; i++)
                    {
                        RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        var lblDetail = new Label()
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.Start,
                            Style = LblDetail,
                            TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                            Text = detail2Left[i].GetValueOrDefault("").Trim()
                        };

                        lblDetails.Add(lblDetail);
                    }
                }

                // Both lower sections start directly below the last top-section row. Left and
                // right share the same starting row.
                rowCounterLeft = rowCounter;

                // The left section goes in column 1, so in the two-column layout it has the whole
                // text width.
                Children.Add(lblHeader, 1, rowCounterLeft++);
                Children.Add(lblData, 1, rowCounterLeft++);

                foreach (var label in lblDetails)
                {
                    if (label != null)
                    {
                        label.Margin = new Thickness(0, 0, 0, 0);

                        // The first detail goes in the row right after the section's value label.
                        Children.Add(label, 1, rowCounterLeft);
                        rowCounterLeft++;
                    }
                }
            }

            var rc3 = 0;
            // The right section exists only when its header is non-empty. That same condition
            // created the third column, so column 2 is defined whenever this block runs.
            if (!((txtHeaderData2Right).GetValueOrDefault("").IsNullOrEmpty()))
            {
                if (detail2Right != null)
                    countDetail1 = detail2Right.Length;

                rc3 = countDetail1 + 2;
                lblDetails = new List<Label>();
                lblHeader = new Label()
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblHeaderData,
                    Text = txtHeaderData2Right.GetValueOrDefault("").Trim(),
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                };

                lblData = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = LblData,
                    Text = txtData2Right.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                };

                if (detail2Right != null && detail2Right.Length > 0)
                {
                    for (var i = 0; i < countDetail1; i++)
                    {
                        RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        var lblDetail = new Label()
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.Start,
                            Style = LblDetail,
                            TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                            Text = detail2Right[i].GetValueOrDefault("").Trim()
                        };

                        lblDetails.Add(lblDetail);
                    }
                }

                // Starts at the same row as the left section, so the two sections line up side by
                // side.
                rowCounterRight = rowCounter;

                // The right section uses column 2, the column added earlier when this header is
                // present.
                Children.Add(lblHeader, 2, rowCounterRight++);
                Children.Add(lblData, 2, rowCounterRight++);

                foreach (var label in lblDetails)
                {
                    if (label != null)
                    {
                        label.Margin = new Thickness(0, 0, 0, 0);

                        Children.Add(label, 2, rowCounterRight);
                        rowCounterRight++;
                    }
                }
            }

            // Adds the taller lower section to the top count. For example, top rc1 3 (one detail),
            // left rc2 4 (two details) and right rc3 2 (no details) give rc1 7, so the icon spans
            // rows 0..6.
            rc1 += (rc2 >= rc3) ? rc2 : rc3;

            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, rc1);

            // A null isAddImageArrow counts as false, so the arrow is shown only when true is
            // passed.
            if (isAddImageArrow.GetValueOrDefault(false))
            {
                // With no lower sections, rc1 is bumped one more, so the arrow lands one row below
                // the first row after the icon's span.
                if (rc2 == 0 && rc3 == 0)
                {
                    rc1++;
                }
                Children.Add(new StackLayout
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    Children = {
                                    new Image
                                    {
                                        Margin = new Thickness(0),
                                        WidthRequest = 13,
                                        HeightRequest = 13,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center,
                                        Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png")
                                    },
                    }
                }, 0, rc1);
            }
        }

        /// <summary>
        /// Two-value variant: the header is followed by two stacked value lines, then details, with
        /// an optional caller-supplied detail colour.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData, string txtData1, string txtData2, string[] detail, double marginTop = 15, double marginBotton = 0, bool circleIcon = false, Color? detailTextColor = null)
        {
            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            // Three fixed Auto rows: header in row 0, first value in row 1, second value in row 2.
            // Details follow from row 3.
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int countDetail = 0;
            if (detail != null)
                countDetail = detail.Length;

            var iRowCount = countDetail + 2;

            var lblDetails = new List<Label>();

            if (circleIcon)
            {
                imgIcon = new CircleImage
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }
            else
            {
                imgIcon = new Image
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }

            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = txtHeaderData.GetValueOrDefault("").Trim(),
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
            };

            var lblData1 = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = txtData1.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            var lblData2 = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = txtData2.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            if (detail != null && detail.Length > 0)
            {
                // Without a caller colour, details use BrownishGrayTwoColor. There is no keyword
                // check in this variant, so every detail gets the same colour.
                if (detailTextColor == null)
                    detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];
                for (var i = 0; i < countDetail; i++)
                {
                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    lblDetails.Add(new Label()
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = LblDetail,
                        TextColor = detailTextColor.Value,
                        Text = detail[i].GetValueOrDefault("").Trim()
                    });
                }
            }

            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, iRowCount);

            Children.Add(lblHeader, 1, 0);
            Children.Add(lblData1, 1, 1);
            // The second value gets its own row directly under the first.
            Children.Add(lblData2, 1, 2);

            // Details start at 3 because three rows are already taken. Only the detail in row 3
            // gets the 3-unit top gap.
            int rowCounter = 3;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    if (rowCounter == 3)
                    {
                        label.Margin = new Thickness(0, 3, 0, 0);
                    }

                    Children.Add(label, 1, rowCounter);
                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Empty body. Every call from the constructors leaves the view unchanged.
        /// </summary>
        void InitialStyle()
        {
            
        }

        /// <summary>
        /// Points the main icon at a remote image. Null or empty strings are ignored. An invalid
        /// URI makes the Uri constructor throw, and that exception is caught and discarded, so the
        /// current image stays.
        /// </summary>
        public void LoadImageFromUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    // On instances whose constructor kept the icon in a local, imgIcon is null
                    // here. The resulting exception is swallowed by the same catch, so the call
                    // has no effect.
                    imgIcon.Source = ImageSource.FromUri(new Uri(url));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Suffix variant: the value line is a horizontal row holding the wrapping value label
        /// followed by an optional suffix label. Details that match the effective keywords switch
        /// to black with the wrapping bold style.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData, string txtData, string[] detail, string suffixdate, double marginTop = 15, double marginBotton = 0, bool circleIcon = false, Color? detailTextColor = null, double WidthRequestIcon = 30d, double HeightRequestIcon = 30d, bool imgLayout = false)
        {
            InitialStyle();

            RowSpacing = 0;
            ColumnSpacing = 0;

            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // With GridUnitType.Auto the 1 is ignored, so the text column sizes to its content
            // rather than filling the remaining width.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            int countDetail = 0;
            if (detail != null)
                countDetail = detail.Length;

            var iRowCount = countDetail + 2;

            var lblDetails = new List<Label>();

            if (circleIcon)
            {
                // Same exact-match rule as in the first constructor: for "Schedule" the imgLayout
                // mapping is reversed, true giving Center and false giving StartAndExpand.
                if (txtHeaderData =="Schedule")
                {
                    imgIcon = new CircleImage
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = WidthRequestIcon,
                        HeightRequest = HeightRequestIcon,
                        Source = imgPath,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = imgLayout ? LayoutOptions.Center : LayoutOptions.StartAndExpand,
                        Aspect = Aspect.AspectFill
                    };
                }
                else
                {
                    imgIcon = new CircleImage
                    {
                        Margin = new Thickness(0, 0, 20, 0),
                        WidthRequest = WidthRequestIcon,
                        HeightRequest = HeightRequestIcon,
                        Source = imgPath,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = imgLayout ? LayoutOptions.StartAndExpand : LayoutOptions.Center,
                        Aspect = Aspect.AspectFill
                    };
                }
            }
            else
            {
                imgIcon = new Image
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    WidthRequest = WidthRequestIcon,
                    HeightRequest = HeightRequestIcon,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = imgLayout ? LayoutOptions.StartAndExpand : LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                };
            }

            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = txtHeaderData.GetValueOrDefault("").Trim(),
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
            };

            // Horizontal stack with zero spacing, so the suffix label, when present, sits directly
            // after the value text on the same line.
            StackLayout stackLayout1 = new StackLayout()
            {
                Margin = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                           new Label()
                           {
                            HorizontalOptions = LayoutOptions.Start,
                            Style = LblDataWrap,
                            Text = txtData.GetValueOrDefault("").Trim(),
                            TextColor = (Color)Application.Current.Resources["BlackColor"]
                           }
                }
            };

            // Blank or whitespace-only suffixes are skipped, leaving the value label alone in the
            // stack. The suffix's 3-unit bottom margin lifts it slightly against the value text.
            if (!string.IsNullOrWhiteSpace(suffixdate))
            {
                stackLayout1.Children.Add(new Label()
                {
                    Margin = new Thickness(0, 0, 0, 3),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)Application.Current.Resources["Style-Label-ActionBlack"],
                    Text = suffixdate.GetValueOrDefault("").Trim(),
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                });
            }

            if (detail != null && detail.Length > 0)
            {
                if (detailTextColor == null)
                    detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];
                for (var i = 0; i < countDetail; i++)
                {
                    // The style is reset to the detail style for each item. The colour is not
                    // reset: after a match, later details stay black but go back to the detail
                    // style.
                    var resource = LblDetail;
                    // A match uses the same tests as the first constructor: "effective" in any
                    // letter case, or the Thai phrase. It sets both black text and the wrapping
                    // bold value style.
                    if (detail[i].GetValueOrDefault("").Trim().ToLower().Contains("effective") || detail[i].GetValueOrDefault("").Trim().Contains("วันแรกที่รายการมีผล"))
                    {
                        detailTextColor = (Color)Application.Current.Resources["BlackColor"];
                        resource = LblDataWrap;
                    }

                    if (detailTextColor == null)
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];

                    RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    lblDetails.Add(new Label()
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = resource,
                        TextColor = detailTextColor.Value,
                        Text = detail[i].GetValueOrDefault("").Trim()
                    });
                }
            }

            Children.Add(imgIcon, 0, 0);
            Grid.SetRowSpan(imgIcon, iRowCount);

            Children.Add(lblHeader, 1, 0);
            // The value stack takes row 1 in place of a plain value label.
            Children.Add(stackLayout1, 1, 1);

            int rowCounter = 2;
            foreach (var label in lblDetails)
            {
                if (label != null)
                {
                    if (rowCounter == 2)
                    {
                        label.Margin = new Thickness(0, 3, 0, 0);
                    }

                    Children.Add(label, 1, rowCounter);
                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Minimal one-row variant: an icon and a single vertically centred label in a fixed-margin
        /// grid. The label uses the header style, but its colour comes from detailTextColor.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtDatal, Color? detailTextColor = null)
        {
            InitialStyle();

            if (detailTextColor == null)
                detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];
            RowSpacing = 0;
            ColumnSpacing = 0;

            // Margins are fixed at 20 left and right, 10 on top and 0 at the bottom. None are
            // parameters here.
            Margin = new Thickness(20, 10, 20, 0);
            Padding = new Thickness(0, 0, 0, 0);

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Always a new id object, so the icon and label get its default ids, with no way for
            // the caller to override them.
            SYRORELConfirmViewAutomationId automationId = new SYRORELConfirmViewAutomationId();

            imgIcon = new Image
            {
                Margin = new Thickness(0, 0, 20, 0),
                WidthRequest = 30,
                HeightRequest = 30,
                Source = imgPath,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                AutomationId = automationId.IconAutomationId
            };

            // Centring the label vertically keeps it level with the 30-unit icon in the same
            // single row.
            var lblHeader = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = LblHeaderData,
                Text = txtDatal.GetValueOrDefault("").Trim(),
                TextColor = (Color)detailTextColor,
                AutomationId = automationId.LabelHeaderAutomationId
            };

            Children.Add(imgIcon, 0, 0);
            Children.Add(lblHeader, 1, 0);

        }
    }
}
