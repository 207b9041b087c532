/*
 * Renders a PrimeCustomWebView with a transparent background and a custom WebViewClient. The
 * client forwards navigations to the Forms element and sizes the element to the page's content
 * once loading finishes. The renderer keeps the current Forms element in _xwebView so the client
 * can reach it.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Views.Prime.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(PrimeCustomWebView), typeof(PrimeCustomWebViewRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    public class PrimeCustomWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Refreshed on every element change. It is null when the new element is not a
        /// PrimeCustomWebView, in which case OnPageFinished does nothing.
        /// </summary>
        private PrimeCustomWebView _xwebView;
        public PrimeCustomWebViewRenderer(Context context) : base(context)
        {
            // Remote debugging of web contents is switched on process-wide for every build that is
            // not a production build.
            if (!PrinoMex.IsProductionBuild)
                WebView.SetWebContentsDebuggingEnabled(true);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            _xwebView = e.NewElement as PrimeCustomWebView;
            if (Control != null)
            {
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                // The client holds this renderer, so it can reach ElementController and the
                // current _xwebView.
                Control.SetWebViewClient(new PrimeCustomWebViewClient(this));
            }
        }

        private class PrimeCustomWebViewClient : Android.Webkit.WebViewClient
        {
            private int _webViewStartLoadCount = 0;
            private PrimeCustomWebViewRenderer _renderer;

            public PrimeCustomWebViewClient(PrimeCustomWebViewRenderer renderer)
            {
                _renderer = renderer ?? throw new ArgumentNullException(nameof(renderer));
            }

            public override bool ShouldOverrideUrlLoading(WebView view, Android.Webkit.IWebResourceRequest request)
            {
                // The URL is raised as a Navigating event on the Forms element. Returning false
                // lets the WebView go on and load the URL itself.
                var eventArg = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = request.Url.ToString() }, request.Url.ToString());
                _renderer.ElementController.SendNavigating(eventArg);
                return false;
            }

            /// <summary>
            /// This handler is async void, so the polling below runs after the callback has
            /// returned to the WebView.
            /// </summary>
            public override async void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                _webViewStartLoadCount = 0;
                var xwebView = _renderer._xwebView;
                if (xwebView != null)
                {
                    int waitingTime = 10;
                    // Polls at most 10 times, 100 ms apart, so it waits at most about one second
                    // for a non-zero content height. Because of the post-decrement, the counter is
                    // checked at 10, 9, and so on down to 1.
                    while (view.ContentHeight == 0 && waitingTime-- > 0)
                    {
                        await Task.Delay(100);
                    }

                    // If the height is still 0 after the wait, 0 is assigned. OnWebViewStartLoad
                    // is called only after the height has been set.
                    xwebView.HeightRequest = view.ContentHeight;
                    xwebView.OnWebViewStartLoad(url);
                }
            }
        }
    }
}
