/*
 * Shows a page without a navigation bar that ignores the back button, so the user cannot leave it;
 * its update button hands off to NavigationUtils.
 */
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForceUpdateAppAlertPage : ContentPage
    {
        public ForceUpdateAppAlertPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void UpdateButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToSyrorelAppStore();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
