/*
 * Shows a step page without a navigation bar; its next button pushes Car4CashAcceptTermConPage
 * behind a waiting sign and ignores hardware back presses.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashStepPage : ContentPage
    {
        public Car4CashStepPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashAcceptTermConPage());
            // Runs only after the awaited push completes, so the sign covers the whole transition.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
