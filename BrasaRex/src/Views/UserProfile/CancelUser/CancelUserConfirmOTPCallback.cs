/*
 * Handles the OTP step of cancelling a user. Confirming passes the reference number and OTP to
 * TransactionUtil.ExecuteCancelDalviroMobile and returns its result. Loading the page subscribes
 * to completion messages that take the OTP page off the navigation stack. Back navigation pops the
 * page.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile.CancelUser
{


    public class CancelUserConfirmOTPCallback : ConfirmOTPCallbackNew
    {
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            bool status = await TransactionUtil.ExecuteCancelDalviroMobile(page, otpReferenceNo, otpPassword);
            // On failure the typed OTP is cleared so a new code can be entered, and false still
            // goes back to the caller.
            if (status == false)
            {
                page.ClearOTP();
            }
            return status;
        }

        public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {
            MessagingCenter.Subscribe<object>(page, "cancel-user-completed", obj =>
            {
                page.Navigation.RemovePage(page);
            });


            // The subscriber here is this callback, not the page. CompletedPage sends this message
            // from its Done handler on the error path, and the OTP page is then removed.
            MessagingCenter.Subscribe<object>(this, "cancel-user-fail-completed", obj =>
            {
                page.Navigation.RemovePage(page);
            });
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {

            page.Navigation.PopAsync();
        }
        public CancelUserConfirmOTPCallback()
        {

        }
    }
}
