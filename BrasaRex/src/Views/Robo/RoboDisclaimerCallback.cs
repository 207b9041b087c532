/*
 * Handles the button actions of a terms-and-conditions page in the robo flow. Agreeing first makes
 * the page remove itself from navigation when a "RoboTERM" message arrives. It then builds a
 * RoboEntity on a background task and, on the main thread, shows its error if it reports one.
 * Disagreeing or closing pops the page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public class RoboDisclaimerCallback : TermandConditionsPageCallBack
    {
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        public string MSG_Close = "RoboTERM";
        RequestSMAInvestorData Ans = new RequestSMAInvestorData();

        /// <summary>
        /// Hidden so that callers must supply the investor data through the other constructor.
        /// </summary>
        private RoboDisclaimerCallback() { }

        public RoboDisclaimerCallback(RequestSMAInvestorData ans)
        {
            Ans = ans;
        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            // The page is the subscriber, so any "RoboTERM" message sent after this point removes
            // the page.
            SubscribeMessagingCenterClose(page);

            Task.Run(() =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                RoboEntity robo = new RoboEntity();

                // The error dialog has to run on the UI thread, so the error check is queued
                // there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (robo != null)
                    {
                        if (robo.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, robo);
                        }
                    }
                    else
                    {
                        robo = new RoboEntity();
                        robo.ErrorCode = "99999";
                        robo.ErrorMessage = "ไม่สามารถทำรายการได้";
                        await ErrorUtils.ShowErrorDialog(page, robo);
                    }
                });

                // BeginInvokeOnMainThread returns without waiting, so the sign can be removed
                // before the queued error dialog runs.
                FullWaitingSign.RemoveWaitingSign(page);
            });
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        private void SubscribeMessagingCenterClose(TermandConditionsPage page)
        {
            MessagingCenter.Subscribe<Object>(page, MSG_Close, (s) =>
            {
                page.Navigation.RemovePage(page);
            });
        }
    }
}
