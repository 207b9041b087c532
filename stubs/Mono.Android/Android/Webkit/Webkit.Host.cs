// Stand-in for the Android host (Mono.Android): android.webkit. A WebView keeps its settings and
// clients; there is no web engine on this host, so loading a page or running script throws
// JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Webkit
{
	/// <summary>
	/// Only two modes exist in this stub; Mono.Android's CacheModes also has CacheElseNetwork and
	/// CacheOnly.
	/// </summary>
	public enum CacheModes
	{
		Default = -1,
		NoCache = 2,
	}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class JavascriptInterfaceAttribute : Attribute
	{
	}

	public partial class WebView
	{
		static JavaNotPresentException Absent (string what) => new JavaNotPresentException ("android.webkit.WebView." + what + " (no web engine on this host)");

		public WebView (Android.Content.Context context)
			: base (context)
		{
		}

		public static bool WebContentsDebuggingEnabled { get; private set; }

		public static void SetWebContentsDebuggingEnabled (bool enabled) => WebContentsDebuggingEnabled = enabled;

		public WebSettings Settings { get; } = new WebSettings ();

		public WebViewClient WebViewClient { get; private set; }

		public WebChromeClient WebChromeClient { get; private set; }

		public string Url { get; private set; }

		public int ContentHeight => 0;

		public void SetWebViewClient (WebViewClient client) => WebViewClient = client;

		public void SetWebChromeClient (WebChromeClient client) => WebChromeClient = client;

		public void LoadUrl (string url) => throw Absent ("loadUrl");

		public void EvaluateJavascript (string script, IValueCallback resultCallback) => throw Absent ("evaluateJavascript");

		/// <summary>
		/// The object is dropped here, while Android keeps it and exposes it to the page's script
		/// under the given name.
		/// </summary>
		public void AddJavascriptInterface (Java.Lang.Object @object, string name) { }

		public void RemoveJavascriptInterface (string name) { }

		public void ClearHistory () { }
	}

	public class WebSettings : Java.Lang.Object
	{
		internal WebSettings () { }

		public bool AllowFileAccessFromFileURLs { get; set; }
		public bool AllowUniversalAccessFromFileURLs { get; set; }
		public bool JavaScriptEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DisplayZoomControls { get; set; } = true;
		public CacheModes CacheMode { get; set; } = CacheModes.Default;
		public bool SupportZoom { get; private set; } = true;
		public bool GeolocationEnabled { get; private set; } = true;

		public void SetSupportZoom (bool support) => SupportZoom = support;

		public void SetGeolocationEnabled (bool flag) => GeolocationEnabled = flag;
	}

	public interface IWebResourceRequest : IJavaObject
	{
		Android.Net.Uri Url { get; }
	}

	public interface IValueCallback : IJavaObject, Java.Interop.IJavaPeerable
	{
		void OnReceiveValue (Java.Lang.Object value);
	}

	public class WebResourceError : Java.Lang.Object { }

	public class WebResourceResponse : Java.Lang.Object { }

	public abstract class ClientCertRequest : Java.Lang.Object { }

	public class JsResult : Java.Lang.Object { }

	public class SslErrorHandler : Java.Lang.Object
	{
		public bool Proceeded { get; private set; }

		public virtual void Proceed () => Proceeded = true;
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageStarted (WebView view, string url, Android.Graphics.Bitmap favicon) { }
		public virtual void OnPageFinished (WebView view, string url) { }
		public virtual bool ShouldOverrideUrlLoading (WebView view, IWebResourceRequest request) => false;
		public virtual void OnReceivedError (WebView view, IWebResourceRequest request, WebResourceError error) { }
		public virtual void OnReceivedHttpError (WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
		/// <summary>
		/// This stub does nothing here, while Android's default cancels the request.
		/// </summary>
		public virtual void OnReceivedClientCertRequest (WebView view, ClientCertRequest request) { }

		/// <summary>As Android's default: the load is cancelled (the handler is not told to proceed).</summary>
		public virtual void OnReceivedSslError (WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) { }
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual bool OnJsAlert (WebView view, string url, string message, JsResult result) => false;

		public virtual void OnGeolocationPermissionsShowPrompt (string origin, GeolocationPermissions.ICallback callback) { }
	}

	public class GeolocationPermissions : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
			void Invoke (string origin, bool allow, bool retain);
		}
	}

	public class WebStorage : Java.Lang.Object
	{
		public static WebStorage Instance { get; } = new WebStorage ();

		WebStorage () { }

		/// <summary>No web engine has stored anything on this host.</summary>
		public void DeleteAllData () { }
	}
}
