/*
 * Handles the new-PIN step of the change-PIN chain without calling the server. It writes the
 * entered value into NewPassword on the customer data received from the current-PIN step. It then
 * pushes a Confirm_PIN page whose ConfirmPINPageCallback holds that same object. It subscribes to
 * "change-pin-done" and "change-pin-back2" to remove itself, and its task yields true, unlike the
 * other steps.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.UserProfile.ManageAccount;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.Views.UserProfile.ChangePIN
{
    public class NewPINPageCallback : ConfirmOTPCallbackNew
    {
        CustInfoEntity custData;

        public NewPINPageCallback(CustInfoEntity __data)
        {
            custData = __data;
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            Task.Run(async () => taskCompletionSource.SetResult(await NextStateFlow(page, otpReferenceNo, otpPassword)));
            return taskCompletionSource.Task;
        }

        public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {
            MessagingCenter.Subscribe<object>(page, "change-pin-done", (obj) =>
            {
                RemoveCurrentPage(page);
            });

            MessagingCenter.Subscribe<object>(page, "change-pin-back2", (obj) =>
            {
                RemoveCurrentPage(page);
            });
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Sends "change-pin-back" so the current-PIN page removes itself, then pops this page,
            // which leaves the chain entirely.
            MessagingCenter.Send<object>(this, "change-pin-back");

            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task with true.
        /// </summary>
        private Task<bool> NextStateFlow(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            page.UpdateWaitingSign(true);

            var isSuccess = true;
            // Uses the object passed in, not a copy, so setting NewPassword changes the same data
            // the confirm step will compare against.
            CustInfoEntity dataRequest = this.custData;

            page.UpdateWaitingSign(false);
            dataRequest.NewPassword = otpPassword;

            var currentPage = new ConfirmOTPNewPage(UserProfileResources.ChangePIN_backpage_new_pin,
                                                    StringResources.OTPPage_header_page,
                                                    null,
                                                    new ConfirmPINPageCallback(dataRequest),
                                                    OTPFlow.Confirm_PIN);
            Device.BeginInvokeOnMainThread(async () =>
            {
                await page.Navigation.PushAsync(currentPage);
                page.UpdateWaitingSign(false);
            });

            return Task.FromResult(isSuccess);
        }

        private void RemoveCurrentPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }
}
