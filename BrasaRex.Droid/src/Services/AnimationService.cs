/*
 * Reports whether the device currently plays animations, checked against the current activity.
 * Power-save mode on Lollipop and later disables them. Otherwise the animator duration scale and
 * the transition animation scale must both be above zero.
 */
using Android.OS;
using Android.Provider;
using Android.Views.Animations;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.AnimationService))]
namespace BrasaRex.Droid.Services
{
    public class AnimationService : IAnimationService
    {
        public bool IsAnimationEnabled()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            // The power-save check runs first, so when it is active the animation scale settings
            // are never read.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop
                && ((PowerManager)activity.GetSystemService(Android.Content.Context.PowerService)).IsPowerSaveMode)
            {
                return false;
            }

            var animatorScale = 0f;
            var transitionAnimationScale = 0f;

            // JellyBean MR1 and later read Settings.Global, and plain JellyBean reads
            // Settings.System. Each read defaults to 1 when the setting is absent, so an unset
            // scale counts as enabled.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1)
            {
                // Current
                animatorScale = Android.Provider.Settings.Global.GetFloat(activity.ContentResolver, Android.Provider.Settings.Global.AnimatorDurationScale, 1);
                transitionAnimationScale = Android.Provider.Settings.Global.GetFloat(activity.ContentResolver, Android.Provider.Settings.Global.TransitionAnimationScale, 1);
            }
            else if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                // Deprecatd
                animatorScale = Android.Provider.Settings.System.GetFloat(activity.ContentResolver, Android.Provider.Settings.System.AnimatorDurationScale, 1);
                transitionAnimationScale = Android.Provider.Settings.System.GetFloat(activity.ContentResolver, Android.Provider.Settings.System.TransitionAnimationScale, 1);
            }
            else
            {
                // Below JellyBean the scales are not read, and animations are reported as off.
                return false;
            }

            // A scale of 0 turns that kind of animation off, so both must be positive. For
            // example, animator 1 and transition 0 gives false.
            return animatorScale > 0 && transitionAnimationScale > 0;
        }
    }
}
