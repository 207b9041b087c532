/*
 * Builds small receipt blocks that show a QR code decoded from a base64 string. The first
 * constructor makes a single auto-height row that holds only a 63-point image, aligned by the
 * caller's LayoutOptions. The second lays out a 3:2 two-column row: a header and reference label
 * on the left, and an 84-point image plus a description on the right. It then either draws a
 * bottom line through SyrorelReceiptView.AddBottomLine or widens the bottom margin. In both
 * constructors the image joins its parent only once loading has finished.
 */
using System;
using System.IO;

using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelMiniQRView : Grid
    {
        public SyrorelMiniQRView(string QRCimagevalue, LayoutOptions layoutOption)
        {
            Margin = new Thickness(0, 10, 0, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });
            var receipt_QR_image = new Image
            {
                HeightRequest = 63,
                WidthRequest = 63,
                BackgroundColor = Color.White,
                HorizontalOptions = layoutOption,
                Margin = new Thickness(0, 4, 0, 0)
            };

            // The image is added to the layout only after it reports not loading, and only once,
            // even though every later property change runs this again.
            receipt_QR_image.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs args) =>
            {
                if (!receipt_QR_image.IsLoading && !Children.Contains(receipt_QR_image))
                {
                    Children.Add(receipt_QR_image);
                };
            };
            // The base64 text is decoded inside the stream factory, so a malformed string raises
            // FormatException when the image opens the stream, not when the constructor runs. The
            // handler above is attached before Source is set so the loading change is observed.
            receipt_QR_image.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(QRCimagevalue)));

        }

        public SyrorelMiniQRView(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc, bool isAddBottomLine, bool isMF = false)
        {
            Margin = new Thickness(30, 10, 30, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            // The left column takes three fifths of the width and the right column two fifths.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            StackLayout labelLayout = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };
            Children.Add(labelLayout, 0, 0);

            Label label_header = new Label
            {
                Text = txtHeaderData,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };

            label_header.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-RowHeader");
            labelLayout.Children.Add(label_header);

            Label label_data = new Label
            {
                Text = txtRef,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };

            // isMF only switches the style of the reference label.
            string style = isMF ? "Style-Label-Main-Receipt-RowData-NW-Normal" : "Style-Label-Main-Receipt-RowData";
            label_data.SetDynamicResource(StyleProperty, style);
            labelLayout.Children.Add(label_data);

            StackLayout dataLayout = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Margin = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Children.Add(dataLayout, 1, 0);

            var imgData = new Image
            {
                WidthRequest = 84,
                HeightRequest = 84,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 5, 5, 0)
            };

            // Uses the same deferred insertion as the first constructor. Because the image joins
            // dataLayout only after loading, its place beside labelIcon in this horizontal stack
            // depends on when loading completes.
            imgData.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs args) =>
            {
                if (!imgData.IsLoading && !dataLayout.Children.Contains(imgData))
                {
                    dataLayout.Children.Add(imgData);
                }
            };
            imgData.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(QRCImageValue)));

            Label labelIcon = new Label
            {
                Text = txtQRCDesc,
                WidthRequest = 84,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 5, 5, 0)
            };

            labelIcon.SetDynamicResource(StyleProperty, "Style-Label-Main-Receipt-QRCDesc");
            dataLayout.Children.Add(labelIcon);

            // The bottom line goes in row 1, under the single content row defined above.
            var row = 1;

            if (isAddBottomLine)
            {
                SyrorelReceiptView.AddBottomLine(this, row);
            }
            else
            {
                // Without a line, the bottom margin grows from 0 to 10 to keep spacing below the
                // block.
                Margin = new Xamarin.Forms.Thickness(30, 10, 30, 10);
            }
        }
    }
}
