/*
 * Shows a PDF inside a PrimePdfViewer by loading the bundled pdfjs viewer page from the app assets
 * and passing the PDF address as its file parameter. OnElementChanged enables file-URL access for
 * that page. The load itself happens whenever the PdfUrl property changes to a non-blank value.
 */
using BrasaRex.Droid.Views.Custom;
using BrasaRex.Views.Prime.Custom;
using System.Net;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(PrimePdfViewer), typeof(PrimePdfViewerRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    public class PrimePdfViewerRenderer : WebViewRenderer
    {
        public PrimePdfViewerRenderer(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Holds the PDF address and file name given in OnElementPropertyChanged. Both setters are
        /// public, but the values can be read only inside this class.
        /// </summary>
        internal class PrimePdfWebChromeClient : WebChromeClient
        {
            public string Uri { private get; set; }

            public string FileName { private get; set; }
        }

        private static string GetFileNameFromUri(string uri)
        {
            // Example: "docs/report.pdf" has its last slash at index 4, which yields "/report.pdf"
            // with the slash included.
            var position = uri?.LastIndexOf("/", System.StringComparison.InvariantCultureIgnoreCase);
            // A null uri, a uri with no slash, or a uri whose only slash is at index 0 all yield
            // an empty string.
            return position > 0 ? uri.Substring(position.Value, uri.Length - position.Value) : string.Empty;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                return;
            }

            if (!(Element is PrimePdfViewer pdfView))
            {
                return;
            }

            Control.Settings.AllowFileAccessFromFileURLs = true;
            Control.Settings.AllowUniversalAccessFromFileURLs = true;
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only PdfUrl changes trigger a load. A blank or whitespace value leaves the current
            // page as it is.
            if (e.PropertyName == PrimePdfViewer.PdfUrlProperty.PropertyName)
            {
                var element = Element as PrimePdfViewer;
                if (!string.IsNullOrWhiteSpace(element.PdfUrl))
                {
                    Control.SetWebChromeClient(new PrimePdfWebChromeClient()
                    {
                        Uri = element.PdfUrl,
                        FileName = GetFileNameFromUri(element.PdfUrl),
                    });
                    Control.SetWebViewClient(new PrimeWebViewClient());
                    // The address is URL-encoded, so characters such as ? and & stay part of the
                    // file parameter and are not read as extra query arguments.
                    var uri = WebUtility.UrlEncode(element.PdfUrl);
                    Control.LoadUrl("file:///android_asset/pdfjs/web/viewer.html?file=" + uri);
                }
            }
        }
    }
}
