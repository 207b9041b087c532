// Stand-in for the Android host (Mono.Android): android.net.http.SslError, a TLS error a WebView reports.
namespace Android.Net.Http
{
	public class SslError : Java.Lang.Object
	{
		public SslError (string url)
		{
			Url = url;
		}

		public string Url { get; }
	}
}
