/*
 * Shows a confirmation page after a contact request, with its detail text chosen by the current
 * customer's type. The page binds to itself, hides the navigation bar and blocks the back button,
 * so the next button leading to the overview page is the way out.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public partial class RoboContactUsResult : ContentPage
    {
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }

        string MSG_Close = "RoboContactUsPage_Close";

        public RoboContactUsResult()
        {
            ResultTitle = RoboResources.Robo_ContactUs_Result_Title;
            // VIP customers get a different detail text.
            ResultMessage = PrinoMex.Current.CustomerProfile.UserCustType == AccountCustType.VIP ? RoboResources.Robo_ContactUs_Result_Detail_KSE : RoboResources.Robo_ContactUs_Result_Detail;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        protected override bool OnBackButtonPressed()
        {
            // True marks the back press as handled, so nothing happens.
            return true;
        }
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any navigation exception is swallowed, leaving the user on this page.
                NavigationUtils.GoToOverviewPage();
            }
            catch (Exception) { }
        }

        void SendMessagingCenterClose()
        {
            MessagingCenter.Send(this, MSG_Close);
        }
    }
}
