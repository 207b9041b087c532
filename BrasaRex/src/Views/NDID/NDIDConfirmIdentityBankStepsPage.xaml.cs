/*
 * Shows an identity provider's step instructions in a web view, then asks the user to confirm and
 * submits a verification request. On first appearance it fetches the instruction address for the
 * provider's company code and shows an activity indicator until the web view navigates. When the
 * user accepts, the Start handler builds a localized title and message and calls next. That method
 * submits the request off the UI thread, stores provider, timing and reference data on
 * PrinoMex.Current, and pushes the waiting page. On failure it shows either an error dialog or an
 * unsuccess page.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentityBankStepsPage : ContentPage
    {
        private IdentityProvideEntity _provider;
        /// <summary>
        /// Set to true only after a successful fetch, so a failed load is tried again the next time
        /// the page appears.
        /// </summary>
        private bool _dataLoaded = false;
        private bool _isActivityIndicatorRunning = false;
        private string confirmMessage;
        /// <summary>
        /// Raises PropertyChanged so that views bound to this property refresh when it changes.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public NDIDConfirmIdentityBankStepsPage(IdentityProvideEntity provider)
        {
            _provider = provider;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Flow 1 and flow 2 post different page-view names; any other flow value posts
            // nothing.
            if (PrinoMex.Current.CurrentFlowName == 1)
            {
                PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidIdpStep", "ApplyNewAccountWithNdid");
            }
            else if (PrinoMex.Current.CurrentFlowName == 2)
            {
                PrinoMex.Current.PostPageView("ApplyNewUserIdpStep", "ApplyNewUser");
            }
            if (!_dataLoaded)
            {
                // Cleared by MyWebView_Navigated once the page loads, or by the error branch
                // below.
                IsActivityIndicatorRunning = true;
                // The fetch runs on a background thread, and all UI work is sent back through
                // Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    var result = await PrinoMex.Current.Connection.GetContentLOVTypeByIdp("STEP_IDP", _provider.CompanyCode);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            IsActivityIndicatorRunning = false;
                            await ErrorUtils.ShowErrorDialog(this, result);
                            return;
                        }
                        else if (!result.IsError())
                        {
                            // "th" selects the Thai value; every other language falls back to the
                            // English one.
                            string webViewUri = PrinoMex.Current.Language == "th" ? result.ListOfValueNameTH : result.ListOfValueNameEN;
                            if (webViewUri != null)
                            {
                                // A leading "~" marks a server-relative path. For example,
                                // "~/steps.html" becomes ServerUrl + NDIDServicePath +
                                // "/steps.html". Ordinal comparison keeps the check independent of
                                // culture.
                                if(webViewUri.StartsWith("~", StringComparison.Ordinal))
                                {
                                    webViewUri = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + webViewUri.Substring(1);
                                }
                                MyWebView.Uri = webViewUri;
                            }
                            // Also set when the address is null, so no retry happens in that case.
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
            // The name shown is the proxy or subsidiary name when it is non-empty, otherwise the
            // marketing name, in the current language.
            var displayName = "";
            if (PrinoMex.Current.Language == "th")
            {
                if (!String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH))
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
                if (!String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN))
                {
                    displayName = _provider.ProxyOrSubsidiaryNameEN;
                }
                else
                {
                    displayName = _provider.MarketingNameEN;
                }
            }
            string title = String.Format(NDIDResources.confirmselectchannel_title, displayName);

            string message = GetPopupMessage(_provider.CompanyCode);

            var decision = await this.DisplayAlert(title, message, NDIDResources.button_accept, StringResources.button_Cancel);

            // Choosing Cancel in the alert leaves the page as it is.
            if (!decision) return;

            next(displayName);
        }

        private void CancelButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Pops only while a page of this type is on top of the stack, so a late tap does not
            // pop some other page.
            var topPage = (Page)Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (topPage is NDIDConfirmIdentityBankStepsPage)
            {
                Navigation.PopAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can be left through the
            // cancel button instead.
            return true;
        }

        private void next(string displayName)
        {
            // The same top-of-stack check as the cancel handler. A tap that arrives after another
            // page has been pushed does nothing.
            var topPage = (Page)Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (topPage is NDIDConfirmIdentityBankStepsPage)
            {
                // The waiting sign covers the submission and is removed on the error path.
                FullWaitingSign.ShowWaitingSign(this);

                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidIdpConfirmation", "Y");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserIdpConfirmation", "Y");
                }

                Task.Run(async () =>
                {
                    // Taken before the request, so the expiry is measured from when the request
                    // was submitted.
                    DateTime startTime = DateTime.Now;
                    var result = await PrinoMex.Current.Connection.SubmitRequestToIDPMTDOnly(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    if (result.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // An unsuccess result replaces this page with NDIDUnsuccessPage; any
                            // other error shows a dialog and keeps the page.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // This starting value is always replaced by one of the two branches
                            // below.
                            int waitingTime = 900;

                            // A positive WaitingTime from the server takes precedence over the
                            // local defaults.
                            if (result.WaitingTime > 0)
                            {
                                waitingTime = result.WaitingTime;
                            }
                            else
                            {
                                // Default is 7 for IDP agents and 3600 for everyone else. The
                                // units differ; see the expiry calculation below.
                                waitingTime = _provider.IsIDPAgent ? 7 : 60 * 60;
                            }

                            var expireDateTime = new DateTime(2012, 01, 01);
                            // Agents count the wait in days and others in seconds. With no server
                            // value, an agent expires at startTime plus 7 days and a non-agent at
                            // startTime plus 3600 s, one hour. A server value of 3 means 3 days
                            // for an agent but 3 seconds otherwise.
                            if (_provider.IsIDPAgent)
                            {
                                expireDateTime = startTime.AddDays(waitingTime);
                            }
                            else
                            {
                                expireDateTime = startTime.Add(TimeSpan.FromSeconds(waitingTime));
                            }

                            // These values are stored on the shared PrinoMex.Current, so they
                            // outlive this page.
                            PrinoMex.Current.NDIDStartDateTime = startTime;
                            PrinoMex.Current.NDIDAltTrustSource = false;
                            PrinoMex.Current.NDIDExpireDateTime = expireDateTime;

                            PrinoMex.Current.NDIDSelectedIDP = _provider.CompanyCode;
                            // Both language names are stored, using the same proxy-then-marketing
                            // rule as the Start handler.
                            PrinoMex.Current.NDIDSelectedIDPNameEN = !String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN;
                            PrinoMex.Current.NDIDSelectedIDPNameTH = !String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH;
                            PrinoMex.Current.NDIDRPReferenceNumber = result.RPReferenceNo;
                            PrinoMex.Current.NDIDIsIDPAgent = _provider.IsIDPAgent;

                            var refno = result.RefNo;
                            await Navigation.PushAsync(new NDIDConfirmIdentityWaitingPage(expireDateTime, _provider, refno));
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Builds the confirmation text. A known company code selects its own lead message, and the
        /// shared second part is always appended. For example, "004" gives message_004 followed by
        /// message2, while an unlisted code such as "999" starts from the empty string and yields
        /// message2 alone.
        /// </summary>
        private string GetPopupMessage(string companycode)
        {
            //message
            string message = "";
            switch (companycode)
            {
                case "002":
                    message = NDIDResources.confirmselectchannel_message_002;
                    break;
                case "004":
                    message = NDIDResources.confirmselectchannel_message_004;
                    break;
                case "006":
                    message = NDIDResources.confirmselectchannel_message_006;
                    break;
                case "011":
                    message = NDIDResources.confirmselectchannel_message_011;
                    break;
                case "014":
                    message = NDIDResources.confirmselectchannel_message_014;
                    break;
                case "022":
                    message = NDIDResources.confirmselectchannel_message_022;
                    break;
                case "024":
                    message = NDIDResources.confirmselectchannel_message_024;
                    break;
                case "030":
                    message = NDIDResources.confirmselectchannel_message_030;
                    break;
                case "033":
                    message = NDIDResources.confirmselectchannel_message_033;
                    break;
                case "039":
                    message = NDIDResources.confirmselectchannel_message_039;
                    break;
                case "065":
                    message = NDIDResources.confirmselectchannel_message_065;
                    break;
                case "069":
                    message = NDIDResources.confirmselectchannel_message_069;
                    break;
            }

            message += NDIDResources.confirmselectchannel_message2;
            return message;
        }
    }
}
