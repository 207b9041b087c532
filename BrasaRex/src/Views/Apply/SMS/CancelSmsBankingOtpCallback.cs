/*
 * Cancels SMS banking from an OTP confirmation page: going back pops the page, and confirming
 * passes the OTP reference and password to the cancellation, clearing the entered OTP if it fails.
 */
using BrasaRex.Services;
using BrasaRex.Views.Common;
using System;
using System.Threading.Tasks;

namespace BrasaRex.Views.Apply.SMS
{
    public class CancelSmsBankingOtpCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            ExtentionStaticClass.PopPage(page);
        }
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            var result = await TransactionUtil.ExecuteCancelSmsBanking(page, otpReferenceNo, otpPasword);
            // A false result clears the OTP input and is still returned to the caller.
            if (!result)
            {
                page.ClearOTP();
            }
            return result;
        }
    }
}
