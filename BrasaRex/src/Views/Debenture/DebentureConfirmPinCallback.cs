/*
 * Handles the PIN confirmation step of a debenture subscription. The entered PIN goes to the
 * server's bill-payment confirmation, and the outcome decides what the user sees next: the result
 * page, an unsuccessful page, an error dialog, or the unlock flow for a locked PIN or OTP. Unlock
 * routing first asks the server whether a CASA exists for the customer, and the answer picks one
 * of three unlock pages. OnConfirmOTP finishes by clearing the entered PIN and hiding the waiting
 * sign.
 */
namespace BrasaRex.Views.Debenture
{
    using System.Threading.Tasks;
    using BrasaRex.Views.Common;
    using Xamarin.Forms;
    using BrasaRex.DTO;
    using BrasaRex.SAL;
    using BrasaRex.Resources;
    using BrasaRex.Services;
    using BrasaRex.Views.UserProfile.UnlockOTP;
    using BrasaRex.Views.UserProfile;

    public class DebentureConfirmPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Server error code that sends the user into the unlock flow rather than only showing an
        /// error dialog.
        /// </summary>
        private const string OtpOrPinLockedErrorCode = "M0293";

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pin)
        {
            // The sign stays up until ClearPinAndRemoveWaitingSign runs; a null or empty PIN skips
            // the server call and goes straight there.
            page.UpdateWaitingSign(true);
            if (!string.IsNullOrEmpty(pin))
            {
                // The confirmation call runs on the thread pool; UI work that follows is queued to
                // the main thread through Device.BeginInvokeOnMainThread.
                TransactionAssetEntity billPaymentResult = await Task.Run(() => PrinoMex.Current.Connection.DebentureConfirmBillPayment(pin));

                if (billPaymentResult == null)
                {
                    // A null result still goes to ShowErrorDialog, which receives null as the
                    // entity.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, billPaymentResult);
                    });
                }
                else if (billPaymentResult.IsError())
                {
                    if (billPaymentResult.ErrorCode == OtpOrPinLockedErrorCode)
                    {
                        // Awaited, so the error dialog and the unlock lookup both finish before
                        // the PIN is cleared below.
                        await HandleUnlockPinOrOtp(page, billPaymentResult);
                    }
                    else if (billPaymentResult.IsUnsuccessPage == true)
                    {
                        DebentureHelper.GoToUnsuccessPage(page, DebentureResources.unsuccessful_subscription,
                            billPaymentResult.ErrorMessage);
                    }
                    else
                    {
                        // Not awaited: the dialog is only queued, so the PIN clearing below may
                        // run before it appears.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, billPaymentResult);
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.Navigation.PushAsync(new DebentureSubscriptionResultPage(billPaymentResult));
                    });
                }
            }

            // Runs for every outcome, including the empty-PIN case; on the unlock path,
            // GoUnlockPIN may already have cleared the page after a lookup error, so this call
            // repeats that reset.
            ClearPinAndRemoveWaitingSign(page);

            return true;
        }

        private async Task HandleUnlockPinOrOtp(ConfirmOTPNewPage page, TransactionAssetEntity billPaymentResult)
        {
            // Waits for the dialog task to complete on the main thread before the unlock lookup
            // starts.
            await DebentureHelper.AwaitableBeginInvokeOnMainThread(async () =>
            {
                await ErrorUtils.ShowErrorDialog(page, billPaymentResult);
            });

            await GoUnlockPIN(page);
        }

        protected async Task GoUnlockPIN(ConfirmOTPNewPage page)
        {
            ResultEntity response;
            // Any exception that reaches the catch is discarded, and the method then returns
            // without navigating further.
            try
            {
                response = new ResultEntity();
                // Asks whether the current customer has a CASA; the Result and ResultID of the
                // answer pick the unlock page below.
                response = await PrinoMex.Current.Connection.CheckExistCasa(PrinoMex.Current.Connection.CustomerID);
                await DebentureHelper.AwaitableBeginInvokeOnMainThread(async () =>
                {
                    if (response == null || response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                        ClearPinAndRemoveWaitingSign(page);
                    }
                    else
                    {
                        int nextState;
                        // Result true leads to the unlock menu, ResultID "-1" to the ZENVARO unlock,
                        // anything else to the BELNERIO unlock; each push passes 1 to
                        // PushAndRemoveNavigationStack.
                        if (response.Result)
                        {
                            nextState = 1;
                        }
                        else if (response.ResultID == "-1")
                        {
                            nextState = 2;
                        }
                        else
                        {
                            nextState = 3;
                        }
                        if (nextState == 2)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page,
                                new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockPIN), 1);
                        }
                        else if (nextState == 3)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page,
                                new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockPIN), 1);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page,
                                new SubMenuPage(ProcessMode.UserProfile_UnlockPin, new UnlockPINMenuCallBack(), false),
                                1);
                        }
                    }
                });
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Shared reset, used after each confirmation attempt and on unlock lookup errors, so the
        /// user can enter a new PIN.
        /// </summary>
        private void ClearPinAndRemoveWaitingSign(ConfirmOTPNewPage page)
        {
            page.ClearOTP();
            page.UpdateWaitingSign(false);
        }
    }
}
