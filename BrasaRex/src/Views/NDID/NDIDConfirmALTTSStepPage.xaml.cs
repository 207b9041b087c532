/*
 * Shows a confirmation step for verifying identity through an alternative trust source, built from
 * a provider and a help link. Start asks the user to confirm, then fetches a QR code and barcode
 * for the current transaction on a background task. On success it writes the reference, expiry and
 * chosen provider into the shared PrinoMex.Current state and pushes the barcode page. On failure
 * it either replaces this page with an unsuccessful-result page or shows an error dialog. The
 * hardware back button is swallowed, so leaving depends on Cancel or on the flow moving forward.
 */
using BrasaRex.Controllers.NDID;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.NDID.Reference;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.Connections;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmALTTSStepPage : ContentPage
    {
        /// <summary>
        /// Replaced by the constructor argument; its names and company code feed the display name
        /// and the selected-provider state.
        /// </summary>
        IdentityProvideEntity _provider = new IdentityProvideEntity();
        /// <summary>
        /// Help link opened by ConfirmALTTSLink_Tapped; a null value means a tap does nothing.
        /// </summary>
        String url = "";
        private bool isShowiConfirm = false;
        private bool isShowCounterService = false;
        String moduleCode = "ALTTS";
        String configName = "";
        String thaiVans = "ThaiVans";
        String counterService = "7-11";

        public NDIDConfirmALTTSStepPage(
            IdentityProvideEntity provider,
            String link
        )
        {
            this._provider = provider;
            this.url = link;
            // Stores 3 in the shared ALTTS flow marker before the UI is built.
            PrinoMex.Current.CurrentFlowNameALTTS = 3;

            InitializeComponent();

            // With the bar hidden and back consumed, the Cancel button is the visible way out.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The reported page view depends on the shared CurrentFlowName: 1 and 2 send different
            // names, and any other value sends nothing.
            if (PrinoMex.Current.CurrentFlowName == 1)
                PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmInstruction", "ApplyNewAccountWithIConfirm");
            else if (PrinoMex.Current.CurrentFlowName == 2)
                PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmInstruction", "ApplyNewUserWithIConfirm");
        }


        private async void StartButton_Clicked(object sender, EventArgs eventArgs)
        {
            String displayName;
            // Thai names are used only when the language is "th", otherwise English; a non-empty
            // proxy or subsidiary name wins over the marketing name, so an empty
            // ProxyOrSubsidiaryNameEN yields MarketingNameEN.
            if (PrinoMex.Current.Language == "th")
            {
                if (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH))
                {
                    displayName = _provider.ProxyOrSubsidiaryNameTH;
                }
                else
                {
                    displayName = _provider.MarketingNameTH;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN))
                {
                    displayName = _provider.ProxyOrSubsidiaryNameEN;
                }
                else
                {
                    displayName = _provider.MarketingNameEN;
                }
            }

            String title = NDIDResources.confirmidensteps_confirmation.Replace("{provider}", "i-CONFIRM");
            var confirm = await DisplayAlert("", title, StringResources.button_ok, StringResources.button_Cancel);
            // Cancelling the dialog leaves the page as it is and sends no request.
            if (!confirm) return;
            next(displayName);
        }

        private void CancelButton_Clicked(object sender,
            EventArgs eventArgs)
        {
            // Pops only while this page is on top, so a late tap after navigating away cannot pop
            // some other page.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDConfirmALTTSStepPage)
            {
                Navigation.PopAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press.
            return true;
        }
        void next(  String displayName)
        {
            // The same top-of-stack guard stops a request from starting once another page has been
            // pushed.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDConfirmALTTSStepPage)
            {
                FullWaitingSign.ShowWaitingSign(this);

                Task.Run(async () =>
                {
                    // Taken before the request, so the stored start time is the moment before the
                    // network call.
                    DateTime now = DateTime.Now;
                    // The request is keyed by both transaction IDs held in shared state.
                    AlternativeEntity barcodeResult = await PrinoMex.Current.Connection.GetAlttsQRAndBarcode(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (barcodeResult.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // IsUnsuccessPage decides between swapping in the unsuccessful-result
                            // page and showing a dialog while staying here.
                            if (barcodeResult.IsUnsuccessPage == true)
                            {
                                await this.PushAndRemoveNavigationStack(new NDIDUnsuccessPage(
                                    result: barcodeResult
                                    ), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, barcodeResult);
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            // Shared state is filled before the barcode page is pushed, so that
                            // page and later steps can read it.
                            PrinoMex.Current.NDIDRPReferenceNumber = barcodeResult.refNo;
                            PrinoMex.Current.NDIDAltTrustSource = true;
                            PrinoMex.Current.NDIDStartDateTime = now;
                            PrinoMex.Current.NDIDExpireDateTime = Convert.ToDateTime(barcodeResult.ExpireDate);
                            PrinoMex.Current.NDIDSelectedIDP = _provider.CompanyCode;
                            // Uses the same proxy-over-marketing rule as StartButton_Clicked,
                            // storing both languages whatever the current language is.
                            PrinoMex.Current.NDIDSelectedIDPNameEN = (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN);
                            PrinoMex.Current.NDIDSelectedIDPNameTH = (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH);
                            await Navigation.PushAsync(new NDIDConfirmIdentityBarcodePage(
                                    barcodeResult: barcodeResult,
                                    displayname: displayName
                                    ));
                        });
                    }
                });
            }
        }

        private void ConfirmALTTSLink_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // Exceptions from building or opening the URI are swallowed, so a malformed link
                // makes the tap do nothing.
                if (this.url != null)
                {
                    Device.OpenUri(new Uri(this.url));
                }
            }
            catch { }
        }
    }
}
