/*
 * Supplies the OTP confirmation steps for the existing-customer account-opening flow by
 * subclassing ConfirmOTPCallbackNew, so the shared ConfirmOTPNewPage calls into it on load, on
 * back and on confirm. Confirmation sends the entered OTP, with the two JHW transaction IDs held
 * on PrinoMex.Current, to the server. On the main thread it then goes to an unsuccess page or an
 * error dialog on failure, or to the selfie page on success. The waiting sign shown at the start
 * is removed inside each main-thread branch, once its navigation or dialog has finished.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingOpenAccountCusInfoPage : ContentPage
    {
       

        private class MyOTPCallback : ConfirmOTPCallbackNew
        {

            private ContentPage existingAppPage;
            private string mobileNo;
            
            public MyOTPCallback(ContentPage existingAppPage)
            {
                this.existingAppPage = existingAppPage;

                
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // Back only pops the OTP page off its navigation stack, and the pop is not
                // awaited.
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);

                ResultEntity result = await PrinoMex.Current.Connection.VerifyPINExistingCasaFormJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, otpPasword);

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWExistingUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                        }


                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                    page.ClearOTP();
                    // ClearOTP and the false return run without waiting for the dispatched branch,
                    // so they take effect before the dialog or navigation finishes.
                    return false;
                }
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(new JHWExistingSelfiePage());
                    FullWaitingSign.RemoveWaitingSign(page);
                    // The OTP page is removed only after the selfie page is pushed, so going back
                    // from the selfie page skips the OTP step.
                    page.Navigation.RemovePage(page);                 
                    
                });

                return true;

            }


            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
                PrinoMex.Current.PostPageViewJadhai("JHConfirmPin", "JHApplyAccount_ExistCust");


                // Only a nine-character number is masked, keeping its last three characters:
                // "123456789" becomes "xxx-xxx-789"; otherwise the label is left as it is.
                if (this.mobileNo != null && this.mobileNo.Length == 9)
                {
                    lblMobileNo.Text = "xxx-xxx-" + this.mobileNo.Substring(6);
                }
            }

        }
    }
}
