/*
 * Backs the PIN confirmation page for withdrawing consent: going back pops the page, and
 * confirming submits the PIN through TransactionUtil while the page shows a waiting sign.
 */
using System;
using BrasaRex.Views.Common;
using System.Threading.Tasks;
using BrasaRex.Models;
using BrasaRex.Models.OTP;
using BrasaRex.Services;
using BrasaRex.InMemory;

namespace BrasaRex.Views.PDPA
{
    public class WithdrawConsentConfirmPinCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            ExtentionStaticClass.PopPage(page);
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpRefNo, string pin)
        {
            bool result = false;
            page.UpdateWaitingSign(true);
            // A null or empty PIN skips the request and returns false, yet still clears the entry
            // and hides the waiting sign.
            if (!string.IsNullOrEmpty(pin))
            {
                result = await TransactionUtil.ExecuteConfirmWithdrawConsent(page, pin);
            }
            page.ClearOTP();
            page.UpdateWaitingSign(false);
            return result;
        }
    }
}
