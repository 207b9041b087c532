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

namespace Android.App
{
	public class ActivityManager : Java.Lang.Object
	{
		internal ActivityManager ()
		{
		}

		public class RunningAppProcessInfo : Java.Lang.Object
		{
			public string ProcessName { get; internal set; }
			public int Pid { get; internal set; }
		}

		public class RunningTaskInfo : Java.Lang.Object
		{
			public Android.Content.ComponentName TopActivity { get; internal set; }
		}

		public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo> {
			new RunningAppProcessInfo { ProcessName = Application.Context.PackageName, Pid = Android.OS.Process.MyPid () }
		};

		/// <summary>The app's one task, topped by its resumed activity.</summary>
		public IList<RunningTaskInfo> GetRunningTasks (int maxNum)
		{
			var tasks = new List<RunningTaskInfo> ();
			var top = Activity.Resumed;
			if (top != null && maxNum > 0)
				tasks.Add (new RunningTaskInfo { TopActivity = new Android.Content.ComponentName (top.PackageName, top.GetType ().FullName) });
			return tasks;
		}
	}

	public class KeyguardManager : Java.Lang.Object
	{
		internal KeyguardManager ()
		{
		}

		public bool IsKeyguardSecure => false;
	}
}

namespace Android.OS
{
	public sealed class PowerManager : Java.Lang.Object
	{
		internal PowerManager ()
		{
		}

		public bool IsPowerSaveMode => false;
	}

	public sealed class Process
	{
		public static int MyPid () => System.Diagnostics.Process.GetCurrentProcess ().Id;

		public static void KillProcess (int pid) => System.Diagnostics.Process.GetProcessById (pid).Kill ();
	}
}

namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
		internal TelephonyManager ()
		{
		}

		/// <summary>No SIM and no radio: no operator.</summary>
		public string NetworkOperatorName => "";
	}
}

namespace Android.Net.Wifi
{
	public class WifiManager : Java.Lang.Object
	{
		internal WifiManager ()
		{
		}

		public WifiInfo ConnectionInfo => null;
	}

	public class WifiInfo : Java.Lang.Object
	{
		internal WifiInfo ()
		{
		}

		public string MacAddress => null;
	}
}

namespace Android.Locations
{
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";

		internal LocationManager ()
		{
		}

		public bool IsProviderEnabled (string provider) => false;
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2,
	}

	public class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager ()
		{
		}

		/// <summary>There is no soft keyboard to hide.</summary>
		public bool HideSoftInputFromWindow (Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
	}
}
