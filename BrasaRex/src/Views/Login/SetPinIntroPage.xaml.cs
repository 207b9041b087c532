/*
 * Builds a page from its XAML markup and hides the bar a NavigationPage would show above it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    public partial class SetPinIntroPage : ContentPage
    {
        public SetPinIntroPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
