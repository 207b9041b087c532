/*
 * Shows a full-screen dialog page with no navigation bar, posts a page-view tag each time it
 * appears, and offers two ways out: popping itself or leaving for the overview or login page. The
 * hardware back button is blocked, so only the on-page buttons can close it. Each handler passes
 * exceptions to Helper.DebugError instead of letting them escape.
 */
using System;
using BrasaRex.Views.DigitalLending.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SYRORELDetectedPage : ContentPage
    {
        public SYRORELDetectedPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding to itself lets the XAML bindings resolve against this page's own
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
                Title = "SYRORELDetected";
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
            // Returning true marks the back press as handled, so the system back button does
            // nothing here.
            return true;
        }

        /// <summary>
        /// An async void event handler has no caller to observe failures, so a failed pop must be
        /// caught inside this method.
        /// </summary>
        async void BackButton_Clicked(Object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void GotoHomeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The event is tagged before navigation starts, while this page is still current.
                IFinHelper.TagPostEvent("ClickIFinSuccess", BrasaRex.Resources.IFinResources.esig_sa_thankyou_btn_home);
                NavigationUtils.GoToOverviewPageOrLoginPage();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
