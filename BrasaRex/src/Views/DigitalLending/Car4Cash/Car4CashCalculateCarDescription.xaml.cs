/*
 * Code-behind for a XAML page that hides its navigation bar, binds to itself and records a page
 * view; the hardware back button is ignored, so the close button's pop is the page's own way out.
 */
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashCalculateCarDescription : ContentPage
    {
        public Car4CashCalculateCarDescription()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Binding to the page itself lets the XAML bind directly to the page's own
                // members.
                BindingContext = this;

                SAL.PrinoMex.Current.PostPageView("Car4CashYearDescription", "Car4CashApply");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }///Constructor


        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }///Close_Clicked

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }///OnBackButtonPressed

    }///Class
}///Namespace
