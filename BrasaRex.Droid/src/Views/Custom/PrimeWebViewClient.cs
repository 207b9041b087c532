/*
 * A WebView client whose only override passes SSL errors straight to the base handling.
 */
using Android.Net.Http;
using Android.Webkit;

namespace BrasaRex.Droid.Views.Custom
{
    public class PrimeWebViewClient : WebViewClient
    {
        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            base.OnReceivedSslError(view, handler, error);
        }
    }
}
