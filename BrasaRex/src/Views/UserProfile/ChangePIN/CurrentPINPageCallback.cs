/*
 * Handles the first step of the change-PIN chain. It checks the entered PIN with VerifyCurrentPIN
 * and stays on the page with an alert when the reply is an error. On success it stores the entered
 * PIN as the reply's Password and pushes a new-PIN page that carries that reply. The page removes
 * itself on "change-pin-done" or "change-pin-back", unlike the later pages, which listen for
 * "change-pin-back2". Back navigation simply pops the page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.PopupPage.KManagement;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.UserProfile.ManageAccount;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.Views.UserProfile.ChangePIN
{
    public class CurrentPINPageCallback : ConfirmOTPCallbackNew
    {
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

            MessagingCenter.Subscribe<object>(page, "change-pin-back", (obj) =>
            {
                RemoveCurrentPage(page);
            });
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // PopAsync is started but not awaited, so this override returns before the pop
            // finishes.
            page.Navigation.PopAsync();
        }

        private async Task<bool> NextStateFlow(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            page.UpdateWaitingSign(true);
            var isSuccess = false;
            // The customer ID is passed through ToCustMD5 before it is sent with the entered PIN.
            var response = await PrinoMex.Current.Connection.VerifyCurrentPIN(PrinoMex.Current.Connection.CustomerID.ToCustMD5(), otpPassword);
            if (response.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert("", response.ErrorMessage, "OK");
                });
                isSuccess = false;
                page.ClearOTP();
            }
            else
            {
                // The Password set here is the current PIN that ConfirmPINPageCallback later sends
                // to PreChangePIN.
                response.Password = otpPassword;
                var currentPage = new ConfirmOTPNewPage(UserProfileResources.Setting_page_setting,
                                                        StringResources.OTPPage_header_page,
                                                        null,
                                                        new NewPINPageCallback(response),
                                                        OTPFlow.Change_New_PIN);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(currentPage);
                    page.UpdateWaitingSign(false);
                });
                page.ClearOTP();
            }

            // Clears the waiting sign for both branches; the success branch also clears it again
            // on the main thread after the push completes.
            page.UpdateWaitingSign(false);
            return isSuccess;
        }

        private void RemoveCurrentPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }
}
