/*
 * Handles the accept, reject and close buttons of the mutual fund account terms-and-conditions
 * page. Accepting marks MFAOInfo as accepted, saves it to temporary storage and, if that succeeds,
 * loads the list-of-values and address data. It then checks the customer's consent by citizen ID,
 * which decides the next page. Navigation and alerts are marshalled to the main thread. Rejecting
 * or closing just pops the page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public class MFAOTermCallBack : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Created with the callback and shared by reference with whichever next page is pushed, so
        /// the acceptance flag set here travels on with it.
        /// </summary>
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        public ResultEntity statusTransactionState;
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        /// <summary>
        /// Key under which KeepInfoToTemp saves MFAOInfo.
        /// </summary>
        public int transactionID = 2;
        public TransactionsEntity RiskInfo;
        public MFAOTermCallBack(CustInfoBusEntity CustInfo,AccountList AccountList)
        {
            this.CustInfo = CustInfo;
            this.AccountList = AccountList;
        }
        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            // Set before saving so the stored record already shows the acceptance.
            MFAOInfo.TCAccept = 1;
            PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfTermAndConditionAccept", "Y");
            PrinoMex.Current.EvdemexEvent("mfoa.accept", "MF OA", "",
                "Accept team&condition on open mutual fund account page",
                System.DateTime.Now);
            // The network calls run on a worker task so the click handler returns at once; page
            // changes go back through Device.BeginInvokeOnMainThread.
            Task.Run(async () => {

                FullWaitingSign.ShowWaitingSign(page);
                ResultEntity statusTransactionState =  await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);
                // Copies the local result into the field, which the local of the same name hides.
                this.statusTransactionState = statusTransactionState;
                FullWaitingSign.RemoveWaitingSign(page);
                // A false result stops the flow here: no lookups are made and only an alert is
                // shown.
                if (statusTransactionState.Result)
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    // Loaded before any page is pushed, because both MFAOInfo1Personal and
                    // MFAOPDPA take the list in their constructors.
                    MasterDataList LOVData = await PrinoMex.Current.Connection.GetMFAOListOfValue();
                    this.LOVData = LOVData;

                    // Kept on the shared RegisterDetailModel.Current rather than passed along, so
                    // later pages read it from there.
                    RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.ListAddressValue();

                    Device.BeginInvokeOnMainThread(async () => {

                        MFAOConsentRequestGetEntity mFAOConsentRequestGetEntity = new MFAOConsentRequestGetEntity();
                        MFAOConsentResultEntity mFAOConsentResultEntity = new MFAOConsentResultEntity();
                        mFAOConsentRequestGetEntity.CitizenId = CustInfo.CitizenID;

                        mFAOConsentResultEntity = await PrinoMex.Current.Connection.GetRegisterConsent(mFAOConsentRequestGetEntity);

                        // The consent flag and error code pick the page. False with "C003" goes to
                        // personal info. True with "0000" goes to the PDPA page, which is given
                        // the result. Any other pair, such as false with "0000", shows
                        // ErrorMessage on the error page.
                        if (!mFAOConsentResultEntity.ConsentResult && mFAOConsentResultEntity.ErrorCode == "C003")
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOInfo1Personal(CustInfo,MFAOInfo, LOVData, AccountList));
                            FullWaitingSign.RemoveWaitingSign(page);
                        }

                        else if (mFAOConsentResultEntity.ConsentResult && mFAOConsentResultEntity.ErrorCode == "0000")
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOPDPA(CustInfo,MFAOInfo, LOVData,AccountList, mFAOConsentResultEntity));
                            FullWaitingSign.RemoveWaitingSign(page);
                        }

                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(mFAOConsentResultEntity.ErrorMessage));
                            FullWaitingSign.RemoveWaitingSign(page);
                        }

                        // The terms page leaves the stack after the push, so going back from the
                        // next page skips it. Nothing is removed unless the main page is a
                        // NavigationPage.
                        if (Xamarin.Forms.Application.Current.MainPage is Xamarin.Forms.NavigationPage navPage)
                        {
                            navPage.Navigation.RemovePage(page);
                        }
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        await page.DisplayAlert(Resources.RegisterResources.ErrorAlertMessage, Resources.MFAOResources.Error_TranSessionState, Resources.RegisterResources.OK);
                    });
                }

            });
        }

        /// <summary>
        /// Logs the reject event and leaves MFAOInfo.TCAccept unchanged.
        /// </summary>
        public override async void DisagreeButtonClick(TermandConditionsPage page)
		{
            PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfTermAndConditionReject", "Y");
            await NavigationUtils.PopPage(page);
        }

		/// <summary>
		/// Unlike reject, closing logs no event.
		/// </summary>
		public override async void CloseButtonClick(TermandConditionsPage page)
		{
			await NavigationUtils.PopPage(page);
		}

	}
}
