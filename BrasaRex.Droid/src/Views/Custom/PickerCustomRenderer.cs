/*
 * Registered for every Forms Picker, this renderer removes the native background drawable from the
 * control.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using BrasaRex.Droid.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Picker = Xamarin.Forms.Picker;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Picker), typeof(PickerCustomRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    public class PickerCustomRenderer : PickerRenderer
    {
        public PickerCustomRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            // This runs on each element change, so every attached control has its background
            // cleared.
            Control.SetBackground(null);
        }
    }
}
