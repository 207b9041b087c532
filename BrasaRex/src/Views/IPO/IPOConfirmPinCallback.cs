/*
 * Runs the PIN confirmation step of an IPO subscription. The entered PIN goes to a bill-payment
 * confirmation call on a background thread, and the result picks the next screen. Success pushes a
 * result page. A locked-PIN error code shows the error, then opens an unlock flow chosen by a CASA
 * existence check. Other errors open an unsuccessful page or an error dialog. UI work is
 * marshalled to the main thread, and the PIN field and waiting sign are reset when handling ends.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using Xamarin.Forms;

namespace BrasaRex.Views.IPO
{
    public class IPOConfirmPinCallback: ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Error code that marks a locked OTP or PIN; only this code sends the user into the unlock
        /// flow.
        /// </summary>
        const string OtpOrPinLockedErrorCode = "M0293";

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Going back removes this confirmation page from the navigation stack.
            page.Navigation.RemovePage(page);
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pin)
        {
            page.UpdateWaitingSign(true);

            // A null or empty PIN skips the server call entirely; the field is still cleared and
            // the method still returns true.
            if (!string.IsNullOrEmpty(pin))
            {
                // The connection call runs on a worker thread so the UI thread is not blocked
                // while the waiting sign shows.
                TransactionAssetEntity billPaymentResult = await Task.Run(() =>
                {
                    return PrinoMex.Current.Connection.DebentureConfirmBillPayment(pin);
                });

                if (billPaymentResult == null)
                {
                    // A null result still goes to the error dialog, which receives the null
                    // entity.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, billPaymentResult);
                    });
                }
                else
                {
                    if (billPaymentResult.IsError())
                    {
                        if (billPaymentResult.ErrorCode == OtpOrPinLockedErrorCode)
                        {
                            await HandleUnlockPinOrOtp(page, billPaymentResult);
                        }
                        else
                        {
                            var isUnsuccessPage = billPaymentResult.IsUnsuccessPage;
                            // Only an explicit true opens the unsuccessful-subscription page; any
                            // other value falls back to the error dialog.
                            if (isUnsuccessPage == true)
                            {
                                Debenture.DebentureHelper.GoToUnsuccessPage(page,
                                    IPOResources.unsuccessful_subscription,
                                    billPaymentResult.ErrorMessage);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(page, billPaymentResult);
                                });
                            }
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new IPOSubscriptionResultPage(billPaymentResult));
                        });
                    }
                }
            }

            // Dialogs and navigation queued with BeginInvokeOnMainThread are not awaited, so this
            // reset can run before they appear. The locked-PIN path is awaited in full before this
            // point.
            ClearPinAndRemoveWaitingSign(page);
            return true;
        }

        private async Task HandleUnlockPinOrOtp(ConfirmOTPNewPage page, TransactionAssetEntity billPaymentResult)
        {
            // Awaiting the dialog on the main thread means the error is shown before the unlock
            // check and navigation start.
            await Debenture.DebentureHelper.AwaitableBeginInvokeOnMainThread(async () =>
            {
                await ErrorUtils.ShowErrorDialog(page, billPaymentResult);
            });

            await GoUnlockPIN(page);
        }

        protected async Task GoUnlockPIN(ConfirmOTPNewPage page)
        {
            // Any exception from the check or the navigation is caught and discarded, so the
            // method returns normally.
            try
            {
                var response = new ResultEntity();

                response = await PrinoMex.Current.Connection.CheckExistCasa(PrinoMex.Current.Connection.CustomerID);

                await Debenture.DebentureHelper.AwaitableBeginInvokeOnMainThread(async () =>
                {
                    if (response == null || response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);

                        // On a failed check the PIN is cleared here; OnConfirmOTP clears it again
                        // after this method returns.
                        ClearPinAndRemoveWaitingSign(page);
                    }
                    else
                    {
                        // Result true gives 1, which falls to the default unlock-PIN submenu.
                        // Result false with ResultID "-1" gives 2, the ZENVARO unlock-OTP page.
                        // Any other false result gives 3, the BELNERIO page.
                        var accountValidation = response.Result ? 1 : response.ResultID == "-1" ? 2 : 3;
                        switch (accountValidation)
                        {
                            case 3:
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new UnlockOTPPage(AccountFlow.BELNERIO, Common.ModuleFlow.UnlockPIN), 1);
                                break;
                            case 2:
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new UnlockOTPPage(AccountFlow.ZENVARO, Common.ModuleFlow.UnlockPIN), 1);
                                break;
                            default:
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new SubMenuPage(
                                ProcessMode.UserProfile_UnlockPin,
                                new UnlockPINMenuCallBack(0), false), 1);
                                break;
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resets the page after a confirmation attempt by emptying the PIN entry and hiding the
        /// waiting sign.
        /// </summary>
        void ClearPinAndRemoveWaitingSign(ConfirmOTPNewPage page)
        {
            page.ClearOTP();
            page.UpdateWaitingSign(false);
        }
    }
}
