// Stand-in for the Android host (Mono.Android): android.content.res's Resources, Configuration,
// AssetManager and ColorStateList. The app's resources are read by name from its Resource class and
// its Resources/ folder; its assets from its Assets/ folder (see HostPackage).
using System;
using System.IO;
using Android.App;

namespace Android.Content.Res
{
	public partial class Resources
	{
		internal static readonly Resources Host = new Resources ();

		Resources ()
		{
		}

		public class NotFoundException : Android.Util.AndroidRuntimeException
		{
			public NotFoundException (string message)
				: base (message)
			{
			}
		}

		public Android.Util.DisplayMetrics DisplayMetrics {
			get {
				var metrics = new Android.Util.DisplayMetrics ();
				Android.Views.Display.Headless.GetMetrics (metrics);
				return metrics;
			}
		}

		public Configuration Configuration => new Configuration ();

		public string GetString (int id)
		{
			string name = HostPackage.NameOf ("String", id);
			return (name == null ? null : HostPackage.String (name)) ?? throw new NotFoundException ("String resource ID #0x" + id.ToString ("x"));
		}

		/// <summary>
		/// Only this app's package and a bare name with a type are looked up; Android also reads a
		/// full package:type/name and other packages' resources, which give 0 here.
		/// </summary>
		public int GetIdentifier (string name, string defType, string defPackage)
			=> defPackage == HostPackage.PackageName && !string.IsNullOrEmpty (defType) ? HostPackage.IdOf (char.ToUpperInvariant (defType [0]) + defType.Substring (1), name) : 0;
	}

	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
	}

	public sealed class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Host = new AssetManager ();

		AssetManager ()
		{
		}

		public Stream Open (string fileName)
		{
			string path = Path.Combine (HostPackage.AssetsDirectory, fileName);
			if (!File.Exists (path))
				throw new Java.IO.FileNotFoundException (fileName);
			return File.OpenRead (path);
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		ColorStateList (int color)
		{
			DefaultColor = color;
		}

		public int DefaultColor { get; }

		public static ColorStateList ValueOf (Android.Graphics.Color color) => new ColorStateList (color.ToArgb ());
	}
}
