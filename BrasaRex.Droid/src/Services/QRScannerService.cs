/*
 * Decodes a QR code or Code 128 barcode from an image given as a stream or byte array and returns
 * the decoded text, or null when nothing is found. Both public overloads turn the input into a
 * Bitmap and share one private routine that feeds its ARGB pixels to ZXing.
 */
using Android.Graphics;
using Java.Util;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using byte_t = System.Byte;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.QRScannerService))]
namespace BrasaRex.Droid.Services
{
    public class QRScannerService : IQRScannerService
    {
        public string ScanQR(System.IO.Stream stream)
        {
            var bitmap = BitmapFactory.DecodeStream(stream);
            return ScanQR(bitmap);
        }

        public string ScanQR(byte_t[] dataBytes)
        {
            var bitmap = BitmapFactory.DecodeByteArray(dataBytes, 0, dataBytes.Length);
            return ScanQR(bitmap);
        }

        private string ScanQR(Bitmap bitmap)
        {
            int w = bitmap.Width;
            int h = bitmap.Height;
            // Holds one ARGB int per pixel, so a 1000x800 image needs 800000 ints.
            int[] pixels = new int[w * h];
            bitmap.GetPixels(pixels, 0, w, 0, 0, w, h);

            Google.ZXing.BinaryBitmap bMap = new Google.ZXing.BinaryBitmap(new Google.ZXing.Common.HybridBinarizer(
                new Google.ZXing.RGBLuminanceSource(w, h, pixels)));

            // Limiting the search to these two formats and setting TryHarder trades speed for a
            // more thorough search.
            ArrayList formatlist = new ArrayList();
            formatlist.Add(Google.ZXing.BarcodeFormat.QrCode);
            formatlist.Add(Google.ZXing.BarcodeFormat.Code128);
            Dictionary<Google.ZXing.DecodeHintType, object> hint = new Dictionary<Google.ZXing.DecodeHintType, object>();
            hint.Add(Google.ZXing.DecodeHintType.TryHarder, "TRUE");
            hint.Add(Google.ZXing.DecodeHintType.PossibleFormats, formatlist);

            Google.ZXing.MultiFormatReader mfr = new Google.ZXing.MultiFormatReader();
            try
            {
                // ZXing signals that no code was found by throwing, so the empty catch turns that
                // into the null return.
                var results = (mfr.Decode(bMap, hint));
                return results.Text;
            }
            catch (Exception)
            { }

            return null;
        }
    }
}
