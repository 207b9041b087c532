using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    /// <summary>
    /// Runs the web view's custom script (CustomJavaScript) in each page that finishes loading, after
    /// the renderer's usual navigation events, so the page can call the functions it defines.
    /// </summary>
    public class JavascriptWebViewClient : FormsWebViewClient
    {
        string _javascript;

        public JavascriptWebViewClient(WebViewRenderer renderer, string javascript) : base(renderer)
        {
            _javascript = javascript;
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            view.EvaluateJavascript(_javascript, null);
        }
    }
}
