/*
 * Handles the PIN page's callbacks for the e-payment consent flow. On confirm, it submits the
 * entered PIN with the stored action type. On error it clears the entry; otherwise it pushes a
 * fresh main page. Back simply pops the page.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.EPayment
{
    public class EPayConfirmPin : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Action sent to the server alongside the PIN, fixed at construction.
        /// </summary>
        string actionType;
        public EPayConfirmPin(string actionType)
        {
            this.actionType = actionType;
        }
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            var response = await PrinoMex.Current.Connection.SubmitEPay(otpPasword, actionType);
            // On error the entered PIN is cleared so the user can retype it, and the page is left
            // in place; the method returns true on both paths.
            if (response.IsError())
            {
                page.ClearOTP();
                return true;
            }
            var mainNavigationPage = Application.Current.MainPage as NavigationPage;
            var newPageOverview = NavigationUtils.CreateMainPage();
            Device.BeginInvokeOnMainThread(async () =>
            {
                await mainNavigationPage.PushAsync(newPageOverview);
            });
            return true;
        }
    }
}
