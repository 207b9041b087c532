/*
 * Waiting page with no navigation bar that hides the status bar on iOS each time it appears.
 */
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.FacebookPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FBWaitingPage : ContentPage
    {
        public FBWaitingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The status bar service is only fetched on iOS, so other platforms keep their status
            // bar.
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }
        }
    }
}
