/*
 * Runs the page for an account-opening application that is already in progress, with Start and
 * Continue actions that both call the server through PrinoMex.Current.Connection. Each action
 * passes the transaction IDs held in the shared PrinoMex.Current state. Each one shows a waiting
 * sign, makes its call inside Task.Run, and then hands the result to
 * Device.BeginInvokeOnMainThread for dialogs and navigation. Start calls InActiveRequestRegister,
 * clears the stored application data, and then routes to the main page or to login. Continue
 * requests an OTP and pushes a confirmation page whose nested callback verifies the code. After a
 * good code, the callback picks the next page from the stored expiry time and the
 * alternative-source flag.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Content;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.OpenAccOnline.New
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingApplicationPage : ContentPage
    {
        public JHWExistingApplicationPage()
        {
            InitializeComponent();
            // The navigation bar is hidden, so leaving this page goes through its own handlers.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// The waiting sign is removed before the main-thread handoff, so it is gone whether the
        /// call failed or succeeded.
        /// </summary>
        private void StartButton_Clicked(object sender, EventArgs eventArgs)
        {
            // The handler acts only while this page is on top of the navigation stack, so a tap
            // after another page has been pushed does nothing.
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is JHWExistingApplicationPage)
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {
                    var result = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, 1);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // process tracks whether the later steps still apply. An error or a
                        // missing profile clears it, so at most one error route and one final
                        // route run.
                        bool process = true;

                        if(result.IsError())
                        {
                            process = false;
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }

                        // These two calls run after error handling and on success alike. Even
                        // after an error dialog or the unsuccess page, the stored application data
                        // and the language are still reset.
                        PrinoMex.Current.ClearJHWData();
                        JHWUtils.ResetLanguage();

                        // A null CustomerProfile means there is no customer to send to the main
                        // page, so this path goes back to login instead.
                        if(process && PrinoMex.Current.CustomerProfile == null)
                        {
                            process = false;
                            await LoginLogoutUtils.BackToLoginPage();
                        }

                        if(process)
                        {
                            // A customer ID with content leads to the main page. A null, empty or
                            // whitespace-only ID sends the user to login.
                            if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) || !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                                // This page is removed explicitly after the main page is pushed.
                                this.Navigation.RemovePage(this);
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
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is JHWExistingApplicationPage)
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {
                    // A null result skips the first two branches, because both need a non-null
                    // value, and ends at the error dialog.
                    var result = await PrinoMex.Current.Connection.RequestOTPExitingFormJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, ProductCode.NewDSaving);
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if(result != null && !result.IsError())
                        {
                            // ResultValue from the OTP request becomes the mobile number that the
                            // callback displays and hashes. ResultID is passed to the OTP page
                            // separately.
                            MyOTPCallback callback = new MyOTPCallback(this, result.ResultValue);
                            var page = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPPage_header_page, result.ResultID, callback, SyrorelOTPBox.OTPFlow.Normal, null, null);
                            await this.Navigation.PushAsync(page);
                        }
                        else if(result?.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the page cannot be left that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void Close_Clicked(object sender, EventArgs e)
        {
            // Close resets the language and pops the page, but it leaves the stored application
            // data as it is.
            JHWUtils.ResetLanguage();
            this.Navigation.PopAsync();
        }

        /// <summary>
        /// The OTP page calls back into this class. It holds the existing-application page so that,
        /// after a successful verification, both pages can be taken off the stack.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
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
            /// On a failed verification it clears the entered code and returns false. On success it
            /// returns true. In both cases the navigation is only queued for the main thread, so it
            /// runs after this method has returned.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                var result = await PrinoMex.Current.Connection.VerifyOTPExitingForm(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, otpPasword);

                if(result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWUnsuccessPage(result), 1);
						}
						else
						{
                            FullWaitingSign.RemoveWaitingSign(page);
							await ErrorUtils.ShowErrorDialog(page, result);
                            // After the dialog, error M0293 also resets the language and the
                            // stored data, then goes to the product detail page. The product ID is
                            // read before ClearJHWData runs.
                            if(result.ErrorCode == "M0293")
                            {
                                int? productID = PrinoMex.Current.JHWProductID;
                                JHWUtils.ResetLanguage();
                                PrinoMex.Current.ClearJHWData();
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ContentDetailPage(productID), 1);
                            }
						}
                    });
                    // The OTP entry is cleared right away, while the queued error handling is
                    // still pending.
                    page.ClearOTP();
                    return false;
                }

                // JHWUtils.JHWCustID is set to the value JHWUtils.CreateMD5 gives for the mobile
                // number. This is only reached after a successful verification.
                JHWUtils.JHWCustID = JHWUtils.CreateMD5(mobileNo);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The next page depends on the expiry time and the flag. With an expiry set,
                    // alternative source on and the time not yet reached, the code runs the server
                    // expiry check and then the QR/barcode page. With alternative source on but
                    // the time reached, it shows the X09 error and the unsuccess page. Without
                    // alternative source it shows the waiting page. With no expiry it shows the
                    // status page.
                    DateTime? expireDate = PrinoMex.Current.JHWExpireDateTime;
                    bool altSource = PrinoMex.Current.JHWAltTrustSource;
                    DateTime currentDateTime = DateTime.Now;

                    if (expireDate != null)
                    {
                        if (altSource)
                        {
                            // The comparison uses the device's local clock (DateTime.Now) against
                            // the stored expiry value.
                            if(currentDateTime < expireDate)
                            {
                                var expireCheck = await PrinoMex.Current.Connection.CheckExpireQRAndBarcode(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                if (expireCheck.IsError())
                                {
                                    // For code 1100 and for unsuccess-page results the same page
                                    // is pushed. The flow then continues, and both OTP-related
                                    // pages are removed below.
                                    if (expireCheck.ErrorCode == "1100")
                                    {
                                        //Close Transaction
                                        await page.Navigation.PushAsync(new JHWUnsuccessPage(expireCheck));
                                    }
                                    else if (expireCheck.IsUnsuccessPage == true)
                                    {
                                        await page.Navigation.PushAsync(new JHWUnsuccessPage(expireCheck));
                                    }
                                    else
                                    {
                                        FullWaitingSign.RemoveWaitingSign(page);
                                        await ErrorUtils.ShowErrorDialog(page, expireCheck);
                                        return;
                                    }
                                }
                                else
                                {
                                    // The expiry check passed, so the QR and barcode data are
                                    // fetched. A good result opens the confirmation page built
                                    // from that data.
                                    AlternativeEntity barcodeResult = await PrinoMex.Current.Connection.GetAlttsQRAndBarcode(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                    if (barcodeResult.IsError())
                                    {
                                        FullWaitingSign.RemoveWaitingSign(page);
                                        // This nested handoff runs after the current main-thread
                                        // block has already moved on to the page removals below.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            if (barcodeResult.IsUnsuccessPage == true)
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWUnsuccessPage(barcodeResult), 1);
                                            }
                                            else
                                            {
                                                await ErrorUtils.ShowErrorDialog(page, barcodeResult);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        await page.Navigation.PushAsync(new JHWConfirmIdentityBarcodePage(barcodeResult));
                                    }
                                }
                            }
                            else
                            {
                                // With the expiry time reached, a network-error message with the
                                // suffix X09 is shown first. The unsuccess page is then built from
                                // that same result.
                                ResultEntity resulterror = new ResultEntity();
                                resulterror = new ResultEntity { ErrorMessage = StringResources.error_message_network + " (X09)" };
                                await ErrorUtils.ShowErrorDialog(page, resulterror);
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWUnsuccessPage(resulterror), 1);
                            }
                        }
                        else
                        {
                            // Without an alternative source, the waiting page gets the stored
                            // expiry value. expireDate is known to be non-null at this point.
                            await page.Navigation.PushAsync(new JHWConfirmIdentityWaitingPage(expireDate.Value));
                        }
                    }
                    else
                    {
                        //Should not be happen
                        FullWaitingSign.RemoveWaitingSign(page);
                        // Only this branch removes the waiting sign before pushing. The other
                        // pushes leave it to the page removal below.
                        await page.Navigation.PushAsync(new JHWStatusPage());
                    }

                    // Both pages are removed only after the next page is pushed, so the stack is
                    // never left empty. Other expiry-check errors show a dialog and return before
                    // this point.
                    page.Navigation.RemovePage(page);
                    // The existing-application page is removed through its own Navigation, which
                    // is the stack the OTP page was pushed onto.
                    existingAppPage.Navigation.RemovePage(existingAppPage);
                });
                return true;
            }

            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                // The base method runs first, and then the mobile-number label is filled in.
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
                // If mobileNo is null, the label keeps whatever the base method set.
                if (mobileNo == null)
                {
                    return;
                }
                // Only the characters from index 6 onward are shown; for example, "0812345678"
                // gives "5678". A string shorter than 6 characters makes Substring throw
                // ArgumentOutOfRangeException.
                lblMobileNo.Text = string.Format(StringResources.OTPBox_mobile_no_format, mobileNo.Substring(6));
            }
        }
    }
}
