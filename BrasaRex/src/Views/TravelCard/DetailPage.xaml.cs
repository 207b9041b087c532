/*
 * Shows a Xamarin.Forms page without a navigation bar, bound to a detail view model built from an
 * optional old card number; a load-finished handler stops its busy indicator.
 */
using System;
using BrasaRex.ViewModels.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPage : ContentPage
    {
        public DetailPage(string oldCardNumber = null)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            
            InitializeComponent();

            // The old card number is passed through unchanged, so it is null when the page is
            // created without one.
            BindingContext = new DetailPageViewModel(oldCardNumber);
        }

        public void OnLoadFinished(object sender, EventArgs args)
        {
            // Indicator is the element named in the page's XAML.
            Indicator.IsRunning = false;
        }
    }
}
