/*
 * A DirectPay waiting screen with no navigation bar; on iOS it also hides the status bar each time
 * it appears, through the platform's IStatusBarService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;

namespace BrasaRex.Views.DirectPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPayWaitingPage : ContentPage
    {
        public DirectPayWaitingPage()
        {
            InitializeComponent();
            //// Hide the navigation bar for this page
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only iOS asks the status bar service; on other platforms this page leaves the status
            // bar as it is.
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }
        }
    }
}
