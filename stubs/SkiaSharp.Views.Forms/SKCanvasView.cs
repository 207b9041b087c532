// Stand-in for SkiaSharp.Views.Forms' SKCanvasView: a view drawn with SkiaSharp. InvalidateSurface (and
// each new size) paints the view onto a real SkiaSharp raster surface of the view's size and raises
// PaintSurface with it.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public void InvalidateSurface()
        {
            int width = (int)Math.Ceiling(Width > 0 ? Width : WidthRequest);
            int height = (int)Math.Ceiling(Height > 0 ? Height : HeightRequest);
            if (width <= 0 || height <= 0)
                return;
            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                surface.Canvas.Clear(SKColors.Transparent);
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
