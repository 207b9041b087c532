/*
 * Handles the PIN confirmation step of registration. The entered PIN is compared with the first
 * PIN the page carries. A match hands off to the register transaction, and a mismatch shows an
 * alert and resets the entry. Each time the page appears, it posts an analytics event for the
 * product.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Common.Setting.AccountRight;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Register
{
    public class RegisterConfirmPinCallback : ConfirmOTPCallbackNew
    {
        private readonly RegisterProduct registerProduct;

        public RegisterConfirmPinCallback(RegisterProduct registerProduct)
        {
            this.registerProduct = registerProduct;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Takes this page off the navigation stack directly instead of popping, so the page
            // beneath it is shown again.
            page.Navigation.RemovePage(page);
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);
            var valid = true;
            if (!string.IsNullOrEmpty(otpPasword))
            {
                // On a match, the register task itself is returned, so the caller gets whatever
                // ExecuteRegister reports. A null or empty entry skips both branches and yields
                // true.
                if (otpPasword.Equals(page.FirstPin))
                {
                    return TransactionUtil.ExecuteRegister(page, registerProduct);
                }
                else
                {
                    valid = false;
                    // The alert, reset and waiting-sign change run on the main thread. The method
                    // has already returned false by then.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", RegisterResources.Error_Confirm_PIN_new, RegisterResources.OK);
                        page.ClearOTP();
                        page.UpdateWaitingSign(false);
                    });
                }
            }
            return Task.FromResult(valid);
        }

        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            RegisterAnalyticHelper.PostPageConfirmPin(registerProduct);
        }
    }
}
