/*
 * Handles the buttons of a terms-and-conditions page in a registration flow. On accept, it marks
 * the terms as accepted, saves the registration detail, and then loads value lists and an address
 * list. It then opens the first personal-info form and removes the terms page from the navigation
 * stack. A failed save shows an error alert instead. Reject and close only pop the page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public class FlipRegisterTermCallBack : TermandConditionsPageCallBack
    {
        public ResultEntity statusTransactionState;
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public FlipInfoEntity MFAOInfo;
        /// <summary>
        /// Sent with the detail to FlipKeepInfoToTemp when the terms are accepted.
        /// </summary>
        public int transactionID = 2;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        public TransactionsEntity RiskInfo;


        public FlipRegisterTermCallBack(CustInfoBusEntity CustInfo, AccountList AccountList, FlipInfoEntity MFAOInfo)
        {
            this.CustInfo = CustInfo;
            this.AccountList = AccountList;
            this.MFAOInfo = MFAOInfo;
        }
        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfTermAndConditionAccept", "Y");
            // Set before the save so the stored detail carries the acceptance.
            MFAOInfo.MFAODetail.TCAccept = 1;
            // The work runs off the UI thread, so navigation and alerts below are marshalled back
            // through Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                //call to keep data
                var result = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);
                statusTransactionState = result;
                FullWaitingSign.RemoveWaitingSign(page);
                // Only a successful save moves the flow on; otherwise the user stays on the terms
                // page and sees an error alert.
                if (statusTransactionState.Result == true)
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    //call to get list of value
                    var result1 = await PrinoMex.Current.Connection.FlipGetListOfValue();
                    LOVData = result1;
                    //call to get address list
                    RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.FlipListAddressValue();
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FlipRegisterPage1Personal myModel = new FlipRegisterPage1Personal(CustInfo, MFAOInfo, LOVData, AccountList);
                        await NavigationUtils.PushPageWithoutTabBar(page, myModel);
                        // Removing the terms page after the push means going back from the form
                        // skips it. This step is skipped when MainPage is not a NavigationPage.
                        var nav = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
                        if (nav != null)
                        {
                            nav.Navigation.RemovePage(page);
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                    });
                }
            });

        }
        /// <summary>
        /// Reject logs an event and then pops the page; close pops without logging.
        /// </summary>
        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfTermAndConditionReject", "Y");
            await NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }
    }
}
