// Stand-in for the Android host (Mono.Android): java.net's URI, and URL connections, which need the
// Java networking stack: opening one throws JavaNotPresentException.
using System;
using System.IO;
using Android.Runtime;

namespace Java.Net
{
	public sealed class URI : Java.Lang.Object
	{
		readonly string text;

		public URI (string str)
		{
			text = str;
		}

		public override string ToString () => text;
	}

	public sealed partial class URL
	{
		readonly string spec;

		public URL (string spec)
		{
			this.spec = spec;
		}

		public URLConnection OpenConnection () => throw new JavaNotPresentException ("java.net.URL.openConnection(" + spec + ")");
	}

	public abstract class URLConnection : Java.Lang.Object
	{
		public bool DoInput { get; set; }
		public abstract void Connect ();
		public abstract Stream InputStream { get; }
	}

	public abstract class HttpURLConnection : URLConnection
	{
	}
}
