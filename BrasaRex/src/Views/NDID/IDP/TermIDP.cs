/*
 * Handles the three buttons of a terms-and-conditions page in the IDP flow. Agree records
 * acceptance through the shared connection, then requests the privacy notice and consent, and
 * pushes the next page according to their flags. A failed call at any of these steps pushes
 * IDPUnsuccessPage with that failed result. Disagree records refusal, and both Disagree and Close
 * reset the language, go to the overview page and clear the IDP data. Each server call and
 * navigation step runs inside Device.BeginInvokeOnMainThread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Entities;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.IDP
{
    public class TermIDP : TermandConditionsPageCallBack
    {
        private SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        public TermIDP()
        {

        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            // The waiting sign shown here stays up through the acceptance call. Each branch that
            // reaches one of the next flow pages removes it after the push.
            FullWaitingSign.ShowWaitingSign(page);
            Task.Run(async () =>
            {
                // Task.Run hands the work straight back to the main thread, so the awaited calls
                // and page pushes below all run in this callback.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The status chooses the acceptance call: SelfEnrollment uses
                    // EnrollmentAddAcceptTerm, and any other status uses AddAcceptTermAndCon. Both
                    // send true for agreed.
                    if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                    {
                        var acceptRes = await SAL.PrinoMex.Current.Connection.EnrollmentAddAcceptTerm(SAL.PrinoMex.Current.Connection.CustomerID, true);
                        if (acceptRes.IsError())
                        {
                            // Returning here means a failed acceptance never leads to the
                            // privacy-notice request.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(acceptRes), 1);
                            return;
                        }
                    }
                    else
                    {
                        var acceptRes = await SAL.PrinoMex.Current.Connection.AddAcceptTermAndCon(SAL.PrinoMex.Current.Connection.CustomerID, true);
                        if (acceptRes.IsError())
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(acceptRes), 1);
                            return;
                        }

                    }

                    // The sign is removed and shown again before the privacy-notice step begins.
                    FullWaitingSign.RemoveWaitingSign(page);
                    FullWaitingSign.ShowWaitingSign(page);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var res = await SAL.PrinoMex.Current.Connection.NDIDGetPrivacyNotice(NDIDPDPAHelper.NDIDFlow);

                        if (!res.IsError())
                        {
                            // ShowStatus is nullable, and null counts as false. In that case the
                            // consent check runs instead of showing the notice.
                            if (res.ShowStatus != null && (bool)res.ShowStatus)
                            {
                                //show pdpa privacy
                                await NavigationUtils.PushPageWithoutTabBar(page, new IDPPDPAPrivacyPage(res.PrivacyNotice));
                                FullWaitingSign.RemoveWaitingSign(page);
                            }
                            else
                            {
                                var locRes = await SAL.PrinoMex.Current.Connection.NDIDGetConsent(NDIDPDPAHelper.NDIDFlow);
                                if (!locRes.IsError())
                                {

                                    // ConsentResult follows the same rule. True pushes the consent
                                    // page with the whole result, while null or false skips
                                    // consent.
                                    if (locRes.ConsentResult != null && (bool)locRes.ConsentResult)
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(page, new IDPPDPAConsentPage(locRes));
                                        FullWaitingSign.RemoveWaitingSign(page);
                                    }
                                    else
                                    {
                                        // With no notice and no consent to show, self-enrollment
                                        // continues to IDPLaserPage. Any other status goes to
                                        // IDPTermPage with the stored IDP reference number.
                                        if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(page, new IDPLaserPage());
                                        }
                                        else
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(page, new IDPTermPage(SAL.PrinoMex.Current.IDPRefNo));
                                        }
                                        FullWaitingSign.RemoveWaitingSign(page);
                                    }
                                }
                                else
                                {
                                    // The consent error shows the same unsuccess page as the
                                    // earlier failures, but it is given the consent result.
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(locRes), 1);
                                }
                            }

                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(res), 1);
                        }

                    });

                });

            });
        }

        /// <summary>
        /// Records refusal by sending false through the same call that Agree would use for the
        /// current status. The result is not checked, so the flow is left whether or not that call
        /// fails.
        /// </summary>
        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                {
                    await SAL.PrinoMex.Current.Connection.EnrollmentAddAcceptTerm(SAL.PrinoMex.Current.Connection.CustomerID, false);
                }
                else
                {
                    await SAL.PrinoMex.Current.Connection.AddAcceptTermAndCon(SAL.PrinoMex.Current.Connection.CustomerID, false);

                }
                // The language is reset while the page is still available, before navigating away
                // and clearing the IDP data.
                NDIDUtils.ResetLanguage(page);
                NavigationUtils.GoToOverviewPage();
                IDPUtils.ClearIDPData();
            });
        }

        /// <summary>
        /// Leaves the flow in the same way as Disagree, but sends no acceptance or refusal to the
        /// server.
        /// </summary>
        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                NDIDUtils.ResetLanguage(page);
                NavigationUtils.GoToOverviewPage();
                IDPUtils.ClearIDPData();
            });
        }
    }
}
