/*
 * Handles the PIN-confirmation step of a THB travel-card top-up and the next-button step of a THB
 * withdrawal. TopUpPINCallback is attached to a ConfirmOTPNewPage. OnConfirmOTP submits the OTP to
 * BuyTransfer while a waiting sign is shown. On success it fills the inquiry response with the
 * source account and the returned value, then replaces the confirm page with the transfer result
 * page. On failure it routes by error code to an error dialog, an OTP unlock flow or an error
 * page. ChoiceViewWithdrawCallback forwards the choice view's button press to its withdraw page on
 * the main thread.
 */
using BrasaRex.Common;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard.Transaction;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class TopUpPINCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Inquiry response from the earlier step. It is changed in place on success and then
        /// handed to the result page.
        /// </summary>
        private BuyInquiryResponse _response;
        private AccountEntity _fromAccount;
        /// <summary>
        /// Connection taken when the callback is built. UnlockOTPMethod uses it for the account
        /// check.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public TopUpPINCallback(BuyInquiryResponse response, AccountEntity fromAccount)
        {
            _response = response;
            _fromAccount = fromAccount;
        }

        /// <summary>
        /// Going back just pops the confirm page, so any entered OTP is discarded.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only when BuyTransfer gives a non-null, non-error result, and every other
        /// path returns false. The finally block removes the waiting sign on every path, exceptions
        /// included.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                // The password is passed first and the reference number second, the reverse of
                // this method's parameter order.
                ResultEntity result = await PrinoMex.Current.Connection.BuyTransfer(otpPasword, otpReferenceNo, ActivityType.TopupTHB);

                if (result != null && !result.IsError())
                {
                    // Navigation is queued onto the main thread, so true is returned before the
                    // result page is shown.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Both fields must be set before the push, because the result page
                        // receives this same response object.
                        _response.FromAccNo = _fromAccount.AccNo;
                        _response.QRCimagevalue = result.ResultValue;
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TravelCardTransferResultPage(_response, TVCTransactionType.TopUp), 1);

                    });
                    return true;
                }

                else
                {
                    if (result != null)
                    {
                        // X03 returns false with no dialog or navigation, so the confirm page
                        // stays as it is.
                        if(result?.ErrorCode == "X03")
                        {
                            return false;
                        }

                        // These three codes clear the entered OTP before showing the server error,
                        // so the user can type it again.
                        if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            page.ClearOTP();

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            });
                        }
                        else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await  UnlockOTPMethod(page);
                            });
                        }
                        else
                        {
                            // Falls back to the generic message tagged X12 when the server sends
                            // none. For example, an empty ErrorMessage shows
                            // error_message_unexpected followed by " (X12)".
                            string message = string.IsNullOrEmpty(result.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : result.ErrorMessage;
                            CardApplyErrorPageViewModel cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel(message, null, TravelCardResources.top_up_thb_error, TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage);

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                            });
                        }

                        return false;
                    }
                    else
                    {
                        // A null result gets the same error page, always with the generic X12
                        // message.
                        string message = StringResources.error_message_unexpected + " (X12)";
                        CardApplyErrorPageViewModel cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel(message, null, TravelCardResources.top_up_thb_error, TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                        });

                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the connection call, clears the OTP and shows
                // a dialog built from the exception.
                page.ClearOTP();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                });

                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(page);
            }
        }



        /// <summary>
        /// Asks the user to confirm an OTP unlock. On OK it checks the customer through
        /// CheckExistCasa, using the MD5 form of the customer ID, then opens one of three unlock
        /// pages. On Cancel it clears the OTP, logs out and returns to the login page.
        /// </summary>
        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            bool isSuccess = true;
            int StateFlow = 1;

            var confirm = await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel);

            if (confirm == true)
            {
                await Task.Run(async () =>
                 {

                     // Runs on a background thread, while the outcome is applied back on the main
                     // thread.
                     ResultEntity response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());

                     Device.BeginInvokeOnMainThread(async () =>
                     {
                         if (response == null || response.IsError())
                         {
                             isSuccess = false;
                             // For a null response the null-conditional access gives the alert a
                             // null message.
                             await page.DisplayAlert("", response?.ErrorMessage, StringResources.button_ok);
                         }
                         else
                         {

                             isSuccess = true;
                             // A true Result picks the unlock sub-menu, ResultID "-1" picks the
                             // ZENVARO flow, and anything else picks the BELNERIO flow.
                             if (response.Result == true)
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


                             if (isSuccess)
                             {
                                 if (StateFlow == 2)
                                 {

                                     await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UserProfile.UnlockOTPPageCallBack(1)));
                                 }
                                 else if (StateFlow == 3)
                                 {
                                     await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UserProfile.UnlockOTPPageCallBack(1)));

                                 }
                                 else
                                 {
                                     await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UserProfile.UnlockOTPMenuCallBack(1)));
                                 }
                             }
                         }

                         // The confirm page is removed from the stack after both branches, even
                         // after an error alert, so it is no longer reachable by back navigation.
                         page.Navigation.RemovePage(page);
                     });

                 });
            }
            else
            {
               
                // Declining the unlock ends the session instead of letting the user retry the PIN.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);

                await LoginLogoutUtils.BackToLoginPage();
            }
        }



    }

    /// <summary>
    /// Connects a choice view to THBWithdrawTransferPage, which is also the page GetPage returns.
    /// </summary>
    public class ChoiceViewWithdrawCallback : ChoiceViewCallbackInteface
    {

        private THBWithdrawTransferPage _transferPage;


        public ChoiceViewWithdrawCallback(THBWithdrawTransferPage transferPage)
        {
            _transferPage = transferPage;

        }

        public Page GetPage()
        {
            return _transferPage;
        }

        /// <summary>
        /// Only isSellAll and amountTxt are passed on, and the other arguments are not read. The
        /// returned task completes once the call is queued, not when the page has finished handling
        /// it.
        /// </summary>
        public async Task OnNextButtonClicked(bool isSellAll, string amountTxt, string ccyAmountTxt = null, decimal amount = 0, decimal ccyAmount = 0)
        {
            Device.BeginInvokeOnMainThread(async () =>

                await _transferPage.OnChoiceViewSelected(isSellAll, amountTxt)
            );

        }
    }
}
