/*
 * Shows a web address in a WebView with the navigation bar hidden, and covers the page with a
 * waiting sign until a navigation completes. Each navigation request is passed through
 * PrimeUtils.GetUrlLink and cancelled when that yields nothing.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.Component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebDetailPage : ContentPage
    {
        public WebDetailPage(string uri)
        {
            InitializeComponent();
            // The string converts implicitly to a URL web view source.
            webView.Source = uri;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Delay(300);
                webView.Navigating += (sender, e) =>
                {
                    Console.WriteLine(sender);
                    Console.WriteLine(e);
                    // Navigation proceeds only when GetUrlLink returns a non-empty value for the
                    // target URL; the cast expects a URL source.
                    if (string.IsNullOrEmpty(PrimeUtils.GetUrlLink(((UrlWebViewSource) e.Source).Url))) e.Cancel = true;
                };
                webView.Navigated += (sender, e) => { FullWaitingSign.RemoveWaitingSign(this); };
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                // On iOS the sign is removed at once, without waiting for Navigated.
                if (Device.RuntimePlatform == Device.iOS) FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
