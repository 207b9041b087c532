/*
 * Registered for every Forms DatePicker, this renderer removes the native background drawable from
 * the control.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using BrasaRex.Droid.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using DatePicker = Xamarin.Forms.DatePicker;

[assembly: ExportRenderer(typeof(DatePicker), typeof(DatePickerCustomRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    public class DatePickerCustomRenderer : DatePickerRenderer
    {
        public DatePickerCustomRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // This runs on every element change, so each newly attached control also loses its
            // background.
            Control.SetBackground(null);
        }
    }
}
