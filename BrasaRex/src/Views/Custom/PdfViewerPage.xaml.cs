/*
 * Shows a PDF from a caller-supplied address in a full-screen web view, and on iOS covers the page
 * with a waiting sign until the view reports navigation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : ContentPage
    {
        /// <summary>
        /// Set this before the page appears, because OnAppearing trims it and passes it to the web
        /// view.
        /// </summary>
        public string Url { get; set; }
        public PdfViewerPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavigationPage.SetHasNavigationBar(this, false);
            webview.PdfUrl = Url.Trim();
            if(Device.RuntimePlatform == Device.iOS)
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Delay(300);
                // A new handler is added each time the page appears; it removes the waiting sign
                // once navigation completes.
                webview.Navigated += (sender, e) =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                };
            }
        }
    }
}
