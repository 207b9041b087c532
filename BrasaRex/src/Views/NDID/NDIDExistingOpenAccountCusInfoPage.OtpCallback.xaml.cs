/*
 * Supplies the OTP confirmation page with its back, confirm and load behaviour for the flow that
 * opens an account for an existing customer. Confirming sends the entered OTP to the server with
 * the transaction IDs held on PrinoMex.Current. An error shows either an unsuccess page or an
 * error dialog. A success moves on to a selfie step, which outside production builds can be a mock
 * selfie page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDIDExistingCasa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDExistingOpenAccountCusInfoPage : ContentPage
    {
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private ContentPage existingAppPage;

            private string mobileNo;

            public MyOTPCallback(ContentPage existingAppPage)
            {
                // Logs the page view as soon as the callback is built, before the page loads.
                global::BrasaRex.SAL.PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewAccount");
                this.existingAppPage = existingAppPage;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                // The waiting sign stays up until the main-thread work below has navigated or
                // closed its error dialog.
                FullWaitingSign.ShowWaitingSign(page);
                ResultEntity result = await global::BrasaRex.SAL.PrinoMex.Current.Connection.VerifyPINExistingCasaForm(global::BrasaRex.SAL.PrinoMex.Current.NDIDTransactionID, global::BrasaRex.SAL.PrinoMex.Current.NDIDGuidTransactionID, otpPasword);
                if (result.IsError())
                {
                    // Navigation is queued on the main thread, so ClearOTP runs and false is
                    // returned before this work finishes.
                    Device.BeginInvokeOnMainThread(async delegate
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            // IsUnsuccessPage errors get a dedicated page instead of a dialog.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDExistingUnsuccessPage(result), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    });
                    page.ClearOTP();
                    return false;
                }
                Device.BeginInvokeOnMainThread(async delegate
                {
                    if (global::BrasaRex.SAL.PrinoMex.IsProductionBuild)
                    {
                        await (page as NavigableElement).Navigation.PushAsync(new NDIDExistingSelfiePage());
                    }
                    else
                    {
                        if (!NDIDUtils.IsMockTest)
                        {
                            await (page as NavigableElement).Navigation.PushAsync(new NDIDExistingSelfiePage());
                        }
                        else
                        {
                            await (page as NavigableElement).Navigation.PushAsync(new MockSelfie(true));
                        }
                    }
                    // Removing the OTP page after the push keeps back navigation from the selfie
                    // step off the used OTP screen.
                    FullWaitingSign.RemoveWaitingSign(page);
                    (page as NavigableElement).Navigation.RemovePage(page);
                });
                return true;
            }

            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
                if (mobileNo != null && mobileNo.Length == 9)
                {
                    // A 9-character number such as "812345678" shows as "xxx-xxx-678", since
                    // Substring(6) keeps the last three characters.
                    lblMobileNo.Text = "xxx-xxx-" + mobileNo.Substring(6);
                }
            }
        }
    }
}
