/*
 * Drives a page shown when an NDID application already exists. It offers two choices, and each
 * runs a server call off the UI thread under a full-screen waiting sign, then acts on the main
 * thread. Start calls InActiveRequestRegister and clears the shared NDID, deep-link and language
 * state whatever the outcome; on success it goes to the main page or to login, depending on the
 * stored customer profile. Continue requests an OTP and pushes ConfirmOTPNewPage with the nested
 * MyOTPCallback, which verifies the code and routes on by the NDID expiry time and alternative
 * trust source flag. Every server call passes the two NDID transaction IDs held in
 * PrinoMex.Current.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Content;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingApplicationPage : ContentPage
    {
        public NDIDExistingApplicationPage()
        {
            InitializeComponent();
            // The page draws its own Close control, so the navigation bar is hidden for it.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void StartButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is on top of the navigation stack, so a tap that lands
            // after another page has been pushed over it does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingApplicationPage)
            {
                FullWaitingSign.ShowWaitingSign(this);

                _ = Task.Run(async () =>
                {
                    // The call is awaited inside Task.Run, so the UI thread is free while the
                    // waiting sign shows; all page work afterwards is dispatched back to the main
                    // thread.
                    ResultEntity result = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, 1);

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Stays true only while no earlier step has already navigated away or
                        // shown an error, so later steps run only on the plain success path.
                        bool process = true;
                        if (result.IsError())
                        {
                            process = false;
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }

                        // Runs on both error and success paths, after any error dialog has been
                        // awaited, so the NDID, deep-link and language state never outlive this
                        // choice.
                        PrinoMex.Current.ClearNDIDData();
                        DeferredDeeplink.ClearDeepLinkData();
                        NDIDUtils.ResetLanguage(this);

                        if (process)
                        {
                            // A missing profile means there is no session to go back to, so the
                            // user is sent to login and the ID check below is skipped, which would
                            // otherwise dereference null.
                            if (PrinoMex.Current.CustomerProfile == null)
                            {
                                process = false;
                                await LoginLogoutUtils.BackToLoginPage();
                            }
                        }

                        if (process)
                        {
                            // A CustomerID that is neither null nor empty leads to the main page,
                            // and this page is then also taken off the stack; otherwise the user
                            // goes to login.
                            if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) || !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                                Navigation.RemovePage(this);
                            }
                            else
                            {
                                await LoginLogoutUtils.BackToLoginPage();
                            }
                        }
                    });
                });
            }
        }

        private void ContinueButton_Clicked(object sender, EventArgs eventArgs)
        {
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingApplicationPage)
            {
                FullWaitingSign.ShowWaitingSign(this);

                _ = Task.Run(async () =>
                {
                    // Unlike Start, nothing is cleared here, because the flow goes on into OTP
                    // entry with the same transaction IDs.
                    ResultEntity result = await PrinoMex.Current.Connection.RequestOTPExitingForm(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null result falls to the else branch, where the null-conditional check
                        // sends it to the error dialog.
                        if (result != null && !result.IsError())
                        {
                            // ResultValue is handed to the callback as the mobile number, which it
                            // later hashes and shows masked on the OTP page.
                            MyOTPCallback callback = new MyOTPCallback(this, result.ResultValue);

                            await Navigation.PushAsync(new ConfirmOTPNewPage(StringResources.button_back,
                                                                       StringResources.OTPPage_header_page,
                                                                       result.ResultID,
                                                                       callback));
                        }
                        else
                        {
                            if (result?.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so Android back cannot leave
        /// this page; Close is the way out.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void Close_Clicked(object sender, EventArgs eventArgs)
        {
            // Language is reset before popping, matching the reset done on the Start path.
            NDIDUtils.ResetLanguage(this);
            Navigation.PopAsync();
        }

        /// <summary>
        /// Supplies the behaviour of ConfirmOTPNewPage for this flow: back, label set-up and OTP
        /// verification.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// Kept so that after a verified OTP both the OTP page and this existing-application
            /// page can be removed from the stack.
            /// </summary>
            private ContentPage existingAppPage;

            private string mobileNo;

            public MyOTPCallback(ContentPage existingAppPage, string mobileNo)
            {
                this.existingAppPage = existingAppPage;
                this.mobileNo = mobileNo;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false after a failed verification, once the OTP box has been cleared, and
            /// true once verification passes; in both cases the navigation work is dispatched to
            /// the main thread and may run after the return.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);

                ResultEntity result = await PrinoMex.Current.Connection.VerifyOTPExitingForm(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, otpPasword);

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            // For this one error code, after the dialog the NDID data is cleared
                            // and the user is sent to the content detail page instead of staying
                            // on OTP entry.
                            if (result.ErrorCode == "M0293")
                            {
                                // The product ID is read before ClearNDIDData runs, so
                                // ContentDetailPage gets the value as it stood before the clear.
                                int? temp = PrinoMex.Current.NDIDProductID;
                                NDIDUtils.ResetLanguage(page);

                                PrinoMex.Current.ClearNDIDData();
                                if (PrinoMex.Current.CurrentFlowName == PrinoMex.CFName.NewUser)
                                {
                                    PrinoMex.Current.FlagFlowNew = false;
                                }
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ContentDetailPage(temp), 1);
                            }
                        }

                        // Removed only after the dialog or navigation above has finished, so the
                        // sign covers the whole error handling.
                        FullWaitingSign.RemoveWaitingSign(page);
                    });

                    // Called right away, not inside the dispatched block, so the box may be
                    // emptied before the dialog appears.
                    page.ClearOTP();

                    return false;
                }
                else
                {
                    // The hash is stored before any branching, so every success route below sees
                    // the same NDIDCustID.
                    NDIDUtils.NDIDCustID = NDIDUtils.CreateMD5(mobileNo);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DateTime? apiExpireTime = PrinoMex.Current.NDIDExpireDateTime;
                        bool altTrustSource = PrinoMex.Current.NDIDAltTrustSource;
                        DateTime datetimeNow = DateTime.Now;

                        // Routing: no expiry time gives the status page; an expiry time without
                        // alternative trust source gives the waiting page; with it, a time before
                        // expiry leads to the barcode check, and a later time gives the X09 error.
                        // For example, an expiry of 10:05 read at 10:00 with the flag set goes on
                        // to CheckExpireQRAndBarcode.
                        if (apiExpireTime != null)
                        {
                            if (altTrustSource)
                            {
                                if (datetimeNow < apiExpireTime)
                                {
                                    ResultEntity resultCheckExpireAndBarcode = await PrinoMex.Current.Connection.CheckExpireQRAndBarcode(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                                    if (resultCheckExpireAndBarcode.IsError())
                                    {
                                        // Error code 1100 always pushes the unsuccess page; any
                                        // other error does so only when IsUnsuccessPage is set,
                                        // and otherwise nothing is pushed here.
                                        if(resultCheckExpireAndBarcode.ErrorCode == "1100")
                                        {
                                            await page.Navigation.PushAsync(new NDIDUnsuccessPage(resultCheckExpireAndBarcode));
                                        }
                                        else
                                        {
                                            if (resultCheckExpireAndBarcode.IsUnsuccessPage == true)
                                            {
                                                await page.Navigation.PushAsync(new NDIDUnsuccessPage(resultCheckExpireAndBarcode));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached only when the expiry check passed; its result
                                        // feeds NDIDConfirmIdentityBarcodePage directly.
                                        AlternativeEntity barcodeResult = await PrinoMex.Current.Connection.GetAlttsQRAndBarcode(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                                        if (barcodeResult.IsError())
                                        {
                                            FullWaitingSign.RemoveWaitingSign(page);

                                            if (barcodeResult.IsUnsuccessPage == true)
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(barcodeResult), 1);
                                            }
                                            else
                                            {
                                                await ErrorUtils.ShowErrorDialog(page, barcodeResult);
                                            }
                                        }
                                        else
                                        {
                                            // Process To NDID Confirm Identify
                                            await page.Navigation.PushAsync(new NDIDConfirmIdentityBarcodePage(barcodeResult));
                                        }
                                    }
                                }
                                else
                                {
                                    ResultEntity resulterror = new ResultEntity();
                                    resulterror = new ResultEntity
                                    {
                                        ErrorMessage = StringResources.error_message_network + " (X09)"
                                    };
                                    // The dialog is awaited first, so the user dismisses it before
                                    // the unsuccess page replaces the stack.
                                    await ErrorUtils.ShowErrorDialog(page, resulterror);
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(resulterror), 1);
                                }
                            }
                            else
                            {
                                // The cast holds because this branch lies inside the null check on
                                // apiExpireTime.
                                await page.Navigation.PushAsync(new NDIDConfirmIdentityWaitingPage((DateTime)apiExpireTime));
                            }
                        }
                        else
                        {
                            FullWaitingSign.RemoveWaitingSign(page);

                            await page.Navigation.PushAsync(new NDIDStatusPage());
                        }

                        // Runs after every branch above, so the OTP page and the
                        // existing-application page leave the stack and back navigation from
                        // whatever was pushed skips both.
                        page.Navigation.RemovePage(page);
                        existingAppPage.Navigation.RemovePage(existingAppPage);
                    });

                    return true;
                }
            }

            /// <summary>
            /// The base set-up runs first; a null mobile number then leaves the label as the base
            /// left it.
            /// </summary>
            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);

                if (mobileNo == null)
                {
                    return;
                }

                // Only the characters from index 6 on are shown; for example, a ten-character
                // number such as 0812345678 displays as 5678 inside the format string.
                lblMobileNo.Text = string.Format(StringResources.OTPBox_mobile_no_format, mobileNo.Substring(6));
            }
        }
    }
}
