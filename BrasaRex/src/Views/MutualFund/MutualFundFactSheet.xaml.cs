/*
 * Page that shows the PDF at Url in its webview; on iOS it puts up a full-screen waiting sign when
 * the page appears and removes it once the webview raises Navigated.
 */
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundFactSheet : ContentPage
    {
        public string Url { get; set; }
        public MutualFundFactSheet()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Url is read only here and trimmed directly, so it must be assigned before the page
            // appears.
            webview.PdfUrl = Url.Trim();

            if (Device.RuntimePlatform == "iOS")
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Delay(300);
                webview.Navigated += (sender, e) =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                };
            }
        }
    }
}
