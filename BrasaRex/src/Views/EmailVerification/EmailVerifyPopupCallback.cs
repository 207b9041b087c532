/*
 * Decides whether the overview page shows the verify-email prompt, shows it, and records that it
 * was displayed. CheckShouldShowPopup must run before ShowPopup, because it caches the server
 * reply that ShowPopup passes to VerifyEmailPage.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Overview;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.EmailVerification
{
    public class EmailVerifyPopupCallback : IOverviewPagePopupCallback
    {
        private EmailVerEntity result;

        public string PopupId => "1";

        public bool IsWaitingShowPopup => false;

        public async Task<bool> CheckShouldShowPopup()
        {
            var res = await PrinoMex.Current.Connection.GetFlagByCustID().ConfigureAwait(false);
            result = res;
            // True only when the call succeeded, returned code 0000 and has the verification-email
            // flag set.
            return result.Result && result.ErrorCode == "0000" && result.VerificationEmail;
        }

        public async Task ShowPopup(Page mainPage)
        {
            var result = await mainPage.DisplayAlert(null, EmailVerificationResources.MSG_Please_Verify_Email, StringResources.button_ok, StringResources.button_Cancel);

            if (result)
            {
                // this.result is the reply cached by CheckShouldShowPopup, not the local dialog
                // answer.
                await NavigationUtils.PushPageWithoutTabBar(mainPage, new VerifyEmailPage(this.result));
            }
        }

        public async Task<ResultEntity> StampDisplay()
        {
            return await PrinoMex.Current.Connection.UpdatePopupEmailVer();
        }
    }
}
