/*
 * Shows the outcome screen after the loan amount is confirmed by e-signature, either a failure
 * panel with the returned error or a completion panel. The constructor picks the panel from the
 * result and keeps the application id. The buttons then leave the page by popping it, opening the
 * application status page, or going to the overview page. Exceptions are caught and logged through
 * Helper.DebugError.
 */
using BrasaRex.Controls;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureOfConfirmAmountSuccess : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and read only when the status page is opened.
        /// </summary>
        private string _dglAppId;

        public ESignatureOfConfirmAmountSuccess(string dglAppId, ResultEntity result = null)
        {
            try
            {
                _dglAppId = dglAppId;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                // A null result counts as success, so the failure panel appears only when a result
                // is passed and reports an error.
                if (result != null && result.IsError())
                {
                    FlowFailed.IsVisible = true;
                    FlowFailed.ImageFlow = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                    FlowFailed.MessageTitle = IFinResources.esig_confirm_amount_success_txt_title_failed;
                    FlowFailed.MessageDetail = result.ErrorMessage;
                    // The tag carries the same error text shown on screen.
                    IFinHelper.TagPostElement("iFinDocumentSigningError", FlowFailed.MessageDetail);
                }
                else
                {
                    FlowComplated.IsVisible = true;
                }

                // Bindings in the XAML resolve against the page itself.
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
                base.OnAppearing();
                Title = "ConfirmLoanSuccess";
                IFinHelper.TagPostPageView(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page is left only through its
        /// buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each async void handler catches its own exceptions, because any that escaped
                // would not reach a caller.
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void GotoCheckStatusButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureApplicationStatus(_dglAppId, false), 1);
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
                NavigationUtils.GoToOverviewPage();
                // This page is removed after overview navigation is requested, so it does not
                // remain in the navigation stack.
                Navigation.RemovePage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
