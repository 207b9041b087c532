// Stand-in for the Android host (Mono.Android): android.util's Log, Base64 and SparseArray. The log
// goes where logcat's would for a .NET program: the debug output.
using System;
using System.Collections.Generic;
using System.Text;

namespace Android.Util
{
	public static class Log
	{
		static int Write (string level, string tag, string format, object [] args)
		{
			string msg = args == null || args.Length == 0 ? format : string.Format (format, args);
			System.Diagnostics.Debug.WriteLine (level + "/" + tag + ": " + msg);
			// Gives the length of the message in characters, while android.util.Log gives the
			// number of bytes it wrote.
			return msg.Length;
		}

		public static int Debug (string tag, string format, params object [] args) => Write ("D", tag, format, args);

		public static int Error (string tag, string format, params object [] args) => Write ("E", tag, format, args);
	}

	[Flags]
	public enum Base64Flags
	{
		Default = 0,
		NoPadding = 1,
		NoWrap = 2,
		Crlf = 4,
		UrlSafe = 8,
	}

	public static class Base64
	{
		/// <summary>As android.util.Base64: lines of 76 characters each ended by a newline unless NoWrap.</summary>
		public static string EncodeToString (byte [] input, Base64Flags flags)
		{
			string text = Convert.ToBase64String (input);
			if ((flags & Base64Flags.NoPadding) != 0)
				text = text.TrimEnd ('=');
			if ((flags & Base64Flags.UrlSafe) != 0)
				text = text.Replace ('+', '-').Replace ('/', '_');
			if ((flags & Base64Flags.NoWrap) != 0 || text.Length == 0)
				return text;
			string eol = (flags & Base64Flags.Crlf) != 0 ? "\r\n" : "\n";
			var wrapped = new StringBuilder ();
			for (int i = 0; i < text.Length; i += 76)
				wrapped.Append (text, i, Math.Min (76, text.Length - i)).Append (eol);
			return wrapped.ToString ();
		}
	}

	public class SparseArray : Java.Lang.Object
	{
		readonly SortedList<int, Java.Lang.Object> items = new SortedList<int, Java.Lang.Object> ();

		public void Put (int key, Java.Lang.Object value) => items [key] = value;

		public int Size () => items.Count;

		public Java.Lang.Object ValueAt (int index) => items.Values [index];
	}
}
