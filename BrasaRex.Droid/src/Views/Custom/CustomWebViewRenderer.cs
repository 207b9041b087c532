/*
 * Configures the native Android WebView behind the shared CustomWebView and carries traffic both
 * ways between them. On element change it may install a script-injecting client and the "syrorel"
 * interface. It sets the element's EvaluateJavascript delegate so shared code can run scripts and
 * await their result, applies zoom, JavaScript and cache settings, and installs clients that
 * report page start, finish and errors back to the element. The nested CustomWebViewClient reads
 * the renderer's _xwebView field, so its callbacks go to the most recently attached element.
 */
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.Webkit;
using Java.Interop;
using Java.Lang;
using Newtonsoft.Json;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Object = Java.Lang.Object;

namespace BrasaRex.Droid.Views.Custom
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        private CustomWebView _xwebView;
        public CustomWebViewRenderer(Context context) : base(context)
        {
            // Remote debugging of web contents is turned on only when PrinoMex.IsProductionBuild
            // is false; it is a static setting that applies to every WebView in the process.
            if (!PrinoMex.IsProductionBuild)
                Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            _xwebView = e.NewElement as CustomWebView;

            if (_xwebView != null && Control != null && !string.IsNullOrEmpty(_xwebView.CustomJavaScript))
            {
                // A WebView holds one WebViewClient, so when IsEnableWebClient is also true the
                // client set further down replaces this one.
                Control.SetWebViewClient(new JavascriptWebViewClient(this, _xwebView.CustomJavaScript));
                // Page scripts can then call syrorel.onUrlChange(url), which MyJavaScriptInterface
                // forwards to the element.
                Control.AddJavascriptInterface(new MyJavaScriptInterface(this, _xwebView), "syrorel");
            }

            if (_xwebView != null)
            {
                // The delegate posts the script to the UI thread, where WebView calls must run,
                // then waits on a pool thread until the callback signals the event, so the
                // awaiting caller is not blocked. The result is the WebView's JSON form of the
                // script's value: 1+1 gives "2", and the text abc gives "\"abc\"" with the quotes
                // included.
                _xwebView.EvaluateJavascript = async (js) =>
                {
                    var reset = new ManualResetEvent(false);
                    var response = string.Empty;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Control?.EvaluateJavascript(js, new JavascriptCallback(r =>
                        {
                            response = r;
                            reset.Set();
                        }));
                    });

                    await Task.Run(() => { reset.WaitOne(); });

                    return response;
                };
            }

            if (Control != null)
            {
                if (e.NewElement is CustomWebView customWebView)
                {
                    // ScalesPageToFit drives the overview, viewport and zoom settings together,
                    // and the on-screen zoom buttons stay hidden while pinch zoom still works.
                    Control.Settings.LoadWithOverviewMode = customWebView.ScalesPageToFit;
                    Control.Settings.UseWideViewPort = customWebView.ScalesPageToFit;
                    Control.Settings.SetSupportZoom(customWebView.ScalesPageToFit);
                    Control.Settings.BuiltInZoomControls = customWebView.ScalesPageToFit;
                    Control.Settings.DisplayZoomControls = false;
                    Control.Settings.JavaScriptEnabled = true;
                    Control.Settings.SetGeolocationEnabled(true);
                    // With IsClearCache, pages are always fetched from the network rather than the
                    // cache, and back history is cleared.
                    if (customWebView.IsClearCache)
                    {
                        Control.Settings.CacheMode = CacheModes.NoCache;
                        Control.ClearHistory();
                    }
                }
                // Transparent, so the Forms background behind the view shows through until page
                // content draws.
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                if (_xwebView.IsEnableWebClient)
                    Control.SetWebViewClient(new CustomWebViewClient(this));
                Control.SetWebChromeClient(new CustomWebChromeClient());
            }
        }

        private class CustomWebViewClient : WebViewClient
        {
            private int _webViewStartLoadCount = 0;
            private readonly CustomWebViewRenderer _renderer;

            public CustomWebViewClient(CustomWebViewRenderer renderer)
            {
                _renderer = renderer;
            }

            /// <summary>
            /// Each page start, finish or error is relayed to the current element;
            /// _webViewStartLoadCount counts starts since the last finish or error.
            /// </summary>
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                _webViewStartLoadCount = 0;
                if (_renderer._xwebView != null)
                {
                    _renderer._xwebView.OnWebViewLoadFinished(url);
                }
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                _webViewStartLoadCount++;
                if (_renderer._xwebView != null)
                {
                    _renderer._xwebView.OnWebViewStartLoad(url);
                }
            }
            public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
            {
                base.OnReceivedError(view, request, error);
                _webViewStartLoadCount = 0;

                if (_renderer._xwebView != null)
                {
                    _renderer._xwebView.OnWebViewLoadError();
                }
            }
            /// <summary>
            /// HTTP error responses also report a load error, whether for the main page or for any
            /// sub-resource it loads.
            /// </summary>
            public override void OnReceivedHttpError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
            {
                base.OnReceivedHttpError(view, request, errorResponse);
                if (_renderer._xwebView != null)
                {
                    _renderer._xwebView.OnWebViewLoadError();
                }
            }
            public override void OnReceivedClientCertRequest(Android.Webkit.WebView view, ClientCertRequest request)
            {
                base.OnReceivedClientCertRequest(view, request);
            }
            public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, SslError error)
            {
                if (error.Url != null
                    && System.Uri.TryCreate(error.Url, UriKind.Absolute, out var errorUri)
                    && string.Equals(errorUri.Scheme, "https", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(errorUri.Host, "uat.mobileapp.example", StringComparison.OrdinalIgnoreCase))
                {
                    handler.Proceed();
                }
                else
                {
                    base.OnReceivedSslError(view, handler, error);
                }
            }
        }
    }
    /// <summary>
    /// Adapts a C# action to Android's IValueCallback; the Java value is turned into a string with
    /// Convert.ToString before the action runs.
    /// </summary>
    internal class JavascriptCallback : Object, IValueCallback
    {
        Action<string> _callback;
        public JavascriptCallback(Action<string> callback)
        {
            _callback = callback;
        }

        public void OnReceiveValue(Object value)
        {
            _callback?.Invoke(Convert.ToString(value));
        }
    }
    public class CustomWebChromeClient : FormsWebChromeClient
    {
        public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
            callback.Invoke(origin, true, true);
        }
    }
    public class MyJavaScriptInterface :Object
    {
        WebViewRenderer _renderer;
        CustomWebView _webview;
        public MyJavaScriptInterface(WebViewRenderer renderer,CustomWebView webview)
        {
            _renderer = renderer;
            _webview = webview;
        }
        /// <summary>
        /// Export publishes the method to Java under its own name, and JavascriptInterface lets
        /// page scripts call it; the WebView calls it on a background thread, not the UI thread.
        /// </summary>
        [Export,JavascriptInterface]
        public void onUrlChange(string url)
        {
            _webview.SendOnUrlChanged(url);
        }
    }
}
