/*
 * Handles the first PIN entry. The entered PIN is passed to a new confirm page wired to
 * JHWRegisterConfirmPinCallback, where it is checked again. No I/O is awaited, so the result is
 * returned as a completed task.
 */
using System.Threading.Tasks;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.New
{
    public class JHWRegisterPinCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);

            // Stays true even for an empty entry, when no page is pushed.
            var result = true;

            if (!string.IsNullOrEmpty(otpPasword))
            {
                var confirmPin = otpPasword;

                var pageConfirm = new ConfirmOTPNewPage(Resources.RegisterResources.Back_Confirm_PIN,
                    Resources.StringResources.OTPPage_header_page, "", new JHWRegisterConfirmPinCallback(),
                    SyrorelOTPBox.OTPFlow.Confirm_PIN, confirmPin, null, false, false, false);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(pageConfirm);
                    // Clears this page's entry after the push, so going back shows an empty box.
                    page.ClearOTP();
                });
            }

            // Runs at once, before the queued push has run.
            page.UpdateWaitingSign(false);

            return Task.FromResult(result);
        }
    }
}
