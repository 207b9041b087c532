/*
 * Draws a spinning loading indicator on a SkiaSharp canvas: a filled circle with a white
 * three-quarter arc on top. StartAnimation writes a rotation angle into revolveDegrees and
 * invalidates the surface on each frame, and OnPaintSurface reads that angle to rotate the canvas
 * before drawing, so the two share only that field.
 */
using System;
using Xamarin.Forms;

using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace BrasaRex.Views.Custom
{
    public class LoadingView : SKCanvasView
    {
        /// <summary>
        /// Rotation angle in degrees, from 0 to 360, written by the animation callback and read on
        /// every repaint.
        /// </summary>
        float revolveDegrees;

        public LoadingView()
        {

        }

        public void StartAnimation()
        {
            var animation =  new Animation(
                value =>
                {
                    revolveDegrees = (float)(value * 360);
                    InvalidateSurface();
                }, start: 0, end: 1);
            // Runs at 16 ms per frame over 400 ms, and the last argument returning true repeats it
            // without end, so one full turn takes 400 ms.
            animation.Commit(this, "revolveAnimation", 16, 400, null, null, () => true);
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            SKCanvas canvas = e.Surface.Canvas;
            canvas.Clear();

            var yellowColor = (Color)Application.Current.Resources["YellowColor"];
            // The circle uses the shorter side, so a 200x100 surface gets a diameter of 100 and a
            // radius of 50.
            var width = Math.Min(e.Info.Width, e.Info.Height);
            var radius = width / 2;

            canvas.RotateDegrees(revolveDegrees, e.Info.Width / 2, e.Info.Height / 2); // เนื่องจากยึดจุดหมุนไว้ เมื่อหมุนอันอื่นไม่ควรมาใต้คำสั่ง RotateDegrees ไม่งั้นจะหมุนตามด้วย

            // Draw circularly
            using (var path = new SKPath())
            using (var fillPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = yellowColor.ToSKColor()
            })
            using (var strokePaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = 4,
                Color = SKColors.White
            })
            {
                canvas.DrawCircle(radius, radius, radius, fillPaint);
                // The arc is inset by a fifth of the surface width; with a width of 100 the inset
                // is 20 and the arc rectangle runs from 20 to 80.
                int strokeWidth = e.Info.Width / 5;
                var strokeRect = new SKRect(strokeWidth, strokeWidth, width - strokeWidth, width - strokeWidth);
                // The arc starts at the top (-90 degrees) and sweeps 270 degrees clockwise,
                // leaving a quarter gap.
                path.AddArc(strokeRect, -90, 270);
                canvas.DrawPath(path, strokePaint);
            }
        }
    }
}
