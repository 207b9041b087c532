/*
 * Shows a terms page with four term checkboxes and a select-all toggle, and enables Next only
 * while all four are ticked. Tapping an info image reads a term subtype from that image, resolves
 * its URL with OnLoadTerms and pushes a review page. Next sends the four consent flags with the
 * transaction ids held on PrinoMex.Current, then runs a chain of server checks on the main thread:
 * privacy notice when logged out, then PDPA consent, then the customer flag. Each check can send
 * the user to another page. The _nextButtonClicked guard blocks repeat submissions until
 * OnAppearing or an error dialog clears it.
 */
using BrasaRex.DTO;
using BrasaRex.Restful.Entities;
using BrasaRex.SAL;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Resources.Helpers;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using BrasaRex.Restful;
using BrasaRex.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountTermPage : ContentPage
    { 
        /// <summary>
        /// The four term flags mirror the visible tick images. isCheckAllTerm holds the select-all
        /// state, and UpdateNextButton forces it false whenever any term is unticked. isLoaded
        /// guards OpenTermDetail_Clicked against double taps.
        /// </summary>
        private bool isLoaded = false, isCheckAllTerm, isCheckOpenSYRORELTerm, isCheckNDIDTerm, isCheckEsigTerm, isCheckOpenTerm;
        private string termID;

        public JHWOpenAccountTermPage()
        {
            PrinoMex.Current.PostPageViewJadhai("JHTnCAccept", "JHApplyAccount_NewCust");
            InitializeComponent();

            // Hides the platform navigation bar; since OnBackButtonPressed consumes the hardware
            // back key, the page is left through BackButton_Clicked or the Next flow.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Set on the first Next tap and cleared by OnAppearing or after an error dialog, so a
        /// repeat tap while a submission is in flight only shows the waiting sign.
        /// </summary>
        bool _nextButtonClicked = false;
        protected override void OnAppearing()
        {     
            // Coming back to this page from a pushed page re-arms Next and clears any waiting sign
            // left from the last submission.
            _nextButtonClicked = false;
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            Navigation.PopAsync();
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            // Posted to the main thread and shown on every tap, including repeat taps that the
            // guard below ignores.
            Device.BeginInvokeOnMainThread(async () => {
                FullWaitingSign.ShowWaitingSign(this);
            });

            if (!_nextButtonClicked)
            {
                _nextButtonClicked = true;

                try
                {
                    // Task.Run is not awaited, so the finally block runs as soon as the work is
                    // queued, not after the server calls finish. The network call runs off the UI
                    // thread, and every page change is sent back through BeginInvokeOnMainThread.
                    Task.Run(async () =>
                    {
                        var transactionId = PrinoMex.Current.JHWTransactionID;
                        var guidTransactionId = PrinoMex.Current.JHWGuidTransactionID;
                        // The flags are read when the task starts; UpdateNextButton enables Next
                        // only when all four are true.
                        var esig = isCheckEsigTerm;
                        var openAcc = isCheckOpenSYRORELTerm;
                        var openTrad = isCheckOpenTerm;
                        var ndid = isCheckNDIDTerm;

                        // process records whether the flow may go on; each failed step sets it
                        // false so the later blocks are skipped. skipMobilePage chooses between
                        // JHWStepsPage and JHWMobilePhonePage at the end.
                        var process = true;
                        var skipMobilePage = false;
                        // Argument order matters: esig, openAcc, openTrad, a false literal, ndid,
                        // then another false literal.
                        var submitConsent = await PrinoMex.Current.Connection.SubmitConsentJHW(transactionId, guidTransactionId, esig, openAcc, openTrad, false, ndid, false);


                        Device.BeginInvokeOnMainThread(async () => {
                            // Any error, or any code other than "0000", counts as failure. The
                            // stack is replaced with JHWUnsuccessPage when the result asks for
                            // that; otherwise an error dialog is shown and Next is re-armed so the
                            // user can retry.
                            if (submitConsent.IsError() || submitConsent.ErrorCode != "0000")
                            {
                                process = false;
                                FullWaitingSign.RemoveWaitingSign(this);

                                if (submitConsent.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(submitConsent));
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, submitConsent);
                                    _nextButtonClicked = false;
                                }
                            }

                            if (process)
                            {
                                submitConsent.ErrorMessage = "Success";
                                submitConsent.ErrorCode = "0001";

                                ShowResultEntity showStatus = new ShowResultEntity();
                                // Only logged-out users get the privacy-notice lookup; for
                                // logged-in users showStatus stays a new empty entity and is not
                                // read.
                                if (!PrinoMex.Current.Connection.LoggedIn)
                                {
                                    showStatus = await PrinoMex.Current.Connection.GetPrivacyNotic(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                }

                                // Goes on when the user is logged in or the privacy-notice lookup
                                // succeeded; otherwise the else branch sends the user to
                                // JHWUnsuccessPage with that result.
                                if (PrinoMex.Current.Connection.LoggedIn || (showStatus != null && !showStatus.IsError()))
                                {
                                    if (!PrinoMex.Current.Connection.LoggedIn)
                                    {

                                        // When a notice must be shown, this method stops here and
                                        // hands over to JHWPDPAPrivacyNoticePage without running
                                        // the rest of the chain.
                                        if (showStatus.ShowStatus == true && showStatus.PrivacyNotice != null)
                                        {
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            await Navigation.PushAsync(new JHWPDPAPrivacyNoticePage(showStatus.PrivacyNotice));

                                            return;
                                        }
                                    }

                                    // The PDPA result picks the next step. ConsentResult true with
                                    // a non-empty ConsentGroup opens the consent page.
                                    // ConsentResult false with code "C003" goes on to the
                                    // customer-flag check. Any other successful result ends with
                                    // no navigation, and a null or failed result goes to
                                    // JHWUnsuccessPage.
                                    var pdpaConsentJadhai = await PrinoMex.Current.Connection.GetPDPAConsentJadhai(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                    if (pdpaConsentJadhai != null && !pdpaConsentJadhai.IsError())
                                    {
                                        if (pdpaConsentJadhai.ConsentResult == true && pdpaConsentJadhai.ConsentGroup != null
                                            && pdpaConsentJadhai.ConsentGroup.Count > 0)
                                        {
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            JHWPDPAConsentCallback consentCallback = new JHWPDPAConsentCallback();
                                            await Navigation.PushAsync(new JHWPDPAConsentPage(pdpaConsentJadhai, consentCallback, false));
                                        }
                                        else if (pdpaConsentJadhai.ConsentResult == false && pdpaConsentJadhai.ErrorCode == "C003")
                                        {
                                            ResultEntity getCustomerFlag = new ResultEntity();
                                            if (process)
                                            {
                                                // A non-empty ResultID sets the customer-ID flag
                                                // true through JHWUtils, and a null or empty one
                                                // sets it false. The flag is written before the
                                                // error check below runs.
                                                getCustomerFlag = await PrinoMex.Current.Connection.GetCustomerFlag(transactionId, guidTransactionId);
                                                if (getCustomerFlag.ResultID != null && getCustomerFlag.ResultID != "")
                                                {
                                                    JHWUtils.SetCustomerIDFlag(true);
                                                }
                                                else
                                                {
                                                    JHWUtils.SetCustomerIDFlag(false);
                                                }
                                            }

                                            if (process)
                                            {
                                                // A failure here needs both IsError() and a code
                                                // other than "0000". This branch does not re-arm
                                                // Next, so a retry depends on OnAppearing clearing
                                                // _nextButtonClicked.
                                                if (getCustomerFlag.IsError() && getCustomerFlag.ErrorCode != "0000")
                                                {
                                                    process = false;
                                                    FullWaitingSign.RemoveWaitingSign(this);

                                                    if (getCustomerFlag.IsUnsuccessPage == true)
                                                    {
                                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(getCustomerFlag));
                                                    }
                                                    else
                                                    {
                                                        await ErrorUtils.ShowErrorDialog(this, getCustomerFlag);
                                                    }
                                                }
                                            }

                                            if (process)
                                            {
                                                // ResultValue is compared after ToLower. Empty,
                                                // whitespace or "77" keeps the mobile page, "ac" or
                                                // "au" skips it, and any other value also leaves
                                                // skipMobilePage false. For example, "AU" lowers to
                                                // "au" and sets skipMobilePage true.
                                                if (string.IsNullOrEmpty(getCustomerFlag.ResultValue) || string.IsNullOrWhiteSpace(getCustomerFlag.ResultValue) || getCustomerFlag.ResultValue.ToLower() == "77")
                                                {
                                                    skipMobilePage = false;
                                                }
                                                else if (getCustomerFlag.ResultValue.ToLower() == "ac" || getCustomerFlag.ResultValue.ToLower() == "au")
                                                {
                                                    skipMobilePage = true;
                                                }
                                            }

                                            if (process && skipMobilePage)
                                            {
                                                DependencyService.Get<INFCService>().IsNFCSupported();
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    // A session that came from a deferred deep link
                                                    // first has its campaign status set to Apply and
                                                    // awaited. Only then are JHWOption set to 1 and
                                                    // JHWStepsPage pushed.
                                                    if (PrinoMex.Current.IsDeferredDeepLink)
                                                    {
                                                        await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(
                                                            PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.JHWTransactionID.ToString(),
                                                            Views.Login.DeferredDeeplink.DeeplinkStatus.Apply);
                                                    }

                                                    PrinoMex.Current.JHWOption = 1;
                                                    await Navigation.PushAsync(new JHWStepsPage());
                                                });
                                            }

                                            if (process && !skipMobilePage)
                                            {
                                                // Every other successful outcome of the
                                                // customer-flag check sends the user to
                                                // JHWMobilePhonePage.
                                                await Navigation.PushAsync(new JHWMobilePhonePage());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(pdpaConsentJadhai));
                                    }
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(showStatus));
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                            }
                        });
                    });
                }
                finally
                {
                    // Runs once the task is queued and does not wait for the submission, so the
                    // result handlers above remove the sign again before they navigate or show
                    // dialogs.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button.
            return true;
        }

        /// <summary>
        /// isLoaded blocks further taps until the review page has been pushed. Any exception is
        /// swallowed by the empty catch, and isLoaded is not reset on that path.
        /// </summary>
        private async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!isLoaded)
                {
                    isLoaded = true;
                    // The subtype comes from the CommandParameter of the first gesture recognizer
                    // on the tapped Image. Each info image must therefore be an Image whose first
                    // recognizer is a TapGestureRecognizer carrying a string.
                    string subtypeterm = (string)(((TapGestureRecognizer)((Image)sender).GestureRecognizers[0]).CommandParameter);
                    // url is empty when the lookup fails, and the review page is still pushed with
                    // it.
                    string url = await OnLoadTerms(subtypeterm);

                    await Navigation.PushAsync(new JHWReviewOpenAccountTermPage
                    {
                        TitlePage = JHWResources.openaccountterm_title,
                        Uri = url
                    });
                    isLoaded = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves the term page URL for a subtype in the current language: "th" uses HTMLPathTH
        /// and any other language uses HTMLPathEN. A path starting with "~" is made absolute; for
        /// example, "~/t/a.html" becomes ServerUrl + NDIDServicePath + "/t/a.html". On failure an
        /// alert shows the server message and an empty string is returned.
        /// </summary>
        private async Task<string> OnLoadTerms(string subtypeterm)
        {
            string termUrl = "";

            var termsResult = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            if (termsResult != null && !termsResult.IsError())
            {
                termUrl = PrinoMex.Current.Language == "th" ? termsResult.HTMLPathTH : termsResult.HTMLPathEN;
                if (termUrl != null && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                }
            }
            else {
                // The alert is posted to the main thread and not awaited, so the empty URL is
                // returned at once.
                Device.BeginInvokeOnMainThread(async () => {
                    await App.Current.MainPage.DisplayAlert(null, termsResult.ErrorMessage, StringResources.button_ok);
                });
            }

            return termUrl;
        }

        #region events
        /// <summary>
        /// Recomputes the derived UI from the four flags: both the select-all tick and the Next
        /// button follow whether every term is ticked. When any term is unticked, isCheckAllTerm is
        /// reset so the next select-all tap ticks every term.
        /// </summary>
        private void UpdateNextButton() {
            if (isCheckOpenSYRORELTerm && isCheckNDIDTerm && isCheckEsigTerm && isCheckOpenTerm)
            {
                AllCheckBoxTick.IsVisible = true;
            }
            else
            {
                isCheckAllTerm = false;
                AllCheckBoxTick.IsVisible = false;
            }

            if (isCheckOpenSYRORELTerm && isCheckNDIDTerm && isCheckEsigTerm && isCheckOpenTerm)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Flips the select-all state and copies it to all four flags and their tick images, then
        /// calls UpdateNextButton. For example, with two terms ticked and isCheckAllTerm false, one
        /// tap ticks all four and enables Next; a second tap clears all four and disables it.
        /// </summary>
        private void OnAllCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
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
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each single-term handler flips its own flag, shows or hides its tick image to match, and
        /// calls UpdateNextButton so the select-all tick and Next stay consistent.
        /// </summary>
        private void CheckboxOpenSYRORELTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    isCheckOpenSYRORELTerm = !isCheckOpenSYRORELTerm;
                    CheckboxOpenSYRORELTermTick.IsVisible = isCheckOpenSYRORELTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same pattern for the NDID term flag and its tick image.
        /// </summary>
        private void CheckboxNDIDTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    isCheckNDIDTerm = !isCheckNDIDTerm;
                    CheckboxNDIDTermTick.IsVisible = isCheckNDIDTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same pattern for the Esig term flag and its tick image.
        /// </summary>
        private void CheckboxEsigTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    isCheckEsigTerm = !isCheckEsigTerm;
                    CheckboxEsigTermTick.IsVisible = isCheckEsigTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same pattern for the open term flag, which is sent as openTrad in the consent
        /// submission.
        /// </summary>
        private void CheckboxOpenTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    isCheckOpenTerm = !isCheckOpenTerm;
                    CheckboxOpenTermTick.IsVisible = isCheckOpenTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
