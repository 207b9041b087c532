/*
 * Handles the OTP step of a THB fund-out transfer, keeping the sell-inquiry response and source
 * account it was given and sending the transfer when the user submits an OTP. On success it fills
 * the transfer details into the response and replaces the OTP page with the transfer result page.
 * Known error codes clear the OTP and show a dialog, start the OTP unlock flow, or lead to an
 * error page. The unlock flow asks for confirmation, checks the customer's account status on a
 * background task and picks one of three unlock screens, while cancelling logs the user out.
 * Navigation and dialogs are queued on the main thread.
 */
using System;
namespace BrasaRex.Views.TravelCard
{
	using System;
	using System.Threading.Tasks;
	using BrasaRex.DTO;
	using BrasaRex.DTO.TravelCard;
	using BrasaRex.Resources;
	using BrasaRex.SAL;
	using BrasaRex.Services;
	using BrasaRex.ViewModels.TravelCard;
	using BrasaRex.Views.Common;
	using BrasaRex.Views.TravelCard.Transaction;
	using BrasaRex.Views.UserProfile;
	using BrasaRex.Views.UserProfile.UnlockOTP;
	using Xamarin.Forms;

	public class WithdrawPINCallback : ConfirmOTPCallbackNew
	{
		/// <summary>
		/// This is set once in the constructor, and the success path writes the destination account
		/// number and the result value into it before handing it to the result page.
		/// </summary>
		SellInquiryResponse _response;
		AccountEntity _fromAccount;

		public WithdrawPINCallback(SellInquiryResponse response, AccountEntity fromAccount)
		{
			_response = response;
			_fromAccount = fromAccount;
		}

		/// <summary>
		/// This is taken from PrinoMex.Current when the callback is constructed and is used only by
		/// the unlock flow, while OnConfirmOTP reads the current connection afresh on each call.
		/// </summary>
		SyrorelConnection connection = PrinoMex.Current.Connection;
		public override void OnBackNaviagePage(ConfirmOTPNewPage page)
		{
			// Back navigation only pops the OTP page.
			page.Navigation.PopAsync();
		}

        /// <summary>
        /// Returns true only when the transfer succeeds, and returns false on every error code, on
        /// a null result and on any exception.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
				// The waiting sign is removed again in finally, which also runs for the returns
				// inside try.
				Views.Custom.FullWaitingSign.ShowWaitingSign(page);
                var result = await PrinoMex.Current.Connection.SellTransfer(otpPasword, otpReferenceNo, ActivityType.FundoutTHB);

                if(result != null && !result.IsError())
                {
                    // The navigation is queued on the main thread, so true is returned before the
                    // result page is shown.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        _response.ToAccNo = _fromAccount.AccNo; 
						_response.QRCimagevalue = result.ResultValue;
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TravelCardTransferResultPage(_response,TVCTransactionType.TransferOut), 1);
                    });
                }
                else
                {
                    if(result != null)
                    {
                        // X03 returns false with no dialog, no page change and no clearing of the
                        // OTP.
                        if(result.ErrorCode == "X03")
                        {
                            return false;
                        }else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            page.ClearOTP();
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            });
                        }
                        else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            // This branch does not clear the OTP, because the unlock flow removes
                            // the OTP page itself.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
								await UnlockOTPMethod(page);
                            });
                        }
						else
                        {
                            // An empty server message falls back to the generic unexpected-error
                            // text with the X12 suffix appended.
                            var errorMessage = string.IsNullOrEmpty(result.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : result.ErrorMessage;
                            var mv = new CardApplyErrorPageViewModel(errorMessage, null, TravelCardResources.transfer_out_thb_error, TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.Navigation.PushAsync(new CardApplyErrorPage(mv));
                            });
                        }
                        return false;
                    }
                    else
                    {
                        var errorMessage = StringResources.error_message_unexpected + " (X12)";
                        var mv = new CardApplyErrorPageViewModel(errorMessage, null , TravelCardResources.transfer_out_thb_error, TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new CardApplyErrorPage(mv));
                        });

                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the call clears the entered OTP so the user can type it
                // again.
                page.ClearOTP();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(page, e);
                });
                return false;
            }
			finally
            {
				Views.Custom.FullWaitingSign.RemoveWaitingSign(page);
            }
            return true;
        }

		private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
		{
			bool isSuccess = true;

            var StateFlow = 1;
			// Cancelling the unlock prompt clears the OTP, logs out and returns to the login page.
			if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel))
			{
                // Task.Run finishes once the main-thread work is queued, so this method can return
                // before any unlock page is pushed.
                await Task.Run(async () =>
                {
                    var response = new ResultEntity();
                    response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;
                            await page.DisplayAlert("", response?.ErrorMessage ?? StringResources.error_message_unexpected, StringResources.button_ok);
                        }
                        else
                        {
                            isSuccess = true;
                            // A Result of true leads to the unlock sub-menu, a ResultID of -1
                            // leads to the ZENVARO unlock page, and any other ID leads to the
                            // BELNERIO unlock page.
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
                        // This runs after both the error alert and the navigation, so the OTP page
                        // leaves the stack either way.
                        page.Navigation.RemovePage(page);
                    });
                });
            }
            else
            {
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }
		}
	}
}
