/*
 * Code-behind for a login intro page that hides the navigation bar and hands back-button presses
 * to its view model.
 */
using BrasaRex.ViewModels.Base;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginBRABEDEXIntroPage : ContentPage
    {
        public LoginBRABEDEXIntroPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModelBase).BackToPreviousExecute();
            // Returning true stops the default back navigation, so only the view model's handler
            // decides where to go.
            return true;
        }
    }
}
