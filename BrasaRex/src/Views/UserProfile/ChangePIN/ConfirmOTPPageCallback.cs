/*
 * Handles the OTP step of the change-PIN chain and is reached from ConfirmPINPageCallback, which
 * hands over the customer data holding the current and new PIN. On confirm it sends the entered
 * OTP and reference number to ConfirmOTPChangePIN, then either stays on the page with an error
 * dialog or pushes a result page that gets the reply through ResultPageCallback. The page removes
 * itself when "change-pin-done" or "change-pin-back2" arrives, and sends "change-pin-back2" on
 * back navigation. The task it returns always yields false, so outcomes show only through
 * navigation.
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
    public class ConfirmOTPPageCallback : ConfirmOTPCallbackNew
    {
        CustInfoEntity custData;
        /// <summary>
        /// The connection is read from PrinoMex.Current when the callback is constructed, not on
        /// each confirm.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public ConfirmOTPPageCallback(CustInfoEntity __data)
        {
            custData = __data;
        }

        /// <summary>
        /// NextStateFlow runs on a thread-pool thread and its boolean completes the
        /// TaskCompletionSource. UI work inside it is therefore sent through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            Task.Run(async () => taskCompletionSource.SetResult(await NextStateFlow(page, otpReferenceNo, otpPassword)));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// The subscriptions are registered with the page as subscriber. Either message removes
        /// this page from the navigation stack, whichever sender posted it.
        /// </summary>
        public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {
            MessagingCenter.Subscribe<object>(page, "change-pin-done", (obj) =>
            {
                page.Navigation.RemovePage(page);
            });

            MessagingCenter.Subscribe<object>(page, "change-pin-back2", (obj) =>
            {
                page.Navigation.RemovePage(page);
            });
        }

        /// <summary>
        /// Sending "change-pin-back2" also reaches this page's own subscription, so this page is
        /// removed along with the other pages that subscribe to that message.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            MessagingCenter.Send<object>(this, "change-pin-back2");
        }

        /// <summary>
        /// Four outcomes, all returning false. Missing customer data shows an alert, sends the back
        /// messages and pops. An empty OTP shows an alert. An error reply not marked for the
        /// unsuccess page shows a dialog and clears the input. Anything else pushes the result
        /// page.
        /// </summary>
        private async Task<bool> NextStateFlow(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            bool isSuccess = false;
            page.UpdateWaitingSign(true);
            CustInfoEntity response = new CustInfoEntity();

            if (custData != null)
            {
                response = custData;
            }
            else
            {
                // Sends "change-pin-back" so the current-PIN page removes itself, pops this page,
                // then sends "change-pin-back2" for the remaining subscribed pages.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert(null, "Invalid flow.", StringResources.button_ok);
                    MessagingCenter.Send<ConfirmOTPPageCallback>(this, "change-pin-back");

                    await page.Navigation.PopAsync();
                    MessagingCenter.Send<ConfirmOTPPageCallback>(this, "change-pin-back2");
                });
                return isSuccess;
            }

            if (!string.IsNullOrEmpty(otpPassword))
            {
                var requestOTP = await connection.ConfirmOTPChangePIN(PrinoMex.Current.Connection.CustomerID.ToCustMD5(), otpReferenceNo, otpPassword);
                page.UpdateWaitingSign(false);

                var title = UserProfileResources.ChangePIN_label_reset_success_online_titile;
                var detail = UserProfileResources.ChangePIN_label_reset_success_online_detail;
                var image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigPIN.png");
                // An error reply with IsUnsuccessPage anything other than true stays on this page
                // with a dialog. An error with IsUnsuccessPage equal to true falls through to the
                // failure result page.
                if (requestOTP.IsError() && requestOTP.IsUnsuccessPage != true)
                {
                    page.UpdateWaitingSign(false);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, requestOTP);
                    });
                    page.ClearOTP();
                    return isSuccess;
                }

                if (requestOTP.IsError())
                {
                    title = UserProfileResources.ChangePIN_label_reset_failed_online_titile;
                    detail = requestOTP.ErrorMessage;
                    image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigPIN_Failed.png");
                }
                else
                {
                    // On success the entered OTP and both PINs from the earlier steps are copied
                    // onto the reply object that the result page receives.
                    requestOTP.ConfirmNewPassword = otpPassword;
                    requestOTP.Password = response.Password;
                    requestOTP.NewPassword = response.NewPassword;
                }

                // Empty strings are passed for the user name and ticket, which makes
                // ResultPageCallback hide the ticket grids and the background. ResultPageCallback
                // later uses IsError on the same reply to choose between popping and logging out.
                var completedPage = new ResultAppFromPage(requestOTP,
                        title,
                        detail,
                        image, "", "", new ResultPageCallback(requestOTP), false);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(completedPage);
                });
                page.ClearOTP();
            }
            else
            {
                page.UpdateWaitingSign(false);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert(null, "please enter otp password.", StringResources.button_ok);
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
