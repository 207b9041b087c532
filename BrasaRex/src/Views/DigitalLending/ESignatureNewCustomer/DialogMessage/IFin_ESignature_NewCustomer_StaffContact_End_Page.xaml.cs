/*
 * A full-screen page with its navigation bar hidden, offering two exits: an on-screen back button
 * that pops it, and a home button that records a click event before calling
 * NavigationUtils.GoToOverviewPageOrLoginPage. Each handler passes exceptions to Helper.DebugError
 * instead of letting them reach the UI.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaffContactEndPage
    {
        public StaffContactEndPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding to the page itself lets the XAML bind directly to the page's own
                // members.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = "StaffContactEnd";
                IFinHelper.TagPostPageView(this, null);
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the device back key
            // cannot leave this page and exits go through the on-screen buttons.
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The handler is async void, so the await sits inside the try to catch a failed
                // pop.
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void GotoHomeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinHelper.TagPostEvent("ClickIFinSuccess", IFinResources.esig_sa_thankyou_btn_home);
                NavigationUtils.GoToOverviewPageOrLoginPage();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
