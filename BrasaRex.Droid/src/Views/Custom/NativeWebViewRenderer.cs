/*
 * Android renderer for NativeWebView. It configures the native WebView's settings, installs
 * clients, and exposes an EvaluateJavascript delegate that runs script on the main thread and
 * awaits its string result. When the element has custom JavaScript, a JavascriptWebViewClient
 * built with that script and a JavaScript bridge are attached. A later IsEnableWebClient check can
 * replace that client with NativeWebViewClient, because a WebView keeps only the client set last.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Net.Http;
using Android.Webkit;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

namespace BrasaRex.Droid.Views.Custom
{
    /// <summary>
    /// Renders NativeWebView elements. The page state callbacks of the nested client go to
    /// this renderer's element.
    /// </summary>
    public class NativeWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// This holds the element being rendered, and is null when the new element is not a
        /// NativeWebView. The nested client reads it on each callback, so callbacks follow element
        /// changes.
        /// </summary>
        NativeWebView _xwebView;

        public NativeWebViewRenderer(Context context) : base(context)
        {
            // SetWebContentsDebuggingEnabled is static, so non-production builds enable remote
            // inspection for every WebView in the process.
            if (PrinoMex.IsProductionBuild == false)
                Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            _xwebView = e.NewElement as NativeWebView;
            if (_xwebView != null)
            {
                if (Control != null)
                {
                    // The bridge object named "syrorel" is only exposed when custom script is set.
                    // Page script calls window.syrorel.onUrlChange(url).
                    if (!string.IsNullOrEmpty(_xwebView.CustomJavaScript))
                    {
                        Control.SetWebViewClient(new JavascriptWebViewClient(this, _xwebView.CustomJavaScript));
                        Control.AddJavascriptInterface(new MyJavaScriptNativeInterface(this, _xwebView), "syrorel");
                    }
                }
            }

            if (_xwebView != null)
            {
                _xwebView.EvaluateJavascript = async (js) =>
                {
                    // The script is posted to the main thread, and a thread-pool thread waits for
                    // the callback to set this event, so the caller awaits without blocking the UI
                    // thread.
                    ManualResetEvent reset = new ManualResetEvent(false);
                    string response = string.Empty;
                    Device.BeginInvokeOnMainThread(() => {
                        Control?.EvaluateJavascript(js, new JavascriptCallback(new Action<string>((r) =>
                        {
                            response = r;
                            reset.Set();
                        })));
                    });

                    await Task.Run(new Action(delegate
                    {
                        reset.WaitOne();
                    }));

                    return response;
                };
            }
            if (Control != null && e != null)
            {
                NativeWebView xwebView = e.NewElement as NativeWebView;
                if (xwebView != null)
                {
                    Control.Settings.LoadWithOverviewMode = xwebView.ScalesPageToFit;
                    Control.Settings.UseWideViewPort = xwebView.ScalesPageToFit;
                    Control.Settings.SetSupportZoom(xwebView.ScalesPageToFit);
                    Control.Settings.BuiltInZoomControls = xwebView.ScalesPageToFit;
                    Control.Settings.DisplayZoomControls = false;
                    Control.Settings.JavaScriptEnabled = true; //NeedJS
                    Control.Settings.SetGeolocationEnabled(true);

                    // NoCache makes every load go to the network, and ClearHistory drops the
                    // back-navigation entries.
                    if (xwebView.IsClearCache)
                    {
                        Control.Settings.CacheMode = CacheModes.NoCache;
                        Control.ClearHistory();
                    }
                }

                // A transparent background lets whatever is behind the view show where the page
                // draws no background.
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                if (xwebView != null && xwebView.IsEnableWebClient)
                {
                    // This runs after the custom-script client is set, so when both conditions
                    // hold this client replaces that one.
                    Control.SetWebViewClient(new NativeWebViewClient(this));
                }
                Control.SetWebChromeClient(new CustomWebChromeClient());
            }
        }

        class NativeWebViewClient : WebViewClient
        {
            /// <summary>
            /// Counts page starts since the last finish or network error; both of those reset it to
            /// 0.
            /// </summary>
            private int _webViewStartLoadCount;
            private readonly NativeWebViewRenderer _renderer;

            public NativeWebViewClient(NativeWebViewRenderer renderer)
            {
                _renderer = renderer;
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                _webViewStartLoadCount = 0;
                _renderer._xwebView?.OnWebViewLoadFinished(url);
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                _webViewStartLoadCount++;
                _renderer._xwebView?.OnWebViewStartLoad(url);
            }

            public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
            {
                base.OnReceivedError(view, request, error);
                _webViewStartLoadCount = 0;
                _renderer._xwebView?.OnWebViewLoadError();
            }

            public override void OnReceivedHttpError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
            {
                base.OnReceivedHttpError(view, request, errorResponse);
                // HTTP errors report a load error but leave the start count unchanged.
                _renderer._xwebView?.OnWebViewLoadError();
            }

            public override void OnReceivedClientCertRequest(Android.Webkit.WebView view, ClientCertRequest request)
            {
                base.OnReceivedClientCertRequest(view, request);
            }

            public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, SslError error)
            {
                // Only in non-production builds and only for this one host does the load continue
                // despite the certificate error; every other case goes to the base handling.
                if (PrinoMex.IsProductionBuild == false && error.Url != null
                    && Android.Net.Uri.Parse(error.Url).Host == "staging.bankapp.example")
                {
                    handler.Proceed();
                    return;
                }
                base.OnReceivedSslError(view, handler, error);
            }
        }
    }

    /// <summary>
    /// Object exposed to page script that forwards URL changes to the NativeWebView it was created
    /// with.
    /// </summary>
    public class MyJavaScriptNativeInterface : Java.Lang.Object
    {
        Xamarin.Forms.Platform.Android.WebViewRenderer _renderer;
        NativeWebView _webview;

        public MyJavaScriptNativeInterface(Xamarin.Forms.Platform.Android.WebViewRenderer renderer, NativeWebView webview)
        {
            _renderer = renderer;
            _webview = webview;
        }

        /// <summary>
        /// JavascriptInterface makes the method callable from page script, and Export gives it the
        /// Java name onUrlChange; WebView calls it on a background thread, not the UI thread.
        /// </summary>
        [Android.Webkit.JavascriptInterface]
        [Java.Interop.ExportAttribute()]
        public void onUrlChange(string url)
        {
            _webview.SendOnUrlChanged(url);
        }
    }
}
