/*
 * Builds a Xamarin.Forms page from compiled XAML and hides its navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyIdentityPage : ContentPage
    {
        public VerifyIdentityPage()
        {
            InitializeComponent();

            // When hosted in a NavigationPage, this page shows no title bar or back button.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
