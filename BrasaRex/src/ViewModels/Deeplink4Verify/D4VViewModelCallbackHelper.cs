/*
 * Handles the PIN entered on a PINViewModel during deeplink verification. It logs in with the
 * current customer's id and the entered digits, and on success verifies the stored D4V token. A
 * failed verification shows the unsuccess page. A successful one opens the result page with the
 * response under "entity". The method is async void, so any exception is caught here and ends the
 * flow without navigation, and the PIN data is cleared on every path.
 */
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login;
using BrasaRex.Views.Deeplink4Verify;
using BrasaRex.Views.Login;
using System;
using System.Collections.Generic;

namespace BrasaRex.ViewModels.Deeplink4Verify
{
    public class D4VViewModelCallbackHelper
    {
        /// <summary>
        /// Values that are not a PINViewModel are ignored.
        /// </summary>
        public static async void D4VLoginPINCallback(object value)
        {
            if (value is PINViewModel vm)
            {
                try
                {
                    var id = SAL.SyrorelIdentity.Current.CustIdMd5;
                    vm.IsBusy = true;
                    var res = await LoginLogoutUtils.LoginDeeplink4Verify(id, vm.KeyDigit, DTO.LoginBy.Button, DTO.LoginType.PIN, "D4V-PIN", true, true);
                    // A false login result skips verification and navigation; only the finally
                    // block runs.
                    if (res)
                    {
                        var d4vResult = await SAL.PrinoMex.Current.Connection.VerifyD4VAsync(SAL.PrinoMex.Current.D4VTokenId);
                        if (d4vResult.IsError())
                        {
                            // Passes the failed result together with its message, whereas the
                            // waiting screen passes null for the result.
                            await ErrorUtils.D4VShowUnsuccessPage(d4vResult, d4vResult.ErrorMessage);
                            return;
                        }
                        var param1 = new Dictionary<string, object>
                        {
                            { "entity", d4vResult }
                        };
                        await NavigationUtils.NavigateToAsync<D4VResultPage, D4VResultViewModel>(param1, false);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Clears the entered PIN after success, failure or an exception.
                    vm.ClearData();
                }
            }
        }
    }
}
