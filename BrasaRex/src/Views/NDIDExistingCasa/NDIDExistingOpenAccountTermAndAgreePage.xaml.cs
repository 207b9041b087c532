/*
 * Collects consents on a terms page, where four checkboxes set four flags and the Next button is
 * enabled only while the first, second and fourth boxes are ticked. Tapping a checkbox label
 * fetches a term document URL in the current language and pushes a review page for it. A shared
 * flag stops those taps from overlapping. Next asks the user to confirm, then sends the flags on a
 * background task with the transaction id and GUID from PrinoMex.Current. It then shows a steps
 * page, an unsuccess page or an error dialog on the main thread. A nested OTP callback verifies a
 * PIN against the same transaction and masks a mobile number on the OTP page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingOpenAccountTermAndAgreePage : ContentPage
    {
        /// <summary>
        /// Set only by the second constructor; it stays 0 when the parameterless constructor is
        /// used.
        /// </summary>
        int _confirmFlow = 0;
        /// <summary>
        /// Each flag mirrors one checkbox, but the numbers differ: box 1 sets term 3, box 2 sets
        /// term 5, box 3 sets term 6 and box 4 sets term 4. SubmitConsent receives them in the
        /// order 4, 5, 6, 3, with two fixed false values in between.
        /// </summary>
        bool _consentTerm3 = false;
        bool _consentTerm4 = false;
        bool _consentTerm5 = false;
        bool _consentTerm6 = false;

        bool _submitConsentCompleted = false;

        /// <summary>
        /// Shared by all four label-tap handlers so only one term load runs at a time; a tap while
        /// this is true returns at once.
        /// </summary>
        bool _tapped = false;

        /// <summary>
        /// Gives both spans of terms 3 to 6 size 17 and bolds the second span of each. Next starts
        /// disabled until the required boxes are ticked.
        /// </summary>
        public NDIDExistingOpenAccountTermAndAgreePage()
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
        /// Stores the flow value but styles only the term 3 and term 5 spans, so the term 4 and
        /// term 6 spans keep their XAML settings.
        /// </summary>
        public NDIDExistingOpenAccountTermAndAgreePage(int confirmFlow)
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

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // PopAsync is not awaited, so the waiting sign is removed as soon as the pop has
            // started, not when it ends.
            FullWaitingSign.ShowWaitingSign(this);
            Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            var _transId = PrinoMex.Current.NDIDTransactionID;
            var _transIdGuid = PrinoMex.Current.NDIDGuidTransactionID;

            //User Confirm
            var result = await DisplayAlert(NDIDResources.existingopenaccountcusinfopage_alert_title, NDIDResources.existingopenaccountcusinfopage_alert_details,
                NDIDResources.existingopenaccountcusinfopage_alert_accept,
                NDIDResources.existingopenaccountcusinfopage_alert_cancel);

            // Shown even when the user cancels the alert; the removal after the try block clears
            // it in that case.
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                if (result)
                {

                    // Submits only while this page is the top of the navigation stack, so a tap
                    // that arrives after another page has been pushed does nothing.
                    if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingOpenAccountTermAndAgreePage)
                    {
                        // The network call runs on a thread-pool task, so every UI change inside
                        // it is queued back through Device.BeginInvokeOnMainThread.
                        await System.Threading.Tasks.Task.Run(async () =>
                        {
                            bool process = true;
                            var _result = await PrinoMex.Current.Connection.SubmitConsent(
                                Convert.ToInt32(PrinoMex.Current.NDIDTransactionID), PrinoMex.Current.NDIDGuidTransactionID,
                                _consentTerm4, false, _consentTerm5, _consentTerm6, false, _consentTerm3);
                            // An error result whose code is "0000" is not treated as a failure;
                            // process stays true and the success path runs.
                            if (_result.IsError() && _result.ErrorCode != "0000")
                            {
                                process = false;
                                // A null IsUnsuccessPage counts as false and leads to the error
                                // dialog rather than the unsuccess page.
                                if (_result.IsUnsuccessPage.GetValueOrDefault())
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        _submitConsentCompleted = false;
                                        await Navigation.PushAsync(new NDIDExistingUnsuccessPage(_result));

                                    });
                                }
                                else
                                {
                                    // This dialog is shown on the main thread from the background
                                    // task.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, _result);
                                    });
                                }
                                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                            }

                            // Still true only when no failing error was seen; the push and the
                            // removal of the waiting sign are both queued to the main thread.
                            if (process)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(new NDIDExistingStepsPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                        });
                    }


                }
            }
            catch (Exception ex)
            {
                // Catches exceptions surfaced by awaiting the background task, such as one thrown
                // by SubmitConsent, and shows them in a dialog.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            // Runs once the background task has finished, which can be before the navigation it
            // queued to the main thread has run.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        void SyrorelCheckBoxAgree1_Clicked(System.Object sender, System.EventArgs e)
        {
            // Boxes 1, 2 and 4 are required. Each of their handlers recomputes the same three-way
            // check, so the button state is right whichever box changed last.
            if (syrorelCheckBoxAgree1.IsChecked && syrorelCheckBoxAgree2.IsChecked && syrorelCheckBoxAgree4.IsChecked)
                buttonNext.IsEnabled = true;
            else
                buttonNext.IsEnabled = false;

            if (syrorelCheckBoxAgree1.IsChecked)
                _consentTerm3 = true;
            else
                _consentTerm3 = false;
        }

        void SyrorelCheckBoxAgree2_Clicked(System.Object sender, System.EventArgs e)
        {
            if (syrorelCheckBoxAgree1.IsChecked && syrorelCheckBoxAgree2.IsChecked && syrorelCheckBoxAgree4.IsChecked)
                buttonNext.IsEnabled = true;
            else
                buttonNext.IsEnabled = false;

            if (syrorelCheckBoxAgree2.IsChecked)
                _consentTerm5 = true;
            else
                _consentTerm5 = false;
        }

        /// <summary>
        /// Optional consent: this updates only its flag and never changes the Next button state.
        /// </summary>
        void SyrorelCheckBoxAgree3_Clicked(System.Object sender, System.EventArgs e)
        {
            //Optional
            if (syrorelCheckBoxAgree3.IsChecked)
                _consentTerm6 = true;
            else
                _consentTerm6 = false;
        }

        void SyrorelCheckBoxAgree4_Clicked(System.Object sender, System.EventArgs e)
        {
            if (syrorelCheckBoxAgree1.IsChecked && syrorelCheckBoxAgree2.IsChecked && syrorelCheckBoxAgree4.IsChecked)
                buttonNext.IsEnabled = true;
            else
                buttonNext.IsEnabled = false;

            if (syrorelCheckBoxAgree4.IsChecked)
                _consentTerm4 = true;
            else
                _consentTerm4 = false;
        }

        /// <summary>
        /// _tapped is set before the first await, so a second tap during the load is ignored; it is
        /// cleared only after the review page push completes.
        /// </summary>
        async void labelCheckBoxAgree1_TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (_tapped) return;
            FullWaitingSign.ShowWaitingSign(this);
            _tapped = true;
            // When loading fails, OnLoadTerms returns an empty string and the review page is still
            // pushed with that Uri.
            string term = await OnLoadTerms(SubTypeTermandConditions.ConsentPrivacy);
            await Navigation.PushAsync(new
                    NDIDExistingReviewOpenAccountTermPage
                    {
                        TitlePage = NDIDResources.openaccountterm_title,
                        Uri = term
                    });
            _tapped = false;
            FullWaitingSign.RemoveWaitingSign(this);


        }

        async void labelCheckBoxAgree2_TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (_tapped) return;
            FullWaitingSign.ShowWaitingSign(this);
            _tapped = true;
            // Same pattern as the first label handler; only the requested term subtype differs.
            string term = await OnLoadTerms(SubTypeTermandConditions.ConsentSavingsEsavingsExisting);
            await Navigation.PushAsync(new
            NDIDExistingReviewOpenAccountTermPage
            {
                TitlePage = NDIDResources.openaccountterm_title,
                Uri = term
            });
            _tapped = false;
            FullWaitingSign.RemoveWaitingSign(this);
        }

        async void labelCheckBoxAgree3_TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (_tapped) return;
            FullWaitingSign.ShowWaitingSign(this);
            _tapped = true;
            // Loads the term text for checkbox 3, the optional consent.
            string term = await OnLoadTerms(SubTypeTermandConditions.ConsentCrossSell);
            await Navigation.PushAsync(new
                    NDIDExistingReviewOpenAccountTermPage
                    {
                        TitlePage = NDIDResources.openaccountterm_title,
                        Uri = term
                    });
            _tapped = false;
            FullWaitingSign.RemoveWaitingSign(this);
        }

        async void labelCheckBoxAgree4_TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (_tapped) return;
            FullWaitingSign.ShowWaitingSign(this);
            _tapped = true;
            // Loads the term text for checkbox 4, whose tick sets the term 4 flag.
            string term = await OnLoadTerms(SubTypeTermandConditions.ConsentEsignature);
            await Navigation.PushAsync(new
                    NDIDExistingReviewOpenAccountTermPage
                    {
                        TitlePage = NDIDResources.openaccountterm_title,
                        Uri = term
                    });
            _tapped = false;
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Fetches the term record for a subtype. It picks the Thai HTML path when the language is
        /// "th" and the English path for any other value. On a null or error result it queues an
        /// alert with the error message and returns an empty string.
        /// </summary>
        private async System.Threading.Tasks.Task<string> OnLoadTerms(SubTypeTermandConditions subType)
        {
            string termUrl = "";
            // The subtype enum is turned into a request id through its hash code, converted to a
            // string.
            var _transId = subType.GetHashCode().ToString();
            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(_transId, PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                termUrl = PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN;
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // terms may be null here, in which case the alert shows a null message.
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }

            return termUrl;
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the on-screen back button is the
        /// only way to leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// OTP callback that keeps the page which created it, so that page can be removed from the
        /// stack once the PIN is verified.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            ContentPage existingAppPage;
            String mobileNo;

            public MyOTPCallback(ContentPage existingAppPage)
            {
                this.existingAppPage = existingAppPage;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Verifies the entered password against the current transaction id and GUID. On error
            /// it queues an unsuccess page or an error dialog, clears the OTP box at once and
            /// returns false. On success it queues navigation to the waiting page and returns true.
            /// In both cases the waiting sign is removed inside the queued action, not before
            /// returning.
            /// </summary>
            public async override System.Threading.Tasks.Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);

                var result = await PrinoMex.Current.Connection.VerifyPINExistingCasaForm(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, otpPasword);

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack<NDIDExistingUnsuccessPage>(page, new NDIDExistingUnsuccessPage(result), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page as Page, result);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }

                    });
                    // Runs immediately on the calling thread, before the queued dialog or page has
                    // appeared.
                    page.ClearOTP();

                    return false;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack<NDIDExistingOpenAccountWaitingPage>(page, new NDIDExistingOpenAccountWaitingPage(), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                        // After the waiting page is pushed, both the OTP page and the page owning
                        // this callback are removed, so back navigation cannot return to them.
                        page.Navigation.RemovePage(page);
                        existingAppPage.Navigation.RemovePage(existingAppPage);
                    });
                }
                return true;
            }

            public override void OnLoadPage(ConfirmOTPNewPage page, Views.Custom.SyrorelOTPBox otpBox, Views.Custom.SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
                // Masks all but the last three characters of a 9-character number, so "123456789"
                // becomes "xxx-xxx-789". A null number or any other length leaves the label as the
                // base class set it.
                if (mobileNo != null && mobileNo.Length == 9)
                {
                    lblMobileNo.Text = "xxx-xxx-"+mobileNo.Substring(6);
                }
            }
        }
    }
}
