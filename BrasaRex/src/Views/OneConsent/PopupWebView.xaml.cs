/*
 * Shows a web page in a popup and builds its WebView only after the appearing animation ends.
 * OnAppearing adds a waiting sign to grid row 1, spanning two rows. OnAppearingAnimationEnd then
 * creates the WebView on the main thread, puts it in the same cells, and lets its Navigated event
 * remove the sign. A static flag, switched with Interlocked, stops overlapping creation requests.
 * Back handling pops the page from the popup stack.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OneConsent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        private readonly String url;
        public PopupWebView(String url)
        {
            InitializeComponent();
            // Kept until the animation ends, then used as the WebView Source; the string converts
            // to a URL source.
            this.url = url;
        }

        protected override void OnAppearing()
        {
            // The sign stays until the WebView's Navigated event fires.
            ShowWaitingSign();
        }

        protected override void OnAppearingAnimationEnd()
        {
            _ = Task.Run(() =>
            {
                // Exchange sets the flag to 1 and returns its old value, so only a caller that
                // sees 0 goes on. If two calls arrive before the main thread runs, the first sees
                // 0 and builds the view, and the second sees 1 and skips.
                if (Interlocked.Exchange(ref initialized, 1) == 0)
                {
                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var webview = new WebView()
                            {
                                Source = url
                            };
                            webview.Navigated += WebView_LoadingFinish;
                            Grid.SetRow(webview, 1);
                            Grid.SetRowSpan(webview, 2);
                            // Insert at index 1 needs gridLayout to hold at least one child
                            // already. It also keeps the WebView ahead of the waiting sign in
                            // child order, so the sign draws on top.
                            gridLayout.Children.Insert(1, webview);

                            // Resetting the flag only after the insert lets a later creation
                            // request run again.
                            Interlocked.Exchange(ref initialized, 0);
                        });
                    }
                    catch (Exception e)
                    {
                        // This catch covers failure to schedule the main-thread work; it clears
                        // the flag so a later call can retry.
                        Interlocked.Exchange(ref initialized, 0);
                    }
                }
            });
        }

        private void WebView_LoadingFinish(object sender, EventArgs e)
        {
            // Navigated can fire more than once; removing a sign that is already gone changes
            // nothing.
            RemoveWaitingSign();
        }

        private void BackPage_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        private readonly bool isAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();

        protected override bool OnBackButtonPressed()
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
            {
                _ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, isAnimationEnabled);
            }
            return true;
        }

        private void ShowWaitingSign()
        {
            // Added last so it draws above the other children in the same cells.
            gridLayout.Children.Add(waitingSign);
            Grid.SetRow(waitingSign, 1);
            Grid.SetColumnSpan(waitingSign, 1);
            Grid.SetRowSpan(waitingSign, 2);
        }

        private void RemoveWaitingSign()
        {
            gridLayout.Children.Remove(waitingSign);
        }

        private readonly FullWaitingSign waitingSign = new FullWaitingSign();
        /// <summary>
        /// Static, so every PopupWebView instance shares one guard.
        /// </summary>
        private static int initialized;
    }
}
