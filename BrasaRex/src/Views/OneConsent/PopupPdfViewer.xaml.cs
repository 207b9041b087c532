/*
 * Shows a PDF in a popup page. The caller sets Url before the page appears, and OnAppearing passes
 * the trimmed Url to the webview's PdfUrl. On iOS a full waiting sign covers the page until the
 * webview raises Navigated. The back button and the back tap both take the page off the popup
 * stack.
 */
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OneConsent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupPdfViewer : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string Url { get; set; }

        public PopupPdfViewer()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Url must be set before the page appears; a null Url throws here when Trim is called.
            webview.PdfUrl = Url.Trim();

            if (Device.RuntimePlatform == Device.iOS)
            {
                FullWaitingSign.ShowWaitingSign(this);

                Task.Delay(300);

                // The waiting sign shown above stays until the webview reports a finished
                // navigation.
                webview.Navigated += (sender, e) => FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void BackPage_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        private readonly bool isAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();

        protected override bool OnBackButtonPressed()
        {
            // Removes the page only while it is still on the stack, so a second back press after
            // removal does nothing.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
            {
                _ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, isAnimationEnabled);
            }
            // Returning true marks the back press as handled, so the platform's default back
            // action does not run.
            return true;
        }
    }
}
