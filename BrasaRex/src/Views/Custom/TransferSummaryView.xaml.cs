/*
 * Builds a summary grid from ResultRowItem values and adds one auto-height row each time the
 * BindingContext becomes such an item. Column 0 of that row holds either an image, when the item
 * has no title, or a title label. Column 1 holds a stack of detail blocks from CreateDetailItem.
 * Each block has an optional header, single-line styled text labels and plain sub-detail labels,
 * in that order. CreateBottomArrow adds its own row that holds a small arrow image.
 */
using System;
using BrasaRex.Renderers;
using BrasaRex.DTO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public partial class TransferSummaryView : ContentView
    {
        public TransferSummaryView()
        {
            InitializeComponent();
            // Rows are only ever added, so each new ResultRowItem context appends another row
            // below the earlier ones.
            this.BindingContextChanged += (object sender, EventArgs e) =>
            {
                if(BindingContext is ResultRowItem item)
                {
                    CreateRowItem(item);
                }
            };
        }

        void CreateRowItem(ResultRowItem item)
        {
            RowDefinition row = new RowDefinition { Height = GridLength.Auto };
            gridLayout.RowDefinitions.Add(row);
            // The new row is last, so its index equals the earlier row count: with two rows
            // already present, rowIndex is 2.
            int rowIndex = gridLayout.RowDefinitions.IndexOf(row);

            // A null or empty title selects the image layout. Otherwise a label goes in column 0
            // and that column's width is left unchanged.
            if (string.IsNullOrEmpty(item.Title))
            {
                gridLayout.ColumnDefinitions[0].Width = GridLength.Auto;
                Image image = new Image();
                // ImageSource takes precedence, and ImagePath is read as an embedded resource name
                // only when no source is set. An empty path assigns an empty string instead.
                if(item.ImageSource != null)
                {
                    image.Source = item.ImageSource;
                } else {
                    image.Source = string.IsNullOrEmpty(item.ImagePath) ? "" : ImageSource.FromResource(item.ImagePath);
                }
                image.VerticalOptions = LayoutOptions.Start;
                image.WidthRequest = 30;
                image.HeightRequest = 30;
                image.Margin = new Thickness(0, 0, 20, 0);
                gridLayout.Children.Add(image, 0, rowIndex);
            } else {
                // This sets the margin of the whole grid, not just of this row.
                gridLayout.Margin = new Thickness(0,10, 20, 0);
                Label label = new Label {
                    Text = item.Title,
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WarmGrayColor"],
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(40, 2, 0, 0)
                };
                // A dynamic resource keeps the label's style in step with the resource if it
                // changes at runtime.
                label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
                gridLayout.Children.Add(label, 0, rowIndex);
            }

            // All details share one cell (column 1, rowIndex), stacked vertically in one layout.
            StackLayout detailsLayout = new StackLayout();
            // When QRCimagevalue is set, every detail block gets its own mini QR view, so three
            // details produce three QR views.
            for (int i = 0; i < item.Details.Count; i++)
            {
                StackLayout detail = CreateDetailItem(item.Details[i]);
                if(!string.IsNullOrEmpty(item.QRCimagevalue)){
                    SyrorelMiniQRView miniQR = new SyrorelMiniQRView(item.QRCimagevalue, LayoutOptions.Start);
                    miniQR.Margin = new Thickness(10, 0, 0, 0);
                    detail.Children.Add(miniQR);
                }
                detailsLayout.Children.Add(detail);
            }
            gridLayout.Children.Add(detailsLayout, 1, rowIndex);
        }

        /// <summary>
        /// The negative bottom margin of -5 lets the arrow reach slightly below its row.
        /// </summary>
        void CreateBottomArrow()
        {
            RowDefinition row = new RowDefinition { Height = GridLength.Auto };
            gridLayout.RowDefinitions.Add(row);
            Image image = new Image();
            image.Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png");
            image.WidthRequest = 13;
            image.HeightRequest = 13;
            image.Margin = new Thickness(0, 0, 20, -5);
            gridLayout.Children.Add(image, 0, gridLayout.RowDefinitions.IndexOf(row));
        }

        StackLayout CreateDetailItem(ResultDetailItem detailItem)
        {
            StackLayout container = new StackLayout() { Spacing = 0 };
            container.VerticalOptions = LayoutOptions.FillAndExpand;

            // layout is the same object as container, so everything added to layout ends up in the
            // returned container.
            StackLayout layout = container;

            if (!string.IsNullOrEmpty(detailItem.Header))
            {
                // The style is read from the resources once, so later changes to the resource do
                // not reach this label. The indexer throws if a key is missing from the
                // application resources.
                Label label = new Label { Text = detailItem.Header, Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBodyMedium"], TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayTwoColor"], VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center };
                layout.Children.Add(label);
            }
            CreateDetailLabel(layout, detailItem);
            CreateSubDetailLabel(layout, detailItem);
            return layout;
        }

        private void CreateSubDetailLabel(StackLayout stackLayout, ResultDetailItem detailItem)
        {
            // A null Details list adds nothing, and each string becomes one label in list order.
            if (detailItem.Details != null)
            {
                foreach (string item in detailItem.Details)
                {
                    Label label = new Label { Text = item, Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"], VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayTwoColor"] };
                    stackLayout.Children.Add(label);
                }
            }
        }

        private void CreateDetailLabel(StackLayout layout, ResultDetailItem item)
        {
            // Each TextItem supplies its own text, style and color. Long text is cut to one line
            // and truncated at the tail.
            if (item.DetailText != null)
            {
                for (int i = 0; i < item.DetailText.Count; i++)
                {
                    TextItem text = item.DetailText[i];
                    Label label = new Label { Text = text.Text, Style = text.Style, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center, TextColor = text.Color};
                    label.MaxLines = 1;
                    label.LineBreakMode = LineBreakMode.TailTruncation;
                    layout.Children.Add(label);
                }
            }
        }
    }
}
