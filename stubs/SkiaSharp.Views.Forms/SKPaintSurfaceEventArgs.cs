// Stand-in for SkiaSharp.Views.Forms' SKPaintSurfaceEventArgs: the surface to draw on and its size.
using System;
using SkiaSharp;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
