/*
 * Gives CustomFrame views a rounded GradientDrawable background when BorderRadius is set. The
 * radius and the optional outline width are converted to pixels using the display density, and the
 * frame's background colour fills the shape. On API 21 and above, the view outline follows that
 * background, so children can be clipped to the rounded corners when IsClippedToBounds is true.
 */
using BrasaRex.Droid.Views.Custom;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrasaRex.Views.Custom;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(CustomFrameRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    public class CustomFrameRenderer : FrameRenderer
    {
        public CustomFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);
            if (this.Element != null)
            {
                var element = this.Element as CustomFrame;
                if (element.BorderRadius.HasValue)
                {
                    var gradientDrawable = new GradientDrawable();
                    // Density converts the value to pixels, so a BorderRadius of 8 on a density-3
                    // screen gives 24 px.
                    gradientDrawable.SetCornerRadius(this.Resources.DisplayMetrics.Density * element.BorderRadius.Value);

                    if (element.OutlineWidth > 0)
                    {
                        // The pixel width is truncated to an int, so an OutlineWidth of 1.5 at
                        // density 1 becomes 1 px.
                        var strokeWidth = (int)(this.Resources.DisplayMetrics.Density * element.OutlineWidth);
                        gradientDrawable.SetStroke(strokeWidth, element.BorderColor.ToAndroid());
                    }
                    gradientDrawable.SetColor((int)element.BackgroundColor.ToAndroid());
                    SetBackgroundDrawable(gradientDrawable);

                    if ((int)Build.VERSION.SdkInt >= 21)
                    {
                        ClipToOutline = element.IsClippedToBounds;
                        OutlineProvider = ViewOutlineProvider.Background;
                    }
                }
            }
        }
    }
}
