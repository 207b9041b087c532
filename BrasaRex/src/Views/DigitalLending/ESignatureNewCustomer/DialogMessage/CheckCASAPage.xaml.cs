/*
 * Shows a dialog page without a navigation bar that tags a page view each time it appears. The
 * hardware back button is ignored, so the user leaves through the page's own buttons: one pops
 * this page, the other tags a click event and goes to the overview or login page. Each handler
 * catches any exception and passes it to Helper.DebugError.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckCASAPage : ContentPage
    {
        public CheckCASAPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Binds the XAML to the page's own members.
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
                Title = "CheckCASA";
                IFinHelper.TagPostPageView(this);

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so pressing it does nothing
            // here.
            return true;
        }
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // This async void handler has no caller to pass errors to, so a failed pop is
                // caught here.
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
                // The click is tagged before navigation starts.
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
