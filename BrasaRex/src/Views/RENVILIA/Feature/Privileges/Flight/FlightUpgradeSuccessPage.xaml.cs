/*
 * A compiled XAML page with its navigation bar hidden, whose tap handler sends the user to the
 * page that NavigationUtils.GotoDalviroExclusivePage opens.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Services;


namespace BrasaRex.Views.RENVILIA.Feature.Privileges.Flight
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightUpgradeSuccessPage : ContentPage
    {
        public FlightUpgradeSuccessPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        /// <summary>
        /// Sender and event arguments are ignored, so every control wired to this handler goes to
        /// the same page.
        /// </summary>
        private void BackButtonTapped(object sender, EventArgs e) => NavigationUtils.GotoDalviroExclusivePage();
    }
}
