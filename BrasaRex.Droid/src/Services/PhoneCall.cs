using Android.Content;
using Plugin.CurrentActivity;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.PhoneCall))]
namespace BrasaRex.Droid.Services
{
    /// <summary>
    /// Opens the phone's dialer with the number filled in; the user places the call there, so no
    /// call permission is needed.
    /// </summary>
    public class PhoneCall : IPhoneCall
    {
        public void MakeCall(string phoneNumber)
        {
            var intent = new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + phoneNumber));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }
    }
}
