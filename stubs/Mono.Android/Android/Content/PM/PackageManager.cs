// Stand-in for the Android host (Mono.Android): android.content.pm.PackageManager. The only package
// installed on this host is the app itself (its AndroidManifest.xml); the host has no camera or other
// optional hardware features, and it is not signed with a certificate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Android.Content.PM
{
	[Flags]
	public enum PackageInfoFlags
	{
		Signatures = 64,
		MetaData = 128,
	}

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureCameraFront = "android.hardware.camera.front";

		static readonly string [] dangerous = {
			"android.permission.CAMERA", "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION",
			"android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.READ_CONTACTS",
			"android.permission.CALL_PHONE", "android.permission.READ_PHONE_STATE", "android.permission.RECORD_AUDIO",
		};

		internal static readonly PackageManager Installed = new PackageManager ();

		PackageManager ()
		{
		}

		public class NameNotFoundException : Android.Util.AndroidException
		{
			public NameNotFoundException (string name)
				: base (name)
			{
			}
		}

		static void Check (string packageName)
		{
			if (packageName == null || packageName != HostPackage.PackageName)
				throw new NameNotFoundException (packageName);
		}

		public PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			Check (packageName);
			return new PackageInfo (packageName, HostPackage.VersionName, HostPackage.VersionCode);
		}

		public ApplicationInfo GetApplicationInfo (string packageName, PackageInfoFlags flags)
		{
			Check (packageName);
			return new ApplicationInfo (packageName);
		}

		public IList<ApplicationInfo> GetInstalledApplications (PackageInfoFlags flags) => new List<ApplicationInfo> { new ApplicationInfo (HostPackage.PackageName) };

		public bool HasSystemFeature (string name) => false;

		public Intent GetLaunchIntentForPackage (string packageName)
		{
			var main = packageName == HostPackage.PackageName ? HostPackage.MainActivity : null;
			return main == null ? null : new Intent (Intent.ActionMain).SetComponentType (main);
		}

		/// <summary>The app's activities whose intent filters take the intent (action, data scheme and host, no
		/// MIME type); what none of them takes, another app's activity takes where the host answers the starts of
		/// other apps' activities (Context.ActivityStarter), as it answers that start.</summary>
		public IList<ResolveInfo> QueryIntentActivities (Intent intent, PackageInfoFlags flags)
		{
			var found = new List<ResolveInfo> ();
			var main = HostPackage.MainActivity;
			if (main == null)
				return found;
			foreach (var type in main.Assembly.GetTypes ())
				if (type.GetCustomAttribute<ActivityAttribute> () != null && type.GetCustomAttributes<IntentFilterAttribute> ().Any (f => Takes (f, intent)))
					found.Add (new ResolveInfo (new ActivityInfo (HostPackage.PackageName, type.FullName)));
			if (found.Count == 0 && intent.Component == null && Context.ActivityStarter != null)
				found.Add (new ResolveInfo (new ActivityInfo ("another.app", intent.Action)));
			return found;
		}

		static bool Takes (IntentFilterAttribute filter, Intent intent)
		{
			if (!filter.Actions.Contains (intent.Action) || intent.Type != null)
				return false;
			if (intent.Data == null)
				return filter.DataScheme == null;
			var hosts = filter.DataHosts ?? (filter.DataHost == null ? null : new [] { filter.DataHost });
			return filter.DataScheme == intent.Data.Scheme && (hosts == null || hosts.Contains (intent.Data.Host));
		}

		/// <summary>A permission the manifest asks for is granted at install, except the dangerous ones, which
		/// a user grants at run time: the host shows no such request.</summary>
		public Permission CheckPermission (string permName, string pkgName)
			=> pkgName == HostPackage.PackageName && HostPackage.Permissions.Contains (permName) && !dangerous.Contains (permName) ? Permission.Granted : Permission.Denied;
	}

	public class PackageInfo : Java.Lang.Object
	{
		internal PackageInfo (string packageName, string versionName, int versionCode)
		{
			PackageName = packageName;
			VersionName = versionName;
			VersionCode = versionCode;
		}

		public string PackageName { get; }
		public string VersionName { get; }
		public int VersionCode { get; }
		public IList<Signature> Signatures { get; } = new List<Signature> ();
	}

	public class ResolveInfo : Java.Lang.Object
	{
		internal ResolveInfo (ActivityInfo activityInfo)
		{
			ActivityInfo = activityInfo;
		}

		public ActivityInfo ActivityInfo { get; }
	}

	public class ActivityInfo : Java.Lang.Object
	{
		internal ActivityInfo (string packageName, string name)
		{
			PackageName = packageName;
			Name = name;
		}

		public string PackageName { get; }
		public string Name { get; }
	}

	public class ApplicationInfo : Java.Lang.Object
	{
		internal ApplicationInfo (string packageName)
		{
			PackageName = packageName;
			SourceDir = HostPackage.MainActivity?.Assembly.Location;
		}

		public string PackageName { get; }

		/// <summary>The installed package file: here the assembly of the app's code.</summary>
		public string SourceDir { get; }
	}

	public class Signature : Java.Lang.Object
	{
		readonly byte [] signature;

		public Signature (byte [] signature)
		{
			this.signature = signature;
		}

		public byte [] ToByteArray () => (byte []) signature.Clone ();
	}
}
