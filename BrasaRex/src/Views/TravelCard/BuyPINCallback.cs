/*
 * Confirms a currency buy with a one-time password and sends the user to the right screen for the
 * outcome. OnConfirmOTP shows a waiting sign and calls BuyTransfer. On success it fills the stored
 * inquiry response with the source account number and the returned QR value, then opens the result
 * page. On failure it branches on the error code to an alert, an error dialog, an error page or
 * the OTP-unlock flow. UnlockOTPMethod asks the user to confirm, checks the customer's account
 * state and pushes one of three unlock screens. Declining logs the user out.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard.Transaction;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class BuyPINCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Shared with the result page, which receives this same object after it is filled in on
        /// success.
        /// </summary>
        private BuyInquiryResponse _response;
        private AccountEntity _fromAccount;

        /// <summary>
        /// Read once when the callback is built. OnConfirmOTP reads PrinoMex.Current.Connection
        /// again, while UnlockOTPMethod uses this field.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public BuyPINCallback(BuyInquiryResponse response, AccountEntity fromAccount)
        {
            _response = response;
            _fromAccount = fromAccount;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only when the result is non-null and not an error. Every other path returns
        /// false, and the finally block removes the waiting sign on all of them.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);

                // The password is passed before the reference number, the reverse of this method's
                // parameter order.
                ResultEntity result = await PrinoMex.Current.Connection.BuyTransfer(otpPasword, otpReferenceNo, ActivityType.Instantbuying);

                if (result != null && !result.IsError())
                {
                    // A null _fromAccount would throw here, and the catch block would turn that
                    // into an error dialog.
                    _response.FromAccNo = _fromAccount.AccNo;
                    _response.QRCimagevalue = result.ResultValue;

                    Device.BeginInvokeOnMainThread(async () => {
                        // The push is only queued, so true is returned before the result page
                        // appears.
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TravelCardTransferResultPage(_response, TVCTransactionType.Buy), 1);
                    });
                }
                else
                {
                    if (result != null)
                    {
                        // X03 returns at once with no message and without clearing the entered
                        // OTP.
                        if (result.ErrorCode == "X03")
                        {
                            return false;
                        }
                        else if (result.ErrorCode == "M0297")
                        {
                            Device.BeginInvokeOnMainThread(async () => {
                                await page.DisplayAlert(null, TravelCardResources.ccy_timeout, StringResources.button_ok);
                                NavigationUtils.GoToMainPage();
                            });
                        }
                        else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            // The OTP is cleared right away, while the dialog waits for the main
                            // thread, so the user re-enters the code after dismissing it.
                            page.ClearOTP();
                            Device.BeginInvokeOnMainThread(async () => {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            });
                        }
                        else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            Device.BeginInvokeOnMainThread(async () => {
                                await UnlockOTPMethod(page);
                            });
                        }
                        else
                        {
                            // Falls back to the generic message with the " (X12)" suffix when the
                            // server sends no text. This matches the null-result branch below.
                            string error = string.IsNullOrEmpty(result.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : result.ErrorMessage;

                            CardApplyErrorPageViewModel mv = new CardApplyErrorPageViewModel(
                            error,
                            null,
                            TravelCardResources.ccy_buy_error_title,
                            TravelCardResources.card_apply_retry,
                            TravelCardResources.card_apply_alert_failed_image,
                            NextPageMode.ToMainPage);

                            Device.BeginInvokeOnMainThread(async () => {
                                await page.Navigation.PushAsync(new CardApplyErrorPage(mv));
                            });
                        }

                        return false;
                    }
                    else
                    {
                        string error = StringResources.error_message_unexpected + " (X12)";

                        CardApplyErrorPageViewModel mv = new CardApplyErrorPageViewModel(
                        error,
                        null,
                        TravelCardResources.ccy_buy_error_title,
                        TravelCardResources.card_apply_retry,
                        TravelCardResources.card_apply_alert_failed_image,
                        NextPageMode.ToMainPage);

                        Device.BeginInvokeOnMainThread(async () => {
                            await page.Navigation.PushAsync(new CardApplyErrorPage(mv));
                        });
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the call above, clears the OTP and shows a
                // dialog built from the exception.
                page.ClearOTP();
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                });
                return false;
            } finally
            {
                FullWaitingSign.RemoveWaitingSign(page);
            }

            return true;
        }
        /// <summary>
        /// Runs on the main thread because its callers queue it there, and it awaits the user's
        /// choice before any network call.
        /// </summary>
        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            // Both locals are captured by the main-thread delegate below and set only inside it.
            bool isSuccess = true;
            int StateFlow = 1;
            var confirm = await page.DisplayAlert(
                UserProfileResources.UnlockOTP_confirm_unlock_title,
                UserProfileResources.UnlockOTP_confirm_unlock_desc,
                StringResources.button_ok,
                StringResources.button_Cancel);
            if (confirm)
            {
                // Awaiting this completes once the inner lambda has queued its main-thread work,
                // not once that work has run.
                await Task.Run(async () =>
                {
                    ResultEntity response = new ResultEntity();
                    // The customer ID is passed through ToCustMD5 before it is sent.
                    var task = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                    response = task;
                    Device.BeginInvokeOnMainThread((async delegate ()
                    {
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;
                            // A null response shows the generic unexpected-error text, because
                            // there is no ErrorMessage to read.
                            await page.DisplayAlert("", response == null ? StringResources.error_message_unexpected : response.ErrorMessage, StringResources.button_ok);
                        }
                        else
                        {
                            isSuccess = true;
                            // Result true picks the unlock submenu, ResultID "-1" picks the
                            // ZENVARO flow, and anything else the BELNERIO flow.
                            if (response.Result)
                            {
                                // For example, a response with Result true and ResultID "-1" still
                                // gets flow 1, because Result is checked first.
                                StateFlow = 1;
                            }
                            else if (response.ResultID == "-1")
                            {
                                StateFlow = 2;
                            }
                            else
                            {
                                StateFlow = 3;
                            }
                        }

                        if (isSuccess)
                        {
                            if (StateFlow == 2)
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UserProfile.UnlockOTP.UnlockOTPPage(Views.Common.AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                            }
                            else if (StateFlow == 3)
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UserProfile.UnlockOTP.UnlockOTPPage(Views.Common.AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                            }
                            else
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false)));
                            }
                        }
                        // Runs on every path, including after an error alert, so the OTP page
                        // always leaves the stack once the check returns.
                        page.Navigation.RemovePage(page);
                    }));
                });
            }
            else
            {
                // Cancelling the unlock prompt clears the OTP, logs the user out and returns to
                // the login page.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }
        }
    }
}
