/*
 * Handles the terms page buttons for the SMS banking Apply and Cancel flows. Agree loads the
 * customer's account list, then either shows an error or opens the account selection page for the
 * same flow. Disagree and close both just pop the terms page.
 */
using System;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Apply.SMS;

namespace BrasaRex.Views.Apply.SMS
{
    public class SmsBankingTermCallback : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Blocks repeated agree taps while a request is running. It is reset only after an error
        /// dialog finishes, so a successful navigation leaves it set.
        /// </summary>
        private bool agreed = false;
        private readonly SmsBankingFlow flow;

        /// <summary>
        /// Maps the flow to 1 for Apply and 2 for Cancel; any other flow throws when this is
        /// read.
        /// </summary>
        public int FlagType
        {
            get
            {
                if (flow == SmsBankingFlow.Apply)
                {
                    return 1;
                }
                else if (flow == SmsBankingFlow.Cancel)
                {
                    return 2;
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Invalid flow value: {0}", flow));
                }
            }
        }

        public SmsBankingTermCallback(SmsBankingFlow flow)
        {
            this.flow = flow;
        }

        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            if (agreed)
                return;

            agreed = true;

            FullWaitingSign.ShowWaitingSign(page);
            var rslt = await PrinoMex.Current.Connection.SmsBankingListAccount();
            if (rslt == null || rslt.IsError())
            {
                // Error code X03 shows no dialog and does not reset the guard.
                if (rslt?.ErrorCode != "X03")
                {
                    // The dialog is not awaited, so the waiting sign below is removed while the
                    // dialog is still open.
                    ExtentionStaticClass.SafeShowErrorDialog(page, rslt).ContinueWith(t => agreed = false);
                }
            }
            else
            {
                if (rslt.Account == null || !rslt.Account.Any())
                {
                    ErrorUtils.PopupUnexcpectedError(page, rslt).ContinueWith(t => agreed = false);
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(page, new SmsBankingSelectAccountPage(rslt, flow));
                    // Removing the terms page after the push means going back from the selection
                    // page skips it. This happens only when the main page is a NavigationPage.
                    if (Application.Current.MainPage is NavigationPage navPage)
                        navPage.Navigation.RemovePage(page);
                }
            }
            // This runs on every path, after the request and any navigation finish.
            FullWaitingSign.RemoveWaitingSign(page);
        }

        public override void DisagreeButtonClick(TermandConditionsPage page)
        {
            ExtentionStaticClass.PopPage(page);
        }

        public override void CloseButtonClick(TermandConditionsPage page)
        {
            ExtentionStaticClass.PopPage(page);
        }
    }
}
