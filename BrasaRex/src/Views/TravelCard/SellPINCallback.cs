/*
 * Confirms the OTP for a currency sell by calling SellTransfer, then either opens the result page
 * or branches on the error code to an alert, an error dialog, an error page or an unlock-OTP flow.
 * The inquiry response and source account given at construction are reused: on success the
 * response is filled in before the result page shows it. UI work is queued with
 * BeginInvokeOnMainThread, so the Boolean comes back without waiting for it.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Threading.Tasks; using BrasaRex.DTO; using BrasaRex.DTO.TravelCard; using BrasaRex.Resources; using BrasaRex.SAL; using BrasaRex.Services; using BrasaRex.ViewModels.TravelCard; using BrasaRex.Views.Common; using BrasaRex.Views.Custom; using BrasaRex.Views.TravelCard.Transaction; using BrasaRex.Views.UserProfile; using BrasaRex.Views.UserProfile.UnlockOTP; using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class SellPINCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Inquiry result carried over from the previous step; OnConfirmOTP writes ToAccNo and
        /// QRCimagevalue into it on success.
        /// </summary>
        private SellInquiryResponse _response;
        private AccountEntity _fromAccount;
        /// <summary>
        /// Captured when the callback is built; only UnlockOTPMethod uses it, while OnConfirmOTP
        /// reads PrinoMex.Current.Connection on each call.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public SellPINCallback(SellInquiryResponse response, AccountEntity fromAccount)
        {
            this._response = response;
            this._fromAccount = fromAccount;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only for a non-null, non-error result; every other path returns false, and
        /// the X03 code returns false without any alert or navigation.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)

        {
            try
            {
                // Paired with RemoveWaitingSign in finally, so the sign is removed on success,
                // error and exception alike.
                FullWaitingSign.ShowWaitingSign(page);

                ResultEntity result = await PrinoMex.Current.Connection.SellTransfer(otpPasword, otpReferenceNo, ActivityType.SellCCY);

                if (result != null && !result.IsError())
                {
                    // ToAccNo gets the source account's number and ResultValue becomes
                    // QRCimagevalue for the result page.
                    _response.ToAccNo = _fromAccount.AccNo;
                    _response.QRCimagevalue = result.ResultValue;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TravelCardTransferResultPage(_response, TVCTransactionType.Sell));

                    });

                    return true;
                }
                else if (result != null)
                {
                    if (result.ErrorCode == "X03")
                    {
                        return false;
                    }
                    else if (result.ErrorCode == "M0297")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The alert is awaited, so the move to the main page happens only
                            // after the user dismisses it.
                            await page.DisplayAlert(null, TravelCardResources.ccy_timeout, StringResources.button_ok);
                            NavigationUtils.GoToMainPage();

                        });
                    }
                    else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                    {
                        // The OTP is cleared right away, before the error dialog built from the
                        // result is queued.
                        page.ClearOTP();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                        });
                    }
                    else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                    {
                        // The OTP is not cleared here; UnlockOTPMethod clears it only if the user
                        // cancels.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await UnlockOTPMethod(page);

                        });
                    }
                    else
                    {

                        // An empty or null ErrorMessage gives the generic text plus " (X12)"; any
                        // other message is shown unchanged.
                        string inquiryErrorMsg = string.IsNullOrEmpty(result.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : result.ErrorMessage;


                        CardApplyErrorPageViewModel viewModelError = new CardApplyErrorPageViewModel(inquiryErrorMsg,
                                                                   null,
                                                                   TravelCardResources.ccy_sell_error_title,
                                                                   TravelCardResources.card_apply_retry,
                                                                   TravelCardResources.card_apply_alert_failed_image,
                                                                   NextPageMode.ToMainPage);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new CardApplyErrorPage(viewModelError));

                        });
                    }


                    return false;
                }

                // A null result ends up here and gets the same generic error page as an unlisted
                // error code.
                string inquiryErrorMsg2 = StringResources.error_message_unexpected + " (X12)";

                CardApplyErrorPageViewModel viewModelError2 = new CardApplyErrorPageViewModel(inquiryErrorMsg2,
                                                                  null,
                                                                  TravelCardResources.ccy_sell_error_title,
                                                                  TravelCardResources.card_apply_retry,
                                                                  TravelCardResources.card_apply_alert_failed_image,
                                                                  NextPageMode.ToMainPage);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(new CardApplyErrorPage(viewModelError2));

                });

                return false;
            }
            catch (Exception exception)
            {
                // Any exception from the call or the branches above clears the OTP and shows a
                // dialog built from the exception.
                page.ClearOTP();
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await ErrorUtils.ShowErrorDialog(page, exception);
                });

                return false;
            }
            finally
            {
                // Runs as the method returns, without waiting for the queued main-thread work.
                FullWaitingSign.RemoveWaitingSign(page);
            }
        }

        /// <summary>
        /// On OK, checks the customer's account state and pushes one of three unlock entries; on
        /// Cancel, logs out and goes back to the login page.
        /// </summary>
        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            // Both locals are written only inside the queued lambda: StateFlow is 1 when Result is
            // true, 2 when ResultID is "-1", and 3 otherwise.
            bool isSuccess = true;
            int StateFlow = 1;
            if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel))
            {
                // The awaited Task ends once the check returns and the UI work is queued, so this
                // method returns before any page is pushed.
                await Task.Run(async () =>
                {
                    ResultEntity response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        // On failure only an alert is shown, using the server message or the
                        // generic text for a null result, and no unlock page is pushed.
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;
                            await page.DisplayAlert("", response != null ? response.ErrorMessage : StringResources.error_message_unexpected, StringResources.button_ok);
                        }
                        else
                        {
                            isSuccess = true;
                            if (response.Result)
                            {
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

                            if (isSuccess == true)
                            {
                                // E.g. Result false with ResultID "-1" gives 2 and the ZENVARO
                                // flow; any other ID gives 3 and BELNERIO; Result true gives the
                                // submenu.
                                if (StateFlow == 2)
                                {
                                    await page.PushPageWithoutTabBar(new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                }
                                else if (StateFlow == 3)
                                {
                                    await page.PushPageWithoutTabBar(new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                }
                                else
                                {
                                    await page.PushPageWithoutTabBar(new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false)));
                                }
                            }
                        }

                        // Runs after every outcome once the awaited alert or push completes,
                        // leaving the OTP page off the stack beneath whatever was pushed.
                        page.Navigation.RemovePage(page);
                    });
                });
            }
            else
            {
                // The OTP is cleared, the user is logged out, then sent to login, in that order.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }
        }
    }
}
