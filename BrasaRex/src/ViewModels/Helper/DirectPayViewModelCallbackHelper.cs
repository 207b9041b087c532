/*
 * Finishes a DirectPay PIN login for the PIN page, with the same routing as the username and
 * password login. After a successful login it checks the customer record with the mobile number
 * and DirectPay token. An error opens the DirectPay failure page. Otherwise it stores the record
 * in DirectPayEntity and opens the terms page if they are not yet accepted, or account
 * registration if they are. Exceptions are swallowed, and the PIN view model's data is cleared on
 * every path.
 */
using System;
using System.Timers;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;

namespace BrasaRex.ViewModels.Helper
{
    public class DirectPayViewModelCallbackHelper
    {
        public static async void DirectPayLoginPINCallback(object value)
        {
            // Values that are not a PINViewModel are ignored, and nothing is cleared.
            if (value is PINViewModel vm)
            {
                try
                {
                    var custIdMd5 = SyrorelIdentity.Current.CustIdMd5;
                    vm.IsBusy = true;
                    // The stored customer hash serves as the login name and the entered PIN digits
                    // as the credential.
                    if (await LoginLogoutUtils.LoginMakeAPay(custIdMd5, vm.KeyDigit, LoginBy.Button, LoginType.PIN, "DirectPay-PIN", true, true))
                    {
                        PrinoMex.Current.SendAnalyticsEvent("DirectPay Login via PIN", "complete",
                            "Login via PIN Complete");
                        var entity = await PrinoMex.Current.Connection.CheckCustomerDRPExists(PrinoMex.Current.MobileNo,PrinoMex.Current.DirectPayTokenId);
                        if (entity.IsError())
                        {
                            await ErrorUtils.DirectPayShowUnsuccessPage("failure", entity.ErrorCode,
                                entity.ErrorMessage, Resources.MakeAPayResources.directpay_error_title, false, false, false);
                            return;
                        }

                        PrinoMex.Current.DirectPayEntity = entity;
                        if (!entity.IsAcceptTC)
                        {
                            await NavigationUtils.NavigateToAsync<Views.DirectPay.DirectPayTermAndConditionsPage, ViewModels.DirectPay.DirectPayTermAndConditionsViewModel>(
                                new System.Collections.Generic.Dictionary<string, object>
                                {
                                    {
                                        ViewModels.DirectPay.DirectPayParam.SUBTYPE, 
                                        SubTypeTermandConditions.DirectPay
                                    },
                                    {
                                        ViewModels.DirectPay.DirectPayParam.ENTITY,
                                        entity
                                    }
                                });
                            return;
                        }
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new Views.DirectPay.DirectPayRegisterAccount());
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    // Runs after the early returns and after swallowed exceptions too, so the
                    // entered PIN never outlives the callback.
                    vm.ClearData();
                }
            }
        }
    }
}
