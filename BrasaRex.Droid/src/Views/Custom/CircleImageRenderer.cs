/*
 * Renders CircleImage views by clipping each drawn child to the largest circle centred in the
 * view, so rectangular images appear round.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrasaRex.Droid.Views.Custom;
using Android.OS;

using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(BrasaRex.Views.Custom.CircleImage), typeof(CircleImageRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    public class CircleImageRenderer : ImageRenderer
    {
        public CircleImageRenderer(Context context) : base(context)
        {
        }

        protected override bool DrawChild(Canvas canvas, AView child, long drawingTime)
        {
            try
            {
                // The radius is half the shorter side, so a 200x120 view gets a radius of 60
                // centred at (100, 60).
                int radius = Math.Min(Width, Height) / 2;
                Path clipPath = new Path();
                clipPath.AddCircle(Width / 2, Height / 2, radius, Path.Direction.Ccw);
                // Save and Restore bracket the clip so that it affects only this child's drawing.
                canvas.Save();
                canvas.ClipPath(clipPath);
                bool result = base.DrawChild(canvas, child, drawingTime);
                canvas.Restore();
                clipPath.Dispose();
                return result;
            }
            catch (Exception ex) { }

            // Reached only if the clipped draw throws, in which case the child is drawn without a
            // clip.
            return base.DrawChild(canvas, child, drawingTime);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);

            // Canvas.ClipPath is not hardware-accelerated before API 18, so those versions get a
            // software layer, set once when the renderer first attaches.
            if (e.OldElement == null && (int)Build.VERSION.SdkInt < 18)
            {
                SetLayerType(Android.Views.LayerType.Software, null);
            }
        }
    }
}
