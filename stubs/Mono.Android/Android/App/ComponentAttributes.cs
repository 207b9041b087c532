// Stand-in for the Android host (Mono.Android): the attributes that declare an app's components
// (android.app's Activity, Service, IntentFilter and MetaData entries of AndroidManifest.xml).
// On a phone the build writes them into the manifest; here the host reads them by reflection
// (see PackageManager: the MainLauncher activity).
using System;
using Android.Content.PM;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Icon { get; set; }
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Name { get; set; }
		public string Theme { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions)
		{
			Actions = actions;
		}

		public string [] Actions { get; }
		public string [] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string [] DataHosts { get; set; }
		public string DataPathPrefix { get; set; }
		public bool AutoVerify { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
		public string Resource { get; set; }
		public string Value { get; set; }
	}
}
