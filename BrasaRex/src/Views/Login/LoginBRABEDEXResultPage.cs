/*
 * Xamarin.Forms content page built from compiled XAML that hides its navigation bar and blocks
 * back navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginBRABEDEXResultPage : ContentPage
    {
        public LoginBRABEDEXResultPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
