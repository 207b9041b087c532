/*
 * Rebuilds this grid's rows and children each time ItemsSource is set to a List<ResultRowItem>;
 * any other value leaves the current layout untouched. The rebuild reads ItemTemplate at that
 * moment, so the template must be assigned before the items. With a template the grid has one star
 * column; without one it has an auto-width column for titles or icons and a star column for
 * details. Each item appends auto-height rows in list order: a mini QR row, or a title-and-details
 * row optionally followed by an arrow row.
 */
using BrasaRex.DTO;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Grid Wrapper that can specify rows and columns based on Header and Details.
    /// </summary>
    public class SyrorelResultListView : Grid
    {
        /// <summary>
        /// Setting this property drives the rebuild in OnPropertyChanged, and only a
        /// List&lt;ResultRowItem&gt; value is acted on.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource",
            typeof(IEnumerable), typeof(SyrorelResultListView));

        /// <summary>
        /// Read only during a rebuild, so changing it after ItemsSource has no effect until
        /// ItemsSource is set again.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate",
            typeof(DataTemplate), typeof(SyrorelResultListView));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public SyrorelResultListView()
        {
            // Horizontal gap between the title or icon column and the details column.
            ColumnSpacing = 25;
        }

        /// <summary>
        /// The rebuild clears rows, columns and children, then adds the columns and appends the
        /// rows; an empty list leaves columns but no rows or children.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(ItemsSource))
            {
                // Null, arrays and other collection types fail this match, so the previous rows
                // stay on screen.
                if (ItemsSource is List<ResultRowItem> items)
                {
                    // Clear
                    RowDefinitions.Clear();
                    ColumnDefinitions.Clear();
                    Children.Clear();

                    if (ItemTemplate != null)
                    {
                        ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    }
                    else
                    {
                        ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); // Label Column
                        ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star }); // Details Column
                    }

                    // Row indices follow append order; for items [A with AddRowArrow, B], A takes
                    // row 0, its arrow row 1 and B row 2.
                    foreach (ResultRowItem item in items)
                    {
                        // An item with a QR value gets only the QR row, and its AddRowArrow is not
                        // consulted.
                        if(string.IsNullOrEmpty(item.QRCimagevalue))
                        {
                            CreateRowItem(item);
                            if(item.AddRowArrow)
                            {
                                CreateBottomArrow();
                            }
                        }
                        else
                        {
                            CreateRowMiniQR(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a template, the QR view goes into the details column and the first column of the
        /// row is left empty.
        /// </summary>
        void CreateRowMiniQR(ResultRowItem item)
        {
            var rowDefinition = new RowDefinition { Height = GridLength.Auto };
            RowDefinitions.Add(rowDefinition);

            // Taken right after Add, this is the last index, RowDefinitions.Count - 1.
            int rowIndex = RowDefinitions.IndexOf(rowDefinition);

            if (ItemTemplate is DataTemplate dataTemplate)
            {
                var view = dataTemplate.CreateContent() as View;
                view.BindingContext = item;
                Children.Add(view, 0, rowIndex);
            }
            else
            {
                Children.Add(new SyrorelMiniQRView(item.QRCimagevalue, LayoutOptions.Start), 1, rowIndex);
            }
        }

        private void CreateRowItem(ResultRowItem item)
        {
            var rowDefinition = new RowDefinition { Height = GridLength.Auto };
            RowDefinitions.Add(rowDefinition);

            int rowIndex = RowDefinitions.IndexOf(rowDefinition);

            if (ItemTemplate is DataTemplate dataTemplate)
            {
                var view = dataTemplate.CreateContent() as View;
                view.BindingContext = item;
                Children.Add(view, 0, rowIndex);
            }
            else
            {
                // An empty Title puts an icon in the first cell instead of a label. ImageSource
                // wins over ImagePath, which is loaded as an embedded resource.
                if (string.IsNullOrEmpty(item.Title))
                {
                    // Create Image
                    var image = new Image();
                    if(item.ImageSource != null)
                    {
                        image.Source = item.ImageSource;
                    }
                    else
                    {
                        // An empty path falls back to an empty string, implicitly converted to an
                        // image source.
                        image.Source = string.IsNullOrEmpty(item.ImagePath)
                        ? "" : ImageSource.FromResource(item.ImagePath);
                    }

                    image.WidthRequest = 30;
                    image.HeightRequest = 30;
                    // The right margin of 20 adds to ColumnSpacing to separate the icon from the
                    // details.
                    image.Margin = new Thickness(0, 0, 20, 0);
                    Children.Add(image, 0, rowIndex);
                }
                else
                {
                    var labelTitle = new Label
                    {
                        Text = item.Title,
                        TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 4, 0, 0),
                    };
                    // As a dynamic resource, the style follows later changes to that resource,
                    // unlike the direct dictionary lookups used elsewhere in this class.
                    labelTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    Children.Add(labelTitle, 0, rowIndex);
                }

                // All detail items share one cell, column 1 of this row, stacked vertically in one
                // layout; Details must not be null here.
                var detailsLayout = new StackLayout();
                for (int i = 0; i < item.Details.Count; i++)
                {
                    var layoutItem = CreateDetailItem(item.Details[i]);
                    detailsLayout.Children.Add(layoutItem);
                }
                Children.Add(detailsLayout, 1, rowIndex);
            }
        }

        /// <summary>
        /// The arrow gets its own auto-height row in the first column, and the -5 bottom margin
        /// draws it toward the next row.
        /// </summary>
        void CreateBottomArrow()
        {
            var rowDefinition = new RowDefinition { Height = GridLength.Auto };
            RowDefinitions.Add(rowDefinition);

            var image = new Image();
            image.Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png");
            image.WidthRequest = 13;
            image.HeightRequest = 13;
            image.Margin = new Thickness(0, 0, 20, -5);

            this.Children.Add(image, 0, RowDefinitions.IndexOf(rowDefinition));
        }

        /// <summary>
        /// Blocks have zero spacing and stack as header (only if non-empty), then the main value
        /// label, then the sub-detail lines, following the call order below.
        /// </summary>
        StackLayout CreateDetailItem(ResultDetailItem detailItem)
        {
            var stackLayout = new StackLayout{ Spacing = 0 };
            stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            if(!string.IsNullOrEmpty(detailItem.Header))
            {
                var headerLabel = new Label
                {
                    Text = detailItem.Header,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };

                stackLayout.Children.Add(headerLabel);
            }

            CreateDetailLabel(stackLayout, detailItem);
            CreateSubDetailLabel(stackLayout, detailItem);

            return stackLayout;
        }

        /// <summary>
        /// The inner stack is added even when Details is null, leaving an empty child in the block.
        /// </summary>
        void CreateSubDetailLabel(StackLayout stackLayout, ResultDetailItem detailItem)
        {
            var stack = new StackLayout{ Orientation = StackOrientation.Vertical, Spacing = 0 };

            if(detailItem.Details != null)
            {
                foreach(string detail in detailItem.Details)
                {
                    var label = new Label
                    {
                        Text = detail,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                    };
                    stack.Children.Add(label);
                }
            }

            stackLayout.Children.Add(stack);
        }

        void CreateDetailLabel(StackLayout layout, ResultDetailItem item)
        {
            // When MaskDetailText is empty, the label is skipped if DetailText, its first entry,
            // or that entry's text is missing. When MaskDetailText is set, it is shown in place
            // of the DetailText entries.
            if (string.IsNullOrEmpty(item.MaskDetailText))
            {
                string valueText = item.DetailText?[0]?.Text;

                if (string.IsNullOrEmpty(valueText))
                    return;
            }

            // With no mask, reaching this line means the check above found DetailText[0].Text
            // non-empty, so this indexing only runs after that check.
            string valueText2 = string.IsNullOrEmpty(item.MaskDetailText)
                ? item.DetailText[0].Text : item.MaskDetailText;

            var label = new Label
            {
                Text = valueText2,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            label.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == VisualElement.HeightProperty.PropertyName)
                {
                    if(!string.IsNullOrEmpty(item.Header))
                    {
                        var temp = label.Height;
                    }
                }
            };

            // Appended after any header and before the sub-detail stack that CreateDetailItem adds
            // next.
            layout.Children.Add(label);
        }
    }

}
