/*
 * Confirms a SWIFT transfer with a PIN. The entered PIN is checked through the shared connection
 * first, and the transfer is submitted only if that check succeeds; the result page is then built
 * from the transfer info and favorite flag given to the constructor. A failed PIN check goes to
 * one of four outcomes by error code: return silently, clear the PIN and show an error dialog,
 * offer to unlock OTP, or open an error page. The unlock offer either leads to one of three unlock
 * pages or logs the user out.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.CurrencyExchange;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.CurrencyExchange;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using BrasaRex.Views.Verification;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using DataModel = BrasaRex.DTO;
namespace BrasaRex.Views.TransferSwift
{
    /// <summary>
    /// Supplies the SWIFT-specific actions behind the shared OTP/PIN confirmation page.
    /// </summary>
    public class TransferSwiftPINCallback : ConfirmOTPCallbackNew
    {


        /// <summary>
        /// Transfer details passed on unchanged to the result page after a successful transfer.
        /// </summary>
        private DataModel.TransferSwift.TransferSwiftInfoEntity _response;
        private DataModel.AccountEntity _fromAccount;
        /// <summary>
        /// Forwarded to the result page view model together with the transfer details.
        /// </summary>
        private bool _isFavorite;
        /// <summary>
        /// The field initializer runs when the callback is constructed, so it holds the connection
        /// that was current at that moment.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public TransferSwiftPINCallback(DataModel.TransferSwift.TransferSwiftInfoEntity response, DataModel.AccountEntity fromAccount, bool isFavorite)
        {
            _response = response;
            _fromAccount = fromAccount;
            _isFavorite = isFavorite;
        }


        /// <summary>
        /// Going back only pops the PIN page; no server call is made.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only when the PIN check and the transfer both succeed. Every navigation
        /// here is queued with BeginInvokeOnMainThread, so the method returns before the next page
        /// is pushed.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
                // The finally block removes this sign on every exit path, including exceptions.
                Views.Custom.FullWaitingSign.ShowWaitingSign(page);

                DataModel.TransferSwift.CheckPINSwiftRequestEntity request;
                // call api

                request = new DataModel.TransferSwift.CheckPINSwiftRequestEntity()
                {
                    Activity = DataModel.ActivityType.TransferSwift,
                    OtpPassword = otpPasword
                };

                // A null result is handled the same way as an error result in the branch below.
                DataModel.ResultEntity confirmPIN = await connection.ConfirmPINSwift(request);

                if (confirmPIN != null && !confirmPIN.IsError())
                {
                    // The transfer is sent only after the PIN check passes, so a wrong PIN never
                    // submits a transfer.
                    var transaction_swift = await connection.TransferSwift();
                    if (transaction_swift != null && !transaction_swift.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.PushPageWithoutTabBar(new TransferResultPage(new TransferResultPageViewModel(_response, _isFavorite)));
                        });

                        return true;
                    }
                    else
                    {
                        // Turns the failure into display text, using the server message when there
                        // is one.
                        var resultError = MappingError(transaction_swift);
                        var viewmodel = new ViewModels.TravelCard.CardApplyErrorPageViewModel(
                      resultError,
                      null,
                      TransferSwiftResources.swift_unsuccessful,
                      TravelCardResources.card_apply_retry,
                      TravelCardResources.card_apply_alert_failed_image,
                      DataModel.TravelCard.NextPageMode.ToOverview,
                      null,
                      1);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new CardApplyErrorPage(viewmodel));
                        });
                    }

                    return false;

                }
                else
                {

                    // For X03 the method returns false without any dialog and without clearing the
                    // entered PIN.
                    if (confirmPIN?.ErrorCode == "X03")
                    {
                        return false;
                    }
                    else if (confirmPIN?.ErrorCode == "M0043" || confirmPIN?.ErrorCode == "M0044" || confirmPIN?.ErrorCode == "M0292")
                    {
                        // Clears the PIN before the dialog so the user can type a new one on the
                        // same page.
                        page.ClearOTP();

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, confirmPIN);
                        });

                    }
                    else if (confirmPIN?.ErrorCode == "M0293" || confirmPIN?.ErrorCode == "K0293")
                    {
                        // For M0293 or K0293, the user is asked whether to unlock OTP instead of
                        // being shown an error.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await UnlockOTPMethod(page);
                        });


                    }
                    else
                    {
                        // Any other code, or a null result, leads to the generic
                        // unsuccessful-transfer error page.
                        var resultError = MappingError(confirmPIN);
                        var viewmodel = new ViewModels.TravelCard.CardApplyErrorPageViewModel(
                      resultError,
                      null,
                      TransferSwiftResources.swift_unsuccessful,
                      TravelCardResources.card_apply_retry,
                      TravelCardResources.card_apply_alert_failed_image,
                      DataModel.TravelCard.NextPageMode.ToOverview,
                      null,
                      1);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new CardApplyErrorPage(viewmodel));
                        });

                    }

                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception in the PIN check or the transfer clears the PIN and shows the
                // exception in a dialog.
                page.ClearOTP();

                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                });

                return false;
            }
            finally
            {
                Views.Custom.FullWaitingSign.RemoveWaitingSign(page);
            }
        }

        /// <summary>
        /// Runs when OTP is locked. Confirming checks the customer's account state and opens an
        /// unlock flow; cancelling logs the user out and returns to the login page.
        /// </summary>
        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            var isSuccess = true;
            int StateFlow = 1;
            if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel))
            {
                // Awaiting this covers only the account check. The main-thread block is just
                // queued, so this method can return before any unlock page is pushed.
                await Task.Run(async () =>
                {
                    DataModel.ResultEntity response = new DataModel.ResultEntity();

                    response = await connection.CheckExistCasa(connection.CustomerID);


                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;

                            await page.DisplayAlert("", response?.ErrorMessage, StringResources.button_ok);
                        }
                        else
                        {
                            isSuccess = true;

                            // Example: Result true gives 1, which opens the unlock submenu. Result
                            // false with ResultID "-1" gives 2, which opens the ZENVARO unlock
                            // page. Result false with any other ResultID gives 3, which opens the
                            // BELNERIO page.
                            StateFlow = response.Result ? 1 : (response.ResultID == "-1" ? 2 : 3);

                            if (isSuccess)
                            {
                                if (StateFlow == 2)
                                {
                                    await page.PushPageWithoutTabBar(new UnlockOTPPage(AccountFlow.ZENVARO, Common.ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));

                                }
                                else if (StateFlow == 3)
                                {
                                    await page.PushPageWithoutTabBar(new UnlockOTPPage(AccountFlow.BELNERIO, Common.ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                }
                                else
                                {
                                    await page.PushPageWithoutTabBar(new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false), false));
                                }

                            }
                        }
                        // Runs after both the error branch and the success branch, so the PIN page
                        // always leaves the stack after the check.
                        page.Navigation.RemovePage(page);
                    });
                });

            }
            else
            {
                // Choosing Cancel ends the session: the PIN is cleared, the user is logged out,
                // and the app returns to login.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }

        }

        /// <summary>
        /// Returns the entity's own ErrorMessage when it is non-empty. Otherwise it returns the
        /// generic unexpected-error text with " (X12)" appended.
        /// </summary>
        private string MappingError(DataModel.BaseEntity error)
        {
            if (!string.IsNullOrEmpty(error.ErrorMessage))
            {
                return error.ErrorMessage;
            }

            return StringResources.error_message_unexpected + " (X12)";
        }
    }
}
