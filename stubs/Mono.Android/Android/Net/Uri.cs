// Stand-in for the Android host (Mono.Android): android.net.Uri, an immutable URI reference held as
// its text and read into scheme, host, path and query as android.net.Uri does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
	public sealed partial class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string text;
		readonly System.Uri parsed;

		Uri (string text)
		{
			this.text = text;
			System.Uri.TryCreate (text, UriKind.Absolute, out parsed);
		}

		public static Uri Parse (string uriString) => new Uri (uriString ?? throw new ArgumentNullException (nameof (uriString)));

		public static Uri FromFile (Java.IO.File file) => new Uri (new System.Uri (file.AbsolutePath).AbsoluteUri);

		/// <summary>
		/// System.Uri lowercases the scheme, and a relative reference gives null here;
		/// android.net.Uri keeps the scheme as written and still reads the path of a relative
		/// reference.
		/// </summary>
		public string Scheme => parsed?.Scheme;

		public string Host => string.IsNullOrEmpty (parsed?.Host) ? null : parsed.Host;

		public string Path => parsed == null ? null : System.Uri.UnescapeDataString (parsed.AbsolutePath);

		IEnumerable<KeyValuePair<string, string>> Query => (parsed?.Query ?? "").TrimStart ('?')
			.Split (new [] { '&' }, StringSplitOptions.RemoveEmptyEntries)
			.Select (p => p.Split (new [] { '=' }, 2))
			.Select (p => new KeyValuePair<string, string> (System.Uri.UnescapeDataString (p [0]), p.Length > 1 ? System.Uri.UnescapeDataString (p [1]) : ""));

		public ICollection<string> QueryParameterNames => Query.Select (p => p.Key).Distinct ().ToList ();

		/// <summary>
		/// A '+' in the value stays '+' here, while android.net.Uri's getQueryParameter decodes it
		/// to a space.
		/// </summary>
		public string GetQueryParameter (string key) => Query.Where (p => p.Key == key).Select (p => p.Value).FirstOrDefault ();

		public override string ToString () => text;
	}
}
