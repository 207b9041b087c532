/*
 * Loads embedded images and fonts, encodes SkiaSharp bitmaps to byte arrays, packs and unpacks
 * 32-bit pixels, and draws bitmaps into rectangles with stretch and alignment. GraphicsHelper
 * builds a consent slip from these pieces. It loads a template image from embedded resources and a
 * font through the platform asset helper, scales the template to cover a fixed 2016 x 3859 canvas,
 * writes each non-empty field at fixed coordinates and encodes the result as JPEG. Failures while
 * building or encoding yield null instead of an exception.
 */
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using BrasaRex.Services;

namespace BrasaRex.Views.DigitalLending.Utility
{
    static class BitmapExtensions
    {
        /// <summary>
        /// resourceID must be the full manifest resource name inside the assembly that holds type;
        /// the stream is disposed after decoding, and the caller owns the returned bitmap.
        /// </summary>
        public static SKBitmap LoadBitmapResource(Type type, string resourceID)
        {
            using (Stream resourceStream = type.GetTypeInfo().Assembly.GetManifestResourceStream(resourceID))
                return SKBitmap.Decode(resourceStream);
        }

        /// <summary>
        /// Same resource lookup as LoadBitmapResource, but the stream is read as a font file.
        /// </summary>
        public static SKTypeface GetTypeface(Type type, string resourceID)
        {
            using (Stream stream = type.GetTypeInfo().Assembly.GetManifestResourceStream(resourceID))
                return SKTypeface.FromStream(stream);
        }

        public static SKTypeface GetTypeface(string fontFamily)
        {
            // The typeface comes from whatever IAssetHelper implementation the platform registers
            // with DependencyService.
            return DependencyService.Get<IAssetHelper>().GetSkiaTypefaceFromAssetFont(fontFamily);
        }

        /// <summary>
        /// Returns null for a null bitmap or when encoding throws; otherwise the bytes are in the
        /// requested format and quality.
        /// </summary>
        public static byte[] Capture(SKBitmap bitmap, SKEncodedImageFormat imageFormat = SKEncodedImageFormat.Jpeg, int quality = 100)
        {
            byte[] arrImageReturn = null;
            try
            {
                if (bitmap != null)
                {
                    using (var memStream = new MemoryStream())
                    {
                        using (var wstream = new SKManagedWStream(memStream))
                        {
                            bitmap.Encode(wstream, imageFormat, quality);

                            // The bytes are copied only after Encode has written through the Skia
                            // wrapper stream into memStream.
                            arrImageReturn = memStream.ToArray();
                        }
                    }
                }
            }
            catch (Exception) { }
            return arrImageReturn;
        }

        /// <summary>
        /// Re-encodes existing image bytes; null input comes back as null, otherwise the result is
        /// whatever Capture(SKBitmap) returns for the decoded bitmap.
        /// </summary>
        public static byte[] Capture(this byte[] fileBytesIn, SKEncodedImageFormat imageFormat = SKEncodedImageFormat.Jpeg, int quality = 100)
        {
            byte[] arrImageReturn = fileBytesIn;
            if (fileBytesIn != null)
            {
                using (SKMemoryStream inStream = new SKMemoryStream(fileBytesIn))
                {
                    using (SKBitmap bitmap = SKBitmap.Decode(inStream))
                    {
                        arrImageReturn = Capture(bitmap, imageFormat, quality);
                    }
                }
            }
            return arrImageReturn;
        }

        // PIXEL
        public static uint RgbaMakePixel(byte red, byte green, byte blue, byte alpha = 255)
        {
            // Red sits in the lowest byte; for example red 0x11, green 0x22, blue 0x33, alpha 0xFF
            // give 0xFF332211. The shifts happen on int, so alpha at 128 or above makes a negative
            // int, but the uint cast keeps the same bit pattern.
            return (uint)((alpha << 24) | (blue << 16) | (green << 8) | red);
        }

        public static void RgbaGetBytes(this uint pixel, out byte red, out byte green, out byte blue, out byte alpha)
        {
            // Casting to byte keeps only the low 8 bits, so each shift brings one channel down;
            // this reverses RgbaMakePixel.
            red = (byte)pixel;
            green = (byte)(pixel >> 8);
            blue = (byte)(pixel >> 16);
            alpha = (byte)(pixel >> 24);
        }

        public static uint BgraMakePixel(byte blue, byte green, byte red, byte alpha = 255)
        {
            // Same layout as RgbaMakePixel with blue and red swapped, so blue is the lowest byte.
            return (uint)((alpha << 24) | (red << 16) | (green << 8) | blue);
        }

        public static void BgraGetBytes(this uint pixel, out byte blue, out byte green, out byte red, out byte alpha)
        {
            // Reverses BgraMakePixel.
            blue = (byte)pixel;
            green = (byte)(pixel >> 8);
            red = (byte)(pixel >> 16);
            alpha = (byte)(pixel >> 24);
        }

        // RECTANGLE
        public static void DrawBitmap(this SKCanvas canvas, SKBitmap bitmap, SKRect dest,
        BitmapStretch stretch, BitmapAlignment horizontal = BitmapAlignment.Center,
        BitmapAlignment vertical = BitmapAlignment.Center, SKPaint paint = null)
        {
            if (stretch == BitmapStretch.Fill)
            {
                // Fill stretches the bitmap to dest exactly, ignoring aspect ratio and alignment.
                canvas.DrawBitmap(bitmap, dest, paint);
                return;
            }

            // For stretch values other than Uniform and UniformToFill, scale stays 1 and the
            // bitmap keeps its pixel size, positioned by alignment.
            float scale = 1;

            switch (stretch)
            {
                case BitmapStretch.Uniform:
                    // Example: dest 200x100 and bitmap 400x400 give min(0.5, 0.25) = 0.25, a
                    // 100x100 image fitting inside dest. UniformToFill takes 0.5 instead, giving
                    // 200x200, which extends past dest vertically.
                    scale = Math.Min(dest.Width / bitmap.Width, dest.Height / bitmap.Height);
                    break;

                case BitmapStretch.UniformToFill:
                    scale = Math.Max(dest.Width / bitmap.Width, dest.Height / bitmap.Height);
                    break;
            }

            SKRect dest2 = CalculateDisplayRect(dest, scale * bitmap.Width, scale * bitmap.Height, horizontal, vertical);
            canvas.DrawBitmap(bitmap, dest2, paint);
        }

        public static void DrawBitmap(this SKCanvas canvas, SKBitmap bitmap, SKRect source, SKRect dest,
        BitmapStretch stretch, BitmapAlignment horizontal = BitmapAlignment.Center,
        BitmapAlignment vertical = BitmapAlignment.Center, SKPaint paint = null)
        {
            // Same as the overload above, but only the source sub-rectangle is drawn, and scale
            // comes from that rectangle's size.
            if (stretch == BitmapStretch.Fill)
            {
                canvas.DrawBitmap(bitmap, source, dest, paint);
                return;
            }

            float scale = 1;

            switch (stretch)
            {
                case BitmapStretch.Uniform:
                    scale = Math.Min(dest.Width / source.Width, dest.Height / source.Height);
                    break;

                case BitmapStretch.UniformToFill:
                    scale = Math.Max(dest.Width / source.Width, dest.Height / source.Height);
                    break;
            }

            SKRect dest2 = CalculateDisplayRect(dest, scale * source.Width, scale * source.Height,
            horizontal, vertical);
            canvas.DrawBitmap(bitmap, source, dest2, paint);
        }

        static SKRect CalculateDisplayRect(SKRect dest, float bmpWidth, float bmpHeight,
        BitmapAlignment horizontal, BitmapAlignment vertical)
        {
            // Start alignment keeps offset 0; Center splits the leftover space; End pushes to the
            // right or bottom. When the image is larger than dest the offset is negative, so it
            // overhangs evenly for Center. Example: dest width 200 and image width 100 centre at x
            // = 50.
            float x = 0;

            switch (horizontal)
            {
                case BitmapAlignment.Center:
                    x = (dest.Width - bmpWidth) / 2;
                    break;

                case BitmapAlignment.End:
                    x = dest.Width - bmpWidth;
                    break;
            }

            float y = 0;

            switch (vertical)
            {
                case BitmapAlignment.Center:
                    y = (dest.Height - bmpHeight) / 2;
                    break;

                case BitmapAlignment.End:
                    y = dest.Height - bmpHeight;
                    break;
            }

            // Offsets are computed relative to dest and then moved into canvas coordinates.
            x += dest.Left;
            y += dest.Top;

            return new SKRect(x, y, x + bmpWidth, y + bmpHeight);
        }
    }

    public static class GraphicsHelper
    {
        /// <summary>
        /// type selects the assembly that holds the template resource; the text arguments are drawn
        /// as given. Returns JPEG bytes, or null if any step throws.
        /// </summary>
        public static byte[] Capture_C4C_eConsent(Type type, string fullName, string fullNameEng, string cardNumber, string dateOfBirth
            , string mobileNumber, string email, string loanTypeName, string refNumber, string tranDate, string tranTime, string chanel)
        {
            byte[] bytesReturn = null;

            try
            {
                SKBitmap bitmap_Base = BitmapExtensions.LoadBitmapResource(type, "BrasaRex.Images.DigitalLending.Car4Cash.eConsent_eSlip.jpg");
                SKTypeface typeface = BitmapExtensions.GetTypeface("DalviroCondensedMedium");

                // All text coordinates below are pixels in this fixed output size, so changing it
                // means moving every DrawText position too.
                int heightRetina = 3859;
                int widthRetina = 2016;
                // The output copies the template's colour type, alpha type and colour space, so
                // drawing and encoding use its pixel format.
                SKImageInfo info = new SKImageInfo(widthRetina, heightRetina, bitmap_Base.ColorType, bitmap_Base.AlphaType, bitmap_Base.ColorSpace);
                SKBitmap bitmap_OutPut = new SKBitmap(info);
                using (SKCanvas canvas = new SKCanvas(bitmap_OutPut))
                {
                    // Clearing first gives defined pixels anywhere the scaled template does not
                    // cover.
                    canvas.Clear();

                    // UniformToFill with centre alignment covers the whole canvas, cropping
                    // equally from both sides if the template's aspect ratio differs.
                    canvas.DrawBitmap(bitmap_Base, new SKRect(0, 0, (float)info.Width, (float)info.Height)
                        , BitmapStretch.UniformToFill, BitmapAlignment.Center, BitmapAlignment.Center);
                    SKColor skColor = SKColors.Black;

                    // A field is drawn only when Helper.IsNoValue reports a value, so empty fields
                    // leave the template untouched. Both name lines start at x 25 and every other
                    // field at x 675, with baselines moving down the slip.
                    if(!Helper.IsNoValue(fullName)) 
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(fullName, 25, 1600, paint);
                        }
                    }
                    
                    if (!Helper.IsNoValue(fullNameEng))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(fullNameEng, 25, 1680, paint);
                        }
                    }

                    if (!Helper.IsNoValue(cardNumber))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(cardNumber, 675, 1780, paint);
                        }
                    }

                    if (!Helper.IsNoValue(dateOfBirth))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(dateOfBirth, 675, 1850, paint);
                        }
                    }

                    if (!Helper.IsNoValue(mobileNumber))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(mobileNumber, 675, 1930, paint);
                        }
                    }

                    // Email also needs more than five characters after trimming before it is
                    // drawn.
                    if (!Helper.IsNoValue(email) && Helper.Trim(email).Length > 5)
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(email, 675, 2000, paint);
                        }
                    }

                    if (!Helper.IsNoValue(loanTypeName))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(loanTypeName, 675, 2080, paint);
                        }
                    }

                    if (!Helper.IsNoValue(refNumber))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(refNumber, 675, 2155, paint);
                        }
                    }

                    if (!Helper.IsNoValue(tranDate))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(tranDate, 675, 2235, paint);
                        }
                    }

                    if (!Helper.IsNoValue(tranTime))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(tranTime, 675, 2300, paint);
                        }
                    }

                    if (!Helper.IsNoValue(chanel))
                    {
                        using (SKPaint paint = new SKPaint() { Typeface = typeface, TextSize = 50, TextAlign = SKTextAlign.Left, Color = skColor, IsAntialias = true, IsStroke = false })
                        {
                            canvas.DrawText(chanel, 675, 2385, paint);
                        }
                    }
                }
                // Encoding runs after the canvas is disposed, so every draw call has been applied
                // to bitmap_OutPut.
                bytesReturn = BitmapExtensions.Capture(bitmap_OutPut, SKEncodedImageFormat.Jpeg, 100);
            }
            catch (Exception) { }

            return bytesReturn;
        }
    }
}
