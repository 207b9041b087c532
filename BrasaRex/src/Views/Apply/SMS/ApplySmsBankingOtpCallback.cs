/*
 * Handles callbacks from the OTP confirmation page for SMS banking registration: going back pops
 * the page, and confirming submits the reference number and OTP to the registration call.
 */
using BrasaRex.Views.Common;
using System;
using System.Threading.Tasks;

namespace BrasaRex.Views.Apply.SMS
{
    public class ApplySmsBankingOtpCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            ExtentionStaticClass.PopPage(page);
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            bool result = await Services.TransactionUtil.ExecuteRegisterSmsBanking(page, otpReferenceNo, otpPasword);
            // When registration fails, the entered OTP is cleared before false is returned, so a
            // retry starts from an empty code.
            if (!result)
            {
                page.ClearOTP();
            }
            return result;
        }
    }
}
