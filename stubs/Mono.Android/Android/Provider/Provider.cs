// Stand-in for the Android host (Mono.Android): android.provider's Settings, MediaStore, OpenableColumns
// and ContactsContract. The settings tables are files of name=value lines under the data folder's
// settings/ (a name not set there has the caller's default, as on a fresh device); the secure
// ANDROID_ID is made once at random, as Android makes it for an app on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.Provider
{
	public sealed partial class Settings
	{
		public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";

		static readonly object gate = new object ();

		static string Read (string table, string name, Func<string> create = null)
		{
			lock (gate) {
				string path = Path.Combine (Context.DataDirectory ("settings"), table);
				var lines = File.Exists (path) ? File.ReadAllLines (path).ToList () : new List<string> ();
				string line = lines.FirstOrDefault (l => l.StartsWith (name + "=", StringComparison.Ordinal));
				if (line != null || create == null)
					return line?.Substring (name.Length + 1);
				string value = create ();
				lines.Add (name + "=" + value);
				File.WriteAllLines (path, lines);
				return value;
			}
		}

		static float GetFloat (string table, string name, float def)
			=> float.TryParse (Read (table, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : def;

		public sealed class Global
		{
			public const string AdbEnabled = "adb_enabled";
			public const string AnimatorDurationScale = "animator_duration_scale";
			public const string TransitionAnimationScale = "transition_animation_scale";

			/// <summary>
			/// The ContentResolver is ignored in this stub, and the value comes from the settings
			/// file; Android reads it through the resolver.
			/// </summary>
			public static int GetInt (ContentResolver cr, string name, int def) => int.TryParse (Read ("global", name), out var value) ? value : def;

			public static float GetFloat (ContentResolver cr, string name, float def) => Settings.GetFloat ("global", name, def);
		}

		public sealed class Secure
		{
			public const string AndroidId = "android_id";

			public static string GetString (ContentResolver resolver, string name)
				=> Read ("secure", name, name == AndroidId ? () => Guid.NewGuid ().ToString ("N").Substring (0, 16) : null);
		}

		public sealed class System
		{
			public const string AnimatorDurationScale = Global.AnimatorDurationScale;
			public const string TransitionAnimationScale = Global.TransitionAnimationScale;

			public static float GetFloat (ContentResolver cr, string name, float def) => Settings.GetFloat ("system", name, def);
		}
	}

	public sealed class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse ("content://media/external/images/media");

				public static class InterfaceConsts
				{
					public const string Data = "_data";
					public const string DisplayName = "_display_name";
					public const string MimeType = "mime_type";
					public const string RelativePath = "relative_path";
					public const string DateAdded = "date_added";
					public const string DateTaken = "datetaken";
				}
			}
		}
	}

	public static class OpenableColumns
	{
		public const string DisplayName = "_display_name";
		public const string Size = "_size";
	}

	public sealed class ContactsContract
	{
		public static class Contacts
		{
			public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse ("content://com.android.contacts/contacts");

			/// <summary>
			/// This stub opens the contact URI itself, while Android's openContactPhotoInputStream
			/// reads the contact's photo and gives null when the contact has none.
			/// </summary>
			public static Stream OpenContactPhotoInputStream (ContentResolver cr, Android.Net.Uri contactUri) => cr.OpenInputStream (contactUri);
		}

		public static class CommonDataKinds
		{
			public static class Phone
			{
				public const string ContentType = "vnd.android.cursor.dir/phone_v2";
			}
		}
	}
}
