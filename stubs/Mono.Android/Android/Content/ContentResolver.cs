// Stand-in for the Android host (Mono.Android): android.content.ContentResolver and its data types.
// file: URIs open the file itself. The one provider here is MediaStore's images: an inserted row is a
// file of the external storage (under the data folder's sdcard/, at the row's RELATIVE_PATH and
// DISPLAY_NAME, as MediaStore places it), its content: URI kept in the data folder's media/images list.
// A content: URI that the app's FileProvider (the AndroidX stand-in) gave out opens the file it names.
// A query answers null, and opening or inserting another URI fails, as Android does for an unknown provider.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Content
{
	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Host = new ContentResolver ();

		ContentResolver ()
		{
		}

		static string Images => Android.Provider.MediaStore.Images.Media.ExternalContentUri.ToString ();

		static string MediaList => Path.Combine (Context.DataDirectory ("media"), "images");

		/// <summary>The host's side: the files behind the content: URIs that the app's FileProvider gave out.</summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> ProviderFiles = new System.Collections.Concurrent.ConcurrentDictionary<string, string> ();

		static string FilePath (Android.Net.Uri uri)
		{
			if (uri?.Scheme == "file")
				return uri.Path;
			if (uri != null && ProviderFiles.TryGetValue (uri.ToString (), out string file))
				return file;
			string row = uri?.ToString ().StartsWith (Images + "/", StringComparison.Ordinal) == true && File.Exists (MediaList)
				? File.ReadLines (MediaList).FirstOrDefault (l => l.StartsWith (uri.ToString () + "\t", StringComparison.Ordinal)) : null;
			return row?.Substring (row.IndexOf ('\t') + 1) ?? throw new Java.IO.FileNotFoundException ("No content provider: " + uri);
		}

		public Android.Database.ICursor Query (Android.Net.Uri uri, string [] projection, string selection, string [] selectionArgs, string sortOrder) => null;

		public Stream OpenInputStream (Android.Net.Uri uri) => new FileStream (FilePath (uri), FileMode.Open, FileAccess.Read);

		public Stream OpenOutputStream (Android.Net.Uri uri) => new FileStream (FilePath (uri), FileMode.Create, FileAccess.Write);

		/// <summary>A new image row: its (empty) file, under a name of its own (" (1)" added where the name is taken).</summary>
		public Android.Net.Uri Insert (Android.Net.Uri url, ContentValues values)
		{
			if (url?.ToString () != Images)
				throw new Java.Lang.IllegalArgumentException ("Unknown URL " + url);
			string dir = Path.Combine (Android.OS.Environment.ExternalStorageDirectory.Path, values.GetAsString (Android.Provider.MediaStore.Images.Media.InterfaceConsts.RelativePath) ?? Android.OS.Environment.DirectoryPictures);
			string name = values.GetAsString (Android.Provider.MediaStore.Images.Media.InterfaceConsts.DisplayName) ?? DateTime.Now.Ticks + ".png";
			Directory.CreateDirectory (dir);
			string path = Path.Combine (dir, name);
			for (int n = 1; File.Exists (path); n++)
				path = Path.Combine (dir, Path.GetFileNameWithoutExtension (name) + " (" + n + ")" + Path.GetExtension (name));
			File.WriteAllBytes (path, new byte [0]);
			var uri = ContentUris.WithAppendedId (url, File.Exists (MediaList) ? File.ReadLines (MediaList).Count () + 1 : 1);
			File.AppendAllLines (MediaList, new [] { uri + "\t" + path });
			return uri;
		}
	}

	public sealed class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public void Put (string key, string value) => values [key] = value;

		public void Put (string key, long value) => values [key] = value;

		public string GetAsString (string key) => values.TryGetValue (key, out var value) ? value?.ToString () : null;
	}

	public static class ContentUris
	{
		public static Android.Net.Uri WithAppendedId (Android.Net.Uri contentUri, long id)
			=> Android.Net.Uri.Parse (contentUri.ToString ().TrimEnd ('/') + "/" + id);
	}

	public class ClipData : Java.Lang.Object
	{
		ClipData (string label, string text)
		{
			Label = label;
			Text = text;
		}

		public string Label { get; }

		/// <summary>The text of the clip's one item.</summary>
		public string Text { get; }

		public static ClipData NewPlainText (string label, string text) => new ClipData (label, text);
	}

	/// <summary>The host's clipboard: it holds the last clip the app set.</summary>
	public class ClipboardManager : Java.Lang.Object
	{
		internal ClipboardManager ()
		{
		}

		public ClipData PrimaryClip { get; set; }
	}
}
