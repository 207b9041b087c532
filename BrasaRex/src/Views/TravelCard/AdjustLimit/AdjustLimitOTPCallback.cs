/*
 * Confirms an OTP for changing a travel card's withdrawal or spending limit, with the constructor
 * flag choosing which limit is sent. On success it re-reads both limits from the server into the
 * shared settings object and pushes a success page that leads back to the limit adjusting page. On
 * failure the error code decides the outcome: the user stays on the OTP page with an alert, goes
 * into the OTP unlock flow, or sees a failure page. The work is dispatched to the main thread
 * without being awaited, so the caller gets true before the server replies.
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
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.AdjustLimit
{
    public class AdjustLimitOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Updated in place on success and handed to the new adjusting page, so every holder of
        /// this object sees the refreshed limits.
        /// </summary>
        private CardLimitSettings _settings;
        /// <summary>
        /// True sends the withdrawal limit with ChangeWithdrawalLimit; false sends the spending
        /// limit with ChangeSpendingLimit.
        /// </summary>
        private bool _isWithdrawal;
        /// <summary>
        /// Read once when the callback is built, so a later change to PrinoMex.Current.Connection
        /// is not picked up here.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public AdjustLimitOTPCallback(CardLimitSettings settings, bool isWithdrawal)
        {
            _settings = settings;
            _isWithdrawal = isWithdrawal;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {

            // The block shows the waiting sign, alerts and pages, so it runs on the UI thread; the
            // return below does not wait for it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                try
                {
                    ResultEntity result;
                    if (_isWithdrawal)
                    {
                        result = await connection.AdjustWithdrawalLimit(otpPasword, page.OTP_ReferenceNo, ActivityType.ChangeWithdrawalLimit);
                    }
                    else
                    {
                        result = await connection.AdjustSpendingLimit(otpPasword, page.OTP_ReferenceNo, ActivityType.ChangeSpendingLimit);
                    }

                    // Success needs both a non-null result and no error flag.
                    if (result != null && !result.IsError())
                    {
                        // Limits are re-read from the server, not copied from the request; if this
                        // call fails or returns an error, the old values stay but the success page
                        // is still shown.
                        GetBalanceAndStatusResponseEntity entity = await connection.GetBalanceAndStatusNew(_settings.AccID);
                        if (entity != null && !entity.IsError())
                        {
                            _settings.Withdrawal = entity.WithdrawalLimit;
                            _settings.Spending = entity.SpendingLimit;
                        }

                        // The success page's next page is built with the just-refreshed settings,
                        // and ToNextPage sends the user there.
                        CardApplyErrorPageViewModel viewModel = new CardApplyErrorPageViewModel
                            (TravelCardResources.adjust_limit_success_message,
                                new CardLimitAdjustingPage(_settings),
                                TravelCardResources.adjust_limit_success_header,
                                TravelCardResources.card_apply_done,
                                TravelCardResources.card_apply_alert_success_image,
                                NextPageMode.ToNextPage);

                        await page.PushPageWithoutTabBar(new CardApplyErrorPage(viewModel));
                    }
                    else if (result != null)
                    {
                        // For X03 the block returns early, so the waiting sign is removed here.
                        if (result.ErrorCode == "X03")
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            return;
                        }
                        else if(result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            // A locked OTP starts the unlock flow in a further dispatch, so the
                            // waiting sign is removed before the unlock confirmation appears.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await UnlockOTPMethod(page);
                            });
                        }
                        else if(result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            // For these codes the user stays on the OTP page: the entry is cleared
                            // so a new code can be typed, and the server's message is shown.
                            page.ClearOTP();
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert("", result.ErrorMessage, "OK");
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // For any other code the failure page shows the server message;
                                // its button reads OK for M0495 and retry otherwise, and it
                                // returns to the main page.
                                CardApplyErrorPageViewModel viewModel = new CardApplyErrorPageViewModel
                                    (result.ErrorMessage,
                                        null,
                                        TravelCardResources.adjust_limit_unsuccess_header,
                                        result.ErrorCode == "M0495" ? TravelCardResources.account_detail_ok : TravelCardResources.card_apply_retry,
                                        TravelCardResources.card_apply_alert_failed_image,
                                        NextPageMode.ToMainPage);

                                await page.Navigation.PushAsync(new CardApplyErrorPage(viewModel));
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A null result means no usable reply, shown as the generic
                            // unexpected-error text with the X12 suffix.
                            CardApplyErrorPageViewModel viewModel = new CardApplyErrorPageViewModel
                                (StringResources.error_message_unexpected + " (X12)",
                                    null,
                                    TravelCardResources.adjust_limit_unsuccess_header,
                                    TravelCardResources.card_apply_retry,
                                    TravelCardResources.card_apply_alert_failed_image,
                                    NextPageMode.ToMainPage);

                            await page.Navigation.PushAsync(new CardApplyErrorPage(viewModel));
                        });
                    }
                }
                catch(Exception ex)
                {
                    // Exceptions from any awaited call are shown as a dialog, and the waiting sign
                    // is still removed below.
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }
                // Reached by every path except X03, which removes the sign itself before
                // returning.
                FullWaitingSign.RemoveWaitingSign(page);
            });

            return true;
            

            
        }
        /// <summary>
        /// Asks the user to confirm unlocking. On OK it checks the customer's account and opens one
        /// of three unlock screens; on Cancel it logs out and returns to the login page.
        /// </summary>
        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            // Defaults only; both values are set inside the dispatched block before they are read.
            bool isSuccess = true;
            int StateFlow = 1;

            if (await page.DisplayAlert(
                                UserProfileResources.UnlockOTP_confirm_unlock_title,
                                UserProfileResources.UnlockOTP_confirm_unlock_desc,
                                StringResources.button_ok,
                                StringResources.button_Cancel
                             ))
            {
                // The server call runs off the UI thread, and its result is handled back on the
                // main thread.
                await Task.Run(async () =>
                {
                    ResultEntity response = new ResultEntity();

                    // The customer ID is passed through ToCustMD5 before it is sent.
                    response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;
                            // A null response has no message of its own, so the generic
                            // unexpected-error text is shown.
                            await page.DisplayAlert("", response?.ErrorMessage ?? StringResources.error_message_unexpected, StringResources.button_ok);
                        }
                        else
                        {
                            isSuccess = true;
                            // A true Result opens the unlock menu, a ResultID of -1 opens the
                            // ZENVARO flow, and anything else opens the BELNERIO flow.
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
                        }

                        if (isSuccess)
                        {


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

                        // The OTP page is removed after either outcome, so going back from the
                        // next screen skips it; on failure this happens after the alert is closed.
                        page.Navigation.RemovePage(page);
                    });
                });
            }
            else
            {
                // Declining the unlock clears the entry, then logs out before going back to the
                // login page.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }

            
        }
    }
}
