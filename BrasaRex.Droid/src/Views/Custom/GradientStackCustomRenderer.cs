/*
 * Draws a GradientStack with a vertical linear gradient behind its children. OnElementChanged
 * copies the start and end colors from the element when it is first attached. DispatchDraw then
 * paints the gradient over the whole canvas before the base class draws the child views on top.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.Views.Custom;
using Android.Graphics;
using Android.Graphics.Drawables;
using System;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(GradientStack), typeof(GradientStackCustomRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    class GradientStackCustomRenderer : VisualElementRenderer<StackLayout>
    {
        public GradientStackCustomRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// These colors are copied from the element only in OnElementChanged. Later changes to the
        /// element's colors are not picked up by this renderer.
        /// </summary>
        private Xamarin.Forms.Color StartColor { get; set; }
        private Xamarin.Forms.Color EndColor { get; set; }

        protected override void DispatchDraw(Canvas canvas)
        {
            // The gradient runs from the top (y = 0) to the view's current Height. Mirror tiling
            // reflects it if anything is drawn outside that range.
            var gradient = new LinearGradient(0, 0, 0, Height, StartColor.ToAndroid(),
                EndColor.ToAndroid(), Shader.TileMode.Mirror);

            var p = new Paint
            {
                Dither = true,
            };
            p.SetShader(gradient);

            // Painting before base.DispatchDraw keeps the gradient behind the children; doing it
            // in the other order would cover them.
            canvas.DrawPaint(p);
            base.DispatchDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
        {
            base.OnElementChanged(e);
            // Colors are read only on the first attach of a new element. A replacement or detach
            // returns early.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            try
            {
                // If the element is not a GradientStack, the as-cast yields null and the exception
                // is swallowed. The colors then keep their default values.
                var view = e.NewElement as GradientStack;
                StartColor = view.StartColor;
                EndColor = view.EndColor;
            }
            catch (Exception)
            {

            }
        }
    }
}
