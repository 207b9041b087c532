/*
 * Lays out a list of subject/detail pairs as a vertical table, one nested row grid per item. Every
 * bindable property is registered through one helper whose change callback rebuilds the whole
 * table. Setting any property, style or data, discards all rows and builds them again from
 * ItemsSource. Each rebuild reads the current style values, so property order only costs extra
 * rebuilds and does not change the result. Per row, the subject label's resolved font size decides
 * between a three-column layout and a stacked two-row layout.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    /// <summary>
    /// Rows of DglAppReview.DataModel, each led by the StyleDefImgPath image in a column
    /// StyleWidthRequest wide. Subject and detail sit side by side; when the labels' font size is
    /// above StyleThresholdFontSize (enlarged font) the detail goes under the subject.
    /// </summary>
    public class ComparisonTable : Grid
    {
        /// <summary>
        /// A plain List with no change notifications. Adding to the same instance, or assigning it
        /// again, does not rebuild, because an equal value raises no change; assign a new list
        /// instead.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(List<DglAppReview.DataModel>), null);
        public static readonly BindableProperty StyleDefImgPathProperty = Create(nameof(StyleDefImgPath), typeof(string), null);
        public static readonly BindableProperty StyleMarginSubjectColProperty = Create(nameof(StyleMarginSubjectCol), typeof(Thickness), default(Thickness));
        public static readonly BindableProperty StyleMarginDetailColProperty = Create(nameof(StyleMarginDetailCol), typeof(Thickness), default(Thickness));
        public static readonly BindableProperty StyleMarginRowProperty = Create(nameof(StyleMarginRow), typeof(Thickness), default(Thickness));
        /// <summary>
        /// One value sets the image's width, its height and the fixed first column of every row.
        /// </summary>
        public static readonly BindableProperty StyleWidthRequestProperty = Create(nameof(StyleWidthRequest), typeof(double), 16.0);
        /// <summary>
        /// Compared with the subject label's font size after its style is applied. Sizes equal to
        /// it keep the side-by-side layout.
        /// </summary>
        public static readonly BindableProperty StyleThresholdFontSizeProperty = Create(nameof(StyleThresholdFontSize), typeof(double), 18.0);

        public List<DglAppReview.DataModel> ItemsSource { get => (List<DglAppReview.DataModel>)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string StyleDefImgPath { get => (string)GetValue(StyleDefImgPathProperty); set => SetValue(StyleDefImgPathProperty, value); }
        public Thickness StyleMarginSubjectCol { get => (Thickness)GetValue(StyleMarginSubjectColProperty); set => SetValue(StyleMarginSubjectColProperty, value); }
        public Thickness StyleMarginDetailCol { get => (Thickness)GetValue(StyleMarginDetailColProperty); set => SetValue(StyleMarginDetailColProperty, value); }
        public Thickness StyleMarginRow { get => (Thickness)GetValue(StyleMarginRowProperty); set => SetValue(StyleMarginRowProperty, value); }
        public double StyleWidthRequest { get => (double)GetValue(StyleWidthRequestProperty); set => SetValue(StyleWidthRequestProperty, value); }
        public double StyleThresholdFontSize { get => (double)GetValue(StyleThresholdFontSizeProperty); set => SetValue(StyleThresholdFontSizeProperty, value); }

        public ComparisonTable()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

        /// <summary>
        /// All seven properties share this callback. A page that sets several of them in turn
        /// rebuilds the table once per property.
        /// </summary>
        private static BindableProperty Create(string name, Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(ComparisonTable), defaultValue, propertyChanged: (b, o, n) => ((ComparisonTable)b).Rebuild());
        }

        private void Rebuild()
        {
            try
            {
                // Both collections are emptied first, so rows from the previous list never remain
                // beside the new ones.
                Children.Clear();
                RowDefinitions.Clear();
                // A null list leaves the table empty. An empty list does the same, through the
                // loop below.
                if (ItemsSource == null) { return; }

                for (int i = 0; i < ItemsSource.Count; i++)
                {
                    DglAppReview.DataModel dataModel = ItemsSource[i];
                    // Each resource lookup throws if its key is missing. The catch then stops the
                    // loop, keeping the rows already added.
                    Label subject = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                        TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                        LineBreakMode = dataModel.SubjectLineBreakMode,
                        Margin = StyleMarginSubjectCol,
                        Text = dataModel.Subject
                    };
                    Label detail = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"],
                        TextColor = (Color)Application.Current.Resources["BlackColor"],
                        LineBreakMode = dataModel.DetailLineBreakMode,
                        Margin = StyleMarginDetailCol,
                        Text = dataModel.Detail
                    };
                    // For example, a style font of 20 against the default 18 sets newLine. The
                    // detail then goes to column 1, row 1 under the subject. At 16 a third star
                    // column is added, and the detail sits in column 2, row 0.
                    bool newLine = subject.FontSize > StyleThresholdFontSize;

                    Grid row = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = StyleMarginRow };
                    // The double converts to an absolute GridLength, so the icon column is exactly
                    // StyleWidthRequest wide.
                    row.ColumnDefinitions.Add(new ColumnDefinition { Width = StyleWidthRequest });
                    row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    if (!newLine)
                    {
                        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    row.Children.Add(new Image
                    {
                        Source = string.IsNullOrEmpty(StyleDefImgPath) ? null : ImageSource.FromFile(StyleDefImgPath),
                        WidthRequest = StyleWidthRequest,
                        HeightRequest = StyleWidthRequest,
                        VerticalOptions = LayoutOptions.Start,
                        Aspect = Aspect.AspectFit
                    }, 0, 0);
                    row.Children.Add(subject, 1, 0);
                    row.Children.Add(detail, newLine ? 1 : 2, newLine ? 1 : 0);

                    // One Auto row per item, so row i of the table holds item i.
                    RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    Children.Add(row, 0, i);
                }
            }
            catch (Exception exception)
            {
                // Failures are logged and not rethrown; the table keeps whatever was built before
                // the error.
                Helper.DebugError(this, exception);
            }
        }
    }
}
