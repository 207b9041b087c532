/*
 * Runs the same flow as the account-hold callback, but for a card hold. OnConfirmOTP sends the OTP
 * reference number and password to the card-hold confirm call and returns true only for a
 * non-null, non-error reply. Success queues the result page. A failure marked IsUnsuccessPage
 * swaps in an unsuccessful page titled for debit card suspension. Every other failure, null
 * replies included, shows an error dialog.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Controllers;
using BrasaRex.DTO;
using BrasaRex.Controllers.Transfer;
using BrasaRex.DTO.ManageAccount;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using static BrasaRex.Views.Custom.FullWaitingSign;

namespace BrasaRex.Views.ManageAccount
{
    public class HoldCardOTPCallback : ConfirmOTPCallbackNew
    {
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {

            // Shown before the awaited call and removed on each return path below, while the
            // queued navigation runs later on the main thread.
            ShowWaitingSign(page);
            HLCConfirmEntity response = await PrinoMex.Current.Connection.MngAccHoldCardConfirm(new string[] { otpReferenceNo, otpPasword });
            if (response != null && !response.IsError())
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(new ManageAccountResult(response));

                });

                RemoveWaitingSign(page);
                return true;
            }
            else
            {

                if (response != null)
                {
                    if (response.IsUnsuccessPage.GetValueOrDefault(false))
                    {

                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            // The reply's ErrorMessage is copied into a new TransactionEntity
                            // because the unsuccessful page's constructor takes a transaction
                            // entity rather than the card-hold reply.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(new TransactionEntity() { ErrorMessage = response.ErrorMessage }) { ResultTitle = Resources.ManageAccountResources.suspend_debit_card_unsuccessful }, 2);
                        });

                        RemoveWaitingSign(page);
                        return false;
                    }
                }
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await ErrorUtils.ShowErrorDialog(page, response);

                });


                RemoveWaitingSign(page);
                return false;
            }

        }

        public override async void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            if (page.Navigation.NavigationStack.Count > 0)
            {
                await page.Navigation.PopAsync();
            }
        }
    }
}
