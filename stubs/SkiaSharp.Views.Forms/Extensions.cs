// Stand-in for SkiaSharp.Views.Forms' colour conversions between Xamarin.Forms and SkiaSharp.
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
            => new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));

        public static Color ToFormsColor(this SKColor color)
            => Color.FromRgba(color.Red, color.Green, color.Blue, color.Alpha);
    }
}
