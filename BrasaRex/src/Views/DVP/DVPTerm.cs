/*
 * Handles the three buttons of the DVP terms page by overriding the TermandConditionsPageCallBack
 * hooks. Agree sends acceptance for the shared DVPToken, then checks that token. It replaces the
 * current page with a consent page, or with a result page showing the error. Disagree and Close
 * clear the stored DVP data and return to the main page. Each hook runs its work in an async
 * lambda posted to the UI thread.
 */
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using System;

namespace BrasaRex.Views.DVP
{
    public class DVPTerm : TermandConditionsPageCallBack
    {
        public DVPTerm()
        {
        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                // The agree request and the token check run in order, so the check runs only after
                // the server has accepted the terms.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                    var result = await PrinoMex.Current.Connection.DVPAcceptTerm(PrinoMex.Current.DVPToken,true);
                    if (!result.IsError())
                    {
                        // The whole check result, not only its success flag, is passed to the
                        // consent page.
                        var validToken = await PrinoMex.Current.Connection.DVPCheckValidToken(PrinoMex.Current.DVPToken);
                        if (!validToken.IsError())
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DVPConsentPage(validToken), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            // A failed check opens a result page with a null first argument and
                            // its error text.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DVPResultPage(null, validToken.ErrorMessage, false), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DVPResultPage(null, result.ErrorMessage, false), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }                   
                });
            }
            catch (Exception)
            {
            }
        }

        public override void DisagreeButtonClick(TermandConditionsPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                    // The reply to the refusal is not read, so the app goes home whether or not
                    // the server call fails.
                    await PrinoMex.Current.Connection.DVPAcceptTerm(PrinoMex.Current.DVPToken,false);
                    // Stored DVP data is cleared before the main page is pushed.
                    DVPUtils.DVPClearData();
                    await NavigationUtils.PushAndRemoveNavigationStack(page, NavigationUtils.CreateMainPage(), 0);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike Disagree, Close sends nothing to the server.
        /// </summary>
        public override void CloseButtonClick(TermandConditionsPage page)
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                    DVPUtils.DVPClearData();
                    await NavigationUtils.PushAndRemoveNavigationStack(page, NavigationUtils.CreateMainPage(), 0);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            catch (Exception)
            {
            }
        }

    }
}
