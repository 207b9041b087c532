/*
 * Handles the OTP step of PromptPay registration. OnConfirmOTP sends the entered password through
 * the shared connection while a waiting sign covers the page, then either pushes ResultPage or
 * shows an error dialog. The three constructor flags are kept only to pass on to ResultPage.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.RegisterPromptPay
{
    public class PromptPayOTPCallback : ConfirmOTPCallbackNew
    {
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private bool _isOne = false;
        private bool _isMobileCheck = false;
        private bool _isCitizenCheck = false;
        public PromptPayOTPCallback(bool isOne, bool isMobileCheck, bool isCitizenCheck)
        {
            _isOne = isOne;
            _isMobileCheck = isMobileCheck;
            _isCitizenCheck = isCitizenCheck;
        }
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            FullWaitingSign.ShowWaitingSign(page);
            // Only the OTP password is sent, and the waiting sign is removed as soon as the call
            // returns, before the response is inspected.
            var response = await connection.RegisterAnyID(otpPasword);
            FullWaitingSign.RemoveWaitingSign(page);
            try
            {
                if (!response.IsError())
                {
                    // A non-error response whose OTPResult is false still returns true; only an
                    // error response or an exception in the handling below yields false.
                    if (response.OTPResult)
                    {
                        // Navigation and dialogs are posted to the main thread, so this method
                        // returns before they complete.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new ResultPage(response, _isOne, _isMobileCheck, _isCitizenCheck));
                        });
                        return true;
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        });
                        return true;
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    });
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // The pop is not awaited, so the method returns immediately.
            page.Navigation.PopAsync();
        }

    }
}
