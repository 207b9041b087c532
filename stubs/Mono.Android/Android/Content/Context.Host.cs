// Stand-in for the Android host (Mono.Android): what android.content.Context gives an app on this host:
// its package, files (under the data folder), preferences, resources, system services, and the
// starting of activities, services and broadcasts.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0,
		Append = 32768,
	}

	public abstract partial class Context
	{
		public const string ActivityService = "activity";
		public const string ClipboardService = "clipboard";
		public const string InputMethodService = "input_method";
		public const string KeyguardService = "keyguard";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string SensorService = "sensor";
		public const string TelephonyService = "phone";
		public const string WifiService = "wifi";

		/// <summary>
		/// Set by the host (the launcher): answers an intent that would start another app's activity,
		/// given the requesting context and its request code (-1 without result). There is no other app
		/// here; when no host answers, the start fails as on a phone with no matching activity.
		/// </summary>
		public static Func<Context, Intent, int, bool> ActivityStarter { get; set; }

		public virtual Context ApplicationContext => Android.App.Application.Context;

		public virtual string PackageName => HostPackage.PackageName;

		public virtual PackageManager PackageManager => PackageManager.Installed;

		public virtual ContentResolver ContentResolver => ContentResolver.Host;

		public virtual Resources Resources => Resources.Host;

		public virtual AssetManager Assets => AssetManager.Host;

		public virtual Java.IO.File ExternalCacheDir => new Java.IO.File (DataDirectory (Path.Combine ("sdcard", "Android", "data", PackageName ?? "app", "cache")));

		public string GetString (int resId) => Resources.GetString (resId);

		public virtual Java.IO.File GetExternalFilesDir (string type) => new Java.IO.File (DataDirectory (Path.Combine ("sdcard", "Android", "data", PackageName ?? "app", "files", type ?? "")));

		public virtual Java.IO.File GetFileStreamPath (string name) => new Java.IO.File (Path.Combine (FilesDir.Path, name));

		public virtual Stream OpenFileInput (string name)
		{
			string path = Path.Combine (FilesDir.Path, name);
			if (!File.Exists (path))
				throw new Java.IO.FileNotFoundException (path + " (No such file or directory)");
			return new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		public virtual Stream OpenFileOutput (string name, FileCreationMode mode)
			=> new FileStream (Path.Combine (FilesDir.Path, name), mode == FileCreationMode.Append ? FileMode.Append : FileMode.Create, FileAccess.Write);

		public virtual bool DeleteFile (string name)
		{
			string path = Path.Combine (FilesDir.Path, name);
			if (!File.Exists (path))
				return false;
			File.Delete (path);
			return true;
		}

		public virtual string [] FileList () => Directory.GetFiles (FilesDir.Path).Select (Path.GetFileName).ToArray ();

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => SharedPreferences.Open (name);

		public virtual Java.Lang.Object GetSystemService (string name) => SystemServices.Get (this, name);

		public virtual Permission CheckSelfPermission (string permission) => PackageManager.CheckPermission (permission, PackageName);

		public virtual void StartActivity (Intent intent) => StartActivity (intent, -1);

		internal void StartActivity (Intent intent, int requestCode)
		{
			if (ActivityStarter?.Invoke (this, intent, requestCode) != true)
				throw new ActivityNotFoundException ("No Activity found to handle " + intent);
		}

		/// <summary>Starts one of the app's own services (the intent names its class): made once, then told of each start.</summary>
		public virtual ComponentName StartService (Intent service)
		{
			var type = service.ComponentType;
			if (type == null || !typeof (Service).IsAssignableFrom (type))
				return null;
			Service.Start (type, service);
			return service.Component;
		}

		/// <summary>Delivers a broadcast to the app's own receiver that the intent names; no other receivers exist here.</summary>
		public virtual void SendBroadcast (Intent intent)
		{
			var type = intent.ComponentType;
			if (type != null && typeof (BroadcastReceiver).IsAssignableFrom (type))
				((BroadcastReceiver) Activator.CreateInstance (type)).OnReceive (this, intent);
		}
	}

	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException (string message)
			: base (message)
		{
		}
	}

	public partial class IntentSender : Java.Lang.Object
	{
		public class SendIntentException : Android.Util.AndroidException
		{
		}
	}
}
