/*
 * Shows one content item as a web view with a row of call-to-action buttons; the item is either a
 * banner handed in or a product's published content fetched by product code. The banner
 * constructor renders at once through PrepareContent. The product constructor leaves _content
 * null, so OnAppearing fetches the content, copies it into a BannerCampaignEntity on the main
 * thread and then calls PrepareContent. PrepareContent either points the web view at a URL or
 * builds an HTML page from the localized detail and image, then has PrepareAction add buttons for
 * action slots 2 and 3. Appearances and clicks send CRM log entries on background tasks when the
 * circuit-breaker check passes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.CampaignBanner;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.Content
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewContentDetailPage : ContentPage
    {
        /// <summary>
        /// Null until a banner is passed in or the product content has been fetched; OnAppearing
        /// starts a fetch while it is still null, and PrepareContent expects it to be set.
        /// </summary>
        private BannerCampaignEntity _content;
        /// <summary>
        /// Set only by the product constructor; with the banner constructor it stays 0, so the
        /// product-specific page view in OnAppearing is not posted.
        /// </summary>
        private int _productID;
        /// <summary>
        /// Passed unchanged to every campaign log call; null when the page was opened by product
        /// ID.
        /// </summary>
        private int? _campaignPage;
        private string _backButtonTitle;
        private string _moreDetailDetail;
        private string _fundDetailDetail;
        /// <summary>
        /// Raises PropertyChanged so XAML bindings refresh; the product constructor writes the
        /// backing field before InitializeComponent, so bindings read the value on creation without
        /// needing a notification.
        /// </summary>
        public string BackButtonTitle
        {
            get { return _backButtonTitle; }
            set
            {
                _backButtonTitle = value;
                OnPropertyChanged(nameof(BackButtonTitle));
            }
        }
        /// <summary>
        /// Keeps action-type 4 buttons from running their action twice: the first click clears it,
        /// and OnAppearing sets it again, so the action can run once per appearance.
        /// </summary>
        private bool buttonClicked = true;
        /// <summary>
        /// Renders immediately because the banner is already known; the back button title is not
        /// set on this path.
        /// </summary>
        public NewContentDetailPage(int? campaignPage, BannerCampaignEntity content)
        {
            try
            {
                _content = content;
                _campaignPage = campaignPage;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                PrepareContent();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        public NewContentDetailPage(int? productID = null)
        {
            try
            {
                // A missing ID falls back to PrinoMex.Current.NDIDProductID and, if that is also
                // null, to 430, so _productID always has a value before the fetch in OnAppearing.
                if(productID == null)
                {
                    productID = PrinoMex.Current.NDIDProductID;
                }

                if(productID == null)
                {
                    productID = 430;
                }
                _productID = productID.Value;
                _backButtonTitle = StringResources.button_back;

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }


        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Banners whose first action type is 2 log an entry each time the page appears,
                // not only on first display.
                if (_content != null && _content.ActionType1 == 2)
                {
                    List<BannerCampaignEntity> result_log_ = new List<BannerCampaignEntity> { _content };
                    BannerCampaignList resultLog = new BannerCampaignList(result_log_);

                    // add log  - [Tab:Content list] - ISSA Banner/Call-to-action
                    if (PrinoMex.Current.isCircuitBreaker("50", this, false, "MENU"))
                    {
                        // The task is not awaited, so the page does not wait for logging, and an
                        // exception inside it is not caught by the surrounding catch.
                        Task.Run(async () => {
                            await CampaignLogHelper.AddLogBannerCampaignBannerCRM(12, _campaignPage, null, null, null, resultLog, SyrorelIdentity.Current.CustIdMd5);
                        }).ConfigureAwait(false);
                    }
                }
                if(_productID == 432)
                {
                    PrinoMex.Current.PostPageView("NewAccountProductDetail", "ApplyNewAccount");
                }

                // Reset here so a type-4 button blocked by an earlier click works again after the
                // user returns to this page.
                buttonClicked = true;
                // Runs only while there is no content; once the fetch succeeds, later appearances
                // reuse the stored banner and neither refetch nor rebuild the buttons.
                if (_content == null)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    Task.Run(async () =>
                    {
                        try
                        {
                            // The product ID is sent as a string product code, e.g. 430 becomes
                            // "430".
                            var content = await PrinoMex.Current.Connection.GetContentPublishedByProductCode(Convert.ToString(_productID));
                            // The fetch runs on a thread-pool thread, so removing the waiting sign
                            // and every view change are marshalled back to the main thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                if (content == null || content.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, content);
                                }
                                else
                                {
                                    // The product's content comes as a ContentEntity; the fields this page reads are
                                    // copied onto a banner, a missing action type becoming 0 (no action).
                                    _content = new BannerCampaignEntity
                                    {
                                        DetailThai = content.DetailThai, DetailEnglish = content.DetailEnglish,
                                        ImageThaiPath = content.ImageThaiPath, ImageEnglishPath = content.ImageEnglishPath,
                                        ActionType1 = content.ActionType1.GetValueOrDefault(), ActionURL1 = content.ActionURL1, ActionURLEN1 = content.ActionURLEN1,
                                        ActionType2 = content.ActionType2.GetValueOrDefault(), ActionURL2 = content.ActionURL2, ActionURLEN2 = content.ActionURLEN2,
                                        ActionType3 = content.ActionType3.GetValueOrDefault(), ActionURL3 = content.ActionURL3, ActionURLEN3 = content.ActionURLEN3,
                                        ButtonNameTH2 = content.ButtonNameTH2, ButtonNameEN2 = content.ButtonNameEN2,
                                        ButtonNameTH3 = content.ButtonNameTH3, ButtonNameEN3 = content.ButtonNameEN3,
                                        CampaignCode = content.ProductCode
                                    };
                                    PrepareContent();
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // On an exception the waiting sign is still removed, otherwise it
                            // would stay over the page; no error dialog is shown on this path.
                            Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                            Helper.DebugError(this, ex);
                        }

                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PrepareContent()
        {
            // First action type 3 means the web view loads a page directly, using the Thai URL
            // when the app language is "th" and the English URL for any other language.
            if (_content.ActionType1 == 3)
            {
                string url;
                if(PrinoMex.Current.Language == "th")
                {
                    url = _content.ActionURL1;
                }
                else
                {
                    url = _content.ActionURLEN1;
                }
                // A leading "~" marks a path relative to the service: "~/terms" becomes ServerUrl
                // + NDIDServicePath + "/terms".
                if (url.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                {
                    url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + url.Substring(1);
                }
                MyWebView.Source = url;
            }
            else
            {
                string detail;
                if(PrinoMex.Current.Language == "th")
                {
                    detail = _content.DetailThai;
                }
                else
                {
                    detail = _content.DetailEnglish;
                }
                string imageSource;

                if (PrinoMex.Current.Language == "th")
                {
                    imageSource = _content.ImageThaiPath;
                }
                else
                {
                    imageSource = _content.ImageEnglishPath;
                }
                // The image is capped at the device screen width and hides itself through onerror
                // when it fails to load, leaving only the detail text.
                var header = @"<img onerror=""this.style.display='none'"" style=""margin:-8; padding: 0; max-width:" + DeviceInfo.Current.ScreenWidth.ToString() + "; \" src=\"" + imageSource + "\" /> <br/><br/>";
                // The detail text is inserted as raw HTML inside a div, so markup in DetailThai or
                // DetailEnglish is rendered as part of the page.
                var html = "<html>" +
                            "<head>" +
                                        "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\">" +

                                            @"<style type=""text/css"">
                                            @font-face {font-family: DalviroCondense;src: url('Fonts/DalviroCondensed.ttf')}type =""text/css"">
                                            @font-face {font-family: DalviroCondenseBold;src: url('Fonts/DalviroCondensedBold.ttf')}
                                            * {font-family: DalviroCondense;}
                                            p {font-family: DalviroCondense;font-size: 17;font-weight: bold;margin: 0px 0px 0px 0px;}
                                            body{background-color: #ffffff;color:#3a3433}
                                            div {margin: 0px 10px 20px 10px;}
                                            .actionrow { overflow: hidden; display: table; display: table; width: auto; margin: auto; }
                                            .actionrow a { text-decoration: none; color: #906e6b; }
                                            .action { text-align: center; width: 112px; display: table-cell; }
                                            .action img { width: 40px; height: 40px; margin-bottom: 4px; }
                                            </style>" +
                                "</head>" +
                                 "<body>" +
                                 header +
                                 "<div>" + detail + "</div>" +
                                "</body>" +
                        "</html>";


                var source = new HtmlWebViewSource();
                // The base URL comes from the IBaseUrl dependency service, so the relative Fonts/
                // paths in the style sheet resolve against the location that service reports.
                source.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
                source.Html = html;
                MyWebView.Source = source;
            }


            // Slot 2 is added before slot 3, so with both present slot 2 takes column 0 and slot 3
            // takes column 1; a slot with any other action type adds nothing.
            PrepareAction(_content.ActionType2, _content.ActionURL2, _content.ActionURLEN2,_content.CampaignCode, _content.ButtonNameEN2, _content.ButtonNameTH2);
            PrepareAction(_content.ActionType3, _content.ActionURL3, _content.ActionURLEN3, _content.CampaignCode, _content.ButtonNameEN3, _content.ButtonNameTH3);


            // When the grid holds more than one child and the first is a Button, that button gets
            // a dark background and white text, setting it apart from the primary-styled one
            // beside it.
            if (ButtonGrid.Children.Count > 1 && ButtonGrid.Children[0] is Button button)
            {
                button.BackgroundColor = Color.FromHex("#3E3E3E");
                button.TextColor = Color.White;
            }
        }

        /// <summary>
        /// Adds one equal-width star column and one button for action types 2, 3 or 4; any other
        /// value, including null, leaves the grid unchanged.
        /// </summary>
        private void PrepareAction(int? actionType, string actionDetail, string actionDetailEN, string productCode, string buttonNameEN, string buttonNameTH)
        {
            if (actionType == 2 || actionType == 3)
            {
                ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                string buttonName;
                if(PrinoMex.Current.Language == "th")
                {
                    buttonName = buttonNameTH;
                }
                else
                {
                    buttonName = buttonNameEN;
                }

                // Falls back to the shared "more details" label when the localized name is null or
                // empty.
                if (string.IsNullOrEmpty(buttonName))
                {
                    buttonName = LandingResources.contentdetail_button_more_details;
                }

                var myButton = new Button
                {
                    Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                    Text = buttonName
                };
                myButton.Clicked += (sender, e) =>
                {
                    try
                    {
                        // Only type 3 clicks are logged here; type 2 clicks open the URL without a
                        // log entry.
                        if (actionType == 3)  // add log  - [Tab:Content list-Content detail] - ISSA Banner/Call-to-action landing page
                        {
                            List<BannerCampaignEntity> result_log_ = new List<BannerCampaignEntity> { _content };
                            BannerCampaignList resultLog = new BannerCampaignList(result_log_);

                            if (PrinoMex.Current.isCircuitBreaker("50", this, false, "MENU"))
                            {
                                Task.Run(async () => {
                                    await CampaignLogHelper.AddLogBannerCampaignBannerCRM(14, _campaignPage, 1, actionDetail, buttonName, resultLog, SyrorelIdentity.Current.CustIdMd5);
                                }).ConfigureAwait(false);
                            }
                        }
                        string url;
                        if (PrinoMex.Current.Language == "th")
                        {
                            url = actionDetail;
                        }
                        else
                        {
                            // Non-Thai languages use the English URL, passing the Thai URL as the
                            // default value.
                            url = actionDetailEN.GetValueOrDefault(actionDetail);
                        }

                        // Only a well-formed absolute URL is handed to the system to open;
                        // anything else makes the click do nothing.
                        if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
                        {
                            Device.OpenUri(new Uri(url));
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                };
                // A column was just added, so the count is at least one and the button lands in
                // the newest column: the first button added goes to column 0, the second to column
                // 1, both in row 0.
                int columnIndex = ButtonGrid.ColumnDefinitions.Count > 0 ? ButtonGrid.ColumnDefinitions.Count - 1 : 0;
                ButtonGrid.Children.Add(myButton, columnIndex, 0);
            }
            else if (actionType == 4)
            {
                ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                string buttonName;
                if(PrinoMex.Current.Language == "th")
                {
                    buttonName = buttonNameTH;
                }
                else 
                {
                    buttonName = buttonNameEN;
                }

                if (string.IsNullOrEmpty(buttonName))
                {
                    // Without a localized name, ContentUtils derives the label from the action
                    // detail.
                    buttonName = ContentUtils.GetActionButtonDisplayText(actionDetail);
                }
                var myButton = new Button
                {
                    Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                    Text = buttonName
                };
                // Every click sends a log entry, even when buttonClicked then blocks the action
                // itself.
                myButton.Clicked += async (sender, e) =>
                {
                    try
                    {
                        List<BannerCampaignEntity> result_log_ = new List<BannerCampaignEntity> { _content };
                        BannerCampaignList resultLog = new BannerCampaignList(result_log_);

                        if (PrinoMex.Current.isCircuitBreaker("50", this, false, "MENU"))
                        {
                            Task.Run(async () => {
                                await CampaignLogHelper.AddLogBannerCampaignBannerCRM(15, _campaignPage, 2, actionDetail, buttonName, resultLog, SyrorelIdentity.Current.CustIdMd5);
                            }).ConfigureAwait(false);
                        }

                        if (buttonClicked)
                        {
                            buttonClicked = false;
                            // The flag is cleared before awaiting, so taps that arrive while
                            // DoSyrorelAction is still running are ignored.
                            await ContentUtils.DoSyrorelAction(this, actionDetail, productCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                };
                int columnIndex = ButtonGrid.ColumnDefinitions.Count > 0 ? ButtonGrid.ColumnDefinitions.Count - 1 : 0;
                ButtonGrid.Children.Add(myButton, columnIndex, 0);
            }
        }

        void MyWebView_Navigating(object sender, WebNavigatingEventArgs eventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void BackButton_Clicked(Object sender, EventArgs eventArgs)
        {
            try
            {
                // When this page is the only page on the main NavigationPage's stack there is
                // nothing to pop, so the user is sent to the overview or login page instead.
                if (Application.Current.MainPage is NavigationPage nav && nav.Navigation.NavigationStack.Count == 1)
                {
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                    return;
                }
                NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
