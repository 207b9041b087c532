/*
 * A Xamarin.Forms page that loads its XAML layout and hides the navigation bar; appearing adds
 * nothing to the base behavior.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Deeplink4Verify
{
    public partial class D4VConfirmPage : ContentPage
    {
        public D4VConfirmPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
