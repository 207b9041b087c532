/*
 * Shows PDFs in a WebView by loading the bundled pdf.js viewer page from app assets and passing it
 * the PDF's URL. Element change only grants the file-URL access that this local page needs. The
 * actual load happens when PdfUrl changes, which also installs a chrome client that silences
 * JavaScript alerts.
 */
using Android.Content;
using Android.Webkit;
using BrasaRex.Droid.Views.Custom;
using System.ComponentModel;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace BrasaRex.Droid.Views.Custom
{
    public class PdfViewerRenderer : WebViewRenderer
    {
        public PdfViewerRenderer(Context context) : base(context)
        {
        }

        static string GetFileNameFromUri(string uri)
        {
            int? lastSlashPos = uri?.LastIndexOf("/", System.StringComparison.InvariantCultureIgnoreCase);
            if (lastSlashPos > 0)
                return uri.Substring(lastSlashPos.Value, uri.Length - lastSlashPos.Value);
            else
                return string.Empty;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;
            var pdfViewerView = Element as BrasaRex.Views.Custom.PdfViewer;

            if (pdfViewerView == null)
                return;
            Control.Settings.AllowFileAccessFromFileURLs = true;
            Control.Settings.AllowUniversalAccessFromFileURLs = true;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs
        e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == BrasaRex.Views.Custom.PdfViewer.PdfUrlProperty.PropertyName)
            {
                var pdfViewerView = Element as BrasaRex.Views.Custom.PdfViewer;
                if (!string.IsNullOrWhiteSpace(pdfViewerView.PdfUrl))
                {
                    Control.SetWebChromeClient(new PdfWebChromeClient()
                    { Uri = pdfViewerView.PdfUrl, FileName = GetFileNameFromUri(pdfViewerView.PdfUrl) });

                    // Encoding stops the PDF URL's own characters such as ?, & and / from being
                    // read as part of the viewer's query; "a b.pdf" becomes "a+b.pdf".
                    var url = WebUtility.UrlEncode(pdfViewerView.PdfUrl);
                    Control.LoadUrl($"file:///android_asset/pdfjs/web/viewer.html?file={url}");
                }
            }
        }

        internal class PdfWebChromeClient : WebChromeClient
        {
            /// <summary>
            /// Returning true marks the alert as handled, so no dialog appears.
            /// </summary>
            public override bool OnJsAlert(Android.Webkit.WebView view, string url, string message, JsResult result)
            {
                return true;
            }

            public string Uri { private get; set; }
            public string FileName { private get; set; }
        }
    }
}
