/*
 * Confirms the user's choice of an alternative identity route, asks the server for a QR code and
 * barcode, then moves on to the barcode page. The constructor keeps the chosen provider and a
 * link, and sets the ALTTS flow marker in the shared PrinoMex.Current state. The start button asks
 * for confirmation and picks a display name, then next runs the request off the UI thread. On
 * success it writes the reference number, times and chosen provider into shared state before
 * pushing the barcode page. On failure it shows an unsuccess page or an error dialog.
 */
using BrasaRex.Custom;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZENDEREXConfirmALTTSStepPage : ContentPage
    {
        private BrasaRex.DTO.NDID.IdentityProvideEntity _provider = new BrasaRex.DTO.NDID.IdentityProvideEntity();
        private string url = "";
        string moduleCode = "ALTTS";
        string configName = "";
        string thaiVans = "ThaiVans";
        string counterService = "7-11";
        private bool isShowiConfirm = false;
        private bool isShowCounterService = false;
        /// <summary>
        /// The flow marker is set to 3 before InitializeComponent, so it is in place as soon as the
        /// page exists.
        /// </summary>
        public ZENDEREXConfirmALTTSStepPage(BrasaRex.DTO.NDID.IdentityProvideEntity provider, string link)
        {
            this._provider = provider;
            url = link;
            BrasaRex.SAL.PrinoMex.Current.CurrentFlowNameALTTS = 3;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Uses the proxy or subsidiary name in the current language and falls back to the
        /// marketing name. For example, with language "th" and an empty ProxyOrSubsidiaryNameTH,
        /// the result is MarketingNameTH. Any language other than "th" uses the EN fields.
        /// </summary>
        async void StartButton_Clicked(object sender, EventArgs eventArgs)
        {
            string displayName;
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
            // The placeholder is filled with the fixed text "i-CONFIRM", not with the display name
            // worked out above.
            var CfString = ZENDEREXResources.confirmidensteps_confirmation.Replace("{provider}", "i-CONFIRM");
            bool isConfirm = await DisplayAlert("", CfString, StringResources.button_ok, StringResources.button_Cancel);

            if (!isConfirm)
            {
                return;
            }

            next(displayName);
        }

        void CancelButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Pops only when this page type is the top of the stack, so a tap cannot pop a page
            // that was pushed over it.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ZENDEREXConfirmALTTSStepPage nextPage)
            {
                Navigation.PopAsync();
            }

        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page can only be left through
        /// its own buttons or by moving forward.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void next(string displayName)
        {

            // The request starts only while this page is topmost. After the barcode page has been
            // pushed, a later call does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ZENDEREXConfirmALTTSStepPage nextPage)
            {
                FullWaitingSign.ShowWaitingSign(this);
                PrinoMex.Current.PostEvent("DSavingApplyNewAccount", "ApplyNewAccountIdpInstructionVerify", "Y");

                // The network call runs on a background thread. Every UI change is sent back
                // through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    // The time is taken before the request, so JHWStartDateTime marks when the
                    // request was sent rather than when the reply came back.
                    var now = DateTime.Now;

                    // The transaction IDs come from shared state, which earlier steps of the flow
                    // must already have filled in.
                    var barcodeResult = await PrinoMex.Current.Connection.GetAlttsQRAndBarcode(BrasaRex.SAL.PrinoMex.Current.JHWTransactionID, BrasaRex.SAL.PrinoMex.Current.JHWGuidTransactionID);
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (barcodeResult.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            // กรณี remote ไม่ตรงตาม Flow ของ NDID
                            if (barcodeResult.IsUnsuccessPage == true)
                            {
                                // When the reply marks the failure as needing an unsuccess page,
                                // the user is sent to JHWUnsuccessPage. Any other error gets a
                                // generic dialog.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(barcodeResult), 1);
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
                            // Shared state is written before the push so that the barcode page and
                            // later steps can read it.
                            PrinoMex.Current.JHWRPReferenceNumber = barcodeResult.refNo;
                            PrinoMex.Current.JHWAltTrustSource = true;

                            PrinoMex.Current.JHWStartDateTime = now;
                            // Convert.ToDateTime parses the expiry string using the current
                            // culture.
                            PrinoMex.Current.JHWExpireDateTime = Convert.ToDateTime(barcodeResult.ExpireDate);

                            PrinoMex.Current.JHWSelectedIDP = _provider.CompanyCode;
                            // Both language names are stored, using the same fallback as the start
                            // button.
                            PrinoMex.Current.JHWSelectedIDPNameEN = !String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN;
                            PrinoMex.Current.JHWSelectedIDPNameTH = !String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH;

                            var pg = new JHWConfirmIdentityBarcodePage(barcodeResult, displayName, null);
                            await Navigation.PushAsync(pg);
                        });
                        
                    }
                });
            }
        }

        void ConfirmALTTSLink_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The link is opened only when it is non-null. Any exception from building the Uri
                // or opening it is swallowed, so a bad link does nothing.
                if(url != null)
                {
                    Device.OpenUri(new Uri(url));
                }
            }
            catch { }
        }
    }
}
