using Android.Content;
using Android.Graphics;
using Android.Webkit;
using Java.Interop;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    public class TopupWebviewRenderer : WebViewRenderer
    {
        const string JavascriptFunction = "function finishProcess(data){jsBridge.invokeAction(data);}";
        Context _context;

        public TopupWebviewRenderer(Context context) : base(context)
        {
#if DEBUG
            Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
#endif
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                Control.RemoveJavascriptInterface("jsBridge");
                var hybridWebView = (TopupWebview)e.OldElement;
                hybridWebView.Cleanup();
            }

            if (e.NewElement != null)
            {
                Control.SetWebViewClient(new TopupWebViewClient(this, Element as TopupWebview, "javascript: " + JavascriptFunction));
                Control.AddJavascriptInterface(new CSharpCallback(this), "jsBridge");
                Control.LoadUrl(((TopupWebview)Element).Uri);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var hybridWebView = Element as TopupWebview;
                hybridWebView.Cleanup();
                WebStorage.Instance.DeleteAllData();
            }
            base.Dispose(disposing);
        }
    }
    public class TopupWebViewClient : FormsWebViewClient
    {
        string _javascript;
        TopupWebview _xWebview;

        public TopupWebViewClient(TopupWebviewRenderer renderer,TopupWebview xWebview ,string javascript) : base(renderer)
        {
            _xWebview = xWebview;
            _javascript = javascript;
        }
        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            view.EvaluateJavascript(_javascript, null);
            _xWebview.OnLoadFinish(url);
        }
    }
    public class CSharpCallback : Java.Lang.Object
    {
        private readonly System.WeakReference<TopupWebviewRenderer> hybridWebViewRenderer;

        public CSharpCallback(TopupWebviewRenderer hybridRenderer)
        {
            hybridWebViewRenderer = new System.WeakReference<TopupWebviewRenderer>(hybridRenderer);
        }

        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            TopupWebviewRenderer hybridRenderer;
            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer))
            {
                ((hybridRenderer.Element) as TopupWebview).InvokeAction(data);
            }
        }


    }
}
