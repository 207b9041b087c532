// Stand-in for the Android host (Mono.Android): Context.GetSystemService and the system services of
// this host. It is a headless machine: no lock screen, sensors, radio, Wi-Fi, location providers or
// soft keyboard; its process list is the app's own process. Notifications and the clipboard are
// kept in memory for the host to show.
using System.Collections.Generic;

namespace Android.Content
{
	static class SystemServices
	{
		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object> {
			[Context.ActivityService] = new Android.App.ActivityManager (),
			[Context.ClipboardService] = new ClipboardManager (),
			[Context.InputMethodService] = new Android.Views.InputMethods.InputMethodManager (),
			[Context.KeyguardService] = new Android.App.KeyguardManager (),
			[Context.LocationService] = new Android.Locations.LocationManager (),
			[Context.NotificationService] = Android.App.NotificationManager.Host,
			[Context.PowerService] = new Android.OS.PowerManager (),
			[Context.SensorService] = new Android.Hardware.SensorManager (),
			[Context.TelephonyService] = new Android.Telephony.TelephonyManager (),
		};

		/// <summary>The named service, or null when this host has none (as Android answers for a missing feature such as Wi-Fi).</summary>
		internal static Java.Lang.Object Get (Context context, string name) => name != null && services.TryGetValue (name, out var service) ? service : null;
	}
}
