/*
 * Handles the buttons of the terms-and-conditions page in the travel card flow, carrying the
 * customer validation entity given at construction on to the next page. Agreeing records
 * acceptance with the server while a waiting sign is shown. It then opens the consent page when a
 * consent check succeeds with a true result, or otherwise opens the customer name and info page.
 * Disagreeing returns to the overview page, and closing pops the terms page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard.TravelCardCustInfoandAddr;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.TravelCard.TravelCardCustInfoandAddr;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.TravelCardTermCallback
{
    public class TravelCardTermCallback : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Passed unchanged to whichever page follows agreement.
        /// </summary>
        private ValidateCustomerInfoEntity validateCustomerInfoEntity;

        public TravelCardTermCallback(ValidateCustomerInfoEntity validateCustomerInfoEntity)
        {
            this.validateCustomerInfoEntity = validateCustomerInfoEntity;
        }

        public async override void AgreeButtonClick(TermandConditionsPage page)
        {
            var connection = SAL.PrinoMex.Current.Connection;
            FullWaitingSign.ShowWaitingSign(page);
            // A null or empty old card number selects activity ACT0000000201 and any other value
            // selects ACT0000000241; the customer ID is sent through ToCustMD5.
            var acceptResult = await connection.AcceptTempAndCond(connection.CustomerID.ToCustMD5(), page.TCVersion, validateCustomerInfoEntity.OldCardNumber.IsNullOrEmpty() ? DTO.ActivityType.ACT0000000201 : DTO.ActivityType.ACT0000000241);
            // A null result is handled as an error and is still passed to the error dialog.
            if(acceptResult == null || acceptResult.IsError())
            {
                await ErrorUtils.ShowErrorDialog(page, acceptResult);
            }
            else
            {
                if(SAL.PrinoMex.Current.isCircuitBreaker("CONSENT", page, false, "BUTTON"))
                {
                    DTO.TravelCard.TVCConsentResultEntity getTvcResult = await connection.GetTVCPDPAConsent();
                    // A null, failed or false consent result falls back to the customer info page.
                    if(getTvcResult != null && !getTvcResult.IsError() && getTvcResult.ConsentResult == true)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new TravelCardConsentPage(getTvcResult, validateCustomerInfoEntity));
                    }
                    else
                    {
                        GoToCustomerNameAndInfoPage(page);
                    }
                }
                else
                {
                    GoToCustomerNameAndInfoPage(page);
                }
                
            }

            // Reached on the error path and on every navigation branch.
            FullWaitingSign.RemoveWaitingSign(page);
        }

        public async override void DisagreeButtonClick(TermandConditionsPage page)
        {
            NavigationUtils.GoToOverviewPage();
        }

        public async override void CloseButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public async void GoToCustomerNameAndInfoPage(TermandConditionsPage page)
        {
            var customerNameVm = new CustomerNameAndInfoViewModel(validateCustomerInfoEntity);
            await NavigationUtils.PushPageWithoutTabBar(page, new CustomerNameandInfo(customerNameVm));
            var navPage = Application.Current.MainPage as NavigationPage;
            if(navPage != null)
            {
                // With the terms page dropped from the navigation stack, going back from the
                // customer info page skips it.
                navPage.Navigation.RemovePage(page);
            }
        }
    }
}
