/*
 * Opens the system Wi-Fi settings screen by starting an activity from the current activity with
 * the Wi-Fi settings intent action.
 */
using Android.Content;
using BrasaRex.Services;
using Plugin.CurrentActivity;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.DeviceSettingService))]
// ReSharper disable once CheckNamespace
namespace BrasaRex.Droid.Services
{
    public class DeviceSettingService : IDeviceSettingService
    {
        public void OpenWiFiSetting()
        {
            CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));
        }
    }
}
