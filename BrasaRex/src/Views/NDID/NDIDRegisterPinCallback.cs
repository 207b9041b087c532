/*
 * Handles the first PIN entry of NDID registration without calling the server. It builds a confirm
 * page that uses NDIDRegisterConfirmPinCallback and carries the entered PIN, then pushes that page
 * on the main thread.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.OTP;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public class NDIDRegisterPinCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);

            // The flag is never changed, so the method returns true even for an empty entry.
            var isSuccess = true;

            if (!string.IsNullOrEmpty(otpPasword))
            {
                var tempPasword = otpPasword;

                // prepare next page
                var pageConfirm = new ConfirmOTPNewPage(
                    RegisterResources.Back_Confirm_PIN,
                    StringResources.OTPPage_header_page,
                    "",
                    new NDIDRegisterConfirmPinCallback(),
                    SyrorelOTPBox.OTPFlow.Confirm_PIN,
                    tempPasword
                );

                // The push is posted and not awaited, so the returned task completes before the
                // confirm page appears; the boxes are cleared only after the push.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(pageConfirm);
                    page.ClearOTP();
                });
            }

            page.UpdateWaitingSign(false);

            return Task.FromResult(isSuccess);
        }
    }
}
