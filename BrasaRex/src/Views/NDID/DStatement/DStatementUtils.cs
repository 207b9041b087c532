/*
 * Runs the statement flow on the main thread, behind a waiting sign on the current page.
 * CheckPDPAStatement checks the pending statement menu, then the privacy notice, then the consent
 * result, and pushes the first page that needs the user. Only when neither the notice nor the
 * consent needs showing does it call ConsentdStatement. ConsentdStatement loads the statement to
 * approve for the reference ID and pushes its consent page. A call that reports an error ends the
 * flow on an unsuccess page or an error dialog.
 */
using CustomImageSource;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID.IDP;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.DStatement
{
    public class DStatementUtils
    {
        public static IDPEntity IDPEntity = new IDPEntity();

        /// <summary>
        /// Returns at once because the work is only queued on the main thread, so callers cannot
        /// wait for the flow to finish.
        /// </summary>
        public static void CheckPDPAStatement(string refNo)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                Page page = NavigationUtils.GetCurrentPage();
                FullWaitingSign.ShowWaitingSign(page);
                // This is set before any service call, so it is already in place on every branch
                // below.
                IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.Statement;

                // Only the error state of the returned list is used; its items are not read here.
                IDPList idpList = await PrinoMex.Current.Connection.CheckDStatementMenu("pending", -1, -1);
                if (!idpList.IsError())
                {
                    ShowResultEntity res = await PrinoMex.Current.Connection.NDIDGetPrivacyNotice(NDIDPDPAHelper.NDIDFlow);
                    if (!res.IsError())
                    {
                        await IDPUtils.UpdateLOVData();
                        // ShowStatus is a nullable bool, and null counts as false, so the flow
                        // moves on to the consent check instead of showing the notice.
                        if (res.ShowStatus != null && (bool)res.ShowStatus)
                        {
                            NDIDUtils.SetLanguage();
                            await page.PushPageWithoutTabBar(new IDPPDPAPrivacyPage(res.PrivacyNotice));
                            FullWaitingSign.RemoveWaitingSign(page);
                            return;
                        }
                        ConsentResultEntity res2 = await PrinoMex.Current.Connection.NDIDGetConsent(NDIDPDPAHelper.NDIDFlow);
                        if (!res2.IsError())
                        {
                            NDIDUtils.SetLanguage();
                            // The same rule applies here: only an explicit true pushes the consent
                            // page, which is built from the whole consent result.
                            if (res2.ConsentResult != null && (bool)res2.ConsentResult)
                            {
                                await page.PushPageWithoutTabBar(new IDPPDPAConsentPage(res2));
                                FullWaitingSign.RemoveWaitingSign(page);
                                return;
                            }

                            // This is reached only when neither the notice nor the consent page is
                            // needed; the awaited task completes once ConsentdStatement has queued
                            // its work.
                            await ConsentdStatement(PrinoMex.Current.ReferenceID);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            NDIDUtils.SetLanguage();
                            await ExtentionStaticClass.SafePushAndRemoveNavigationStack(page, new IDPUnsuccessPage(res2), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    }
                    else
                    {
                        NDIDUtils.SetLanguage();
                        await ExtentionStaticClass.SafePushAndRemoveNavigationStack(page, new IDPUnsuccessPage(res), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                }
                else if (idpList.ErrorCode == "M0612")
                {
                    await ExtentionStaticClass.SafePushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(idpList), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                else
                {
                    NDIDUtils.SetLanguage();
                    // Only true picks the unsuccess page; null or false shows an error dialog on
                    // the current page.
                    if (idpList.IsUnsuccessPage == true)
                    {
                        await ExtentionStaticClass.SafePushAndRemoveNavigationStack(page, new IDPUnsuccessPage(idpList), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, idpList);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                }
            });
        }

        /// <summary>
        /// Marked async, but nothing outside the queued lambda is awaited, so the returned task
        /// completes when the work is scheduled, before the statement loads or a page is pushed.
        /// </summary>
        public static async Task ConsentdStatement(string refNo)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                Page page = NavigationUtils.GetCurrentPage();
                FullWaitingSign.ShowWaitingSign(page);
                IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.Statement;
                IDPEntity res = await PrinoMex.Current.Connection.SelectApproveStatement(refNo);
                if (!res.IsError())
                {
                    // On success the waiting sign is removed once the consent page is pushed.
                    await page.PushPageWithoutTabBar(new DStatementConsentPage(res));
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                else
                {
                    // A null or false IsUnsuccessPage falls back to an error dialog, and the
                    // waiting sign is removed after either path.
                    if (res.IsUnsuccessPage == true)
                    {
                        await ExtentionStaticClass.SafePushAndRemoveNavigationStack(page, new DStatementResultPage(res), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, res);
                    }
                    FullWaitingSign.RemoveWaitingSign(page);
                }
            });
        }
    }
}
