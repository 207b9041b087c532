/*
 * A Xamarin.Forms page for requesting an OTP to unlock VBV. The constructor binds a new view model
 * and stores the two flags passed in. Confirming asks the view model to prepare the OTP and, on
 * success, opens an OTP entry page; cancelling pops the current page. Both handlers show a waiting
 * sign first and remove it when done.
 */
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard.VBV;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.VBV
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VBVUnlockOTP : ContentPage
    {
        private VBVUnlockOTPViewModel vm;
        private bool _vbvEnrollFlag, _vbvActiveFlag;
        public VBVUnlockOTP(bool vbvEnrollFlag, bool vbvActiveFlag)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            vm = new VBVUnlockOTPViewModel();
            // The binding context is set before InitializeComponent, so bindings built from the
            // XAML find the view model straight away.
            BindingContext = vm;
            InitializeComponent();
            _vbvEnrollFlag = vbvEnrollFlag;
            _vbvActiveFlag = vbvActiveFlag;
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Takes this page out of the navigation stack directly rather than popping it.
                this.Navigation.RemovePage(this);
            }
            catch (Exception err)
            { }
        }

        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                await NavigationUtils.PopPage(currentPage);
            }
            catch (Exception err)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, err);
            }
            // Reached after a successful pop or after the error dialog closes.
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void ConfirmButtonClicked(object sender, EventArgs e)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            // Only the active flag is passed on. The call also fills TitleOTP and OTPRef, which
            // are used below.
            var response = await vm.PreSetUnLockOTP(_vbvActiveFlag);
            // A null response goes to the error branch too.
            if (response != null && !response.IsError())
            {
                SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.Normal;
                var unlockVBVOTPCallback = new UnlockVBVOTPCallback();
                // The OTP page gets the back-button text, the title and reference set by
                // PreSetUnLockOTP, the callback and the Normal flow.
                var confirmVbvEntrollmentPage = new ConfirmOTPNewPage(BrasaRex.Resources.StringResources.button_back, vm.TitleOTP, vm.OTPRef, unlockVBVOTPCallback, flow);
                await NavigationUtils.PushPageWithTabBar(this, confirmVbvEntrollmentPage);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(currentPage, response);
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
    }
}
