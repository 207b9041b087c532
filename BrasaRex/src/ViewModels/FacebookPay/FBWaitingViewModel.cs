/*
 * Decides where a Facebook Pay session starts when the waiting page appears. It asks the server
 * whether the customer exists for the current Facebook token and stores the result in
 * PrinoMex.Current.TransFacebookPayEntity. Customers who have accepted the terms go to PIN login
 * if they have a CustID, or to new-device Facebook login if not. Everyone else goes to the terms
 * page, with the entity passed along. Server errors and exceptions both end on the failure page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.SlipVerification;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.FacebookPay;
using BrasaRex.Views.Login;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.FacebookPay
{
    public class FBWaitingViewModel : ViewModelBase
    {
        public class FBLoginViewParam
        {
            public const string ENTITY = "entity";
        }
        public FBWaitingViewModel() : base()
        {

        }
        public override async void AppearingExecute()
        {
            base.AppearingExecute();
            await CheckCustomerExists();
        }

        /// <summary>
        /// Runs on every appearance of the page, so coming back to it repeats both the check and
        /// the navigation. The second argument of the check is passed as an empty string.
        /// </summary>
        private async Task CheckCustomerExists()
        {
            try
            {
                IsBusy = true;
                var entity = await PrinoMex.Current.Connection.CheckCustomerFBExists(SyrorelIdentity.Current.CustIdMd5, "", PrinoMex.Current.FacebookTokenId);
                if (!entity.IsError())
                {
                    // Stored globally before any routing, so the following pages can read it
                    // whichever branch is taken.
                    PrinoMex.Current.TransFacebookPayEntity = entity;
                    if (entity.IsAcceptTC)
                    {
                        if (!entity.CustID.IsNullOrEmpty())
                        {
                            var pinParam = new PINViewParam() { PINFlow = SyrorelOTPBox.OTPFlow.LoginPIN };
                            pinParam.ClosePage += (sender, e) =>
                            {
                                PrinoMex.Current.CloseApp();
                            };
                            await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinParam, true, false, ViewModelCallbackHelper.LoginPINAndPreBillCallback);
                        }
                        else
                        {
                            await LoginHelper.GoToLoginFacekbookNewDevice();
                        }
                    }
                    else
                    {
                        // The terms page reads these two keys in its InitializeAsync; after
                        // acceptance, the entity's CustID lets it choose between PIN login and
                        // new-device login.
                        await NavigationUtils.NavigateToAsync<FBPayTermAndConditionsPage, FBPayTermAndConditionsViewModel>(new Dictionary<string, object>()
                    {
                        { FBPayTermAndConditionsViewModel.FBPayTermAndConditionParam.SUBTYPE,SubTypeTermandConditions.FacebookPay },
                        { FBPayTermAndConditionsViewModel.FBPayTermAndConditionParam.ENTITY,entity },
                    }, true, false, null);
                    }
                }
                else
                {
                    // A server-reported error shows its own message, while the exception path
                    // below shows the generic unexpected-error text.
                    await ErrorUtils.FBShowUnsuccessPage("failure", StringResources.error_title, entity.ErrorMessage,null,null,false);
                }
                IsBusy = false;
            }
            catch(Exception ex)
            {
                _ = ex;
                await ErrorUtils.FBShowUnsuccessPage("failure", StringResources.error_title, StringResources.error_message_unexpected,null,null,false);
            }
            
        }

    }
}
