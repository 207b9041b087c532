/*
 * Shows an identity provider's step-by-step instructions in a web view and, once the user
 * confirms, submits an NDID request to that provider before moving on to a waiting page. On
 * appearing, it loads the shared list of values if that list is empty. It then picks the STEP_IDP
 * entry whose Description matches the provider's company code, in Thai or English, and loads that
 * URL once. The start button asks for confirmation and submits the request off the UI thread. It
 * then reads the request-time config and stores the chosen provider and expiry on PrinoMex.Current
 * before pushing the waiting page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureNDIDConfirmIdentityBankStepsPage : ContentPage
    {
        /// <summary>
        /// Provider passed to the constructor; its CompanyCode selects the instruction entry and is
        /// later stored as the selected provider.
        /// </summary>
        IdentityProvideEntity _provider;
        /// <summary>
        /// Makes the URL lookup run at most once per page instance, so coming back to this page
        /// from a pushed page does not reload the web view.
        /// </summary>
        bool _dataLoaded = false;
        bool _isActivityIndicatorRunning = false;
        /// <summary>
        /// Set to true when the URL load starts and back to false in MyWebView_Navigated; the
        /// setter raises a change notification on every set.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get
            {
                return _isActivityIndicatorRunning;
            }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }
        public ESignatureNDIDConfirmIdentityBankStepsPage(IdentityProvideEntity provider)
        {
            _provider = provider;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            Title = "ApplyNewAccountIdpInstruction";
            IFinHelper.TagPostPageView(this);
            // Blocks the UI thread until the list of values is fetched. If the fetch returns an
            // empty list, the next condition fails and _dataLoaded stays false, so the lookup is
            // tried again on the next appearance.
            if (IFinSaveDraftModel.Instance.IFInLOV.Count == 0)
            {
                Task.Run(async () =>
                {
                    IFinSaveDraftModel.Instance.IFInLOV = await PrinoMex.Current.Connection.IFinListOfValue();
                }).Wait();
            }
            if (!_dataLoaded && IFinSaveDraftModel.Instance.IFInLOV.Count > 0 && !string.IsNullOrEmpty(_provider.CompanyCode))
            {
                IsActivityIndicatorRunning = true;
                string stepUrl;
                // A "th" language reads the Thai name column and any other language reads the
                // English one. SingleOrDefault throws if more than one STEP_IDP entry shares this
                // company code.
                if (PrinoMex.Current.Language == "th")
                {
                    stepUrl = Helper.ObjToStr(IFinSaveDraftModel.Instance.IFInLOV.Where(x => x.ListOfValueType == "STEP_IDP" && x.Description == _provider.CompanyCode).Select(x => x.ListOfValueNameTH).SingleOrDefault());
                }
                else
                {
                    stepUrl = Helper.ObjToStr(IFinSaveDraftModel.Instance.IFInLOV.Where(x => x.ListOfValueType == "STEP_IDP" && x.Description == _provider.CompanyCode).Select(x => x.ListOfValueName).SingleOrDefault());
                }
                if (!Helper.IsNoValue(stepUrl))
                {
                    // A leading "~" marks a path relative to the loan service, so "~/steps.html"
                    // becomes ServerUrl + DGLLoanServicePath + "/steps.html".
                    if (stepUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        stepUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.DGLLoanServicePath + stepUrl.Substring(1);
                    }

                    // The fixed en-AU culture keeps the stamp as 14 Gregorian digits (day, month,
                    // four-digit year, hours, minutes, seconds) whatever the device culture.
                    // Adding it as a version parameter gives each load a distinct URL.
                    string dateStamp = DateTime.Now.ToString("ddMMyyyyHHmmss", new System.Globalization.CultureInfo("en-AU"));
                    // Uses "&" if the URL already has a query string, otherwise starts one with
                    // "?".
                    if (stepUrl.Contains("?"))
                    {
                        stepUrl = stepUrl + "&version=" + dateStamp;
                    }
                    else
                    {
                        stepUrl = stepUrl + "?version=" + dateStamp;
                    }
                    MyWebView.Uri = stepUrl;
                }
                // Set whether or not a URL was found, so a missing entry is not looked up again.
                _dataLoaded = true;
            }
        }
        void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }

        /// <summary>
        /// The display name prefers the proxy or subsidiary name and falls back to the marketing
        /// name; the same rule fills the stored names further down.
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
            // Fills the {provider} placeholder in the localized confirmation text.
            String message = NDIDResources.confirmidensteps_confirmation.Replace("{provider}", displayName);
            bool isResult = await DisplayAlert("", message, 
                StringResources.button_ok, 
                StringResources.button_Cancel);
            if (isResult)
            {               
                // Acts only while this page is on top of the stack, so a tap after another page
                // has been pushed does nothing.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ESignatureNDIDConfirmIdentityBankStepsPage)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountIdpInstructionVerify", "Y");
                    // The submission runs on a worker thread. Every branch removes the waiting
                    // sign and marshals its UI work through BeginInvokeOnMainThread.
                    await Task.Run(async () =>
                    {
                        // Captured before the submit call, so the expiry is measured from when the
                        // request started.
                        DateTime startRequestTime = DateTime.Now;
                        RPRequestEntity result = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                            IFinModel.Instance.DraftId,
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email, "ndid");
                        if (result.IsError())
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // When IsUnsuccessPage is true, the result goes to a dedicated
                                // unsuccessful page pushed through PushAndRemoveNavigationStack
                                // with 1; otherwise a generic error alert is shown.
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null), 1);
                                }
                                else
                                {
                                    await IFinHelper.ShowErrorDisplayAlert(this, result);
                                }
                            });
                        }
                        else
                        {
                            // The request-time config is read only after a successful submission.
                            SystemConfigEntity requestTimeResult = await PrinoMex.Current.Connection.GetConfigByConfigName("NDID", "IDP_REQUEST_TIME");
                            FullWaitingSign.RemoveWaitingSign(this);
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
                                    // Falls back to 900 seconds when the config value is empty.
                                    // Convert.ToInt32 throws on a non-numeric value. For example,
                                    // "600" gives an expiry ten minutes after startRequestTime.
                                    int requestTime = 900;
                                    if (!string.IsNullOrEmpty(requestTimeResult.ConfigValue))
                                    {
                                        requestTime = Convert.ToInt32(requestTimeResult.ConfigValue);
                                    }
                                    else
                                    {
                                        requestTime = 900;
                                    }
                                    DateTime expireDateTime = startRequestTime.Add(TimeSpan.FromSeconds(requestTime));
                                    // These values on PrinoMex.Current hold the selected provider,
                                    // the time window and the RP reference number beyond this
                                    // page.
                                    PrinoMex.Current.NDIDStartDateTime = startRequestTime;
                                    PrinoMex.Current.NDIDExpireDateTime = expireDateTime;
                                    PrinoMex.Current.NDIDSelectedIDP = _provider.CompanyCode;
                                    PrinoMex.Current.NDIDSelectedIDPNameEN = !string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN;
                                    PrinoMex.Current.NDIDSelectedIDPNameTH = !string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH;
                                    PrinoMex.Current.NDIDRPReferenceNumber = result.RPReferenceNo;
                                    string refNo = result.RefNo;
                                    // The waiting page receives the computed expiry, the provider
                                    // and the request's RefNo.
                                    await Navigation.PushAsync(new ESignatureNDIDConfirmIdentityWaitingPage(expireDateTime, _provider, refNo));
                                });
                            }
                        }

                    });
                }
            }
        }

        /// <summary>
        /// Leaves the page only when this page is on top of the stack, recording the back event
        /// before popping.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs eventArgs)
        {
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ESignatureNDIDConfirmIdentityBankStepsPage)
            {
                PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountIdpInstructionBack", "Y");
                Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Returning true swallows the hardware back button, so the Cancel button is the way back
        /// from this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
