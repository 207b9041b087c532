/*
 * Builds a page from compiled XAML, hides its navigation bar and ignores the hardware back button.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginTouchResultPage : ContentPage
    {
        public LoginTouchResultPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks back as handled, so the page stays open.
            return true;
        }
    }
}
