/*
 * Confirms a one-time password for adding a credit card: the call runs on a background task, and
 * every page change is sent back to the main thread. Success opens the add-card result page, an
 * unsuccessful-page reply opens a failed result page, and any other reply shows an error dialog.
 */
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public class AddCreditCardConfirmOTPCallBack : ConfirmOTPCallbackNew
    {
        public AddCreditCardConfirmOTPCallBack()
        {
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            FullWaitingSign.ShowWaitingSign(page);
            // The task is not awaited, so the caller gets its answer before the confirmation
            // finishes.
            Task.Run(async () =>
            {
                var OTPResult = await SAL.PrinoMex.Current.Connection.ConfirmOTPAYCAP(otpReferenceNo, otpPassword);

                if (OTPResult != null && OTPResult.IsError() == false)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new AddCreditCardResultPage(OTPResult, null, null));

                        });
                }
                else
                {
                    // The ?? false makes a null reply take the error dialog branch instead of
                    // throwing.
                    if (OTPResult?.IsUnsuccessPage ?? false)
                    {
                        var accInfo = new DTO.AccountEntity()
                        {
                            AccType = DTO.AccountType.CreditCard
                        };

                        var result = new DTO.ResultEntity()
                        {
                            Result = false,
                            ErrorCode = OTPResult.ErrorCode,
                            ErrorMessage = OTPResult.ErrorMessage
                        };

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new ResultPage(result, accInfo, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, OTPResult);
                        });
                    }
                }

                // This runs after whichever branch was taken, so the entered code is cleared and
                // the waiting sign removed on each of those outcomes.
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.ClearOTP();
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            });

            // This always reports true at once; the real outcome reaches the user only through
            // navigation or the dialog.
            return Task.FromResult(true);
        }

        public override async void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            await NavigationUtils.PopPage(page);
        }
    }
}
