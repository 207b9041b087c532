// Stand-in for ZXing.Net.Mobile's Android entry points (ZXing.Net.Mobile.Forms.Android.Platform,
// ZXing.Net.Mobile.Android.PermissionsHandler). The views need no native renderer on this host, and the
// scanner never asks for the camera (there is none), so no permission request is ever pending.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
