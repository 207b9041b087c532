/*
 * Shows the consent terms to an existing customer opening an account, records four consent
 * checkboxes and submits the chosen consents to the server before moving on to the steps page.
 * Each checkbox handler copies its box into a consent flag and enables Next only while boxes 1, 2
 * and 4 are all checked. Tapping a checkbox label fetches that term's HTML path in the current
 * language and pushes a review page; a shared tap flag allows only one fetch at a time. Next asks
 * for confirmation, then sends the flags with the transaction ids held on PrinoMex.Current. A
 * nested OTP callback verifies a PIN for the same transaction and replaces the OTP page with a
 * waiting page on success.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Common;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingOpenAccountTermAndConAgreePage : ContentPage
    {
        private int _confirmFlow;
        /// <summary>
        /// These flags are sent by the submit call. Box 1 sets term3, box 2 sets term5, box 3 sets
        /// term6 and box 4 sets term4, so the numbering does not match the box numbers.
        /// </summary>
        private bool _consentTerm3, _consentTerm4, _consentTerm5, _consentTerm6;
        private bool _submitConsentCompleted;
        /// <summary>
        /// Set while a terms page is loading so that a second label tap returns at once; it is
        /// cleared after the review page has been pushed.
        /// </summary>
        private bool _tapped;


        /// <summary>
        /// The two spans of each of the four term labels are sized 17, with the second span bold.
        /// Next starts disabled until the required boxes are checked.
        /// </summary>
        public JHWExistingOpenAccountTermAndConAgreePage()
        {
            InitializeComponent();
            SpanTerm3_1.FontSize = 17;
            SpanTerm3_2.FontSize = 17;
            SpanTerm3_2.FontAttributes = FontAttributes.Bold;
            SpanTerm4_1.FontSize = 17;
            SpanTerm4_2.FontSize = 17;
            SpanTerm4_2.FontAttributes = FontAttributes.Bold;
            SpanTerm5_1.FontSize = 17;
            SpanTerm5_2.FontSize = 17;
            SpanTerm5_2.FontAttributes = FontAttributes.Bold;
            SpanTerm6_1.FontSize = 17;
            SpanTerm6_2.FontSize = 17;
            SpanTerm6_2.FontAttributes = FontAttributes.Bold;
            buttonNext.IsEnabled = false;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// This setup matches the parameterless constructor except that only the spans of terms 3
        /// and 5 are styled; the flow value is kept in _confirmFlow.
        /// </summary>
        public JHWExistingOpenAccountTermAndConAgreePage(int confirmFlow)
        {
            InitializeComponent();
            _confirmFlow = confirmFlow;
            SpanTerm3_1.FontSize = 17;
            SpanTerm3_2.FontSize = 17;
            SpanTerm3_2.FontAttributes = FontAttributes.Bold;
            SpanTerm5_1.FontSize = 17;
            SpanTerm5_2.FontSize = 17;
            SpanTerm5_2.FontAttributes = FontAttributes.Bold;
            buttonNext.IsEnabled = false;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// PopAsync is not awaited, so the waiting sign is removed as soon as the pop starts, not
        /// when it ends.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Navigation.PopAsync();

            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            var _transactionID = PrinoMex.Current.JHWTransactionID;
            var _guidTransactionID = PrinoMex.Current.JHWGuidTransactionID;

            // The submit runs only when the user accepts. On cancel the try block does nothing and
            // the sign is removed at the end of the method.
            var action = await DisplayAlert(JHWResources.existingopenaccountcusinfopage_alert_title,
                JHWResources.existingopenaccountcusinfopage_alert_details,
                JHWResources.existingopenaccountcusinfopage_alert_accept,
                JHWResources.existingopenaccountcusinfopage_alert_cancel);

            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                if (action)
                {
                    // The submit is skipped unless a page of this type is on top of the stack, so
                    // a tap that arrives after another page has been pushed does nothing.
                    if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is
                        JHWExistingOpenAccountTermAndConAgreePage)
                    {
                        // The work runs on a worker thread, so every navigation inside is sent
                        // back to the UI thread with Device.BeginInvokeOnMainThread.
                        await Task.Run(async () =>
                        {
                            var process = true;

                            // The arguments go in the order term4, false, term5, term6, false,
                            // term3, with two positions always false. The stored transaction id is
                            // converted to int for this call.
                            var _result = await PrinoMex.Current.Connection.SubmitConsentExistingJHW(Convert.ToInt32(PrinoMex.Current.JHWTransactionID),PrinoMex.Current.JHWGuidTransactionID, _consentTerm4, false, _consentTerm5, _consentTerm6, false, _consentTerm3);


                            // An error stops the flow only when its code is not "0000". A result
                            // marked as an error with code "0000" still goes on to the steps page.
                            if (_result.IsError() && _result.ErrorCode != "0000")
                            {
                                process = false;
                                
                                // IsUnsuccessPage sends the user to a separate failure page. Other
                                // errors show a dialog and leave the user on this page, where Next
                                // can be tapped again.
                                if (_result.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread( async () =>
                                    {
                                        _submitConsentCompleted = false;

                                        await Navigation.PushAsync(new JHWExistingUnsuccessPage(_result));
                                    });
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, _result);
                                }

                                FullWaitingSign.RemoveWaitingSign(this);
                            }

                            if (process)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // The steps page is pushed first and the sign is cleared after
                                    // the push completes.
                                    await Navigation.PushAsync(new JHWExistingStepsPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            // This runs once the worker task returns, including after cancel or a caught
            // exception. The queued main-thread push may still be in progress when it runs.
            FullWaitingSign.RemoveWaitingSign(this);

        }

        private void SyrorelCheckBoxAgree1_Clicked(object sender, EventArgs e)
        {

            // Boxes 1, 2 and 4 are required. The same test is repeated in each required box's
            // handler so that Next follows any toggle.
            if (syrorelCheckBoxAgree1.IsChecked && syrorelCheckBoxAgree2.IsChecked && syrorelCheckBoxAgree4.IsChecked)
            {
                buttonNext.IsEnabled = true;
            }
            else
            {
                buttonNext.IsEnabled = false;
            }

            if (syrorelCheckBoxAgree1.IsChecked)
            {
                _consentTerm3 = true;
            }
            else
            {
                _consentTerm3 = false;
            }
        }

        private void SyrorelCheckBoxAgree2_Clicked(object sender, EventArgs e)
        {

            if (syrorelCheckBoxAgree1.IsChecked && syrorelCheckBoxAgree2.IsChecked && syrorelCheckBoxAgree4.IsChecked)
            {
                buttonNext.IsEnabled = true;
            }
            else
            {
                buttonNext.IsEnabled = false;
            }

            if (syrorelCheckBoxAgree2.IsChecked)
            {
                _consentTerm5 = true;
            }
            else
            {
                _consentTerm5 = false;
            }
        }

        /// <summary>
        /// Box 3 is not part of the Next condition, so its handler only updates its flag.
        /// </summary>
        private void SyrorelCheckBoxAgree3_Clicked(object sender, EventArgs e)
        {
            if (syrorelCheckBoxAgree3.IsChecked)
            {
                _consentTerm6 = true;
            }
            else
            {
                _consentTerm6 = false;
            }
        }

        private void SyrorelCheckBoxAgree4_Clicked(object sender, EventArgs e)
        {

            if (syrorelCheckBoxAgree1.IsChecked && syrorelCheckBoxAgree2.IsChecked && syrorelCheckBoxAgree4.IsChecked)
            {
                buttonNext.IsEnabled = true;
            }
            else
            {
                buttonNext.IsEnabled = false;
            }

            if (syrorelCheckBoxAgree4.IsChecked)
            {
                _consentTerm4 = true;
            }
            else
            {
                _consentTerm4 = false;
            }
        }

        /// <summary>
        /// Label 1 loads the privacy consent terms. An empty URL from OnLoadTerms still pushes the
        /// review page.
        /// </summary>
        private async void labelCheckBoxAgree1_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A tap that comes while another terms load is in progress is dropped.
            if (_tapped) return;

            FullWaitingSign.ShowWaitingSign(this);

            _tapped = true;

            var url = await OnLoadTerms(SubTypeTermandConditions.ConsentPrivacy);

            await Navigation.PushAsync(new JHWExistingReviewOpenAccountTermPage()
            { TitlePage = JHWResources.openaccountterm_title, Uri = url });

            _tapped = false;

            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void labelCheckBoxAgree2_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_tapped) return;

            FullWaitingSign.ShowWaitingSign(this);

            _tapped = true;

            var url = await OnLoadTerms(SubTypeTermandConditions.ConsentSavingsEsavingsExisting);

            // This title comes from NDIDResources, while label 1 uses JHWResources.
            await Navigation.PushAsync(new JHWExistingReviewOpenAccountTermPage()
            { TitlePage = NDIDResources.openaccountterm_title, Uri = url });

            _tapped = false;

            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void labelCheckBoxAgree3_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_tapped) return;

            FullWaitingSign.ShowWaitingSign(this);

            _tapped = true;

            var url = await OnLoadTerms(SubTypeTermandConditions.ConsentCrossSell);

            await Navigation.PushAsync(new JHWExistingReviewOpenAccountTermPage()
            { TitlePage = NDIDResources.openaccountterm_title, Uri = url });

            _tapped = false;

            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void labelCheckBoxAgree4_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_tapped) return;

            FullWaitingSign.ShowWaitingSign(this);

            _tapped = true;

            var url = await OnLoadTerms(SubTypeTermandConditions.ConsentEsignature);

            await Navigation.PushAsync(new JHWExistingReviewOpenAccountTermPage()
            { TitlePage = NDIDResources.openaccountterm_title, Uri = url });

            _tapped = false;

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// The method returns the HTML path for one term type in the current language, or an empty
        /// string when the server call fails.
        /// </summary>
        private async Task<string> OnLoadTerms(SubTypeTermandConditions subType)
        {
            var termUrl = "";
            // The sub-type is sent as the string form of the enum's hash code, which for an
            // int-backed enum is its numeric value; a member with value 3, for example, is sent as
            // "3".
            var intType = subType.GetHashCode().ToString();

            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(intType, PrinoMex.Current.Language);

            // On a null or error result the URL stays empty and an alert with the error message is
            // posted to the main page. The message is null when terms itself is null.
            if (terms != null && !terms.IsError())
            {
                // Only "th" selects the Thai path; any other language gets the English one.
                termUrl = PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN;
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage,
                        StringResources.button_ok);
                });
            }
            return termUrl;
        }
        /// <summary>
        /// Returning true swallows the hardware back button, so the page can only be left through
        /// its on-screen back button or by moving forward.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// The callback holds the page that opened the OTP step so it can remove that page from the
        /// stack after a successful verification.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private string mobileNo;
            private ContentPage existingAppPage;

            public MyOTPCallback(ContentPage existingAppPage)
            {
                this.existingAppPage = existingAppPage;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// The entered OTP is sent as the PIN for the current JHW transaction. The method
            /// returns false on failure so the OTP page stays open, and true on success.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, String otpReferenceNo, String otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);

                var result = await PrinoMex.Current.Connection.VerifyPINExistingCasaFormJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, otpPasword);

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWExistingUnsuccessPage(result), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    });
                    // These lines run straight away, before the queued dialog or navigation, so
                    // the OTP box is cleared while the error is still being shown.
                    page.ClearOTP();
                    return false;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // After the waiting page is pushed, both the OTP page and the page that opened
                    // it are removed, so back from the waiting page cannot return to either.
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWExistingOpenAccountWaitingPage(), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                    page.Navigation.RemovePage(page);
                    existingAppPage.Navigation.RemovePage(existingAppPage);
                });
                return true;
            }

            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);

                // Only a 9-character number is shown, masked to its last three characters;
                // "081234567", for example, is shown as "xxx-xxx-567".
                if (mobileNo != null && mobileNo.Length == 9)
                {
                    lblMobileNo.Text = "xxx-xxx-" + mobileNo.Substring(6);
                }
            }
        }
    }
}
