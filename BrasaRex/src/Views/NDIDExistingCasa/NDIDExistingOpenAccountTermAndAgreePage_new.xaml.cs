/*
 * Runs the consent step of opening an account for an existing customer. The user must tick both
 * the e-signature and open-account terms, one by one or with the select-all box, before Next is
 * enabled. Tapping a term icon fetches that term's page address and opens it in a review page.
 * Next asks for confirmation, submits both flags, then checks the privacy notice and stored
 * consent to choose the next page. A full-screen waiting sign is shown on Next and removed on the
 * result paths, in the finally block and again in OnAppearing.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using BrasaRex.Views.eCatalogue;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingOpenAccountTermAndAgreePage_new : ContentPage
    {

        /// <summary>
        /// Guards OpenTermDetail_Clicked so that repeated taps while a term is loading do not push
        /// several review pages. It is cleared once the push completes.
        /// </summary>
        private bool isLoaded = false;
        private string termID;


        private bool _nextButtonClicked = false;
        public NDIDExistingOpenAccountTermAndAgreePage_new()
        {
            InitializeComponent();
            // The navigation bar is hidden, so leaving the page goes through BackButton_Clicked,
            // because OnBackButtonPressed swallows the hardware back key.
            NavigationPage.SetHasNavigationBar(this, false);
        }      

        protected override void OnAppearing()
        {
            _nextButtonClicked = false;
            // Clears any waiting sign still shown when the user comes back to this page from a
            // page pushed by Next.
            FullWaitingSign.RemoveWaitingSign(this);

            PrinoMex.Current.PostPageView("ApplyNewAccountAcceptTerm", "ApplyNewAccount");
        }

        private void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // This button is the only way back, since the hardware back key is ignored.
            Navigation.PopAsync();
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.EvdemexEvent("mtd.accept", "MTD Online", "", "Click accept in consent page", DateTime.Now);
            // The sign is shown before the confirmation alert, so it stays up while the alert is
            // open.
            FullWaitingSign.ShowWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Both transaction identifiers come from the shared PrinoMex.Current state set
                // earlier in the flow. They are read before the alert is answered.
                int? transactionId = PrinoMex.Current.NDIDTransactionID;
                string guidTransactionId = PrinoMex.Current.NDIDGuidTransactionID;
                bool accepted = await DisplayAlert(NDIDResources.existingopenaccountcusinfopage_alert_title, NDIDResources.existingopenaccountcusinfopage_alert_details,
                    NDIDResources.existingopenaccountcusinfopage_alert_accept, NDIDResources.existingopenaccountcusinfopage_alert_cancel);
                try
                {
                    if (accepted)
                    {
                        // Goes on only if this page is still on top of the navigation stack. A
                        // queued second tap after another page has been pushed therefore submits
                        // nothing.
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingOpenAccountTermAndAgreePage_new)
                        {
                            var isEsig = isCheckEsigTerm;
                            var isOpenTerm = isCheckOpenTerm;
                            var isCredit = false;
                            bool process = true;
                            // A null transactionId becomes 0 through Convert.ToInt32. Only the two
                            // checkbox flags vary, and every other flag is passed as false.
                            var _result = await PrinoMex.Current.Connection.SubmitConsent(System.Convert.ToInt32(transactionId), guidTransactionId, isEsig, false, isOpenTerm, false, false, isCredit);
                            // A response flagged as an error but carrying code "0000" is not
                            // treated as a failure, so the flow continues to the privacy notice.
                            if (_result.IsError() && _result.ErrorCode != "0000")
                            {
                                process = false;
                                // A null IsUnsuccessPage counts as false, so the error is shown in
                                // a dialog and the user stays on this page.
                                if (_result.IsUnsuccessPage.GetValueOrDefault())
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PushAsync(new NDIDExistingUnsuccessPage(_result));
                                    });
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, _result);
                                }

                                FullWaitingSign.RemoveWaitingSign(this);
                            }

                            if (process == true)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Checks whether the privacy notice must be shown for the NDID
                                    // flow before looking at stored consent.
                                    var noticeResult = await PrinoMex.Current.Connection.NDIDGetPrivacyNotice(NDID.NDIDPDPAHelper.NDIDFlow);
                                    if (!noticeResult.IsError())
                                    {
                                        // Only ShowStatus == true opens the privacy page. A null
                                        // or false status falls through to the consent check.
                                        if (noticeResult.ShowStatus != null && noticeResult.ShowStatus == true)
                                        {
                                            await Navigation.PushAsync(new Views.NDID.NDIDPDPAPrivacyPage(noticeResult.PrivacyNotice));
                                            FullWaitingSign.RemoveWaitingSign(this);
                                        }
                                        else
                                        {
                                            var result = await PrinoMex.Current.Connection.NDIDGetConsent(NDID.NDIDPDPAHelper.NDIDFlow);
                                            if (!result.IsError())
                                            {
                                                // ConsentResult true opens the consent page. Null or
                                                // false skips consent and goes straight to the steps
                                                // page.
                                                if (result.ConsentResult != null && result.ConsentResult == true)
                                                {
                                                    await Navigation.PushAsync(new Views.NDID.NDIDPDPAConsentPage(result)); FullWaitingSign.RemoveWaitingSign(this);
                                                }
                                                else
                                                {

                                                    // Production builds always open the steps page.
                                                    // Other builds open it too, unless
                                                    // NDIDUtils.IsMockMode is true, in which case the
                                                    // mock page opens instead.
                                                    if(PrinoMex.IsProductionBuild){
                                                        await Navigation.PushAsync(new NDIDExistingStepsPage());
                                                    }else if(NDID.NDIDUtils.IsMockMode == false){
                                                        await Navigation.PushAsync(new NDIDExistingStepsPage());
                                                    }else{
                                                        await Navigation.PushAsync(new NDID.MockMode(true));
                                                    }
                                                    FullWaitingSign.RemoveWaitingSign(this);
                                                }
                                            }
                                            else
                                            {
                                                await Navigation.PushAsync(new NDIDExistingUnsuccessPage(result));
                                                FullWaitingSign.RemoveWaitingSign(this);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new NDIDExistingUnsuccessPage(noticeResult));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }

                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                        }
                    }
                }
                finally
                {
                    // Also removes the sign when the user cancels the alert or the page is no
                    // longer on top of the stack, because those paths push nothing.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page stays put.
            return true;
        }

        /// <summary>
        /// Mirrors the select-all box. UpdateNextButton resets it to false whenever either term is
        /// unticked, so the next select-all tap ticks both.
        /// </summary>
        private bool isCheckAllTerm { get; set; }
        private bool isCheckEsigTerm { get; set; }
        private bool isCheckOpenTerm { get; set; }

        /// <summary>
        /// Returns the term page address for the current language: the Thai path when Language is
        /// "th", otherwise the English path. It returns "" when the request fails, and null when
        /// the chosen path is null.
        /// </summary>
        private async Task<string> OnLoadTerms(string subtypeterm)
        {
            string termUrl = "";
            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                termUrl = PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN;
                if (termUrl != null && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    // Paths that start with "~" are relative to the server. For example,
                    // "~/terms/a.html" becomes ServerUrl + NDIDServicePath + "/terms/a.html", with
                    // only the leading "~" dropped.
                    termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                }
            }
            else
            {
                // Also reached when terms is null, and in that case the alert shows the
                // unexpected-error message.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage ?? StringResources.error_message_unexpected, StringResources.button_ok));
            }
            return termUrl;
        }

        private async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!isLoaded)
                {
                    isLoaded = true;

                    // Expects the sender to be an Image whose first gesture recognizer is a
                    // TapGestureRecognizer carrying the term subtype string as its
                    // CommandParameter. Any other shape throws, and the catch below swallows it.
                    Image btnImage = (Image)sender;
                    var tapGesture = (TapGestureRecognizer)btnImage.GestureRecognizers[0];
                    var subtypeTerm = (string)tapGesture.CommandParameter;

                    // Whatever OnLoadTerms returns, including "" after a failed request, is passed
                    // on as the review page Uri.
                    string termUrl = await OnLoadTerms(subtypeTerm);

                    await Navigation.PushAsync(new NDID.NDIDReviewOpenAccountTermPage
                    {
                        Uri = termUrl,
                        TitlePage = NDIDResources.openaccountterm_title
                    });

                    isLoaded = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps the select-all tick and the Next button in step with the two individual flags.
        /// Both change only when both terms are ticked.
        /// </summary>
        private void UpdateNextButton()
        {
            if (isCheckEsigTerm && isCheckOpenTerm)
                AllCheckBoxTick.IsVisible = true;
            else
            {
                isCheckAllTerm = false;
                AllCheckBoxTick.IsVisible = false;
            }

            if (isCheckEsigTerm && isCheckOpenTerm)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        private void OnAllCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {

                // Toggles from the select-all state, not from the individual flags. For example,
                // with e-signature ticked and open-account unticked, isCheckAllTerm is false, so a
                // tap ticks both. A second tap then unticks both.
                Device.BeginInvokeOnMainThread(() =>
                {
                    isCheckAllTerm = !isCheckAllTerm;
                    isCheckEsigTerm = isCheckAllTerm;
                    isCheckOpenTerm = isCheckAllTerm;

                    AllCheckBoxTick.IsVisible = isCheckAllTerm;
                    CheckboxEsigTermTick.IsVisible = isCheckAllTerm;
                    CheckboxOpenTermTick.IsVisible = isCheckAllTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception ex)
            {

            }
        }

        private void CheckboxEsigTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Flips only the e-signature flag and its tick. UpdateNextButton then recomputes
                // the select-all tick and the Next button.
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

        private void CheckboxOpenTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Flips only the open-account flag and its tick, then recomputes the select-all
                // tick and the Next button the same way.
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
