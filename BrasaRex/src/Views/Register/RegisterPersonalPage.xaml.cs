/*
 * Code-behind for a compiled XAML page that builds its markup and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Register
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPersonalPage : ContentPage
    {
        public RegisterPersonalPage()
        {
            InitializeComponent();
            // This only has an effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
