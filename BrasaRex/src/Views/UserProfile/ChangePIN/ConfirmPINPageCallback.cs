/*
 * Handles the confirm-new-PIN step of the change-PIN chain. The entered value is compared with the
 * NewPassword that NewPINPageCallback stored on the shared customer data. On a match it calls
 * PreChangePIN with the current, new and confirm PIN, and on success pushes an OTP page driven by
 * ConfirmOTPPageCallback using the server's reference number. A mismatch or a server error keeps
 * the user here with an alert and a cleared input. The page removes itself on "change-pin-done" or
 * "change-pin-back2", and the returned task always yields false.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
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
    public class ConfirmPINPageCallback : ConfirmOTPCallbackNew
    {
        CustInfoEntity custData;
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public ConfirmPINPageCallback(CustInfoEntity __data)
        {
            custData = __data;
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // NextStateFlow runs off the UI thread, and its result completes the task handed back
            // to the OTP page.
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

        /// <summary>
        /// Sending "change-pin-back2" removes this page and the new-PIN page, since both subscribe
        /// to it.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            MessagingCenter.Send<object>(this, "change-pin-back2");
        }

        /// <summary>
        /// Missing customer data shows an alert, sends both back messages and pops the page before
        /// any comparison is made.
        /// </summary>
        private async Task<bool> NextStateFlow(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            page.UpdateWaitingSign(true);
            var isSuccess = false;
            CustInfoEntity response = new CustInfoEntity();

            if (custData != null)
            {
                response = custData;
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert(null, "Invalid flow.", StringResources.button_ok);
                    MessagingCenter.Send<ConfirmPINPageCallback>(this, "change-pin-back");

                    await page.Navigation.PopAsync();
                    MessagingCenter.Send<ConfirmPINPageCallback>(this, "change-pin-back2");
                });
                return isSuccess;
            }

            // The comparison is an exact string match: with NewPassword "123456", the entry
            // "123456" proceeds and "123465" shows the invalid-confirmation alert.
            if (response.NewPassword == otpPassword)
            {
                var requestOTP = await connection.PreChangePIN(PrinoMex.Current.Connection.CustomerID.ToCustMD5(), response.Password, response.NewPassword, otpPassword);
                page.UpdateWaitingSign(false);

                if (!requestOTP.IsError())
                {
                    // The next callback receives response, the data collected across the steps,
                    // rather than this reply; only RefNo is taken from the reply for the OTP page.
                    requestOTP.ConfirmNewPassword = otpPassword;
                    requestOTP.NewPassword = response.NewPassword;

                    var currentPage = new ConfirmOTPNewPage(UserProfileResources.ChangePIN_backpage_new_pin,
                                                            StringResources.OTPPage_header_page,
                                                            requestOTP.RefNo,
                                                            new ConfirmOTPPageCallback(response),
                                                            OTPFlow.Normal);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.Navigation.PushAsync(currentPage);
                        page.UpdateWaitingSign(false);
                    });
                }
                else
                {
                    // The waiting sign is turned off only after the error dialog task finishes on
                    // the main thread, while the OTP input is cleared right away.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, requestOTP);
                        page.UpdateWaitingSign(false);
                    });
                    page.ClearOTP();
                }

            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert(null, "Confirm new pin invalid.", StringResources.button_ok);
                    page.UpdateWaitingSign(false);
                });
                page.ClearOTP();
            }
            return isSuccess;
        }

        private void RemoveCurrentPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }
}
