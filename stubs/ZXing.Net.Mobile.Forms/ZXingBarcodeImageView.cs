// Stand-in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView: an image of BarcodeValue encoded with the
// real ZXing.Net in BarcodeFormat (size and margins from BarcodeOptions), drawn black on white and handed
// to the Image as a PNG.
using System.IO;
using SkiaSharp;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeValueProperty =
            BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView), null, propertyChanged: Regenerate);

        public static readonly BindableProperty BarcodeFormatProperty =
            BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE, propertyChanged: Regenerate);

        public static readonly BindableProperty BarcodeOptionsProperty =
            BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView), null, propertyChanged: Regenerate);

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public BarcodeFormat BarcodeFormat
        {
            get => (BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        static void Regenerate(BindableObject bindable, object oldValue, object newValue)
            => ((ZXingBarcodeImageView)bindable).Regenerate();

        /// <summary>
        /// The barcode is encoded and drawn here in the view itself and handed over as
        /// Image.Source; in ZXing.Net.Mobile the view only holds these properties, and its platform
        /// renderer draws the barcode.
        /// </summary>
        void Regenerate()
        {
            if (string.IsNullOrEmpty(BarcodeValue))
            {
                Source = null;
                return;
            }
            var writer = new BarcodeWriterGeneric { Format = BarcodeFormat, Options = BarcodeOptions ?? new EncodingOptions() };
            BitMatrix matrix = writer.Encode(BarcodeValue);
            byte[] png;
            using (var bitmap = new SKBitmap(matrix.Width, matrix.Height, SKColorType.Gray8, SKAlphaType.Opaque))
            {
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        bitmap.SetPixel(x, y, matrix[x, y] ? SKColors.Black : SKColors.White);
                using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                    png = data.ToArray();
            }
            Source = ImageSource.FromStream(() => new MemoryStream(png));
        }
    }
}
