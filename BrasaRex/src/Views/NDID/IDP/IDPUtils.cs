/*
 * Runs the NDID identity-provider approval flow and holds its shared static state.
 * CheckApproveIDPFlow shows a waiting sign and asks the server whether approval may go ahead,
 * using a different call when IsFromMenu is set. It then routes to a terms, uplift,
 * privacy-notice, consent, term, confirm-apply or unsuccess page, or to an error dialog. On
 * several routes it first awaits UpdateLOVData, which fills the four static lists that
 * MappingLOVData searches to turn an ID into an English or Thai name. ClearIDPData resets the
 * reference numbers, flow modes, StatusPage and IsFromMenu.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using ListOfValueEntity = BrasaRex.DTO.NDID.ListOfValueEntity;
using BrasaRex.Global.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.IDP
{
    public class IDPUtils
    {
		/// <summary>
		/// Which NDID service page the app is in; within this file only Default and ApproveIDP are
		/// ever assigned.
		/// </summary>
		public enum NDIDServiceStatusPage{
			Default = 0,
			ApproveIDP = 1,
			RejectIDP = 2,
			SelfEnrollment = 3,
			Statement = 4,
			RejectStatement = 5,
            Unenrollment = 6
		}

		/// <summary>
		/// Set to ApproveIDP once the server check succeeds and back to Default by ClearIDPData.
		/// </summary>
		public static NDIDServiceStatusPage StatusPage = NDIDServiceStatusPage.Default;

		/// <summary>
		/// ดึงข้อมูล LOV
		/// </summary>
		public static List<ListOfValueEntity> GENDERList;
		/// <summary>
		/// Like GENDERList, these stay null until UpdateLOVData assigns them.
		/// </summary>
		public static List<ListOfValueEntity> MARITAL_STATUSList;
		public static List<ListOfValueEntity> OCCUPATIONList;
		public static List<ListOfValueEntity> INCOMEList;
        /// <summary>
        /// Chooses SelectApproveIDP when true and CheckAcceptTermNotiV5 when false; ClearIDPData
        /// puts it back to false.
        /// </summary>
        public static bool IsFromMenu = false;

        /// <summary>
        /// Returns at once; all the work runs later in the queued main-thread lambda, so callers
        /// cannot await the outcome.
        /// </summary>
        public static void CheckApproveIDPFlow()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                // The page is captured once, and every branch below removes the waiting sign from
                // this same page after its navigation or dialog.
                var currentPage = NavigationUtils.GetCurrentPage();
                FullWaitingSign.ShowWaitingSign(currentPage);

                ResultEntity checkapproveidp = new ResultEntity();
                if (!IDPUtils.IsFromMenu)
                {
                    checkapproveidp = await PrinoMex.Current.Connection.CheckAcceptTermNotiV5(PrinoMex.Current.IDPRefNo);
                }
                else
                {
                    checkapproveidp = await PrinoMex.Current.Connection.SelectApproveIDP(PrinoMex.Current.IDPRefNo);
                }
                // Success needs a non-null result with no error; the failures after it are told
                // apart first by null, then by ErrorCode.
                if (checkapproveidp != null && !checkapproveidp.IsError())
                {
                    NDIDUtils.SetLanguage();
                    StatusPage = NDIDServiceStatusPage.ApproveIDP;

                    if (checkapproveidp.Result)
                    {
                        // The nested dispatch queues this work rather than running it inline, so
                        // the outer handler ends first and the sign stays up until the terms page
                        // has been pushed.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await UpdateLOVData();
                            TermIDP callback = new TermIDP();
                            // TermIDP is handed to the page as its callback for the ID-card
                            // consent terms.
                            TermandConditionsPage termandConditionsPage = new TermandConditionsPage(SubTypeTermandConditions.ConsentIDCardTermAndCon, callback, tltletxt: NDIDResources.openaccountterm_title, navimode: TermandConditionsPage.NavigationBarMode.Close);
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, termandConditionsPage);
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        });
                    }
                    else
                    {
                        // ResultValue "1" gives an alert first, then replaces the current page
                        // with the uplift suggestion page instead of pushing over it.
                        if (checkapproveidp.ResultValue == "1")
                        {
                            await currentPage.DisplayAlert(NDIDResources.idp_uplift_popup_title, NDIDResources.idp_uplift_popup_message, NDIDResources.button_ok);
                            await NavigationUtils.PushAndRemoveCurrentPage(currentPage, new IDPUpliftSuggestionPage());
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        else
                        {
                            // The privacy-notice check uses the current NDIDFlow, which
                            // ClearIDPData resets to Default.
                            ShowResultEntity showResultEntity = await PrinoMex.Current.Connection.NDIDGetPrivacyNotice(NDIDPDPAHelper.NDIDFlow);
                            if(!showResultEntity.IsError())
                            {
                                await UpdateLOVData();
                                // ShowStatus is nullable, so the test passes only when it holds a
                                // value and that value is true; null or false moves on to the
                                // consent check.
                                if (showResultEntity.ShowStatus is bool && (showResultEntity.ShowStatus ?? false))
                                {
                                    //Show และดูผล PrivacyNotice
                                    await currentPage.PushPageWithoutTabBar(new IDPPDPAPrivacyPage(showResultEntity.PrivacyNotice));
                                    FullWaitingSign.RemoveWaitingSign(currentPage);
                                }
                                else
                                {
                                    // The consent check follows the same nullable rule: only a
                                    // true ConsentResult opens the consent page, while null or
                                    // false opens the term page for IDPRefNo.
                                    ConsentResultEntity consentResultEntity = await PrinoMex.Current.Connection.NDIDGetConsent(NDIDPDPAHelper.NDIDFlow);
                                    if(!consentResultEntity.IsError())
                                    {
                                        if (consentResultEntity.ConsentResult is bool && (consentResultEntity.ConsentResult ?? false))
                                        {
                                            //Consent และต้อง ดูผล consent
                                            await currentPage.PushPageWithoutTabBar(new IDPPDPAConsentPage(consentResultEntity));
                                            FullWaitingSign.RemoveWaitingSign(currentPage);
                                        }
                                        else
                                        {
                                            // ไม่ consent และไม่ต้อง ดูผล consent
                                            await currentPage.PushPageWithoutTabBar(new IDPTermPage(PrinoMex.Current.IDPRefNo));
                                            FullWaitingSign.RemoveWaitingSign(currentPage);
                                        }
                                    }
                                    else
                                    {
                                        // Error results from these later calls replace the
                                        // navigation stack with the IDP unsuccess page.
                                        await currentPage.SafePushAndRemoveNavigationStack(new IDPUnsuccessPage(consentResultEntity));
                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                    }
                                }
                            }
                            else
                            {
                                await currentPage.SafePushAndRemoveNavigationStack(new IDPUnsuccessPage(showResultEntity));
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                            }
                        }
                    }
                    
                }
                else if (checkapproveidp == null)
                {
                    // The null result itself is passed to the error dialog.
                    await ErrorUtils.ShowErrorDialog(currentPage, checkapproveidp);
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                }
                else if (checkapproveidp.ErrorCode == "M0754")
                {
                    NDIDUtils.SetLanguage();
                    // M0754 is handled like a partial success: the language is set and the
                    // confirm-apply page gets the result and the menu flag.
                    await currentPage.PushPageWithoutTabBar(new IDPConfirmApplyPage(checkapproveidp,IDPUtils.IsFromMenu));
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                }
                else if (checkapproveidp.ErrorCode == "M0612")
                {
                    // M0612 goes to the general NDID unsuccess page, not the IDP one.
                    await currentPage.SafePushAndRemoveNavigationStack(new NDIDUnsuccessPage(checkapproveidp));
					FullWaitingSign.RemoveWaitingSign(currentPage);
                }
                else
                {
                    NDIDUtils.SetLanguage();
                    // A null IsUnsuccessPage counts as false, so the result is shown as a dialog.
                    if (checkapproveidp.IsUnsuccessPage ?? false)
                    {
                        await currentPage.SafePushAndRemoveNavigationStack(new IDPUnsuccessPage(checkapproveidp));
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, checkapproveidp);
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                    }
                }
            });
        }

        /// <summary>
        /// Call this to end an IDP session, so that a later flow does not reuse the old reference
        /// numbers, account list or modes.
        /// </summary>
        public static void ClearIDPData()
        {
            PrinoMex.Current.IDPRefNo = null;
			PrinoMex.Current.ReferenceID = null;
			PrinoMex.Current.AccountList = null;
			NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Default;
			NDIDPDPAHelper.NDIDServiceMode = NDIDPDPAHelper.NDIDServiceModeName.Default;
			StatusPage = NDIDServiceStatusPage.Default;
            IsFromMenu = false;
        }

        /// <summary>
        /// The server calls are awaited one after another, in list order, so each list is assigned
        /// only after its own request finishes.
        /// </summary>
        public static async Task UpdateLOVData()
		{
			// The marital-status data is fetched under "MARITAL_STATUS_RM" but stored in
			// MARITAL_STATUSList.
			string[] lovlist = { "GENDER", "MARITAL_STATUS_RM", "OCCUPATION", "INCOME"};
			foreach (var LOVIndex in lovlist)
			{
				var lovdata = await PrinoMex.Current.Connection.GetLOV(LOVIndex);

				switch (LOVIndex)
				{
					case "GENDER":
						GENDERList = lovdata.ListOfValues;
						continue;
					case "MARITAL_STATUS_RM":
						MARITAL_STATUSList = lovdata.ListOfValues;
						continue;
					case "OCCUPATION":
						OCCUPATIONList = lovdata.ListOfValues;
						continue;
					case "INCOME":
						INCOMEList = lovdata.ListOfValues;
						continue;
					default:
						continue;
				}
			}
		}

		/// <summary>
		/// A linear search that returns the localized name of the first entry whose ListOfValueID
		/// equals datamapping. It returns null when the list is null or empty, when nothing
		/// matches, or when lovtype is not one of the four keys. For example, with language "th"
		/// and a GENDER entry whose ID equals datamapping, the method returns that entry's
		/// ListOfValueNameTH.
		/// </summary>
		public static String MappingLOVData(string lovtype, string datamapping)
		{
			string result = null;
			switch (lovtype)
			{
				case "GENDER":
					if(GENDERList != null)
					{
						if(GENDERList.Count > 0)
					{
						for (int i = 0; i < GENDERList.Count; i++)
						{
							if(GENDERList[i].ListOfValueID == datamapping)
							{
								// Only "en" selects the English name; any other language value,
								// null included, selects the Thai one.
								result = PrinoMex.Current.Language == "en"
								 ? GENDERList[i].ListOfValueNameEN
								 : GENDERList[i].ListOfValueNameTH;
								// This exits the loop only, so later entries with the same ID are
								// never read.
								break;
							}
						}
					}	
					}	
					break;
				// This key is "MARITAL_STATUS" without the "_RM" used when loading, yet it reads
				// the same list.
				case "MARITAL_STATUS":
					if(MARITAL_STATUSList != null)
					{
						if(MARITAL_STATUSList.Count > 0)
					{
						for (int i = 0; i < MARITAL_STATUSList.Count; i++)
						{
							if (MARITAL_STATUSList[i].ListOfValueID == datamapping)
							{
								result = PrinoMex.Current.Language == "en"
								 ? MARITAL_STATUSList[i].ListOfValueNameEN
								 : MARITAL_STATUSList[i].ListOfValueNameTH;
								break;
							}
						}
					}
					}	
					break;
				case "OCCUPATION":
					if(OCCUPATIONList != null)
					{
						if(OCCUPATIONList.Count > 0)
					{
						for (int i = 0; i < OCCUPATIONList.Count; i++)
						{
							if (OCCUPATIONList[i].ListOfValueID == datamapping)
							{
								result = PrinoMex.Current.Language == "en"
								 ? OCCUPATIONList[i].ListOfValueNameEN
								 : OCCUPATIONList[i].ListOfValueNameTH;
								break;
							}
						}
					}	
					}
					
					break;
				case "INCOME":
					if(INCOMEList != null)
					{
						if(INCOMEList.Count > 0)
					{
						for (int i = 0; i < INCOMEList.Count; i++)
						{
							if (INCOMEList[i].ListOfValueID == datamapping)
							{
								result = PrinoMex.Current.Language == "en"
								 ? INCOMEList[i].ListOfValueNameEN
								 : INCOMEList[i].ListOfValueNameTH;
								break;
							}
						}
					}	
					}
					break;
				// Any other lovtype leaves result null.
				default:
					break;
			}

			return result;
		}
	}
}
