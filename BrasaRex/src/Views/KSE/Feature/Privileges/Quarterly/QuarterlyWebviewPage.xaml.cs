/*
 * Shows the given url in a full-screen web view, with no navigation bar, passing the token along,
 * and covers the page with a waiting sign from the start of each navigation until a navigation
 * finishes.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Privileges.Quarterly
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuarterlyWebviewPage : ContentPage
    {
        public QuarterlyWebviewPage(string url, string token)
        {
            InitializeComponent();
            webView.Token = token;
            webView.Source = url;
            webView.LoginUrl = url;
            NavigationPage.SetHasNavigationBar(this, false);
            // Hooked once here, so every navigation, including later link clicks, shows the sign.
            this.webView.Navigating += OnNavigating;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The sign is removed only through this handler, hooked on each appearance.
            this.webView.Navigated += OnNavigated;
        }

        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            FullWaitingSign.RemoveWaitingSign(this);
        }

    }
}
