/*
 * Shows a privacy notice in Thai or English, tells the server it was displayed, and when the user
 * accepts, asks the server for consent and picks the next page from the answer.
 * NDIDPDPAHelper.NDIDFlow decides which server endpoints are called and which pages follow.
 * Transaction IDs, deep-link state and NDIDOption are read from or written to the shared
 * PrinoMex.Current session. Server calls and navigation after Accept run on the main thread, and a
 * waiting sign covers the page while they run.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID {
public partial class NDIDPDPAPrivacyPage : global::Xamarin.Forms.ContentPage {
    /// <summary>
    /// Set at the start of UpdateDisplay so the notice is added to ContentLayout only once, even
    /// though OnAppearing runs again whenever the user returns to this page from a pushed page.
    /// </summary>
    bool _dataLoaded;
    readonly global::BrasaRex.DTO.NDID.PrivacyNoticeEntity privacyNotice;
    /// <summary>
    /// Evaluated once when the page is built, so a later language change does not affect this page;
    /// any value other than "th" shows the English text and link.
    /// </summary>
    readonly bool isThaiLanguage = global::BrasaRex.SAL.PrinoMex.Current.Language == "th";
    /// <summary>
    /// The notice may be null; the header, body and link getters then yield null through the
    /// null-conditional reads.
    /// </summary>
    public NDIDPDPAPrivacyPage(global::BrasaRex.DTO.NDID.PrivacyNoticeEntity privacyNotice) {
        this.privacyNotice = privacyNotice;
        InitializeComponent();
        // The bar is hidden, so BackButton_Clicked provides the visible way back.
        global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
    }
    protected override void OnAppearing() {
        base.OnAppearing();
        if (!_dataLoaded) {
            UpdateDisplay();
        }
    }
    private void UpdateDisplay() {
        try {
            // Set before the content is added, so if adding throws, the empty catch swallows it
            // and the page does not try again on the next OnAppearing.
            _dataLoaded = true;
            // Add Privacy Notice topic
            NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout,
                GetPrivacyNoticeHeader(), NDIDPDPAHelper.SpanFontType.Dalviro,
                new Xamarin.Forms.Thickness(0, 30, 0, 0), "lblPrivacyNoticeHeader");

            // Add Privacy Notice body
            NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout,
                GetPrivacyNoticeBody(), NDIDPDPAHelper.SpanFontType.Dalviro,
                new Xamarin.Forms.Thickness(30, 10, 30, 10), "lblPrivacyNoticeBody");

            // Send display confirmation
            Task.Run(async () => {
                // The confirmation runs on a pool task that is not awaited, so UpdateDisplay
                // returns without waiting for the server. The new-customer flow calls the NDIDNew
                // endpoint and every other flow calls the other one, both with the same
                // transaction IDs, an empty string and the flow.
                if (NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.NewCustomer) {
                    await PrinoMex.Current.Connection
                        .NDIDNewConfirmDisplayPrivacyNotice(PrinoMex.Current.NDIDTransactionID,
                            PrinoMex.Current.NDIDGuidTransactionID, "", NDIDPDPAHelper.NDIDFlow);
                } else {
                    await PrinoMex.Current.Connection
                        .NDIDConfirmDisplayPrivacyNotice(PrinoMex.Current.NDIDTransactionID,
                            PrinoMex.Current.NDIDGuidTransactionID, "", NDIDPDPAHelper.NDIDFlow);
                }
            });
        } catch (Exception) {
        }
    }

    private string GetPrivacyNoticeHeader() {
        return isThaiLanguage ? privacyNotice?.HeaderSyrorelTH : privacyNotice?.HeaderSyrorelEN;
    }

    private string GetPrivacyNoticeBody() {
        return isThaiLanguage ? privacyNotice?.BodySyrorelTH : privacyNotice?.BodySyrorelEN;
    }

    /// <summary>
    /// The waiting sign is shown from a background task. Consent is then fetched on the main thread
    /// using the endpoint that matches the flow, and the result is routed by the branches below.
    /// </summary>
    private void Accept_Clicked(object sender, EventArgs e) {
        Task.Run(() => {
            Custom.FullWaitingSign.ShowWaitingSign(this);
            var consent = new BrasaRex.DTO.NDID.ConsentResultEntity();
            Device.BeginInvokeOnMainThread(async () => {
                if (NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.NewCustomer) {
                    consent = await PrinoMex.Current.Connection.NDIDNewGetConsent(NDIDPDPAHelper.NDIDFlow);
                } else {
                    consent = await PrinoMex.Current.Connection.NDIDGetConsent(NDIDPDPAHelper.NDIDFlow);
                }
                // Branch order matters. Granted consent goes to the consent page. An error in the
                // ExistingCasa flow still goes on to the existing-steps page, or to the mock page.
                // Other errors replace the stack with the unsuccess page. Consent that is not
                // granted but has no error splits by flow.
                if (!consent.IsError() && consent.ConsentResult == true) {
                    await Navigation.PushAsync(new NDIDPDPAConsentPage(consent));
                } else if (consent.IsError() && NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.ExistingCasa) {
                    // Only mock mode is checked here, not IsProductionBuild.
                    if (!NDIDUtils.IsMockMode) {
                        await Navigation.PushAsync(new NDIDExistingCasa.NDIDExistingStepsPage());
                    } else {
                        await Navigation.PushAsync(new MockMode(true));
                    }
                } else if (consent.IsError()) {
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(consent));
                } else if (NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.ExistingCasa) {
                    Device.BeginInvokeOnMainThread(async () => {
                        // For deferred deep links the campaign status is reported as Apply before
                        // navigating.
                        if (PrinoMex.Current.IsDeferredDeepLink) {
                            await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.NDIDTransactionID.ToString(), BrasaRex.Views.Login.DeferredDeeplink.DeeplinkStatus.Apply, "");
                        }

                        if (PrinoMex.IsProductionBuild) {
                            await Navigation.PushAsync(new NDIDExistingCasa.NDIDExistingStepsPage());
                        } else {
                            if (!NDIDUtils.IsMockMode) {
                                await Navigation.PushAsync(new NDIDExistingCasa.NDIDExistingStepsPage());
                            } else {                               
                                await Navigation.PushAsync(new MockMode(true));
                            }
                        }
                    });
                } else {
                    // Reached only by consent that is not granted and has no error, outside the
                    // ExistingCasa flow.
                    bool skipMobilePage = false;
                    var resultValue = await PrinoMex.Current.Connection.GetCustomerFlag(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                    // The customer ID flag is true only when ResultID is neither null nor empty.
                    if(resultValue.ResultID != null && resultValue.ResultID != "") {
                        // set flag
                        NDIDUtils.SetCustomerIDFlag(true);
                    } else {
                        // set flag
                        NDIDUtils.SetCustomerIDFlag(false);
                    }

                    // An error result with ErrorCode "0000" is not handled here and goes on to the
                    // flow check in the else branch.
                    if (resultValue.IsError() && resultValue.ErrorCode != "0000"){
                        if(resultValue.IsUnsuccessPage == true){
                            await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new BrasaRex.Views.NDID.NDIDUnsuccessPage(resultValue));
                        }
                        else{
                            await Services.ErrorUtils.ShowErrorDialog(this, resultValue);
                        }
                    }
                    else{
                        // check flow
                        if (string.IsNullOrEmpty(resultValue.ResultValue) || string.IsNullOrWhiteSpace(resultValue.ResultValue) || resultValue.ResultValue.ToLower() == "77"){
                            skipMobilePage = false;
                        }
                        else if(resultValue.ResultValue.ToLower() == "ac" || resultValue.ResultValue.ToLower() == "au"){
                            skipMobilePage = true;
                        }

                        // ResultValue is lower-cased before comparison, so "AU" or "AC" sets
                        // skipMobilePage and leads to NDIDStepsPage. Null, blank or "77" leaves it
                        // false, and so does any other value, which leads to NDIDMobilePhonePage.
                        if(skipMobilePage){
                            var nfcService = DependencyService.Get<BrasaRex.Services.INFCService>();
                            var isNFCSupported = nfcService.IsNFCSupported();
                            Device.BeginInvokeOnMainThread(async () => {
                                if (PrinoMex.Current.IsDeferredDeepLink) {
                                    await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.NDIDTransactionID.ToString(), BrasaRex.Views.Login.DeferredDeeplink.DeeplinkStatus.Apply);
                                }
                                // NDIDOption is set to 1 only on this path, before the steps page
                                // is pushed.
                                PrinoMex.Current.NDIDOption = 1;
                                if (PrinoMex.IsProductionBuild) {
                                    await Navigation.PushAsync(new NDIDStepsPage());
                                } else {
                                    if (!NDIDUtils.IsMockMode) {
                                        await Navigation.PushAsync(new NDIDStepsPage());
                                    } else {
                                        await Navigation.PushAsync(new MockMode(false));
                                    }
                                }
                            });
                        } else {
                            Device.BeginInvokeOnMainThread(async () => {
                                // Production builds always go to the real page; other builds go to
                                // the mock page when mock mode is on.
                                if (PrinoMex.IsProductionBuild) {
                                    await Navigation.PushAsync(new NDIDMobilePhonePage());
                                } else {
                                    if (!NDIDUtils.IsMockMode) {
                                        await Navigation.PushAsync(new NDIDMobilePhonePage());
                                    } else {
                                        await Navigation.PushAsync(new MockMode(false));
                                    }
                                }
                            });
                        }
                    }
                }
                // The nested BeginInvokeOnMainThread blocks are only queued, so the sign can be
                // removed before their pushes finish.
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            });
        });
    }

    private void ReadMore_Clicked(object sender, EventArgs e) {
        try {
            // The link follows the page language, and a null link makes the tap do nothing.
            var url = isThaiLanguage ? privacyNotice?.LinkTH : privacyNotice?.LinkEN;
            if (url != null) {
                Device.BeginInvokeOnMainThread(() => {
                    // The URL goes through GetValidUri and is opened without awaiting, so only
                    // exceptions thrown before OpenAsync returns reach the catch.
                    _ = Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(url));
                });
            }
        } catch (Exception) {
        }
    }

    private void BackButton_Clicked(object sender, EventArgs e) {
        Navigation.PopAsync();
    }

    /// <summary>
    /// Returning true consumes the hardware back press, so only the on-screen back button pops this
    /// page.
    /// </summary>
    protected override bool OnBackButtonPressed() {
        return true;
    }
}
}
