/*
 * Hosts a marketplace web app in a native web view and turns marker fragments in the URLs it
 * visits into native actions. On first appearance it reads a language-specific base URL from
 * config, gets a token, and compares the remote page's version meta tag with a stored version to
 * decide whether to clear the web cache. It then builds the web view with injected JavaScript that
 * hands the token, next page, device and customer data to the page. Each URL change goes through
 * UrlFilter, which closes the page, opens a PDF or the dialer, renders a receipt in a second web
 * view for saving or sharing, or runs a payment pre-check and routes to the matching page. The
 * receipt flags are set by UrlFilter and read and reset by the receipt web view's load-finished
 * handler.
 */
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.DataSource;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MKPViewAllPage : KeyboardAwareContentPage
    {
        NativeWebView mkpWebView;
        private TransactionEntity _transactionEntity;
        /// <summary>
        /// Path returned by the most recent successful receipt save; sharing passes it along and it
        /// stays null until a save succeeds.
        /// </summary>
        string savedPath;
        string _url;
        bool saving;
        /// <summary>
        /// Set to true once a receipt capture returns a file path.
        /// </summary>
        public bool saved;
        bool manualSaved;
        /// <summary>
        /// Set by the save-receipt marker so the next receipt load-finished event saves the
        /// capture; reset after that handling.
        /// </summary>
        bool _receiptSaving;
        /// <summary>
        /// Set by the share-receipt marker so the next receipt load-finished event shares instead
        /// of saving; only checked when _receiptSaving is false.
        /// </summary>
        bool _receiptSharing;
        /// <summary>
        /// Set by SetmkpWebViewSource after its token call, whether that call succeeds or fails, so
        /// later OnAppearing calls do not build the web view again.
        /// </summary>
        bool _isLoadedData;
        /// <summary>
        /// On iOS, the last URL seen in Navigating, used to skip the matching Navigated event so
        /// one link is not handled twice.
        /// </summary>
        string _iosNavigatingUrl;

        /// <summary>
        /// Background for the waiting overlay, exposed through a property with change notification
        /// because the page binds to itself; OnAppearing switches it to white for the "Tip" next
        /// page.
        /// </summary>
        private Color waitingBackgroundColor = Color.FromHex("#f9cd00");
        public Color WaitingBackgroundColor
        {
            get => waitingBackgroundColor;
            set
            {
                waitingBackgroundColor = value;
                OnPropertyChanged(nameof(WaitingBackgroundColor));
            }
        }

        /// <summary>
        /// With no entity and no URL, OnAppearing calls LoadData with no next page, so the injected
        /// script falls back to PrinoMex.Current.MKP_NextPage.
        /// </summary>
        public MKPViewAllPage() : this(null, null)
        {

        }

        /// <summary>
        /// The transaction entity takes priority over the URL when OnAppearing picks the starting
        /// page; neither is checked here.
        /// </summary>
        public MKPViewAllPage(TransactionEntity transactionEntity, string url = null)
        {
            InitializeComponent();

            _transactionEntity = transactionEntity;
            _url = url;

            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so XAML bindings such as WaitingBackgroundColor
            // resolve against its properties.
            BindingContext = this;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Queued on the main thread, so the "Tip" check may run after the synchronous loading
            // code below has started; MKP_NextPage is cleared only later, inside CreateWebView
            // after async calls, so the check still sees the value.
            Device.BeginInvokeOnMainThread(() => 
            {
                if (!ExtentionStaticClass.IsNullOrEmpty(PrinoMex.Current.MKP_NextPage) && PrinoMex.Current.MKP_NextPage.Equals("Tip", StringComparison.OrdinalIgnoreCase))
                {
                    WaitingBackgroundColor = Color.White;
                }

                IStatusBarService statusBarService = DependencyService.Get<IStatusBarService>();
                var statusBarHeight = statusBarService.GetStatusBarHeight();
                // Keeps statusBackground at full width and as tall as the reported status bar
                // height, anchored at the top.
                AbsoluteLayout.SetLayoutFlags(statusBackground, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(statusBackground, new Rectangle(0, 0, 1, statusBarHeight));
            });
            

            if (!_isLoadedData)
            {
                if (_transactionEntity != null)
                {
                    // An entity without an order id leaves NextPage empty, and CreateWebView then
                    // treats it as absent and uses MKP_NextPage instead.
                    string NextPage = "";
                    if (_transactionEntity.MKPOrderId != null)

                    {
                        // For an order id of "A1", the template becomes "detail?id=A1".
                        NextPage = "detail?id={orderid}";
                        NextPage = NextPage.Replace("{orderid}", _transactionEntity.MKPOrderId);
                    }
                    LoadData(NextPage);
                }
                else if (_url != null)
                {
                    // Keeps the text after the last slash: a URL ending in "/app/detail?id=5"
                    // gives "detail?id=5". A URL with no slash gives i = -1 and the whole string,
                    // and a trailing slash gives an empty string.
                    var i = _url.LastIndexOf('/');
                    var NextPageText = _url.Substring(i + 1, _url.Length - i - 1) ;
                    LoadData(NextPageText);
                }
                else
                {
                    LoadData();
                }
            }

            // Another part of the app can publish "remove_page_failed" to pull this page out of
            // the navigation stack and flag the overview grid page for a rebuild.
            MessagingCenter.Subscribe<System.Object>(this, "remove_page_failed", (page) =>
            {
                PrinoMex.Current.IsNewOverviewGridPage = true;
                Navigation.RemovePage(this);
            });
        }

        /// <summary>
        /// Checks markers in this order. Close, save-receipt, share-receipt and payment return once
        /// they match, while PDF and phone fall through, so one URL can trigger more than one
        /// action.
        /// </summary>
        private async Task UrlFilter(string url)
        {
            if (url.Contains("#close-button"))
            {
                // Pages opened with a transaction entity go back to a fresh main page with the
                // back stack cleared; pages opened otherwise just pop themselves.
                if (_transactionEntity != null)
                {
                    //Move back to main page 
                    var mainPage = NavigationUtils.CreateMainPage();
                    await Application.Current.MainPage.Navigation.PushAsync(mainPage);
                    await NavigationUtils.RemoveBackStackAsync();
                }
                else
                {
                    await Navigation.PopAsync();
                }
                return;
            }

            if (url.Contains("#See-PDF"))
            {
                // The group captures everything after the marker. The text must form an absolute
                // URI, or the Uri constructor throws and the error dialog is shown.
                Regex regex = new Regex(@"#See-PDF_(.*)");
                Match match = regex.Match(url);
                if (match.Success)
                {
                    string parameters = match.Groups[1].Value;
                    if (!string.IsNullOrEmpty(parameters))
                    {
                        try
                        {
                            await Browser.OpenAsync(new Uri(parameters), BrowserLaunchMode.SystemPreferred);
                        }
                        catch (Exception exception)
                        {
                            await ErrorUtils.ShowErrorDialog(this, exception);
                        }
                    }
                }
            }

            if (url.Contains("#Phone-Call"))
            {
                // The rest of the URL after the marker is passed as-is to the dialer; an empty
                // remainder does nothing.
                Regex regex = new Regex(@"#Phone-Call_(.*)");
                Match match = regex.Match(url);
                if (match.Success)
                {
                    string parameters = match.Groups[1].Value;
                    if (!string.IsNullOrEmpty(parameters))
                    {
                        try
                        {
                            PhoneDialer.Open(parameters);
                        }
                        catch (Exception exception)
                        {
                            await ErrorUtils.ShowErrorDialog(this, exception);
                        }
                    }
                }
            }


            if (url.Contains("#syrorel-save-receipt"))
            {
                // The flag must be set before the receipt loads, because
                // ReceiptWebView_LoadingFinish reads it when the page finishes.
                _receiptSaving = true;

                // If the marker has no suffix the order id stays empty, and the receipt URL is
                // just the configured base.
                string orderId = "";
                Regex regex = new Regex(@"#syrorel-save-receipt_(.*)");
                Match match = regex.Match(url);
                if (match.Success)
                {
                    orderId = match.Groups[1].Value;
                }
                LoadDataMKP_ORDER_DETAIL(orderId);

                return;
            }

            if (url.Contains("#syrorel-share-receipt"))
            {
                _receiptSharing = true;

                string orderId = "";
                Regex regex = new Regex(@"#syrorel-share-receipt_(.*)");
                Match match = regex.Match(url);
                if (match.Success)
                {
                    orderId = match.Groups[1].Value;
                }
                LoadDataMKP_ORDER_DETAIL(orderId);

                return;
            }

            // The suffix after the marker is a marketplace token. It is stored globally, sent to
            // the pre-payment check, and the result decides which page is pushed next.
            if (url.Contains("#syrorel-payment-order"))
            {
                try
                {
                    Regex regex = new Regex(@"#syrorel-payment-order_(.*)");
                    Match match = regex.Match(url);
                    if (!match.Success)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                        });

                        return;
                    }

                    if (match.Success)
                    {
                        string tokenId = match.Groups[1].Value;

                        if (ExtentionStaticClass.IsNullOrEmpty(tokenId))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                            });

                            return;
                        }

                        // Stored before the call, then replaced with the token returned by a
                        // successful result further down.
                        PrinoMex.Current.MKP_TokenId = tokenId;

                        // The catch below also removes this sign, in case the call throws before
                        // the next line runs.
                        FullWaitingSign.ShowWaitingSign(this);
                        var result = await PrinoMex.Current.Connection.PreMarketPlacePayment(PrinoMex.Current.MKP_TokenId, null, true, false);
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (result == null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                            });

                            return;
                        }
                        

                        if (result.IsError())
                        {
                            // These three codes carry a text of the form "message:amount" in
                            // ErrorMessage, split on the first colon into the alert text and the
                            // available amount.
                            if (result.ErrorCode.Equals("M0520")
                                || result.ErrorCode.Equals("M0522")
                                || result.ErrorCode.Equals("M0537"))
                            {
                                string message = String.Empty;
                                string available = String.Empty;

                                // With a blank ErrorMessage, message and available both stay
                                // empty: the M0520 alert then shows an empty message and the M0522
                                // alert still appears, since "" is not "0".
                                if (!String.IsNullOrWhiteSpace(result.ErrorMessage))
                                {
                                    string[] arr = result.ErrorMessage.Split(':');
                                    message = arr[0];

                                    // A message without a colon cannot be split into parts, so the
                                    // generic error dialog is shown instead.
                                    if (arr.Length <= 1)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, result);
                                        });

                                        return;
                                    }


                                    // For "Limit:5000.00", M0520 keeps "5000.00" for the limit
                                    // page, M0522 builds ": 5000.00" to add to the message, and
                                    // M0522 with "0.00" gives "0", which suppresses its alert.
                                    if (result.ErrorCode == "M0520")
                                        available = arr[1];
                                    else
                                    {
                                        if (arr[1] != "0.00")
                                            available = $": {arr[1]}";
                                        else
                                            available = "0";
                                    }

                                }

                                if (result.ErrorCode == "M0520")
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Confirming opens the transaction-limit page with the
                                        // available amount; cancelling leaves the user here.
                                        var action = await DisplayAlert(null, message, StringResources.button_ok, StringResources.button_Cancel);
                                        if (action)
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(this, new TransactionLimitMain("MKP", null, available));
                                        }
                                    });
                                }

                                if (result.ErrorCode == "M0522")
                                {
                                    if (available != "0")
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DisplayAlert(null, message + available, StringResources.button_ok, StringResources.button_Cancel);
                                        });
                                    }
                                }

                                if (result.ErrorCode == "M0537")
                                {
                                    var textTitle = TransactionLimitResources.content_unsuccessful_transaction;
                                    var textDetail = result.ErrorMessage;
                                    var showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Shows the failure page with the raw error message and
                                        // removes one page from the navigation stack underneath
                                        // it.
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new TransactionCorrectPage(textTitle, textDetail, showImage), 1);
                                    });
                                }
                            }
                            else if (result.ErrorCode == "X03")
                            {
                                // X03 asks the user to confirm with a PIN; the callback gets this
                                // page, the MD5 customer id and a fresh cancellation source.
                                var cifId = SyrorelIdentity.Current.CustIdMd5;
                                var cancelSource = new CancellationTokenSource();
                                var pinPage = new ConfirmOTPNewPage(
                                        "",
                                        StringResources.OTPPage_header_page, 
                                        "", 
                                        new LoginPINPageCallback(this, cifId, cancelSource),
                                        SyrorelOTPBox.OTPFlow.LoginPIN);

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(pinPage);
                                });
                            }
                            else
                            {
                                if (result.ErrorCode.Equals("00070", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The analytics name is the English account name with spaces
                                    // and underscores removed plus "Payment", so "Ab Cd_E" becomes
                                    // "AbCdEPayment".
                                    await PrinoMex.Current.PostPageView("MarketPlaceErrorIneligibleAccount", $"{result.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment");
                                    PrinoMex.Current.PostEvent($"{result.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment", "MarketPlaceError", "IneligibleAccount");
                                }

                                if (result.ErrorCode.Equals("M0490", StringComparison.OrdinalIgnoreCase) || result.ErrorCode.Equals("M0475", StringComparison.OrdinalIgnoreCase))
                                {
                                    await PrinoMex.Current.PostPageView("MarketPlaceErrorPurchaseNotSuccess", $"{result.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment");
                                    PrinoMex.Current.PostEvent($"{result.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment", "MarketPlaceError", result.ErrorMessage);
                                }

                                var unsuccessPage = new TransferUnsuccessPage(result, true);

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    //Use this way because move back to MainPage is not work properly
                                    await Application.Current.MainPage.Navigation.PushAsync(unsuccessPage);
                                });
                                
                            }
                            return;
                        }


                        // The token from the server replaces the one parsed from the URL before
                        // any result page is opened.
                        PrinoMex.Current.MKP_TokenId = result.MKPTokenId; 


                        // Call Different Receipt Detail Screen
                        if (result.MKPMerchantId.Equals("M009"))
                        {
                            // One merchant id gets its own result page; every other merchant goes
                            // through the shared transfer preview flow.
                            var receiptPage = new MKPPrePaymentResultPage(result);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushAsync(receiptPage);
                            });
                        }
                        else
                        {
                            var param = new PreTransferParam(new PreTransferSummaryDataSource(result));
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.NavigateToAsync<CommonPreviewTransferPage, CommonPreviewTransferViewModel>(param);
                            });
                        }
                        
                    }
                }
                catch (Exception exception)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, exception);
                    });
                }
            }

        }

        /// <summary>
        /// Appends the order id to the configured receipt base URL and loads it. On success the
        /// waiting sign stays up until the receipt web view reports finish or error, and X05 or X09
        /// errors also pop the page.
        /// </summary>
        private async void LoadDataMKP_ORDER_DETAIL(string _parameters)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                var result = await PrinoMex.Current.Connection.GetConfigByConfigName("MKP", "MKP_ORDER_DETAIL");

                string Path = "";

                if (!result.IsError())
                {
                    Path = result.ConfigValue + _parameters;

                    StartReceiptWebView(Path);
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, result);
                    if (result.ErrorCode == "X05" || result.ErrorCode == "X09")
                    {
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, exception);
            }
        }


        private void StartReceiptWebView(string url)
        {
            // Each call replaces ReceiptScrollView's content with a new web view. Its height
            // follows the content with scrolling off, so the whole receipt is laid out for
            // capture.
            HybridWebView webView = new HybridWebView()
            {
                DynamicHeight = true,
                ScrollEnabled = false,
                BackgroundColor = Color.White
                
            };
            webView.LoadingFinish += ReceiptWebView_LoadingFinish;
            webView.LoadingError += ReceiptWebView_LoadingError;
            ReceiptScrollView.Content = webView;

            webView.Uri = url;
        }

        /// <summary>
        /// Chooses the base URL by language, "en" for the English key and any other value for the
        /// Thai key, and passes it on with the next page. Errors X05 and X09 also close the page.
        /// </summary>
        private async void LoadData(string NextPage = null, bool refreshToken = true)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                SystemConfigEntity result = new SystemConfigEntity();

                if (PrinoMex.Current.Language == "en") 
                {
                    result = await PrinoMex.Current.Connection.GetConfigByConfigName("MKP", "MKP_URL_EN");
                }
                else
                {
                    result = await PrinoMex.Current.Connection.GetConfigByConfigName("MKP", "MKP_URL_TH");

                }

                // Removed before the token and version steps, which show no waiting sign of their
                // own.
                FullWaitingSign.RemoveWaitingSign(this);

                if (!result.IsError())
                {
                    SetmkpWebViewSource(result.ConfigValue, NextPage, refreshToken);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    if (result.ErrorCode == "X05" || result.ErrorCode == "X09")
                    {
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, exception);
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page is left only through the
        /// web app's close marker or other navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// The refreshToken argument decides the token call: true asks for a new token by customer
        /// id, false renews the token on _transactionEntity, which must then not be null.
        /// </summary>
        protected async void SetmkpWebViewSource(string Path, string NextPage = null, bool refreshToken = true)
        {
            try
            {
                ResultEntity result = new ResultEntity();
                if (refreshToken)
                {
                    result = await PrinoMex.Current.Connection.GenerateTokenByCustId();
                }
                else
                {
                    result = await PrinoMex.Current.Connection.RenewToken(_transactionEntity.MKPTokenId);
                }
                _isLoadedData = true;

                // Fetched before the result is checked, because it is serialized into the injected
                // script.
                object eventHubDeviceInfo = await PrinoMex.Current.GetEventHubDeviceInfo();
                if (!result.IsError())
                {
                    // Defaults to clearing the cache. If the index page cannot be fetched or has
                    // no version tag, the cache is cleared but the stored version stays unchanged.
                    bool clearCache = true;
                    string newMkpVersion = null;
                    if (!result.IsError())
                    {
                        string url = Path;
                        try
                        {
                            var client = new System.Net.Http.HttpClient();
                            string indexContent = await client.GetStringAsync(url);

                            // For a page with <meta name="version" content="2.1">, the start index
                            // points at the tag, the end index at the quote after 2.1, and the
                            // substring gives "2.1". Only a position above zero counts as found.
                            string metaStart = "<meta name=\"version\" content=\"";
                            int strStartPos = indexContent.IndexOf(metaStart, StringComparison.OrdinalIgnoreCase);
                            if (strStartPos > 0)
                            {
                                int strEndPos = indexContent.IndexOf("\"", strStartPos + metaStart.Length, StringComparison.Ordinal);
                                if (strEndPos > 0)
                                {
                                    string upgradeVersion = indexContent.Substring(strStartPos + metaStart.Length, strEndPos - strStartPos - metaStart.Length);
                                    // A version matching the stored MKPVersion keeps the cache;
                                    // any other value clears it and is recorded after the web view
                                    // is built.
                                    if (upgradeVersion != PrinoMex.Current.MKPVersion)
                                    {
                                        clearCache = true;
                                        newMkpVersion = upgradeVersion;
                                    }
                                    else
                                    {
                                        clearCache = false;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // no op
                        }
                    }
                    CreateWebView(Path, NextPage, result.ResultValue, eventHubDeviceInfo, clearCache);

                    if (clearCache && newMkpVersion != null)
                    {
                        PrinoMex.Current.MKPVersion = newMkpVersion;
                    }

                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    // These errors also pop the page after the dialog, and M8001 is handled here
                    // in addition to the codes that LoadData handles.
                    if (result.ErrorCode == "X05" || result.ErrorCode == "X09" || result.ErrorCode == "M8001")
                    {
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions here only show a dialog; the page stays open with whatever web view
                // it already has.
                await ErrorUtils.ShowErrorDialog(this, exception);
            }
        }

        private void CreateWebView(string Path, string NextPage, string tokenId, object eventHubDeviceInfo, Boolean clearCache)
        {
            // Iterates over a copy so children can be removed during the loop; afterwards no
            // earlier marketplace web view remains in the container.
            foreach (View item in new List<View>(container.Children))
            {
                if (item is NativeWebView view)
                {
                    container.Children.Remove(item);
                }
            }

            NativeWebView mkpWebView = new NativeWebView()
            {
                IsEnableBounce = false,
                ScalesPageToFit = true,
                IsClearCache = clearCache,
                Source = Path
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the web view is pushed down 20 units from the top.
                mkpWebView.Margin = new Thickness(0, 20, 0, 0);
            }

            // A script is injected only when there is a token. The page can call
            // getMobileDataEntity to pass device info to ehSetData if that function exists and to
            // get one object with the token, next page, device id, upper-cased mode, customer type
            // hash, merchant name, CIF id and session id.
            if (tokenId != null)
            {
                string EhSite = PrinoMex.Current.Mode != null ? PrinoMex.Current.Mode.ToUpper() : "";
                var jsonados = $"function getMobileDataEntity() {{ console.log('check ehSetData ...', typeof ehSetData);if (typeof ehSetData === 'function') {{ console.log('call ehSetData ...'); ehSetData({JsonConvert.SerializeObject(eventHubDeviceInfo)}); console.log('call ehSetData ok');  }} return {{ 'TokenId':{ToJsString(tokenId)}, 'NextPage':{ToJsString(ExtentionStaticClass.IsNullOrEmpty(NextPage) ? PrinoMex.Current.MKP_NextPage : NextPage)}, 'DeviceId':{ToJsString(BrasaRex.SAL.DeviceInfo.Current.DeviceID)}, 'Site':{ToJsString(EhSite)}, 'CustType':{ToJsString(PrinoMex.Current.CustomerProfile.UserCustType.GetHashCode().ToString())}, 'MerchantName':{ToJsString(ExtentionStaticClass.IsNullOrEmpty(PrinoMex.Current.MKP_NextPage) ? "" : PrinoMex.Current.MKP_NextPage)}, 'CIFID':{ToJsString(PrinoMex.Current.CustomerProfile.CIFID)}, 'PdHSessionId':{ToJsString(PrinoMex.Current.Connection.PdHSessionId)} }}; }}";

                // Cleared after it is embedded, so a stored next page is used by one web view
                // only; later builds rely on the NextPage argument.
                PrinoMex.Current.MKP_NextPage = null;
                mkpWebView.CustomJavaScript = jsonados;
            }
            // Fills the whole AbsoluteLayout: proportional bounds of 0,0 and 1,1.
            AbsoluteLayout.SetLayoutFlags(mkpWebView,
                AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mkpWebView,
                new Rectangle(0, 0, 1, 1));

            // iOS reports link changes through Navigating and Navigated, other platforms through
            // OnUrlChanged; on iOS a URL already handled in Navigating is skipped in Navigated.
            if (Device.RuntimePlatform == Device.iOS)
            {
                mkpWebView.Navigating += async (sender, e) =>
                {
                    _iosNavigatingUrl = e.Url;
                    await UrlFilter(e.Url);
                };
                mkpWebView.Navigated += async (sender, e) =>
                {
                    // Only the URL from the most recent Navigating event is remembered, so a
                    // Navigated event for any other URL is still filtered.
                    if (_iosNavigatingUrl != null && _iosNavigatingUrl == e.Url)
                    {
                        _iosNavigatingUrl = null;
                        return;
                    }
                    await UrlFilter(e.Url);
                };
            }
            else
            {
                mkpWebView.OnUrlChanged += async (object sender, string url) =>
                {
                    await UrlFilter(url);
                };
            }

            // Inserted at index 2 so its layer order among the other children is fixed; the
            // container must still hold at least two children here or Insert throws.
            container.Children.Insert(2, mkpWebView);
        }

        /// <summary>
        /// Serializes the value's text as a JSON string literal that can go straight into the
        /// script: null gives "" and T1 gives "T1" with quotes, with special characters escaped.
        /// </summary>
        private static string ToJsString(object value)
        {
            return JsonConvert.SerializeObject(value?.ToString() ?? "");
        }

        /// <summary>
        /// Removes the waiting sign that LoadDataMKP_ORDER_DETAIL left shown, but only after the
        /// alert is dismissed; the save and share flags keep their values.
        /// </summary>
        private async void ReceiptWebView_LoadingError(object sender, EventArgs e)
        {
            await DisplayAlert(null, StringResources.error_message_unexpected, StringResources.button_ok);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void ReceiptWebView_LoadingFinish(object sender, EventArgs e)
        {
            var webview = sender as HybridWebView;

            // Waits one second after load before capturing the receipt web view.
            await Task.Delay(1000);

            if (_receiptSaving)
            {
                // SaveToPhotoAlbum returns null when nothing was saved, and a path otherwise,
                // which is stored for later sharing.
                var fileUrl = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(webview, "Dalviro");
                bool quietMode = false;
                bool autoSave = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (fileUrl == null)
                    {
                        if (!quietMode)
                        {
                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                        }
                    }
                    else
                    {
                        savedPath = fileUrl;
                        saved = true;
                        if (!autoSave)
                        {
                            manualSaved = true;
                        }

                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt)
                            .AutoHide(5000);
                    }
                });

                // Reset right after the save call returns, while the alert or notification is
                // still queued on the main thread.
                _receiptSaving = false;
            }
            else if (_receiptSharing)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Shares the current receipt web view together with the path from the last
                    // successful save, which may still be null.
                    DependencyService.Get<ICaptureService>().Share(webview, savedPath);
                });

                _receiptSharing = false;
            }

            // Runs for save, share or neither, closing the waiting sign opened by
            // LoadDataMKP_ORDER_DETAIL.
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
