/*
 * Shows the chosen identity provider's verification steps in a web view, then, once the user
 * confirms a popup, submits a verification request and moves on to a waiting page. On first
 * appearance it fetches a list-of-values entry for the provider's company code on a background
 * thread. It picks the Thai or English value and turns a "~"-prefixed value into a full server
 * URL. Confirming the start popup calls next, which submits the request, checks an NDID config
 * lookup, works out an expiry time, writes the transaction state to the shared PrinoMex.Current
 * object and pushes the waiting page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWConfirmIdentityBankStepsPage : ContentPage
    {
        /// <summary>
        /// Supplied by the constructor. Its CompanyCode selects the steps content and popup
        /// message, and its names and IsIDPAgent flag are copied into shared state in next.
        /// </summary>
        private IdentityProvideEntity _provider;

        /// <summary>
        /// Set only after a successful fetch, so a failed load is retried the next time the page
        /// appears, while returning to a loaded page does not reload the web view.
        /// </summary>
        private bool _dataLoaded;
        private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Bindable busy flag that raises change notification so the page's indicator updates. It
        /// is cleared on a fetch error or when the web view reports a finished navigation.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        private string confirmMessage;

        public JHWConfirmIdentityBankStepsPage(IdentityProvideEntity provider)
        {
            _provider = provider;
            InitializeComponent();
            // With the navigation bar hidden and OnBackButtonPressed swallowing the hardware key,
            // the cancel button is the way back from this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                Task.Run(async () =>
                {
                    var result = await PrinoMex.Current.Connection.GetContentLOVTypeByIdp("STEP_IDP",
                        _provider.CompanyCode);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            IsActivityIndicatorRunning = false;
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else if (!result.IsError())
                        {
                            // Any language other than "th" falls back to the English value.
                            string uri = PrinoMex.Current.Language == "th"
                                ? result.ListOfValueNameTH
                                : result.ListOfValueNameEN;

                            // A null value leaves the web view unchanged, but the data is still
                            // marked as loaded.
                            if (uri != null)
                            {
                                // A leading "~" marks a server-relative path: "~/steps.html"
                                // becomes ServerUrl + NDIDServicePath + "/steps.html".
                                if (uri.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                                {
                                    uri = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + uri.Substring(1);
                                }
                                MyWebView.Uri = uri;
                            }
                            _dataLoaded = true;
                        }

                    });
                });
            }
        }

        private void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }


        private async void StartButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Prefers the proxy or subsidiary name and falls back to the marketing name when it is
            // null or empty, in the current language.
            var displayName = PrinoMex.Current.Language == "th"
                ? (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH)
                : (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN);
            var title = string.Format(JHWResources.confirmselectchannel_title, displayName);
            var message = GetPopupMessage(_provider.CompanyCode);
            // DisplayAlert returns true only for the OK button; cancelling leaves the user on this
            // page without submitting anything.
            if (!await DisplayAlert(title, message, StringResources.button_ok, StringResources.button_Cancel)) return;
            next(displayName);
        }

        private void CancelButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Pops only while this page is on top of the stack, so a tap after another page has
            // been pushed does nothing.
            var lastPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (lastPage is JHWConfirmIdentityBankStepsPage)
            {
                Navigation.PopAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can only be left
            // through its own buttons.
            return true;
        }

        private void next(string displayName)
        {
            // The same top-of-stack guard: submission proceeds only while this page is the current
            // one.
            var lastPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (lastPage is JHWConfirmIdentityBankStepsPage)
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {
                    // Captured before the network calls, so both the stored start time and the
                    // expiry are based on the moment the request began.
                    var now = DateTime.Now;
                    var result = await PrinoMex.Current.Connection.SubmitRequestToIDPMTDOnly(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                    if (result.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Errors flagged as an unsuccess page go to JHWUnsuccessPage. Any
                            // other error shows a dialog and keeps the user here.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        });
                    }
                    else
                    {
                        var requestTimeResult = await PrinoMex.Current.Connection.GetConfigByConfigName("NDID", "IDP_REQUEST_TIME");
                        FullWaitingSign.RemoveWaitingSign(this);
                        // A failed config lookup shows an error and returns before any shared
                        // state is written or any page is pushed.
                        if (requestTimeResult.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, requestTimeResult);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var waitingTupple = 900;
                                // A positive server WaitingTime wins. Otherwise agents get 7 and
                                // everyone else 3600.
                                if (result.WaitingTime > 0)
                                {
                                    waitingTupple = result.WaitingTime;
                                }
                                else if (_provider.IsIDPAgent == true)
                                {
                                    waitingTupple = 7;
                                }
                                else
                                {
                                    waitingTupple = 3600;
                                }


                                var dtExpire = new DateTime(2012, 1, 1);
                                // The agent flag also decides the unit. For agents the value is
                                // read as days, so a default of 7 expires a week after now, and a
                                // positive server value is also treated as days. Others use
                                // seconds, so 3600 expires one hour after now.
                                if (_provider.IsIDPAgent == true)
                                {
                                    dtExpire = now.AddDays(waitingTupple);
                                }
                                else
                                {
                                    dtExpire = now.Add(TimeSpan.FromSeconds(waitingTupple));
                                }
                                // The transaction state is written to the shared PrinoMex.Current
                                // instance before the waiting page is created.
                                PrinoMex.Current.JHWStartDateTime = now;
                                PrinoMex.Current.JHWAltTrustSource = false;
                                PrinoMex.Current.JHWExpireDateTime = dtExpire;
                                PrinoMex.Current.JHWSelectedIDP = _provider.CompanyCode;
                                // Both language names are stored, each using the same
                                // proxy-or-marketing fallback as the popup title.
                                PrinoMex.Current.JHWSelectedIDPNameEN = !string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN;
                                PrinoMex.Current.JHWSelectedIDPNameTH = !string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH;
                                PrinoMex.Current.JHWRPReferenceNumber = result.RPReferenceNo;
                                PrinoMex.Current.JHWIsIDPAgent = _provider.IsIDPAgent;
                                var refNo = result.RefNo;
                                await Navigation.PushAsync(new JHWConfirmIdentityWaitingPage(dtExpire, _provider, refNo));
                            });
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Maps a company code to its specific message resource and then appends the common second
        /// part. For example, "004" gives message_004 + message2. An unmatched or null code leaves
        /// the prefix empty, so only message2 is returned.
        /// </summary>
        private string GetPopupMessage(string companycode)
        {
            var result = "";
            switch (companycode)
            {
                case "002":
                    result = JHWResources.confirmselectchannel_message_002;
                    break;
                case "004":
                    result = JHWResources.confirmselectchannel_message_004;
                    break;
                case "006":
                    result = JHWResources.confirmselectchannel_message_006;
                    break;
                case "011":
                    result = JHWResources.confirmselectchannel_message_011;
                    break;
                case "014":
                    result = JHWResources.confirmselectchannel_message_014;
                    break;
                case "022":
                    result = JHWResources.confirmselectchannel_message_022;
                    break;
                case "024":
                    result = JHWResources.confirmselectchannel_message_024;
                    break;
                case "030":
                    result = JHWResources.confirmselectchannel_message_030;
                    break;
                case "039":
                    result = JHWResources.confirmselectchannel_message_039;
                    break;
                case "065":
                    result = JHWResources.confirmselectchannel_message_065;
                    break;
                case "069":
                    result = JHWResources.confirmselectchannel_message_069;
                    break;
            }

            result = result + JHWResources.confirmselectchannel_message2;
            return result;
        }
    }
}
