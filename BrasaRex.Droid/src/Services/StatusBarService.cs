/*
 * Android binding of IStatusBarService in which every member is a no-op: the height is reported as
 * 0, and the hidden and style setters change nothing.
 */
using Android.OS;
using Xamarin.Essentials;
using Xamarin.Forms;

using Plugin.CurrentActivity;

using BrasaRex.Services;

using BrasaRex.Droid.Services;

[assembly: Dependency(typeof(StatusBarService))]
namespace BrasaRex.Droid.Services
{
    public class StatusBarService : IStatusBarService
    {
        public float GetStatusBarHeight()
        {
            return 0;
        }

        public void SetStatusBarHidden(bool hidden)
        {

        }

        public void SetStatusBarStyle(int __style = 0)
        {

        }
    }
}
