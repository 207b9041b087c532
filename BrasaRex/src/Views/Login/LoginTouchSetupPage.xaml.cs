/*
 * Shows a Xamarin.Forms page with no navigation bar, which the hardware back button cannot close.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Login
{
    public partial class LoginTouchSetupPage : ContentPage
    {
        public LoginTouchSetupPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }
    }
}
