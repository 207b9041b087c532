/*
 * Entry screen for a make-a-pay session. Each time it appears, it asks the server whether the
 * customer exists for the last user and the make-a-pay token, then routes on the reply. A
 * non-error reply is stored in PrinoMex.Current.TransMakeAPayEntity, which MakeAPayUnsuccessParam
 * reads later. If the terms were accepted, the user goes to PIN login or new-device login;
 * otherwise to the terms page. Failures open the unsuccessful page.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.SOA.Connection;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.MakeAPay;
using BrasaRex.ViewModels.Helper;

namespace BrasaRex.ViewModels.MakeAPay
{
    public class MakeAPayWaitingViewModel : ViewModelBase
    {
        public MakeAPayWaitingViewModel() : base(null)
        {
        }
        /// <summary>
        /// Runs on every appearance, so coming back to this page repeats the server check.
        /// </summary>
        public async override void AppearingExecute()
        {
            base.AppearingExecute();
            await CheckCustomerExists();
        }
        private async Task CheckCustomerExists()
        {
            try
            {
                IsBusy = true;
                var transEntity = await PrinoMex.Current.Connection.CheckCustomerMAPExists(SyrorelIdentity.Current.LastUser, string.Empty, PrinoMex.Current.MakeAPayTokenId);
                if (!transEntity.IsError())
                {
                    PrinoMex.Current.TransMakeAPayEntity = transEntity;
                    if (transEntity.IsAcceptTC)
                    {
                        // Routes on CustIdMd5 here, while the terms page routes on LastUser after
                        // acceptance.
                        if (!SyrorelIdentity.Current.CustIdMd5.IsNullOrEmpty())
                        {
                            var pinParam = new PINViewParam
                            {
                                PINFlow = Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN
                            };

                            pinParam.ClosePage += (sender, e) =>
                            {
                                PrinoMex.Current.CloseApp();
                            };

                            await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinParam, true, false, MakeAPayViewModelCallbackHelper.MakeAPayLoginPINAndPreBillCallback);
                        }
                        else
                        {
                            await Views.Login.LoginHelper.GoToLoginMakeAPayNewDevice();
                        }
                    }
                    else
                    {
                        // "subtype" and "entity" are the keys
                        // MakeAPayTermAndConditionsViewModel.InitializeAsync reads, and both must
                        // be set.
                        var dicParams = new System.Collections.Generic.Dictionary<string, object>();
                        dicParams["subtype"] = SubTypeTermandConditions.MakeAPay;
                        dicParams["entity"] = transEntity;
                        await NavigationUtils.NavigateToAsync<MakeAPayTermAndConditionsPage, MakeAPayTermAndConditionsViewModel>(dicParams, true, false);
                    }
                }
                else
                {
                    // Server errors show their own message. The catch below shows the generic
                    // unexpected-error text rather than the exception's.
                    await ErrorUtils.MakeAPayShowUnsuccessPage("failure", MakeAPayResources.error_title, transEntity.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                await ErrorUtils.MakeAPayShowUnsuccessPage("failure", MakeAPayResources.error_title, StringResources.error_message_unexpected);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
