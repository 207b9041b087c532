/*
 * Entry points that open individual banking features from a menu, each taking the current page and
 * a cancellation token. Most follow one path: call a service on PrinoMex.Current.Connection, clear
 * the full-screen waiting sign, then use Device.BeginInvokeOnMainThread to show an error dialog or
 * alert, or to push the feature's page. That dispatch is not awaited, so the returned Task usually
 * completes once the UI work is queued, not when navigation finishes. Several flows set shared
 * state before pushing the next page, such as PrinoMex.Current flags, NDIDPDPAHelper.NDIDFlow and
 * the existing-customer model singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.Content;
using BrasaRex.Views.Custom;
using BrasaRex.Views.EWallet;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDID.IDP;
using BrasaRex.Views.NDIDExistingCasa;
using BrasaRex.Views.OpenAccOnline;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.RTP;
using BrasaRex.Views.Robo;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.UniversalQR;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public partial class MenuUtils
    {

        /// <summary>
        /// Lets the user pick one credit-card account from an action sheet and hands it to the
        /// card-point redemption flow. Any exception is caught and dropped, including the
        /// OperationCanceledException from the token checks. The finally block clears the waiting
        /// sign on every path.
        /// </summary>
        public static async Task OpenELVELIA(Page currentPage, CancellationToken cancelThead)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);

                // The waiting sign covers only this call. It is removed right after, and again in
                // finally, so it also goes away if this call throws.
                var allAccountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int?)AccountType.CreditCard, true);

                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

                // ELVELIA List 
                var elveliaAccountEntity = new List<AccountEntity> { };

                // A null response, a null list and an empty list all leave elveliaAccountEntity
                // empty. That leads to the no-account alert further down.
                if (allAccountList != null && allAccountList.Account != null && allAccountList.Account.Count > 0)
                {
                    // Filters again on the client, so only entries whose AccType is CreditCard
                    // reach the picker.
                    elveliaAccountEntity = allAccountList.Account.FindAll(item => item.AccType == AccountType.CreditCard);
                }

                if (elveliaAccountEntity != null && elveliaAccountEntity.Count > 0)
                {
                    if (elveliaAccountEntity != null && elveliaAccountEntity.Count > 0)
                    {
                        // mapBank pairs each shown label with its account ID as text, so the
                        // chosen label can be mapped back to an account. Example: a card with no
                        // name and AccID 17 becomes {masked number, "17"}, and the masked number
                        // is added to displayData.
                        var mapBank = new List<string[]>();
                        var displayData = new List<string>();
                        foreach (var i in elveliaAccountEntity)
                        {
                            var option = "";
                            option += i.GetCardName();
                            // A card without a name falls back to its masked account number, so
                            // every option gets a visible label.
                            if (string.IsNullOrEmpty(option))
                            {
                                option = AccountUtils.GetTypeMaskAccountNoHyphen(i.AccNo);
                            }
                            mapBank.Add(new[] { option, i.AccID.ToString() });
                            displayData.Add(option);
                        }
                        // The action sheet has to run on the UI thread. The TaskCompletionSource
                        // carries the chosen text back to this method.
                        var tcs = new TaskCompletionSource<string>();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var result = await currentPage.DisplayActionSheet(null,
                                StringResources.button_Cancel, null, displayData.ToArray());
                            tcs.SetResult(result);
                        });
                        // Reading Result blocks this thread until the UI callback sets the chosen
                        // text.
                        string choose = tcs.Task.Result;

                        // DisplayActionSheet returns the cancel button's text when the user
                        // cancels, so comparing against the same resource string detects a cancel.
                        if (choose != StringResources.button_Cancel)
                        {
                            // Find returns the first pair whose label matches. If two cards share
                            // a label, both resolve to the first card's AccID.
                            var accID = int.Parse(mapBank.Find(item => item[0] == choose)[1]);

                            var ELVELIAEntity = elveliaAccountEntity.Find(item => item.AccID == accID);

                            // Checked only after the user has chosen, so cancelling the token
                            // stops the redemption call but not the picker. The exception it
                            // throws ends in the empty catch.
                            cancelThead.ThrowIfCancellationRequested();

                            // The redemption flow receives the result of Clone() on the chosen
                            // entity, not the list entry itself.
                            await TransactionUtil.ExecuteRedeemPoint_GetCardPointByAccNo((ContentPage)currentPage, ELVELIAEntity.Clone());
                        }
                    }
                    else
                    {
                        cancelThead.ThrowIfCancellationRequested();

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await currentPage.DisplayAlert(null, StringResources.ELVELIA_All_Not_Available, StringResources.button_ok);
                        });
                    }
                }
                else
                {
                    // No credit-card accounts were found. The alert is queued on the UI thread
                    // without awaiting, so the method returns before the user dismisses it.
                    cancelThead.ThrowIfCancellationRequested();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await currentPage.DisplayAlert(null, StringResources.ELVELIA_No_Account, StringResources.button_ok);
                    });

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
            }
        }

        /// <summary>
        /// Opens the universal QR scanner only when ListAccountInquiryByAccTypeV2 succeeds and
        /// returns at least one account. On Android the camera permission is checked, and requested
        /// if needed, before the page is pushed. Other platforms push the page directly.
        /// </summary>
        public static async Task OpenScanQRUniversalCode(Page currentPage, CancellationToken cancelThead)
        {
            var allAccountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccTypeV2(20, false);

            // Remove wating sign
            FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);

            Device.BeginInvokeOnMainThread(async () =>
            {
                // An error response is checked first, so a failed call shows the server error
                // rather than the no-account message.
                if (allAccountList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, allAccountList);
                }
                else if (allAccountList.Account == null || allAccountList.Account.Count == 0)
                {
                    await currentPage.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                }
                else
                {
                    // Check permission
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                        // The user is asked only when the permission is not already granted. The
                        // request's result then replaces status.
                        if (status != PermissionStatus.Granted)
                        {
                            var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                            status = results[Permission.Camera];
                        }

                        if (status == PermissionStatus.Granted)
                        {
                            await currentPage.PushPageWithoutTabBar(new UniversalQRScanPage(null, isbillpaymentflow: false));
                        }
                        else
                        {
                            // A denied permission ends the flow silently: no page is pushed and no
                            // message is shown.
                            return;
                        }
                    }
                    else
                    {
                        // No runtime permission check is made here for platforms other than
                        // Android.
                        await currentPage.PushPageWithoutTabBar(new UniversalQRScanPage(null, isbillpaymentflow: false));
                    }
                }
            });

            return;

        }

        /// <summary>
        /// Uses the same error and empty-list gate as the QR scanner, but calls
        /// ListAccountInquiryByAccType instead of the V2 call. It opens RequestToPayMenuPage
        /// without any camera permission check.
        /// </summary>
        public static async Task OpenRequestToPayScan(Page currentPage, CancellationToken cancelThead)
        {
            var allAccountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(20, false);

            // Remove wating sign
            FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (allAccountList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, allAccountList);
                }
                else if (allAccountList.Account == null || allAccountList.Account.Count == 0)
                {
                    await currentPage.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                }
                else
                {
                    await currentPage.PushPageWithoutTabBar(new RequestToPayMenuPage());
                }
            });

        }

        /// <summary>
        /// Waits one second, then verifies e-wallet eligibility on the UI thread. On success it
        /// opens the e-wallet terms page; on failure it shows a fixed error alert.
        /// </summary>
        public static async Task OpenEWalletRegister(Page currentPage, CancellationToken cancelThead)
        {
            await Task.Delay(1000);

            Device.BeginInvokeOnMainThread(async () =>
            {

                FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);

                // The service call is awaited inside the UI callback, so the waiting sign shown
                // just before stays up for its whole duration.
                var response_CheckSenderExisted = await PrinoMex.Current.Connection.VerifyApplyEWallet();

                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

                if (!response_CheckSenderExisted.IsError())
                {
                    // A fresh ApplyEWalletTermCallBack is created for each terms page that is
                    // opened.
                    ApplyEWalletTermCallBack applyEWalletTermCallBack = new ApplyEWalletTermCallBack();
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(

                                subtype: DTO.SubTypeTermandConditions.ApplyEWallet,
                                callback: applyEWalletTermCallBack,
                                tltletxt: RegisterResources.H_TermAndCond,
                                navimode: TermandConditionsPage.NavigationBarMode.Close
                             ));
                }
                else
                {
                    // The alert uses fixed resource strings, so the server's own error message is
                    // not shown on this path.
                    await currentPage.DisplayAlert(EWalletResource.EWallet_Verify_Error
                        , EWalletResource.EWallet_Verify_Error_Detail
                        , StringResources.error_button_ok);
                }



            });
        }

        /// <summary>
        /// Lists accounts from ListAccountInquiryByEwaEnoughCondition with cashoutPage set to
        /// false. It then opens EWalletOverviewPage behind the same error, empty-list and Android
        /// camera-permission gates as the QR scanner.
        /// </summary>
        public static async Task OpenEWalletCashOut(Page currentPage, CancellationToken cancelThead)
        {

            var allAccountList = await PrinoMex.Current.Connection.ListAccountInquiryByEwaEnoughCondition(cashoutPage: false);

            // Remove wating sign
            FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

            // Remove wating sign
            FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (allAccountList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, allAccountList);
                }
                else if (allAccountList.Account == null || allAccountList.Account.Count == 0)
                {
                    await currentPage.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                }
                else
                {
                    // Check permission
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                        if (status != PermissionStatus.Granted)
                        {
                            var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                            status = results[Permission.Camera];
                        }

                        if (status == PermissionStatus.Granted)
                        {
                            await currentPage.PushPageWithoutTabBar(new EWalletOverviewPage());
                        }
                        else
                        {
                            // As in the scanner flow, a denied camera permission quietly leaves
                            // the user on the current page.
                            return;
                        }
                    }
                    else
                    {
                        await currentPage.PushPageWithoutTabBar(new EWalletOverviewPage());
                    }
                }
            });

            return;
        }

        /// <summary>
        /// Runs the account-opening precheck and routes on its ErrorCode. "0000" leads to the
        /// per-condition checks, "M0671" offers a store redirect, and any other code shows an error
        /// page or an alert. The waiting sign shown here is removed inside each branch's UI
        /// callback.
        /// </summary>
        public static async Task OpenMFAOV2(Page currentPage, CancellationToken cancelThead)
        {
            FullWaitingSign.ShowWaitingSign(currentPage);
            var checkList = await PrinoMex.Current.Connection.CheckAccountOpening();

            // The code is compared as a string, and only the exact value "0000" enters the
            // condition checks.
            if (checkList?.ErrorCode == "0000")
            {
                // An empty result list, or a response flagged as an error, shows
                // checkList.ErrorMessage instead of navigating.
                if (!(checkList.Result.Count == 0) && !(checkList.IsError()))
                {
                    // One failed condition is enough: the conditions page receives the whole
                    // response, even if other entries passed.
                    if (checkList.Result.Exists(x => (x.Result == false)))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The sign is removed only after the push completes, so it stays up
                            // during the page transition.
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new MFAOConditionOpenAccount(checkList));
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        });
                    }
                    else if (checkList.Result.Exists(x => (x.Result == true)))
                    {
                        //Check errorlit
                        DTO.ResultEntity errorListCI = checkList.Result.Find(x => x.ResultID == "5");

                        // The entry with ResultID "5" carries JSON that is deserialized as
                        // CustInfoBusEntity. If that entry is missing, CustInfo stays null.
                        CustInfoBusEntity CustInfo = null;
                        if (errorListCI != null)
                        {
                            var json = errorListCI.ResultValue;
                            CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(json);
                        }


                        //Check AccList
                        DTO.ResultEntity errorListAL = checkList.Result.Find(x => x.ResultID == "3");
                        // In the same way, the entry with ResultID "3" holds JSON for an
                        // AccountList.
                        DTO.AccountList AccountList = null;

                        if (errorListAL != null)
                        {
                            string json = errorListAL.ResultValue;
                            AccountList = JsonConvert.DeserializeObject<AccountList>(json);
                        }

                        // Both payloads are required. If either is missing, the session-state
                        // error is shown instead of the terms page.
                        if (CustInfo != null && AccountList != null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The parsed customer info and account list are handed to
                                // MFAOTermCallBack together with the MFAO terms page.
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(DTO.SubTypeTermandConditions.MFAO, new MFAOTermCallBack(CustInfo, AccountList), false, MFAOResources.txtTerm, null, TermandConditionsPage.NavigationBarMode.Close, true));
                                FullWaitingSign.RemoveWaitingSign(currentPage);

                                // The page-view event is posted only after the push and the sign
                                // removal have finished.
                                PrinoMex.Current.PostPageView("ApplyMfTermAndCondition", "ApplyMf");

                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);

                            });
                        }

                    }
                    else
                    {
                        // Reached when neither Exists check matches. The server's ErrorMessage is
                        // shown in an alert.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);

                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                        await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);

                    });
                }
            }
            else if (checkList?.ErrorCode == "M0671")
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    // The alert appears on whatever page is current at that moment, which may not
                    // be currentPage. Only the accept button opens the store and then resets
                    // navigation to the overview or login page.
                    if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, checkList.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                    {
                        NavigationUtils.GoToSyrorelAppStore();
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                    }
                });
            }
            else
            {
                // Only an explicit true value selects the full MFAOErrorPage. Otherwise a plain
                // alert shows the message.
                if (checkList.IsUnsuccessPage == true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new MFAOErrorPage(checkList.ErrorMessage, null, null, false, false, null));
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                        await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);

                    });
                }
            }
        }

        /// <summary>
        /// Calls the mutual fund service and stops with an alert if it fails. Otherwise it fetches
        /// the landing graph data, builds the overview menu page, and then pushes it on the UI
        /// thread.
        /// </summary>
        public static async Task OpenViewOldMutualFund(Page currentPage, CancellationToken cancelThead)
        {
            var response = await PrinoMex.Current.Connection.CallServiceMutualFund();

            if (response.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await currentPage.DisplayAlert(null, response.ErrorMessage, StringResources.button_ok);
                });
                // Returning here means the graph data request only runs after the first call has
                // succeeded.
                return;
            }

            // The page is built before the UI dispatch, so the graph request has finished by the
            // time the push is queued.
            var page = new MutualFundNewOverviewMenu(await PrinoMex.Current.Connection.GetGraphLandingDataMain());

            Device.BeginInvokeOnMainThread(async () =>
            {
                await NavigationUtils.PushPageWithoutTabBar(currentPage, page);
            });
        }

        // New NDID Account for CMMAO
        public static async Task OpenNDIDNewAccount(Page currentPage, CancellationToken cancelThead)
        {
            // Chooses which NDID account-opening path to start. Whichever step handles the outcome
            // sets process to false, so the later steps in the same callback are skipped. The
            // order is: request-state error, then existing application, then CheckExistingOrNew,
            // whose ResultID picks the new or existing content flow.
            FullWaitingSign.ShowWaitingSign(currentPage);

            // Passes the NDID transaction IDs held on PrinoMex.Current.
            var checkRequestState = await PrinoMex.Current.Connection.CheckRequestState(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            var process = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // The sign is shown again inside the UI callback. The last line of the callback
                // clears it on every path except the early return.
                FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);

                if (process && checkRequestState.IsError())
                {
                    process = false;

                    // An unsuccess page replaces the navigation stack. Other errors only show a
                    // dialog and leave the user on the current page.
                    if (checkRequestState.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(currentPage,
                                new NDIDUnsuccessPage(checkRequestState));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, checkRequestState);
                    }
                }
                else
                {
                    // When Result is true, the existing-application page is pushed and process is
                    // cleared, so CheckExistingOrNew is never called.
                    if (process && checkRequestState.Result)
                    {
                        process = false;
                        await currentPage.Navigation.PushAsync(new NDIDExistingApplicationPage());
                    }

                    // Starts as an empty entity, so response is not null even when the service
                    // call below is skipped.
                    var response = new ResultEntity();

                    if (process)
                    {
                        response = await PrinoMex.Current.Connection.CheckExistingOrNew();

                        // A false Result goes to the else branch, which turns the response into an
                        // unsuccess page.
                        if (response.Result)
                        {

                            // An error flag that comes with a true Result shows a dialog and
                            // clears process, so the switch below is skipped.
                            if (process && response.IsError())
                            {
                                process = false;
                                if (response.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage,
                                        new NDIDUnsuccessPage(response));
                                    // This early return skips the waiting-sign removal at the end
                                    // of the callback, so the pushed page is left with
                                    // the sign still up.
                                    return;
                                }

                                FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                                await ErrorUtils.ShowErrorDialog(currentPage, response);
                            }

                            // A non-blank ResultValue is stored as customerFlag on the shared
                            // NDIDExistingModel before any navigation.
                            if (process && !String.IsNullOrEmpty(response.ResultID) && !String.IsNullOrWhiteSpace(response.ResultID))
                            {

                                if (!String.IsNullOrEmpty(response.ResultValue) && !String.IsNullOrWhiteSpace(response.ResultValue))
                                {
                                    NDIDExistingModel.Instance.customerFlag = response.ResultValue;
                                }

                                // ToLower makes the match case-insensitive, so "New" or "EXISTING"
                                // also match. Any other value falls through the switch without
                                // navigating, leaving only the sign removal at the end.
                                string typeStr = response.ResultID.ToLower();

                                switch (typeStr)
                                {
                                    case "new":
                                    {
                                        // Task.Run only queues the UI work, so this await finishes
                                        // before the page is pushed. FlagFlowNew and the Subsidary
                                        // flow are set before ContentDetailPage opens with its
                                        // fixed content id.
                                        await Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            int sendton1 = 430;
                                            PrinoMex.Current.FlagFlowNew = false;
                                            NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Subsidary;
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new ContentDetailPage(sendton1));
                                            FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                                        }));
                                        break;
                                    }
                                    case "existing":
                                    {
                                        await Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            int sendton2 = 432;
                                            // The existing path sets the ExistingCasa flow but
                                            // leaves PrinoMex.Current.FlagFlowNew unchanged.
                                            NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.ExistingCasa;
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new ContentDetailPage(sendton2));
                                            FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                                        }));
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Only ErrorCode, ErrorMessage and IsUnsuccessPage are copied into the
                            // BaseEntity passed to the unsuccess page.
                            BaseEntity result = new BaseEntity();
                            result.ErrorCode = response.ErrorCode;
                            result.ErrorMessage = response.ErrorMessage;
                            result.IsUnsuccessPage = response.IsUnsuccessPage;

                            await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new NDIDUnsuccessPage(result));
                        }

                    }
                }

                FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
            });
        }

        /// <summary>
        /// Follows the same branch order and process-flag rules as the NDID new-account flow. It
        /// uses the JHW service calls, transaction IDs, existing model and unsuccess page instead.
        /// JHWUtils.SetLanguage is called before each JHW page it opens, and
        /// NDIDPDPAHelper.NDIDFlow and FlagFlowNew are not touched.
        /// </summary>
        public static async Task OpenJHWNewAccount(Page currentPage, CancellationToken cancelThead)
        {
            FullWaitingSign.ShowWaitingSign(currentPage);

            var checkRequestStateJHW = await PrinoMex.Current.Connection.CheckRequestStateJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
            var processJHW = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);

                if (processJHW && checkRequestStateJHW.IsError())
                {
                    processJHW = false;

                    if (checkRequestStateJHW.IsUnsuccessPage == true)
                    {
                        JHWUtils.SetLanguage();
                        await NavigationUtils.PushAndRemoveNavigationStack(currentPage,
                                new JHWUnsuccessPage(checkRequestStateJHW));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, checkRequestStateJHW);
                    }
                }
                else
                {
                    if (processJHW && checkRequestStateJHW.Result)
                    {
                        JHWUtils.SetLanguage();
                        processJHW = false;
                        await currentPage.Navigation.PushAsync(new JHWExistingApplicationPage());
                    }

                    var response = new ResultEntity();

                    if (processJHW)
                    {
                        response = await PrinoMex.Current.Connection.CheckExistingOrNewJHW();

                        if (response.Result)
                        {
                            if (processJHW && response.IsError())
                            {
                                processJHW = false;
                                if (response.IsUnsuccessPage == true)
                                {
                                    JHWUtils.SetLanguage();
                                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage,
                                        new JHWUnsuccessPage(response));
                                    return;
                                }

                                FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                                await ErrorUtils.ShowErrorDialog(currentPage, response);
                            }

                            if (processJHW && !String.IsNullOrEmpty(response.ResultID) && !String.IsNullOrWhiteSpace(response.ResultID))
                            {
                                if (!String.IsNullOrEmpty(response.ResultValue) && !String.IsNullOrWhiteSpace(response.ResultValue))
                                {
                                    // The flag goes on JHWExistingModel, which is separate from
                                    // the NDID model.
                                    JHWExistingModel.Instance.customerFlag = response.ResultValue;
                                }

                                // Lower-cased as in the NDID flow; an unmatched value navigates
                                // nowhere.
                                string typeStr = response.ResultID.ToLower();

                                switch (typeStr)
                                {
                                    case "new":
                                    {
                                        JHWUtils.SetLanguage();
                                        await Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // The new and existing paths open ContentDetailPage
                                            // with different fixed content ids.
                                            int sendton2 = 436;
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new ContentDetailPage(sendton2));
                                            FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                                        }));
                                        break;
                                    }
                                    case "existing":
                                    {
                                        JHWUtils.SetLanguage();
                                        await Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            int sendton2 = 435;
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new ContentDetailPage(sendton2));
                                            FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                                        }));
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            JHWUtils.SetLanguage();
                            BaseEntity result = new BaseEntity();
                            result.ErrorCode = response.ErrorCode;
                            result.ErrorMessage = response.ErrorMessage;
                            result.IsUnsuccessPage = response.IsUnsuccessPage;

                            await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new JHWUnsuccessPage(result));
                        }
                    }
                }

                FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
            });
        }

        //new stock with id
        public static async Task OpenNDIDStock(Page currentPage, CancellationToken cancelThead)
        {
            // Makes no service call. It sets the shared NDID flow to Stock and opens
            // ContentDetailPage with the StockNew_MA451 enum value cast to int. Any waiting sign
            // on the page is removed after the push.
            Device.BeginInvokeOnMainThread(async () =>
            {
                int sendton2 = (int)NDIDConsentIdHelper.NDIDActionEnums.StockNew_MA451;
                NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Stock;
                await NavigationUtils.PushPageWithoutTabBar(currentPage, new ContentDetailPage(sendton2));
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
            });
        }

        /// <summary>
        /// Checks the IAL level on the UI thread. On success it opens IDPMainMenuPage with that
        /// response.
        /// </summary>
        public static async Task OpenSendTon(Page currentPage, CancellationToken cancelThead)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);

                var response = await PrinoMex.Current.Connection.CheckIALLevel();
                // A null response also counts as a failure. Only code "M0612" replaces the stack
                // with NDIDUnsuccessPage; any other failure shows a dialog.
                if (response == null || response.IsError())
                {
                    if (response?.ErrorCode == "M0612")
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new NDIDUnsuccessPage(response));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage as ContentPage, response);
                    }

                }
                else
                {
                    // The NDID language is set before the IDP menu is pushed.
                    NDIDUtils.SetLanguage();
                    await currentPage.Navigation.PushAsync(new IDPMainMenuPage(response));
                }
                // No branch returns early, so the sign is cleared on every path of this callback.
                FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
            });
        }

        /// <summary>
        /// Loads the robo notification, then the welcome content for its caseId, and opens the
        /// walkthrough page when neither call reports an error.
        /// </summary>
        public static async Task OpenEasyRoboWakeUpPage(Page currentPage, CancellationToken cancelThead)
        {
            // This placeholder is replaced by the service result a few lines below.
            var response = new RoboNotiEntity();

            FullWaitingSign.ShowWaitingSign(currentPage);

            response = await PrinoMex.Current.Connection.CheckNotiRobo();

            // Called before the first response is checked for errors, so it runs with whatever
            // caseId the notification call returned.
            var robocontent = await PrinoMex.Current.Connection.GetContentWelcome(response.caseId);

            FullWaitingSign.RemoveWaitingSign(currentPage);

            Device.BeginInvokeOnMainThread(async () =>
            {
                // When both calls fail, only the notification error is shown.
                if (response.IsError() || robocontent.IsError())
                {
                    if (response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, response);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, robocontent);
                    }
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new RoboWalkthroughPage(robocontent));
                }
            });

            return;
        }
    }
}
