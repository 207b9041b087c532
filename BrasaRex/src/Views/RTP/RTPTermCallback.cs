/*
 * Handles the buttons of a terms and conditions page for RTP registration or deregistration.
 * Agreeing records the acceptance with the server, fetches register info for the RTPRequest mode
 * and replaces the terms page with an RTPRegisterPage. The server calls run on a background task,
 * and the waiting sign, dialogs and navigation are posted to the main thread. Disagreeing or
 * closing pops the page, and sending the RTPTERM message removes it.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.RTP
{
    public class RTPTermCallback : TermandConditionsPageCallBack
    {
        public string MSG_Close = "RTPTERM";
        private RTPRequest currentMode;
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// The private parameterless constructor forces callers to pass a mode.
        /// </summary>
        private RTPTermCallback() { }
        public RTPRegisterInfoList _rtp { get; set; }

        public RTPTermCallback(RTPRequest mode)
        {
            this.currentMode = mode;
        }

       

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            SubscribeMessagingCenterClose(page);
                
            Task.Run(async () =>
            {
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.ShowWaitingSign(page));
                await connection.AcceptTempAndCond(connection.CustomerID.ToCustMD5(), page.TCVersion, ActivityType.RegisterRTP);
                // isDeRegister is true only in DeRegister mode and is passed as the first inquiry
                // argument.
                var isDeRegister = currentMode == RTPRequest.DeRegister;
                var _rtp = await PrinoMex.Current.Connection.RTPInquiryRegisterInfo(isDeRegister, false, false);

                if (_rtp.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(page, _rtp));
                }
                else
                {
                    foreach(var account in _rtp.RegisterInfo)
                    {
                        if (account != null)
                        {
                            // The nullable Receiver and Requester flags are copied into the
                            // Default fields, with null read as false.
                            account.ReceiverDefault = account.Receiver.GetValueOrDefault(false);
                            account.RequesterDefault = account.Requester.GetValueOrDefault(false);
                        }
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.PushPageWithoutTabBar(new RTPRegisterPage(currentMode, _rtp));
                        // Removing the terms page after the push keeps Back from returning to it.
                        page.Navigation.RemovePage(page);
                    });

                }
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(page));
            });
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            await page.PopPage();
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await page.PopPage();
        }

        private void SubscribeMessagingCenterClose(TermandConditionsPage page)
        {
            // The page is the subscriber, and the handler takes this message from any sender typed
            // as object.
            MessagingCenter.Subscribe<object>(page, MSG_Close, (s) =>
            {
                page.Navigation.RemovePage(page);
            });
        }
    }
}
