/*
 * Handles the first entry of a new PIN; the PIN is not sent anywhere here. It is handed to a
 * second page in Confirm_PIN mode, and that page's ConfirmPinCallback gets the same title and
 * flow. SetPinFlow names the path that led here, and OnAppearing checks it against the forgot-PIN
 * and activate-user groups separately, so one flow could post both events.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Login.Callback
{
    public class SetPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Not used on this page; it is only forwarded to the confirm step.
        /// </summary>
        private readonly string unsuccessPageTitle;

        public enum SetPinFlow
        {
            ForgotPin,
            TempPinForgotPin,
            ActivateUserForgotPin,
            ActivateUserNewDevice,
            ActivateUserLoginPin,
            FirstLoginWithBRABEDEX,
            ForgotPinUnlockAccount,
            ActivateUserISD,
            ActivateUserD4V,
            ActivateUserCASAOut
        }

        private readonly SetPinFlow setPinFlow;
        
        public SetPinCallback(string unsuccessPageTitle, SetPinFlow setPinFlow)
        {
            this.unsuccessPageTitle = unsuccessPageTitle;
            this.setPinFlow = setPinFlow;
        }

        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            if (LoginHelper.IsFogotPinFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageForgotPinSetPin();
            }

            if (LoginHelper.IsActivateUserFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageActivateUserSetPin();
            }
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Going back removes this page from the stack directly, so the entered PIN is dropped.
            page.Navigation.RemovePage(page);
        }

        /// <summary>
        /// Not async: it returns a completed true at once, while the push happens later on the main
        /// thread. With an empty PIN nothing is pushed, and the result is still true.
        /// </summary>
        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string firstPin)
        {
            page.UpdateWaitingSign(true);
            if (!string.IsNullOrEmpty(firstPin))
            {
                var pageConfirm = new ConfirmOTPNewPageBuilder()
                    .SetTitlePageHeader(StringResources.OTPPage_header_page)
                    .SetCallback(
                        new ConfirmPinCallback(unsuccessPageTitle,
                            setPinFlow))
                    .SetMode(SyrorelOTPBox.OTPFlow.Confirm_PIN)
                    .SetFirstPin(firstPin)
                    .Build();
                // The box is cleared and the waiting sign hidden only after the confirm page has
                // been pushed, so this page keeps showing its state until the next page is on
                // screen.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(pageConfirm);
                    page.ClearOTP();
                    page.UpdateWaitingSign(false);
                });
            }
            return Task.FromResult(true);
        }
    }
}
