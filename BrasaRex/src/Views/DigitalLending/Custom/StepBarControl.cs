/*
 * Builds a horizontal step indicator from a list of step descriptions. An outer grid holds a
 * 20-unit side column on each edge, an inner grid of step icons in its middle cell, and a progress
 * line on its bottom row. The constructor first sizes the inner grid's columns from the data. One
 * of the two LoadStyle methods then fills those columns with icons, numbers and the current step's
 * title. Last, the constructor lays a gray track under a yellow line for the active steps. The
 * constructor and the LoadStyle methods must advance columns in the same way for items to land in
 * the right cells.
 */
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class StepBarControl : Grid
    {
        /// <summary>
        /// Shared across all instances and loaded from images embedded in the assembly under these
        /// resource names.
        /// </summary>
        public static ImageSource ImageActive = ImageSource.FromResource("BrasaRex.Images.DigitalLending.stepbar.active_yellow.png");
        public static ImageSource ImageActiveChecked = ImageSource.FromResource("BrasaRex.Images.DigitalLending.stepbar.active_yellow_checked.png");
        public static ImageSource ImageUnActive = ImageSource.FromResource("BrasaRex.Images.DigitalLending.stepbar.unactive.png");

        /// <summary>
        /// Read once when the type is initialised, so these keys must already be in
        /// Application.Current.Resources before the control is first used.
        /// </summary>
        public static Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public static Color LineGray = (Color)Application.Current.Resources["LineSeparatorColor"];
        public static Color blackColor = (Color)Application.Current.Resources["BlackColor"];

        /// <summary>
        /// Builds a new Style on every read, giving each label its own instance with the bold
        /// condensed font at size 11 and black text. A TextColor set directly on a label still
        /// overrides this setter.
        /// </summary>
        public static Style LabelStyle
        {
            get
            {
                var labelStyle = new Style(typeof(Label));
                labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" });
                labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 11d });
                labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = blackColor });

                return labelStyle;
            }
        }

        /// <summary>
        /// Normal gives every step an active or inactive circle with its number. ActiveChecked
        /// shows finished active steps as a checked image without a number.
        /// </summary>
        public enum StyleType
        {
            Normal,
            ActiveChecked
        }
        /// <summary>
        /// One step of the bar. IsActive chooses the icon and counts toward the yellow progress
        /// line. IsCurrentStep adds a column holding DisplayTitle right after the step's icon.
        /// </summary>
        public class DataModel
        {
            public bool IsActive { get; set; }
            public bool IsCurrentStep { get; set; }
            public string DisplayNumber { get; set; }
            public string DisplayTitle { get; set; }
            /// <summary>
            /// Icon size in device-independent units. The icon's column is this width plus 8, so
            /// the default gives 32-unit columns.
            /// </summary>
            public double WidthRequest { get; set; } = 24;
            public double HeightRequest { get; set; } = 24;
        }

        private StyleType StyleTypeX { get; set; }
        private List<DataModel> DataList { get; set; }

        /// <summary>
        /// A null list is treated as empty, which yields no step columns and only the gray track.
        /// </summary>
        public StepBarControl(List<DataModel> dataList, StyleType styleType = StyleType.Normal)
        {
            try
            {
                RowSpacing = 0;
                ColumnSpacing = 0;

                // Four rows: an 8-unit top gap, the auto-height icon row, a 15-unit gap, and an
                // auto-height row for the progress line.
                RowDefinitions.Add(new RowDefinition()
                {
                    Height = 8
                });

                RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });

                RowDefinitions.Add(new RowDefinition()
                {
                    Height = 15
                });

                RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });

                // Side columns of 20 units surround a star column, so the steps use the middle
                // width while the progress line below spans all three columns.
                ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = 20
                    }
                );

                ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                );

                ColumnDefinitions.Add(
                    new ColumnDefinition()
                    {
                        Width = 20
                    }
                );

                DataList = dataList ?? new List<DataModel>();
                StyleTypeX = styleType;

                var grid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                };

                grid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });

                // The inner grid goes in the middle column of the icon row.
                Children.Add(grid, 1, 1);

                // Extra width added to each icon's column.
                int space = 8;
                int end = 0;
                foreach (var item in this.DataList)
                {
                    // Each step gets one fixed column, and the current step also gets a star
                    // column that takes the remaining width for its title. Example: three 24-unit
                    // steps with the second one current give columns 32, 32, star, 32.
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (item.WidthRequest + space) });

                    if (item.IsCurrentStep)
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        });
                    }

                    // end counts active steps wherever they sit in the list, not a leading run.
                    if (item.IsActive)
                    {
                        end += 1;
                    }
                }

                // Total inner columns, star columns included; in the example above count is 4.
                int count = grid.ColumnDefinitions.Count;

                switch (StyleTypeX)
                {
                    case StyleType.Normal:
                        LoadStyleLoadStyle_Normal(ref grid);
                        break;
                    case StyleType.ActiveChecked:
                        LoadStyleLoadStyle_ActiveChecked(ref grid);
                        break;
                    // Reached only for StyleType values outside the two named members, which fall
                    // back to the Normal layout.
                    default:
                        LoadStyleLoadStyle_Normal(ref grid);
                        break;
                }

                // Full-width gray track, added first so that any yellow line added later to the
                // same cell draws above it.
                var lineView = new BoxView()
                {
                    Color = LineGray,
                    HeightRequest = 1
                };

                Children.Add(lineView, 0, 3);
                Grid.SetColumnSpan(lineView, 3);

                // With no active steps only the gray track is shown.
                if (end > 0)
                {
                    // When active steps cover every column but at most one, the whole track turns
                    // yellow. Example: the three-step layout above with all three active gives 3 +
                    // 1 >= 4, so a single full-width yellow line is used.
                    if (end + 1 >= count)
                    {
                        var lineView2 = new BoxView()
                        {
                            Color = LineYellow,
                            HeightRequest = 1
                        };

                        Children.Add(lineView2, 0, 3);
                        Grid.SetColumnSpan(lineView2, 3);
                    }
                    else
                    {
                        // Otherwise a one-unit-high grid with count equal star columns is laid
                        // over the track, and its first end columns are filled yellow. The yellow
                        // share is therefore end/count of the full width, whatever the icon
                        // columns measure. Example: count 6 and end 2 colour the first third.
                        var gridLine = new Grid()
                        {
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                            BackgroundColor = Color.Transparent
                        };

                        gridLine.RowDefinitions.Add(new RowDefinition()
                        {
                            Height = new GridLength(1, GridUnitType.Absolute)
                        });

                        for (int y = 1; y <= count; y++)
                        {
                            gridLine.ColumnDefinitions.Add(new ColumnDefinition()
                            {
                                Width = new GridLength(1, GridUnitType.Star)
                            });
                        }

                        for (int i = 0; i < end; i++)
                        {
                            gridLine.Children.Add(new BoxView()
                            {
                                Color = LineYellow
                            }, i, 0);
                        }

                        Children.Add(gridLine, 0, 3);
                        Grid.SetColumnSpan(gridLine, 3);
                    }
                }

                // The control is its own binding context.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                // A failure while building is caught here, so the control keeps whatever rows,
                // columns and children were added before it.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Places each step's icon and number label in the same inner column, the label drawn over
        /// the icon. The current step's title goes in the star column that follows it.
        /// </summary>
        void LoadStyleLoadStyle_Normal(ref Grid grid)
        {
            // i starts at -1 and is incremented before use, so the first step lands in column 0.
            // It must advance exactly as the constructor added columns.
            int i = -1;
            foreach (var item in this.DataList)
            {
                i += 1;

                grid.Children.Add(new Image
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = item.IsActive ? ImageActive : ImageUnActive,
                    WidthRequest = item.WidthRequest,
                    HeightRequest = item.HeightRequest,
                }, i, 0);

                grid.Children.Add(new BrasaRex.Views.Custom.CustomLabel
                {
                    Style = LabelStyle,
                    Text = item.DisplayNumber,
                    Margin = new Thickness(0, 0, 0, 0),
                    LineBreakMode = LineBreakMode.NoWrap,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    BackgroundColor = Color.Transparent,
                    IsEllipsize = false
                }, i, 0);

                // Moves onto the star column the constructor added for the current step, so the
                // title lands there and the next step shifts one column to the right.
                if (item.IsCurrentStep)
                {
                    i += 1;

                    grid.Children.Add(new BrasaRex.Views.Custom.CustomLabel
                    {
                        Style = LabelStyle,
                        Text = item.DisplayTitle,
                        Margin = new Thickness(5, 0, 0, 0),
                        LineBreakMode = LineBreakMode.NoWrap,
                        MaxLines = 1,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Start,
                        BackgroundColor = Color.Transparent,
                        TextColor = (Color)Application.Current.Resources["BlackColor"],
                        IsEllipsize = false
                    }, i, 0);
                }
            }
        }

        /// <summary>
        /// Walks columns the same way as the Normal style, but the icon depends on each step's
        /// state. The current step gets an active or inactive circle with its number, other active
        /// steps only a checked image, and inactive steps an inactive circle with its number.
        /// </summary>
        void LoadStyleLoadStyle_ActiveChecked(ref Grid grid)
        {
            int i = -1;
            foreach (var item in this.DataList)
            {
                i += 1;

                if (item.IsCurrentStep)
                {
                    grid.Children.Add(new Image
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        Aspect = Aspect.AspectFit,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Source = item.IsActive ? ImageActive : ImageUnActive,

                        WidthRequest = item.WidthRequest,
                        HeightRequest = item.HeightRequest,
                    }, i, 0);

                    grid.Children.Add(new BrasaRex.Views.Custom.CustomLabel
                    {
                        Style = LabelStyle,
                        Text = item.DisplayNumber,
                        Margin = new Thickness(0, 0, 0, 0),
                        LineBreakMode = LineBreakMode.NoWrap,
                        MaxLines = 1,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = Color.White,
                        BackgroundColor = Color.Transparent,
                        IsEllipsize = false
                    }, i, 0);
                }
                else if (item.IsActive)
                {
                    // No number label is added here, so the checked image stands alone in its
                    // column.
                    grid.Children.Add(new Image
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        Aspect = Aspect.AspectFit,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Source = ImageActiveChecked,

                        WidthRequest = item.WidthRequest,
                        HeightRequest = item.HeightRequest,
                    }, i, 0);
                }
                else
                {
                    grid.Children.Add(new Image
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        Aspect = Aspect.AspectFit,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Source = ImageUnActive,

                        WidthRequest = item.WidthRequest,
                        HeightRequest = item.HeightRequest,
                    }, i, 0);

                    grid.Children.Add(new BrasaRex.Views.Custom.CustomLabel
                    {
                        Style = LabelStyle,
                        Text = item.DisplayNumber,
                        Margin = new Thickness(0, 0, 0, 0),
                        LineBreakMode = LineBreakMode.NoWrap,
                        MaxLines = 1,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = Color.White,
                        BackgroundColor = Color.Transparent,
                        IsEllipsize = false
                    }, i, 0);
                }

                // Same column skip as in the Normal style, keeping the title and later steps
                // aligned with the columns the constructor created.
                if (item.IsCurrentStep)
                {
                    i += 1;

                    grid.Children.Add(new BrasaRex.Views.Custom.CustomLabel
                    {
                        Style = LabelStyle,
                        Text = item.DisplayTitle,
                        Margin = new Thickness(5, 0, 0, 0),
                        LineBreakMode = LineBreakMode.NoWrap,
                        MaxLines = 1,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Start,
                        BackgroundColor = Color.Transparent,
                        TextColor = (Color)Application.Current.Resources["BlackColor"],
                        IsEllipsize = false
                    }, i, 0);
                }
            }
        }
    }
}
