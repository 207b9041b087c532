/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML layout and hides the
 * navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyNewDevicePage : ContentPage
    {
        public VerifyNewDevicePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
