// Stand-in for the Android host (Mono.Android): the installed app package. A phone reads it from the
// APK; here the app's AndroidManifest.xml, Resources/ and Assets/ lie beside the host's program
// (AppContext.BaseDirectory), as the app's build copies them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.App
{
	static class HostPackage
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Lazy<XElement> manifest = new Lazy<XElement> (() => {
			string path = Path.Combine (AppContext.BaseDirectory, "AndroidManifest.xml");
			return File.Exists (path) ? XElement.Load (path) : new XElement ("manifest");
		});
		static Dictionary<string, string> strings;

		internal static string PackageName => (string) manifest.Value.Attribute ("package");

		internal static string VersionName => (string) manifest.Value.Attribute (android + "versionName");

		internal static int VersionCode => (int?) manifest.Value.Attribute (android + "versionCode") ?? 0;

		internal static IEnumerable<string> Permissions => manifest.Value.Elements ("uses-permission").Select (e => (string) e.Attribute (android + "name"));

		internal static string ResourcesDirectory => Path.Combine (AppContext.BaseDirectory, "Resources");

		internal static string AssetsDirectory => Path.Combine (AppContext.BaseDirectory, "Assets");

		/// <summary>The app's code: the assembly that holds the MainLauncher activity.</summary>
		internal static Type MainActivity => AppDomain.CurrentDomain.GetAssemblies ()
			.Where (a => !a.IsDynamic)
			.SelectMany (a => { try { return a.GetTypes (); } catch (ReflectionTypeLoadException e) { return e.Types.Where (t => t != null); } })
			.FirstOrDefault (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);

		/// <summary>The app's own Resource class: the one its ResourceDesignerAttribute names.</summary>
		internal static Type ResourceClass => AppDomain.CurrentDomain.GetAssemblies ()
			.Where (a => !a.IsDynamic)
			.Select (a => (a, attr: a.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute> ()))
			.Where (x => x.attr != null && x.attr.IsApplication)
			.Select (x => x.a.GetType (x.attr.FullName))
			.FirstOrDefault ();

		/// <summary>The name of resource <paramref name="id"/> of the given type (Resource.String, Resource.Drawable, ...).</summary>
		internal static string NameOf (string type, int id) => ResourceClass?.GetNestedType (type)?.GetFields ()
			.FirstOrDefault (f => f.IsLiteral && (int) f.GetRawConstantValue () == id)?.Name;

		internal static int IdOf (string type, string name) => ResourceClass?.GetNestedType (type)?.GetField (name)?.GetRawConstantValue () as int? ?? 0;

		/// <summary>The string resources of values/*.xml, unescaped as aapt does.</summary>
		internal static string String (string name)
		{
			if (strings == null) {
				var all = new Dictionary<string, string> ();
				string dir = Path.Combine (ResourcesDirectory, "values");
				if (Directory.Exists (dir))
					foreach (var file in Directory.GetFiles (dir, "*.xml"))
						foreach (var s in XElement.Load (file).Elements ("string"))
							all [(string) s.Attribute ("name")] = Unescape (s.Value);
				strings = all;
			}
			return strings.TryGetValue (name, out var value) ? value : null;
		}

		static string Unescape (string text)
		{
			text = text.Trim ();
			if (text.Length >= 2 && text [0] == '"' && text [text.Length - 1] == '"')
				text = text.Substring (1, text.Length - 2);
			return text.Replace ("\\n", "\n").Replace ("\\t", "\t").Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\\\", "\\");
		}
	}
}
