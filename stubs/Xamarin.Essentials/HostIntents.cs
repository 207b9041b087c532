// Part of the Xamarin.Essentials stand-in: Launcher, Browser, PhoneDialer and Share send the Android host an
// activity Intent (VIEW a URI, DIAL a number, SEND a file through the chooser), as Essentials does on a
// device. The host starts the activity that handles it; with none, the host's ActivityNotFoundException
// comes back, as on a device with no app for it.
using Android.App;
using Android.Content;

namespace Xamarin.Essentials
{
    static class HostIntents
    {
        const string ActionDial = "android.intent.action.DIAL";

        static void Start(Intent intent) => Application.Context.StartActivity(intent.SetFlags(ActivityFlags.NewTask));

        internal static void View(string uri)
            => Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));

        internal static void Dial(string number)
            => Start(new Intent(ActionDial, Android.Net.Uri.Parse("tel:" + number)));

        internal static void SendFile(string title, string path, string contentType)
        {
            var send = new Intent(Intent.ActionSend).SetType(contentType)
                .PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(path)));
            Start(Intent.CreateChooser(send, title));
        }
    }
}
