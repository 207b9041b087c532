/*
 * Confirms an account hold using the OTP reference number and password from the confirm page, then
 * routes the user by outcome. OnConfirmOTP shows a waiting sign and sends both values as one
 * two-element array. A non-error reply queues a push of the result page. A failed reply flagged
 * IsUnsuccessPage replaces the stack with an unsuccessful-result page. Any other failure,
 * including a null reply, shows an error dialog. Navigation is queued on the main thread while the
 * waiting sign is removed at once, so the returned bool reports the outcome rather than finished
 * navigation.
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
    public class HoldAccountOTPCallback : ConfirmOTPCallbackNew
    {
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page,  string otpReferenceNo, string otpPasword)
        {
           
            ShowWaitingSign(page);
            HLAConfirmEntity response = await PrinoMex.Current.Connection.MngAccHoldAccountConfirm(new string[]{otpReferenceNo,otpPasword});
            // Success needs both a reply and no error flag; a null reply falls through to the
            // error-dialog path below.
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
                    // A null IsUnsuccessPage counts as false, so only an explicit true selects the
                    // unsuccessful page.
                    if (response.IsUnsuccessPage.GetValueOrDefault(false))
                    {
                        
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            await NavigationUtils.PushAndRemoveNavigationStack(page,new TransferUnsuccessPage(new TransactionEntity(){ErrorMessage = response.ErrorMessage}) { ResultTitle = Resources.ManageAccountResources.suspend_account_unsuccessful }, 2);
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
            // Pops only when the stack holds a page, so an empty stack is left untouched.
            if (page.Navigation.NavigationStack.Count > 0)
            {
                await page.Navigation.PopAsync();
            }
        }
    }
}
