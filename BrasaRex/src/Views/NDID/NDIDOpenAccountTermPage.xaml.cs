/*
 * Runs the terms-acceptance step of an NDID account-opening flow: the user ticks four terms, and
 * Next becomes enabled only when all four are ticked. Each checkbox handler flips one flag, syncs
 * its tick image and calls UpdateNextButton, which recomputes both the select-all tick and the
 * Next button. Next submits the four flags with SubmitConsent and, on success, walks a chain of
 * calls: privacy notice, then consent, then customer flag. That chain ends on the privacy page,
 * the consent page, the steps page or the mobile phone page. Failures lead to NDIDUnsuccessPage or
 * an error dialog. Tapping a term's image loads its URL through OnLoadTerms and opens it in
 * NDIDReviewOpenAccountTermPage.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDOpenAccountTermPage : ContentPage
    {
        /// <summary>
        /// Set while one term is being loaded and pushed, so repeated taps on a term image start
        /// only one load.
        /// </summary>
        private bool isLoaded = false;
        private string termID;
        /// <summary>
        /// Guards NextButton_Clicked so one tap sends one SubmitConsent; OnAppearing clears it so
        /// the user can submit again after coming back to this page.
        /// </summary>
        private bool _nextButtonClicked = false;

        /// <summary>
        /// State of the select-all toggle: OnAllCheckBoxClicked flips it, and UpdateNextButton
        /// forces it false whenever any of the four terms is unticked.
        /// </summary>
        private bool isCheckAllTerm { get; set; }
        /// <summary>
        /// Each of these four flags mirrors one term checkbox, and all four are passed to
        /// SubmitConsent as the user's choices.
        /// </summary>
        private bool isCheckOpenSYRORELTerm { get; set; }
        private bool isCheckNDIDTerm { get; set; }
        private bool isCheckEsigTerm { get; set; }
        private bool isCheckOpenTerm { get; set; }

        public NDIDOpenAccountTermPage()
        {
            // Posts the page view that matches the current flow value; values other than 1 or 2
            // post nothing.
            if (SAL.PrinoMex.Current.CurrentFlowName == 1)
            {
                SAL.PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidAcceptTerm", "ApplyNewAccountWithNdid");
            }
            else if (SAL.PrinoMex.Current.CurrentFlowName == 2)
            {
                SAL.PrinoMex.Current.PostPageView("ApplyNewUserAcceptTerm", "ApplyNewUser");
            }
            InitializeComponent();
            // With the bar hidden and OnBackButtonPressed returning true, BackButton_Clicked is
            // the only way off this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            // Clears the submit guard and any waiting sign left over from a page pushed earlier,
            // so the page is usable again when it reappears.
            _nextButtonClicked = false;
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void BackButton_Clicked(System.Object sender, System.EventArgs eventArgs)
        {
            Navigation.PopAsync();
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            // The event is logged on every tap, including taps that the guard below then ignores.
            SAL.PrinoMex.Current.EvdemexEvent("mtd.accept", "MTD Online", "", "Click accept in consent page", DateTime.Now);

            FullWaitingSign.ShowWaitingSign(this);
            if (!_nextButtonClicked)
            {
                _nextButtonClicked = true;
                try
                {
                    // SubmitConsent runs on a background task, and its result is handled back on
                    // the main thread because the handling navigates and shows dialogs.
                    Task.Run(async () =>
                    {
                        var result = await SAL.PrinoMex.Current.Connection.SubmitConsent(SAL.PrinoMex.Current.NDIDTransactionID, SAL.PrinoMex.Current.NDIDGuidTransactionID, isCheckEsigTerm, isCheckOpenSYRORELTerm, isCheckOpenTerm, false, isCheckNDIDTerm, true);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            
                            FullWaitingSign.ShowWaitingSign(this);

                            bool process = true;
                            // Either condition counts as failure; for example, no error with code
                            // "0000" proceeds, while code "0001" stops here.
                            if (result.IsError() || result.ErrorCode != "0000")
                            {
                                process = false;
                                // IsUnsuccessPage is nullable, so null counts as false; true
                                // replaces the navigation stack with the unsuccess page, otherwise
                                // a dialog is shown and the user stays here.
                                if (result.IsUnsuccessPage!=null && result.IsUnsuccessPage==true)
                                {
                                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                else
                                {
                                    await Services.ErrorUtils.ShowErrorDialog(this, result);
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                            }
                            if (process)
                            {
                                // On success the result's message and code are overwritten with
                                // "Success" and "0001".
                                result.ErrorMessage = "Success";
                                result.ErrorCode = "0001";
                            }
                            if (process)
                            {
                                // The privacy notice comes first; when ShowStatus is true the user
                                // goes to the privacy page and this method goes no further.
                                var privacy = await SAL.PrinoMex.Current.Connection.NDIDNewGetPrivacyNotice(NDIDPDPAHelper.NDIDFlow);
                                if (!privacy.IsError())
                                {
                                    if (privacy.ShowStatus != null && privacy.ShowStatus.Value)
                                    {
                                        await Navigation.PushAsync(new NDIDPDPAPrivacyPage(privacy.PrivacyNotice));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                    else
                                    {
                                        // Consent is fetched only when no privacy notice needs
                                        // showing, and a true ConsentResult sends the user to the
                                        // consent page.
                                        var consent = await SAL.PrinoMex.Current.Connection.NDIDNewGetConsent(NDIDPDPAHelper.NDIDFlow);
                                        if (!consent.IsError())
                                        {
                                            if (consent.ConsentResult != null && consent.ConsentResult.Value)
                                            {
                                                await Navigation.PushAsync(new NDIDPDPAConsentPage(consent));
                                                FullWaitingSign.RemoveWaitingSign(this);
                                            }
                                            else
                                            {
                                                bool skipMobilePage = false;

                                                // The customer flag is fetched only when neither
                                                // PDPA page is needed; it decides between the steps
                                                // page and the mobile phone page.
                                                ResultEntity resultcustomer = await SAL.PrinoMex.Current.Connection.GetCustomerFlag(SAL.PrinoMex.Current.NDIDTransactionID, SAL.PrinoMex.Current.NDIDGuidTransactionID);

                                                // A non-empty ResultID sets the customer ID flag
                                                // true, and null or "" sets it false; this runs
                                                // before the error check, so the flag is updated
                                                // even when the call failed.
                                                if (resultcustomer.ResultID != null && resultcustomer.ResultID != "")
                                                {
                                                    NDIDUtils.SetCustomerIDFlag(true);
                                                }
                                                else
                                                {
                                                    NDIDUtils.SetCustomerIDFlag(false);
                                                }

                                                // Here a failure needs both IsError and a code other
                                                // than "0000", unlike the submit check above, which
                                                // needs only one of them.
                                                if (resultcustomer.IsError() && resultcustomer.ErrorCode != "0000")
                                                {
                                                    if (resultcustomer.IsUnsuccessPage != null && resultcustomer.IsUnsuccessPage == true)
                                                    {
                                                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(resultcustomer), 0);
                                                    }
                                                    else
                                                    {
                                                        await Services.ErrorUtils.ShowErrorDialog(this, resultcustomer);
                                                    }
                                                }
                                                else
                                                {
                                                    // A null, empty or whitespace ResultValue, or "77",
                                                    // keeps the mobile phone page; "ac" or "au" skips
                                                    // it, compared after ToLower, so "AC" also skips.
                                                    // Any other value leaves skipMobilePage false, which
                                                    // also leads to the mobile phone page.
                                                    if (String.IsNullOrEmpty(resultcustomer.ResultValue) || String.IsNullOrWhiteSpace(resultcustomer.ResultValue) || resultcustomer.ResultValue.ToLower() == "77")
                                                    {
                                                        skipMobilePage = false;
                                                    }
                                                    else if (resultcustomer.ResultValue.ToLower() == "ac" || resultcustomer.ResultValue.ToLower() == "au")
                                                    {
                                                        skipMobilePage = true;
                                                    }

                                                    if (skipMobilePage)
                                                    {
                                                        DependencyService.Get<Services.INFCService>().IsNFCSupported(); //call for prompt if nfc is not turn on 
                                                        Device.BeginInvokeOnMainThread(async () =>
                                                        {
                                                            // For a deferred deep link, the campaign status is
                                                            // updated with Apply before the user moves on.
                                                            if (SAL.PrinoMex.Current.IsDeferredDeepLink)
                                                            {
                                                                await SAL.PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(SAL.PrinoMex.Current.DeepLinkTranID, SAL.PrinoMex.Current.NDIDTransactionID.ToString(), Login.DeferredDeeplink.DeeplinkStatus.Apply);
                                                            }

                                                            // NDIDOption is set before NDIDStepsPage is pushed.
                                                            SAL.PrinoMex.Current.NDIDOption = 1;
                                                            await Navigation.PushAsync(new NDIDStepsPage());
                                                        });
                                                    }
                                                    else
                                                    {
                                                        Device.BeginInvokeOnMainThread(async () =>
                                                        {
                                                            await Navigation.PushAsync(new NDIDMobilePhonePage());
                                                        });
                                                    }
                                                }
                                                // Runs after every customer-flag branch, including
                                                // the error ones.
                                                FullWaitingSign.RemoveWaitingSign(this);
                                            }
                                        }
                                        else
                                        {
                                            // A failed consent call replaces the navigation stack
                                            // with the unsuccess page built from that consent
                                            // result.
                                            await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(consent), 0);
                                            FullWaitingSign.RemoveWaitingSign(this);
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed privacy-notice call is handled the same way, using
                                    // the privacy result.
                                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(privacy), 0);
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                            }
                    });
                });
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so it does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// The sender must be an Image whose first gesture recognizer is a TapGestureRecognizer
        /// with a string CommandParameter naming the term subtype; any other sender makes the casts
        /// throw, and the catch swallows the exception.
        /// </summary>
        private async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                if(!isLoaded)
                {
                    isLoaded = true;
                    var subTypeTerm = (string)((Xamarin.Forms.TapGestureRecognizer)((Xamarin.Forms.Image)sender).GestureRecognizers[0]).CommandParameter;
                    // OnLoadTerms returns "" when the terms call fails, and that empty Uri is
                    // still pushed to the review page.
                    var uri = await OnLoadTerms(subTypeTerm);                
                    await Navigation.PushAsync(new NDIDReviewOpenAccountTermPage() { TitlePage = BrasaRex.Resources.NDIDResources.openaccountterm_title, Uri = uri });
                    isLoaded = false;
                }
                
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Chooses HTMLPathTH when Language is "th" and HTMLPathEN otherwise. A path starting with
        /// "~" is made absolute: "~/t/a.html" becomes ServerUrl + NDIDServicePath + "/t/a.html". On
        /// a null or error result, it shows an alert on the main thread with the error message
        /// (null when terms is null) and returns "".
        /// </summary>
        private async Task<string> OnLoadTerms(string subtypeterm)
        {
            var termUrl = "";
            var terms = await SAL.PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, SAL.PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                termUrl = (SAL.PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);
                // Substring(1, Length - 1) drops only the leading "~".
                if (termUrl != null && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    //fix terms path absulote path like "~"
                    termUrl = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1, termUrl.Length - 1);
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, BrasaRex.Resources.StringResources.button_ok);
                });
            }

            return termUrl;
        }

        /// <summary>
        /// The select-all tick and the Next button both depend on all four flags being true.
        /// Ticking all four one by one shows the tick but leaves isCheckAllTerm false, so the next
        /// select-all tap sets it true and changes nothing visible.
        /// </summary>
        private void UpdateNextButton()
        {
            if (isCheckOpenSYRORELTerm && isCheckNDIDTerm && isCheckEsigTerm && isCheckOpenTerm)
            {
                AllCheckBoxTick.IsVisible = true;
            }
            else
            {
                // Unticking any single term clears the select-all state, so the next select-all
                // tap ticks everything instead of clearing it.
                isCheckAllTerm = false;
                AllCheckBoxTick.IsVisible = false;
            }

            if(isCheckOpenSYRORELTerm && isCheckNDIDTerm && isCheckEsigTerm && isCheckOpenTerm)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Toggles select-all and copies the new value to all four flags and all five tick images;
        /// for example, when everything is ticked, one tap clears all four and disables Next.
        /// </summary>
        private void OnAllCheckBoxClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The flags and the visibility changes are applied together on the main thread,
                // and UpdateNextButton runs last, after the four flags are set.
                Device.BeginInvokeOnMainThread(() =>
               {
                   isCheckAllTerm = !isCheckAllTerm;

                   isCheckOpenSYRORELTerm = isCheckAllTerm;

                   isCheckNDIDTerm = isCheckAllTerm;

                   isCheckEsigTerm = isCheckAllTerm;

                   isCheckOpenTerm = isCheckAllTerm;

                   AllCheckBoxTick.IsVisible = isCheckAllTerm;
                   CheckboxOpenSYRORELTermTick.IsVisible = isCheckAllTerm;
                   CheckboxNDIDTermTick.IsVisible = isCheckAllTerm;
                   CheckboxEsigTermTick.IsVisible = isCheckAllTerm;
                   CheckboxOpenTermTick.IsVisible = isCheckAllTerm;

                   UpdateNextButton();
               });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Flips the flag for this one term, shows or hides its tick, then recomputes the
        /// select-all tick and Next from all four flags.
        /// </summary>
        private void CheckboxOpenSYRORELTerm_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
               {
                   isCheckOpenSYRORELTerm = !isCheckOpenSYRORELTerm;

                   CheckboxOpenSYRORELTermTick.IsVisible = isCheckOpenSYRORELTerm;

                   UpdateNextButton();
               });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same toggle pattern as the other single-term handlers, for the NDID term.
        /// </summary>
        private void CheckboxNDIDTerm_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
               {
                   isCheckNDIDTerm = !isCheckNDIDTerm;

                   CheckboxNDIDTermTick.IsVisible = isCheckNDIDTerm;

                   UpdateNextButton();
               });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same toggle pattern as the other single-term handlers, for the e-signature term flag.
        /// </summary>
        private void CheckboxEsigTerm_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
               {
                   isCheckEsigTerm = !isCheckEsigTerm;

                   CheckboxEsigTermTick.IsVisible = isCheckEsigTerm;

                   UpdateNextButton();
               });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same toggle pattern as the other single-term handlers, for the open-account term flag.
        /// </summary>
        private void CheckboxOpenTerm_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
               {
                   isCheckOpenTerm = !isCheckOpenTerm;

                   CheckboxOpenTermTick.IsVisible = isCheckOpenTerm;

                   UpdateNextButton();
               });
            }
            catch (Exception ex)
            {

            }
        }
    }
}
