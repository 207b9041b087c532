/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPinDetailPage : ContentPage
    {
        public ForgotPinDetailPage()
        {
            InitializeComponent();

            // This only has effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
