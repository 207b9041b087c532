/*
 * Answers NFC questions for the current activity. NFC counts as supported when a default adapter
 * exists, and as enabled only when that adapter exists and is switched on. OpenNFCSettings opens
 * the NFC settings screen on JellyBean and later, and the wireless settings screen on older
 * versions.
 */
using Android.Content;
using Android.Nfc;
using Android.OS;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.NFCService))]
namespace BrasaRex.Droid.Services
{
    public class NFCService : INFCService
    {
        public bool IsNFCSupported()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            return NfcAdapter.GetDefaultAdapter(activity) != null;
        }

        public bool IsNFCEnabled()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var adapter = NfcAdapter.GetDefaultAdapter(activity);

            return adapter != null && adapter.IsEnabled; 
        }

        public void OpenNFCSettings()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            // The raw action strings are used; the NFC_SETTINGS action is only available from
            // JellyBean on, which is why older versions fall back to wireless settings.
            if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.JellyBean) 
            {
                activity.StartActivity(new Intent("android.settings.NFC_SETTINGS"));
            } 
            else 
            {
                activity.StartActivity(new Intent("android.settings.WIRELESS_SETTINGS"));
            }
        }
    }
}
