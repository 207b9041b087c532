/*
 * Handles the OTP confirmation step of changing a debit card's withdrawal or spending limit.
 * OnConfirmOTP sends the OTP through the connection. On success it reloads the card account and
 * the card's current limits into the settings object, then shows a success page that leads to the
 * card detail. Failures are split by error code into three outcomes: an OTP-unlock flow, an alert
 * that keeps the user on the OTP page, or a full error page. UnlockOTPMethod asks the user to
 * confirm, checks the customer's account status and opens one of three unlock flows, or logs the
 * user out if they decline.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.SubProfile;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using BrasaRex.Views.Rate;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;

namespace BrasaRex.Views.OpenAccOnline.AdjustLimit
{
    /// <summary>
    /// The settings object is kept for the callback's whole life so that the refreshed limits
    /// written into it reach the page built on success.
    /// </summary>
    public class DebitcardAdjustLimitOTPCallback : ConfirmOTPCallbackNew
    {
        private DebitCardLimitSettings _settings;
        private bool _isWithdrawal;
        /// <summary>
        /// The connection is read once, when the callback is created, and is used for every call
        /// below except the account listing, which reads it again from PrinoMex.Current.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Set only when the account listing succeeds and contains a DSavingDebitCard account;
        /// otherwise it stays null and the success page receives null.
        /// </summary>
        private string cardNo;

        public DebitcardAdjustLimitOTPCallback(DebitCardLimitSettings settings, bool isWithdrawal)
        {
            _settings = settings;
            _isWithdrawal = isWithdrawal;
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            // All the work is queued onto the main thread, and the method returns true at once,
            // before the limit request has run. The return value therefore does not reflect the
            // outcome; results reach the user only through the pages and alerts below.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The catch handles any exception, so the waiting sign shown here is removed at
                // the end of this lambda whether the work finishes normally or throws.
                FullWaitingSign.ShowWaitingSign(page);
                try
                {
                    ResultEntity result;
					// The flag given at construction picks which limit call runs; either call
					// sends only the OTP the user entered.
					if (_isWithdrawal)
					{
						result = await connection.DeitbAdjustWithdrawalLimit(otpPasword);
					}
					else
					{
						result = await connection.DebitAdjustSpendingLimit(otpPasword);
					}
					if (result != null && !result.IsError())
                    {

                        var accountResult = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                        AccountEntity card = null;
                        if (accountResult != null && !accountResult.IsError())
                        {
                            // FirstOrDefault yields null when no DSavingDebitCard account is
                            // listed, and cardNo is then left unset.
                            card = accountResult.Account.Where((acc) => acc.AccType == AccountType.DSavingDebitCard).FirstOrDefault();
                            cardNo = card?.AccNo;
                        }

                        // Reads back the limits the server now holds for the account so that the
                        // next page shows them; if this call fails, the settings keep their
                        // earlier values.
                        var resultCardInfo = await connection.GetCardStatusflag(_settings.AccID);
                        if (resultCardInfo != null && !resultCardInfo.IsError())
                        {
                            // decimal.Parse throws on a null or non-numeric limit string; that
                            // exception goes to the catch below, which shows an error dialog
                            // instead of the success page.
                            _settings.Withdrawal = decimal.Parse(resultCardInfo.WithdrawalLimit);
                            _settings.Spending = decimal.Parse(resultCardInfo.SpendingLimit);
                        }

                        // The success page carries a limit page built from the updated settings,
                        // plus the card number (possibly null) used for the ToCardDetail target.
                        var jHWErrorPageViewModel = new JHWErrorPageViewModel(
                            JHWResources.adjust_limit_success_message,
                            new DebitcardLimitAdjustingPage(_settings),
                            JHWResources.adjust_limit_success_header,
                            JHWResources.card_apply_done,
                            JHWResources.card_apply_alert_success_image,
                            NextPage.ToCardDetail,
                            cardNo); ;

						await NavigationUtils.PushPageWithoutTabBar(page, new ApplyDebitCardErrorPage(jHWErrorPageViewModel));
                    }
                    else
                    {
                        if (result != null)
                        {
                            // These two codes send the user into the OTP unlock flow instead of
                            // showing an error.
                            if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await UnlockOTPMethod(page);
                                });
                            }
                            else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                            {
                                // For these codes the OTP field is cleared and only an alert is
                                // shown, so the user stays on this page and can enter a new OTP.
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
                                    // Every other error code leads to the error page; for M0495
                                    // the button text changes from the retry label to the
                                    // cancel-confirm label.
                                    var err = new JHWErrorPageViewModel(
                                                 result.ErrorMessage,
                                                 null,
                                                 JHWResources.adjust_limit_unsuccess_header,
                                                 result.ErrorCode == "M0495" ? JHWResources.card_cancel_confirm : JHWResources.card_apply_retry,
                                                 JHWResources.card_apply_alert_failed_image,
                                                 NextPage.ToMainPage);
                                    await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(err));
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // A null result means no response object came back, so a generic
                                // message tagged X12 is shown instead of a server message.
                                var err = new JHWErrorPageViewModel(
                                             StringResources.error_message_unexpected + " (X12)",
                                             null,
                                             JHWResources.adjust_limit_unsuccess_header,
                                             JHWResources.card_apply_retry,
                                             JHWResources.card_apply_alert_failed_image,
                                             NextPage.ToMainPage);
                                await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(err));
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }
                FullWaitingSign.RemoveWaitingSign(page);

            });
            return true;
		}

		/// <summary>
		/// Going back pops this OTP page off the navigation stack without awaiting the pop.
		/// </summary>
		public override void OnBackNaviagePage(ConfirmOTPNewPage page)
		{
			page.Navigation.PopAsync();
		}

		/// <summary>
		/// Reached only for the unlock error codes. On confirm it runs the account check and
		/// replaces this OTP page with an unlock page; on cancel it ends the session.
		/// </summary>
		private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            bool isSuccess = true;

            int StateFlow = 1;

            bool OK = await page.DisplayAlert(
                UserProfileResources.UnlockOTP_confirm_unlock_title,
                UserProfileResources.UnlockOTP_confirm_unlock_desc,
                StringResources.button_ok,
                StringResources.button_Cancel);

            if (OK)
            {
                // The account check runs on a worker thread, and the UI work is passed back with
                // BeginInvokeOnMainThread. The awaited task ends once that UI work is queued, not
                // when navigation completes.
                await Task.Run(async () =>
                {
                    ResultEntity response = new ResultEntity();
                    // The customer ID is hashed with ToCustMD5 before it is sent.
                    response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;
                            // A null response falls back to the generic unexpected-error text.
                            await page.DisplayAlert("", response?.ErrorMessage ?? StringResources.error_message_unexpected, StringResources.button_ok);
                        }
                        else
                        {
                            isSuccess = true;

                            // Result true opens the unlock submenu, ResultID "-1" opens the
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

                            if (isSuccess)
                            {
                                if (StateFlow == 2)
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(page,
                                                    new UnlockOTPPage(
                                                        AccountFlow.ZENVARO,
                                                        ModuleFlow.UnlockOTP,
                                                        new UnlockOTPPageCallBack(1)
                                                    ));
                                }
                                else if (StateFlow == 3)
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(page,
                                                    new UnlockOTPPage(
                                                        AccountFlow.BELNERIO,
                                                        ModuleFlow.UnlockOTP,
                                                        new UnlockOTPPageCallBack(1)
                                                    ));
                                }
                                else
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1)));
                                }
                            }
                        }
                        // Runs after either outcome, so the OTP page leaves the stack whether the
                        // check failed or a new page was pushed.
                        page.Navigation.RemovePage(page);
                    });
                });
            }
            else
            {
                // Declining the unlock clears the entered OTP, logs out and returns to the login
                // page, in that order.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }
        }
    }
}
