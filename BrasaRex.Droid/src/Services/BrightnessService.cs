/*
 * Changes the screen brightness of the current activity's window by copying its attributes,
 * overriding ScreenBrightness and assigning them back. ResetBrightness reapplies the stored static
 * value through the same path.
 */
using Android.App;
using Android.Views;
using BrasaRex.Services;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.BrightnessService))]
namespace BrasaRex.Droid.Services
{
    public class BrightnessService : IBrightnessService
    {
        /// <summary>
        /// Static, so the stored value is shared by all instances; it is null until SetBrightness
        /// has run.
        /// </summary>
        private static float? oldBrightness;

        public void SetBrightness(float brightness)
        {
            Window window = CrossCurrentActivity.Current.Activity.Window;
            var layoutParams = new WindowManagerLayoutParams();
            oldBrightness = layoutParams.ScreenBrightness;
            layoutParams.CopyFrom(window.Attributes);
            layoutParams.ScreenBrightness = brightness;
            window.Attributes = layoutParams;
        }

        public void ResetBrightness()
        {
            if (oldBrightness.HasValue)
            {
                SetBrightness(oldBrightness.Value);
            }
        }
    }
}
