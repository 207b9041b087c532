/*
 * Turns off the overscroll glow on the native view behind a ScrollView by setting OverScrollMode
 * to Never once the renderer is attached to a ScrollView.
 */
using Android.Content;
using BrasaRex.Droid.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    public class NoScrollViewCustomRenderer:ScrollViewRenderer
    {
        public NoScrollViewCustomRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            if (e.NewElement is ScrollView)
                this.OverScrollMode = Android.Views.OverScrollMode.Never;
        }
    }
}
