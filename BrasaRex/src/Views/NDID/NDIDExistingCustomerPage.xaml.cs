/*
 * Shows a full-screen page, without a navigation bar, for an existing customer in the NDID flow,
 * and clears the NDID data held by PrinoMex.Current when the page is built. Done resets the
 * language, returns to the login page and then opens the Register terms and conditions. Cancel
 * leaves for the overview or login page.
 */
using System;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Register;
using BrasaRex.DTO;
using BrasaRex.SAL.Service;
using BrasaRex.SAL.Service.IServices;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingCustomerPage : ContentPage
    {
        public NDIDExistingCustomerPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            PrinoMex.Current.ClearNDIDData();
        }

        /// <summary>
        /// Returning true consumes the system back press, so the user leaves only through the
        /// page's buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // to disable back button
            return true;
        }

        private async void DoneButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // The top of the stack is the last index; the cast gives null once another page covers
            // this one, so late taps do nothing.
            var currentPageIndex = Navigation.NavigationStack.Count - 1;
            var currentPage = Navigation.NavigationStack[currentPageIndex] as NDIDExistingCustomerPage;
            if (currentPage != null)
            {
                NDIDUtils.ResetLanguage(this);
                await LoginLogoutUtils
                    .BackToLoginPage();
                // MainPage is read after BackToLoginPage finishes, so the terms page is pushed
                // onto whatever main page that call left.
                var currentNavigationPage = Application.Current.MainPage as NavigationPage;
                await currentNavigationPage.PushAsync(
                    new TermandConditionsPage(SubTypeTermandConditions.Register, new RegisterTermCallBack(), RegisterResources.H_TermAndCond,
                        null, TermandConditionsPage.NavigationBarMode.Close));
            }
        }

        private void CancelButton_OnClicked(object sender, EventArgs eventArgs)
        {
            var currentPageIndex = Navigation.NavigationStack.Count - 1;
            // prevent go to OverviewPage when navigationStack already change
            var currentPage = Navigation.NavigationStack[currentPageIndex] as NDIDExistingCustomerPage;
            if (currentPage != null) NavigationUtils.GoToOverviewPageOrLoginPage();
        }
    }
}
