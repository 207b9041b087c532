/*
 * Drives the partner data-sharing flow from its first screen to its result screen, using the token
 * held on PrinoMex.Current. DVPRedirectPage checks whether terms must be accepted and routes to a
 * terms page, the consent page or an error result. DVPVerifyFlow sends the user's confirmation of
 * the reviewed data and picks the next verification step, and DVPCallSendData submits the data and
 * shows the accept or reject outcome. Each step posts its UI work to the main thread, shows a
 * full-screen waiting sign on the page that was current when it started, and removes it after
 * navigating. DVPClearData drops the token and partner name once the flow is done.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.DTO.DVP;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;

namespace BrasaRex.Views.DVP
{
    /// <summary>
    /// Static helpers for the partner data-sharing flow. Every step reads the token from
    /// PrinoMex.Current.DVPToken, so it must be set before any of these run and cleared with
    /// DVPClearData afterwards.
    /// </summary>
    public class DVPUtils
    {
        /// <summary>
        /// Stops DVPRedirectPage from starting a second check while one is in progress; it is
        /// raised when the posted work starts and lowered after its branches finish.
        /// </summary>
        private static bool isLoading = false;

        /// <summary>
        /// Decides where the flow begins. It goes on only when the circuit-breaker check for this
        /// feature passes and no earlier call is still loading; otherwise it returns without doing
        /// anything. Exceptions thrown while posting the work are swallowed.
        /// </summary>
        public static async Task DVPRedirectPage()
        {
            try
            {
                if (PrinoMex.Current.isCircuitBreaker("59", Services.NavigationUtils.GetCurrentPage(), true, "MENU") && !isLoading)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                     {
                         isLoading = true;
                         // The page is captured once so the waiting sign is removed from the same
                         // page that showed it, even after another page has been pushed.
                         Page thisPage = Services.NavigationUtils.GetCurrentPage();
                         FullWaitingSign.ShowWaitingSign(thisPage);
                         ResultEntity resultCheckAccept = await PrinoMex.Current.Connection.DVPCheckAcceptTerm(PrinoMex.Current.DVPToken);
                         if (!resultCheckAccept.IsError())
                         {

                             // A true Result leads to a terms screen; a false one goes on to
                             // validate the token and ask for consent.
                             if (resultCheckAccept.Result == true)
                             {
                                 // ResultValue "KB001" gets its own terms page; any other value
                                 // uses the shared terms page with the DVP subtype and a DVPTerm
                                 // callback.
                                 if (resultCheckAccept.ResultValue == "KB001")
                                 {
                                     await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, new DVPTermKBOLPage(), 1);
                                     FullWaitingSign.RemoveWaitingSign(thisPage);
                                 }
                                 else
                                 {
                                     DVPTerm callback = new DVPTerm();
                                     TermandConditionsPage termandconditionsPage = new TermandConditionsPage
                                         (SubTypeTermandConditions.DVP, callback, true, Resources.DVPResources.dvp_term_title,
                                         null, TermandConditionsPage.NavigationBarMode.Close, false, false);
                                     // This branch pushes the terms page without a tab bar on top
                                     // of the current page, where the other branches replace the
                                     // stack.
                                     await Services.NavigationUtils.PushPageWithoutTabBar(thisPage, termandconditionsPage);
                                     FullWaitingSign.RemoveWaitingSign(thisPage);
                                 }

                             }
                             else
                             {
                                 // Validating the token returns the partner data that
                                 // DVPConsentPage displays; on error its message goes to a result
                                 // page instead.
                                 DVPResultDataEntity resultGetData = await PrinoMex.Current.Connection.DVPCheckValidToken(PrinoMex.Current.DVPToken);
                                 if (!resultGetData.IsError())
                                 {
                                     await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, new DVPConsentPage(resultGetData), 1);
                                     FullWaitingSign.RemoveWaitingSign(thisPage);
                                 }
                                 else
                                 {
                                     await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, new DVPResultPage(null, resultGetData.ErrorMessage), 1);
                                     FullWaitingSign.RemoveWaitingSign(thisPage);
                                 }
                             }
                         }
                         else
                         {
                             // An error from the accept check ends the flow on a result page with
                             // no title and the server's error message.
                             await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, new DVPResultPage(null, resultCheckAccept.ErrorMessage), 1);
                             FullWaitingSign.RemoveWaitingSign(thisPage);
                         }
                         // Lowered here, after the branch has navigated, so a later redirect can
                         // start.
                         isLoading = false;
                     });
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Confirms the reviewed data. With dataCorrect false, the rejection is sent, the result is
        /// ignored and the app goes back to the main page. With true, ResultID picks the next step:
        /// 0 sends the data at once, 1 and 3 ask for a PIN, and 2 asks for a selfie. Any other
        /// ResultID, or Result not true, removes the waiting sign without navigating.
        /// </summary>
        public static void DVPVerifyFlow(bool dataCorrect = true)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page thisPage = Services.NavigationUtils.GetCurrentPage();
                    FullWaitingSign.ShowWaitingSign(thisPage);
                    if (dataCorrect)
                    {
                        ResultEntity result = await PrinoMex.Current.Connection.DVPConfirmReviewData(PrinoMex.Current.DVPToken, true);
                        if (!result.IsError())
                        {
                            if (result.Result == true)
                            {
                                if (result.ResultID == "0")
                                {
                                    // The send step is started without being awaited and shows its
                                    // own waiting sign, so this page's sign is removed straight
                                    // away.
                                    DVPCallSendData();
                                    FullWaitingSign.RemoveWaitingSign(thisPage);
                                }
                                else if (result.ResultID == "1")
                                {
                                    // ResultID 1 and 3 open the same PIN confirmation page; they
                                    // differ only in the flag given to DVPOTPCallback, which is
                                    // true for 3.
                                    DVPOTPCallback callback = new DVPOTPCallback();
                                    SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.PIN;
                                    String description = Resources.StringResources.OTPBox_Pin;
                                    ConfirmOTPNewPage confirmPage = new ConfirmOTPNewPage(Resources.StringResources.button_back, description,
                                        "", callback, flow);
                                    await Services.NavigationUtils.PushPageWithTabBar(thisPage, confirmPage);
                                    FullWaitingSign.RemoveWaitingSign(thisPage);
                                }
                                else if (result.ResultID == "2")
                                {
                                    await Services.NavigationUtils.PushPageWithTabBar(thisPage, new DVPSelfiePage());
                                    FullWaitingSign.RemoveWaitingSign(thisPage);
                                }
                                else if (result.ResultID == "3")
                                {
                                    DVPOTPCallback callback = new DVPOTPCallback(true);
                                    SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.PIN;
                                    String description = Resources.StringResources.OTPBox_Pin;
                                    ConfirmOTPNewPage confirmPage = new ConfirmOTPNewPage(Resources.StringResources.button_back, description,
                                        "", callback, flow);
                                    await Services.NavigationUtils.PushPageWithTabBar(thisPage, confirmPage);
                                    FullWaitingSign.RemoveWaitingSign(thisPage);
                                }
                                else
                                {
                                    FullWaitingSign.RemoveWaitingSign(thisPage);
                                }
                            }
                            else
                            {
                                FullWaitingSign.RemoveWaitingSign(thisPage);
                            }
                        }
                        else
                        {
                            // Here the error result page is pushed with the tab bar on top of the
                            // current page rather than replacing the stack as the redirect errors
                            // do.
                            await Services.NavigationUtils.PushPageWithTabBar(thisPage, new DVPResultPage(null, result.ErrorMessage));
                            FullWaitingSign.RemoveWaitingSign(thisPage);
                        }
                    }
                    else
                    {
                        // The rejection's response is not checked; the main page is shown whatever
                        // the server returns, with 0 as the stack argument where the other
                        // replacements pass 1.
                        await PrinoMex.Current.Connection.DVPConfirmReviewData(PrinoMex.Current.DVPToken, false);
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, Services.NavigationUtils.CreateMainPage(), 0);
                        FullWaitingSign.RemoveWaitingSign(thisPage);
                    }

                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resets both values the flow reads; call it only once the flow has ended, since every
        /// step sends DVPToken and DVPCallSendData formats DVPPartnerName into its message.
        /// </summary>
        public static void DVPClearData()
        {
            PrinoMex.Current.DVPToken = null;
            PrinoMex.Current.DVPPartnerName = null;
        }

        /// <summary>
        /// Submits the confirmed data and shows the outcome. Being async void, callers cannot await
        /// it; its work is posted to the main thread, and exceptions thrown while posting are
        /// ignored.
        /// </summary>
        public static async void DVPCallSendData()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page thisPage = Services.NavigationUtils.GetCurrentPage();
                    FullWaitingSign.ShowWaitingSign(thisPage);
                    ResultEntity resultGetData = await PrinoMex.Current.Connection.DVPCallSendData(PrinoMex.Current.DVPToken);
                    if (!resultGetData.IsError())
                    {
                        string messageTitle = "";
                        string messageBody = "";
                        // ResultID "0010" selects the accepted title and message; any other
                        // successful ResultID, including null, shows the rejected wording. Both
                        // messages are formatted with the partner name.
                        if (resultGetData.ResultID == "0010")
                        {
                            messageTitle = Resources.DVPResources.dvp_result_success_title_accept;
                            messageBody = string.Format(Resources.DVPResources.dvp_result_success_message_accept, PrinoMex.Current.DVPPartnerName);
                        }
                        else
                        {
                            messageTitle = Resources.DVPResources.dvp_result_success_title_reject;
                            messageBody = string.Format(Resources.DVPResources.dvp_result_success_message_reject, PrinoMex.Current.DVPPartnerName);
                        }
                        // The success page also gets true and the server's ResultValue, which the
                        // error branch does not pass.
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, new DVPResultPage
                        (messageTitle, messageBody, true, resultGetData.ResultValue), 1);
                        FullWaitingSign.RemoveWaitingSign(thisPage);
                    }
                    else
                    {
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(thisPage, new DVPResultPage(null, resultGetData.ErrorMessage), 1);
                        FullWaitingSign.RemoveWaitingSign(thisPage);
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
