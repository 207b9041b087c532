/*
 * Finishes a Facebook PIN login for the PIN page and moves on to the transfer preview. After login
 * it requests a pre-bill for an immediate Facebook transfer with the Facebook token. Error code
 * M9987 opens the Facebook failure page; any other result goes to the preview. The PIN view
 * model's data is cleared on every path.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System.Timers;

namespace BrasaRex.ViewModels.Helper
{
    public class ViewModelCallbackHelper
    {
        protected static string Available
        {
            get;
            set;
        }

        protected static string Message
        {
            get;
            set;
        }
        
        public static async void LoginPINAndPreBillCallback(object value)
        {
            if (value is PINViewModel vm)
            {
                try
                {
                    var custIdMd5 = SyrorelIdentity.Current.CustIdMd5;
                    vm.IsBusy = true;
                    // Uses the stored customer hash and the entered PIN; a false result skips the
                    // pre-bill and navigation.
                    if (await LoginLogoutUtils.LoginFacebook(custIdMd5, vm.KeyDigit, LoginBy.Button, LoginType.PIN,"Facebook-PIN",true, true))
                    {
                        PrinoMex.Current.SendAnalyticsEvent("syrorel_facebook_login_via_pin", "complete",
                            "Login via PIN Complete");
                        var entity = await PrinoMex.Current.Connection.PreBillPayment(TransactionType.TransferFacebookPay, RecurringType.Now, 
                            DateTime.Today, DateTime.Today, "", "", PrinoMex.Current.FacebookTokenId);
                        // Other error codes fall through, so the preview page receives the error
                        // entity.
                        if (entity.IsError() && entity.ErrorCode == "M9987")
                        {
                            await ErrorUtils.FBShowUnsuccessPage("failure", null, null, entity, null);
                            return;
                        }

                        await NavigationUtils.NavigateToAsync<Views.FacebookPay.FBPreviewTransferPage, FBPreviewTransferViewModel>(
                            new ViewModels.Parameters.TransferConfirmParam(entity));
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    // Clears the entered PIN after every outcome, including swallowed exceptions.
                    vm.ClearData();
                }
            }
        }
    }
}
