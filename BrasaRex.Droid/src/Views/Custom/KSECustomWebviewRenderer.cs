/*
 * Runs an automatic login inside a WebView for the shared KSECustomWebview. On element change it
 * enables JavaScript, installs HybridWebViewClient with the element's Token and LoginUrl, and
 * reloads the current URL so that load goes through the new client. Each navigation is reported to
 * the shared element as successful. When the login page finishes loading, the client writes the
 * token into the page's Token field and submits its form.
 */
using System;
using Android.Webkit;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Newtonsoft.Json;
using BrasaRex.Views.KSE.Feature.Component;

namespace BrasaRex.Droid.Views.Custom
{
    public class KSECustomWebviewRenderer : WebViewRenderer
    {
        /// <summary>
        /// The context.
        /// </summary>
        Context _context;
        /// <summary>
        /// Initializes a new instance of the <see cref="KSECustomWebviewRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public KSECustomWebviewRenderer(Context context) : base(context)
        {
            _context = context;
        }

        /// <Docs>The old element managing the display/behavior</Docs>
        /// <summary>
        /// Raises the element changed event.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            Android.Webkit.WebView webView = Control;
            webView.Settings.JavaScriptEnabled = true;
            if(e.NewElement is KSECustomWebview ksecustomWebview)
            {
                webView.SetWebViewClient(new HybridWebViewClient(ksecustomWebview.Token, ksecustomWebview.LoginUrl,this));
                // The reload comes after the client is set, so OnPageFinished sees this load.
                webView.LoadUrl(webView.Url);
            }
        }

        /// <summary>
        /// Hybrid web view client.
        /// </summary>
        public class HybridWebViewClient : WebViewClient
        {
            /// <summary>
            /// The hybrid web view renderer.
            /// </summary>
            public KSECustomWebviewRenderer _renderer;
            public string Token { get; set; }
            public string LoginUrl { get; set; }
            public HybridWebViewClient(string token,string loginUrl,KSECustomWebviewRenderer renderer)
            {
                Token = token;
                LoginUrl = loginUrl;
                // The renderer is required because navigation events are sent through its
                // ElementController.
                _renderer = renderer ?? throw new System.ArgumentNullException("renderer");
            }
            public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, Android.Net.Http .SslError error)
            {
                base.OnReceivedSslError(view, handler, error);
            }
            /// <summary>
            /// Shoulds the override URL loading.
            /// </summary>
            /// <returns><c>true</c>, if override URL loading was shoulded, <c>false</c> otherwise.</returns>
            /// <param name="view">View.</param>
            /// <param name="request">Request.</param>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
            {
                // Every navigation the WebView asks about is reported as a successful new-page
                // navigation before it loads; returning false lets the WebView load the URL
                // itself.
                var args = new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource() { Url = request.Url.ToString() }, request.Url.ToString(), WebNavigationResult.Success);
                _renderer.ElementController.SendNavigated(args);
                return false;
            }

            /// <summary>
            /// Ons the page finished.
            /// </summary>
            /// <param name="view">View.</param>
            /// <param name="url">URL.</param>
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                if (url.ToLower() == LoginUrl.ToLower())
                {
                    // SerializeObject turns the token into a quoted, escaped JavaScript string, so
                    // a token like ab"c becomes "ab\"c" and cannot end the statement early; a null
                    // token becomes an empty string.
                    view.EvaluateJavascript("document.getElementById('Token').value = " + JsonConvert.SerializeObject(Token ?? string.Empty) + ";", null);
                    // Queued after the assignment on the same WebView, so the form is submitted
                    // with the token already set; the page must have a form named form.
                    view.EvaluateJavascript("document.forms.form.submit();", null);
                }
            }
        }
    }
}
