// Stand-in for the Android host (Mono.Android): android.content.ContentResolver and its data types.
// No content provider is installed on this host: file: URIs open the file itself; a query on any
// other URI answers null and opening or inserting one fails, as Android does for an unknown provider.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Host = new ContentResolver ();

		ContentResolver ()
		{
		}

		static string FilePath (Android.Net.Uri uri)
		{
			if (uri?.Scheme == "file")
				return uri.Path;
			throw new Java.IO.FileNotFoundException ("No content provider: " + uri);
		}

		public Android.Database.ICursor Query (Android.Net.Uri uri, string [] projection, string selection, string [] selectionArgs, string sortOrder) => null;

		public Stream OpenInputStream (Android.Net.Uri uri) => new FileStream (FilePath (uri), FileMode.Open, FileAccess.Read);

		public Stream OpenOutputStream (Android.Net.Uri uri) => new FileStream (FilePath (uri), FileMode.Create, FileAccess.Write);

		public Android.Net.Uri Insert (Android.Net.Uri url, ContentValues values) => throw new Java.Lang.IllegalArgumentException ("Unknown URL " + url);
	}

	public sealed class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public void Put (string key, string value) => values [key] = value;

		public void Put (string key, long value) => values [key] = value;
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
