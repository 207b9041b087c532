/*
 * A Xamarin.Forms page where an existing customer must tick two consents, the e-signature terms
 * and the account-opening terms, before Next is enabled. The individual checkboxes and an "all"
 * checkbox each toggle flags and then call UpdateNextButton, which keeps the combined tick and the
 * Next button in step. Term documents can be opened, and their URLs are resolved by OnLoadTerms.
 * On confirmation, NextButton_Clicked submits both flags with the transaction IDs held on
 * PrinoMex.Current and fetches the PDPA consent. It then pushes the consent page, the steps page
 * or an unsuccess page, and removes the waiting sign in its finally block.
 */
using BrasaRex.DTO;
using System;
using System.Threading.Tasks;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingOpenAccountTermAndConAgreePage_new : ContentPage
    {
        /// <summary>
        /// Guards OpenTermDetail_Clicked so that repeated taps while a term URL is loading do not
        /// push several review pages; it is cleared after the push completes.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// State of the combined checkbox, toggled by OnAllCheckBoxClicked and forced to false by
        /// UpdateNextButton whenever either individual consent is unticked.
        /// </summary>
        bool isCheckAllTerm { get; set; }
        /// <summary>
        /// Sent to SubmitConsentExistingJHW as its isFirstTime argument.
        /// </summary>
        bool isCheckEsigTerm { get; set; }
        /// <summary>
        /// Sent to SubmitConsentExistingJHW as its isCheck argument.
        /// </summary>
        bool isCheckOpenTerm { get; set; }
        string termID;

        bool _nextButtonClicked = false;

        public JHWExistingOpenAccountTermAndConAgreePage_new()
        {
            InitializeComponent();

            // The navigation bar is hidden, so leaving the page goes through BackButton_Clicked or
            // the pushes made after submission.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            // Clears any waiting sign still shown, for example when the user comes back from a
            // page pushed by NextButton_Clicked.
            FullWaitingSign.RemoveWaitingSign(this);
            _nextButtonClicked = false;
            PrinoMex.Current.PostPageViewJadhai("JHTnCAccept", "JHApplyAccount_ExistCust");
        }

        void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            Navigation.PopAsync();
        }

        async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Both IDs come from shared app state set earlier in the flow; if the Convert.ToInt32
            // call below fails, the exception is handled by the catch block.
            var transactionId = PrinoMex.Current.JHWTransactionID;
            var guidTransactionId = PrinoMex.Current.JHWGuidTransactionID;

            bool answer = await DisplayAlert(JHWResources.existingopenaccountcusinfopage_alert_title, JHWResources.existingopenaccountcusinfopage_alert_details, JHWResources.existingopenaccountcusinfopage_alert_accept, JHWResources.existingopenaccountcusinfopage_alert_cancel);
            // The sign is shown even when the user cancels the dialog; the finally block removes
            // it in every case.
            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                if (answer)
                {
                    // Submission only runs while this page is on top of the navigation stack.
                    if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWExistingOpenAccountTermAndConAgreePage_new)
                    {
                        var isFirstTime = isCheckEsigTerm;
                        var isCheck = isCheckOpenTerm;
                        bool process = true;

                        // Only two consent flags carry user input; the other four boolean
                        // arguments are always false here.
                        var result = await PrinoMex.Current.Connection.SubmitConsentExistingJHW(Convert.ToInt32(transactionId), guidTransactionId, isFirstTime, false, isCheck, false, false, false);

                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            // Both conditions must hold, so an error result whose ErrorCode is
                            // "0000" is not treated as a failure and continues to the consent
                            // lookup.
                            if (result.IsError() && result.ErrorCode != "0000")
                            {
                                process = false;

                                if (result.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PushAsync(new JHWExistingUnsuccessPage(result));
                                    });
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog((Page)this, result);
                                }
                                FullWaitingSign.RemoveWaitingSign(this);
                            }

                            // The deep-link status update is outside the error branch, so it runs
                            // after a submit whether or not the submit failed.
                            if (PrinoMex.Current.IsDeferredDeepLink)
                            {
                                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.JHWTransactionID.ToString(), Login.DeferredDeeplink.DeeplinkStatus.Apply, "", null);
                            }

                            if (process)
                            {
                                result.ErrorMessage = "Success";
                                result.ErrorCode = "0001";

                                var getConsent = await PrinoMex.Current.Connection.GetPDPAConsentJadhaiExisting(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                // A null or failed consent response is passed to the unsuccess
                                // page as it is.
                                if (getConsent != null && !getConsent.IsError())
                                {
                                    // When ConsentResult is true, the PDPA consent page is shown
                                    // first with an existing-customer callback; otherwise the flow
                                    // goes directly to the steps page.
                                    if (getConsent.ConsentResult == true)
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        var callback = new JHWPDPAConsentCallbackExisting();
                                        await Navigation.PushAsync(new JHWPDPAConsentPage(getConsent, callback, false));
                                    }
                                    else
                                    {
                                        if (process)
                                        {
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                NavigateToStepsPage();
                                            });
                                        }
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PushAsync(new JHWExistingUnsuccessPage(getConsent));
                                    });
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The waiting sign is removed only after the push completes.
        /// </summary>
        async void NavigateToStepsPage()
        {
            await Navigation.PushAsync(new JHWExistingStepsPage());

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Fetches the term content for the given subtype and picks the Thai path when the language
        /// is "th", otherwise the English path. A path starting with "~" is made absolute:
        /// "~/t.html" becomes ServerUrl + NDIDServicePath + "/t.html". On failure it shows an alert
        /// with the error message and returns an empty string.
        /// </summary>
        private async Task<string> OnLoadTerms(string subtypeterm)
        {
            string termUrl = "";
            WebContentEntity terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                termUrl = PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN;
                if (termUrl != null && termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }
            return termUrl;
        }

        async void OpenTermDetail_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!isLoaded)
                {
                    isLoaded = true;
                    // The sender must be an Image whose first gesture recognizer is a
                    // TapGestureRecognizer carrying the term subtype; otherwise the cast throws
                    // and the catch below ends the handler.
                    var param = (string)((TapGestureRecognizer)((Image)sender).GestureRecognizers[0]).CommandParameter;

                    var uri = await OnLoadTerms(param);

                    await Navigation.PushAsync(new JHWReviewOpenAccountTermPage
                    {
                        TitlePage = JHWResources.openaccountterm_title,
                        Uri = uri
                    });

                    isLoaded = false;
                }
            }
            catch (Exception)
            {

            }
        }

        void UpdateNextButton()
        {
            if (isCheckEsigTerm && isCheckOpenTerm)
            {
                AllCheckBoxTick.IsVisible = true;
            }
            else
            {
                // Keeps the "all" toggle consistent: if both consents were ticked through "all"
                // and the user then unticks one, this flag becomes false, so the next "all" tap
                // ticks both again instead of clearing them.
                isCheckAllTerm = false;
                AllCheckBoxTick.IsVisible = false;
            }

            // Next is enabled only when both consents are ticked, the same condition that shows
            // the combined tick.
            if (isCheckEsigTerm && isCheckOpenTerm)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        void OnAllCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The new state is copied to both consents, so with only the e-signature box
                    // ticked (all flag false), one tap ticks both.
                    isCheckAllTerm = !isCheckAllTerm;
                    isCheckEsigTerm = isCheckAllTerm;
                    isCheckOpenTerm = isCheckAllTerm;
                    AllCheckBoxTick.IsVisible = isCheckAllTerm;
                    CheckboxEsigTermTick.IsVisible = isCheckAllTerm;
                    CheckboxOpenTermTick.IsVisible = isCheckAllTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        void CheckboxEsigTerm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Toggling a single consent does not set isCheckAllTerm; UpdateNextButton only
                    // shows the combined tick when both are ticked.
                    isCheckEsigTerm = !isCheckEsigTerm;
                    CheckboxEsigTermTick.IsVisible = isCheckEsigTerm;

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        void CheckboxOpenTerm_Clicked(object sender, EventArgs e)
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
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page can only be left through
        /// BackButton_Clicked or forward navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
