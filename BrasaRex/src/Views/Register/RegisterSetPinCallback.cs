/*
 * Takes the first PIN during registration and forwards it to a confirm-PIN page. That page's
 * callback compares the second entry against it and then registers. Going back removes this page
 * from the stack, and appearing posts a set-PIN analytics event for the product.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.Views.Common.Setting.AccountRight;
using Xamarin.Forms;

namespace BrasaRex.Views.Register
{
    public class RegisterSetPinCallback : ConfirmOTPCallbackNew
    {
        private readonly RegisterProduct registerProduct;

        public RegisterSetPinCallback(RegisterProduct registerProduct)
        {
            this.registerProduct = registerProduct;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string firstPin)
        {
            page.UpdateWaitingSign(true);
            // Only a non-empty PIN opens the confirmation page. The method returns true in every
            // case.
            if (!string.IsNullOrEmpty(firstPin))
            {
                var pageConfirmPin = new ConfirmOTPNewPageBuilder()
                            .SetTitlePageHeader(StringResources.OTPPage_header_page)
                            .SetCallback(new RegisterConfirmPinCallback(registerProduct))
                            .SetMode(Custom.SyrorelOTPBox.OTPFlow.Confirm_PIN)
                            .SetFirstPin(firstPin)
                            .Build();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(pageConfirmPin);
                    // The digits are cleared after the push, so this page shows an empty entry if
                    // the user comes back from confirmation.
                    page.ClearOTP();
                    page.UpdateWaitingSign(false);
                });
            }
            return Task.FromResult(true);
        }

        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            RegisterAnalyticHelper.PostPageSetPin(registerProduct);
        }
    }
}
