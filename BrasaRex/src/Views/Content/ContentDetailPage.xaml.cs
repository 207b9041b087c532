/*
 * Shows a product's content page: either an external address or locally built HTML in a web view,
 * with action buttons added beneath it in a grid. One constructor takes the content entity and
 * renders it at once. The other takes a product ID, falling back to a stored NDID product ID and
 * then to 430, and leaves loading to OnAppearing. OnAppearing fetches the published content by
 * product code off the main thread, then calls PrepareContent on the main thread. Both
 * constructors post page-view analytics and set shared flow flags on PrinoMex.Current for the
 * product.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services.Dependency;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.OpenAccOnline;
using System.Threading.Tasks;
using BrasaRex.Views.Login;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Services.AppInsights;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;

namespace BrasaRex.Views.Content
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContentDetailPage : ContentPage
	{
        /// <summary>
        /// Null until the entity constructor or the fetch in OnAppearing sets it; OnAppearing
        /// treats null as "still needs loading".
        /// </summary>
        private ContentEntity _content;
        /// <summary>
        /// Set only by the product-ID constructor; with the entity constructor it stays 0, so the
        /// page-view branches in OnAppearing never match there.
        /// </summary>
        private int _productID;
        private string _backButtonTitle;

        /// <summary>
        /// Raises OnPropertyChanged so any binding picks up a new value; the product-ID constructor
        /// writes the backing field directly before InitializeComponent, so no notification is
        /// needed at that point.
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

        private string _moreDetailDetail;
        private string _fundDetailDetail;
        /// <summary>
        /// Guards action-type-4 buttons against repeated taps: a tap clears it, and it is restored
        /// on every OnAppearing, or right after the action when the action detail is "39".
        /// </summary>
        private bool buttonClicked = true;
        public ContentDetailPage(ContentEntity content)
        {
            // Each check matches either the product code or the second action URL, so content
            // reached by either value posts the same page view. The checks are independent ifs, so
            // content matching several of them posts several views.
            if (content.ProductCode == "432" || content.ActionURL2 == "36")
            {
                PrinoMex.Current.PostPageView("NewAccountProductDetail", "ApplyNewAccount");
            }
            if (content.ProductCode == "430" || content.ActionURL2 == "34")
            {
                // For this product, the existing FlagFlowNew picks between two flows; the else
                // branch also writes FlagFlowNew false and sets CurrentFlowName to 1.
                if (PrinoMex.Current.FlagFlowNew)
                {
                    PrinoMex.Current.PostPageView("NewAccountUserProductDetail", "ApplyNewUser");
                    PrinoMex.Current.CurrentFlowName = 2;
                }
                else
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidProductDetail", "ApplyNewAccountWithNdid");
                    PrinoMex.Current.FlagFlowNew = false;
                    PrinoMex.Current.CurrentFlowName = 1;
                }
            }
            if (content.ProductCode == "435" || content.ActionURL2 == "53")
            {
                PrinoMex.Current.PostPageViewJadhai("JHProductInfo", "JHApplyAccount_ExistCust");
            }
            if (content.ProductCode == "436" || content.ActionURL2 == "56")
            {
                PrinoMex.Current.PostPageViewJadhai("JHProductInfo", "JHApplyAccount_NewCust");
            }

            // A null product code is handled as the new-user flow, forcing FlagFlowNew to true and
            // CurrentFlowName to 2.
            if (content.ProductCode == null)
            {
                PrinoMex.Current.PostPageView("NewAccountUserProductDetail", "ApplyNewUser");
                PrinoMex.Current.FlagFlowNew = true;
                PrinoMex.Current.CurrentFlowName = 2;
            }
            // InitializeComponent must run before PrepareContent, which writes to MyWebView and
            // ButtonGrid and reads _content.
            _content = content;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            PrepareContent();
        }

        public ContentDetailPage(int? productID = null)
        {
            // An explicit argument wins; the stored NDIDProductID applies only when none is given,
            // e.g. new ContentDetailPage() with NDIDProductID 435 behaves like 435.
            if (productID == null && PrinoMex.Current.NDIDProductID != null)
            {
                productID = PrinoMex.Current.NDIDProductID;
            }
            if (productID == 432)
            {
                PrinoMex.Current.PostPageView("NewAccountProductDetail", "ApplyNewAccount");
            }

            if (productID == 430)
            {
                if (PrinoMex.Current.FlagFlowNew)
                {
                    PrinoMex.Current.PostPageView("NewAccountUserProductDetail", "ApplyNewUser");
                    PrinoMex.Current.CurrentFlowName = 2;
                }
                else
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidProductDetail", "ApplyNewAccountWithNdid");
                    PrinoMex.Current.FlagFlowNew = false;
                    PrinoMex.Current.CurrentFlowName = 1;
                }
            }

            // Unlike the entity constructor, the 435 and 436 branches also set JHWFlow, to 2 and 1
            // respectively.
            if (productID == 435)
            {
                PrinoMex.Current.JHWFlow = 2;
                PrinoMex.Current.PostPageViewJadhai("JHProductInfo", "JHApplyAccount_ExistCust");
            }

            if (productID == 436)
            {
                PrinoMex.Current.JHWFlow = 1;
                PrinoMex.Current.PostPageViewJadhai("JHProductInfo", "JHApplyAccount_NewCust");
            }


            // Reached only when both the argument and NDIDProductID were null; the 430 branch
            // above was skipped, so the new-user page view is posted here and the flow flags are
            // forced.
            if (productID == null)
            {
                productID = 430;
                PrinoMex.Current.PostPageView("NewAccountUserProductDetail", "ApplyNewUser");
                PrinoMex.Current.FlagFlowNew = true;
                PrinoMex.Current.CurrentFlowName = 2;
            }

            // productID cannot be null here because of the default assigned just above.
            _productID = (int)productID;

            this._backButtonTitle = StringResources.button_back;
            // PrepareContent is not called, because the content is not known yet; OnAppearing
            // loads it.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Page views for 432 and 435 are posted every time the page appears, so on first
            // display they are sent both here and by the constructor.
            if (_productID == 432)
            {
                PrinoMex.Current.PostPageView("NewAccountProductDetail", "ApplyNewAccount");
            }
            else if (_productID == 435)
            {
                PrinoMex.Current.PostPageViewJadhai("JHProductInfo", "JHApplyAccount_ExistCust");
            }

            // Re-enables action-type-4 buttons whenever the page returns to view, since a tap
            // leaves them disabled.
            buttonClicked = true;
            // After a successful load _content is set, so later appearances skip the fetch; after
            // an error it stays null, and the next appearance tries again.
            if (this._content == null)
            {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The numeric ID is sent as the product code string, e.g. 430 becomes "430".
                    var content = await PrinoMex.Current.Connection.GetContentPublishedByProductCode(Convert.ToString(this._productID));
                    FullWaitingSign.RemoveWaitingSign(this);

                    // Dialogs, the web view and the grid must be updated on the main thread,
                    // because this code runs inside Task.Run.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null result and an error result both show the error dialog and skip
                        // PrepareContent, leaving the page without content.
                        if (content == null || content.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, content);
                            return;
                        }

                        this._content = content;
                        this.PrepareContent();
                    });
                });
            }
        }

        private void PrepareContent()
        {
            // ActionType1 of 3 loads an address into the web view; any other value renders the
            // detail text and image as local HTML.
            if (this._content.ActionType1 == 3)
            {
                string url;
                // Only "th" selects the Thai fields; every other language uses the English ones.
                if (PrinoMex.Current.Language == "th")
                {
                    url = this._content.ActionURL1;
                }
                else
                {
                    url = this._content.ActionURLEN1;
                }

                // A leading "~" marks a server-relative path, e.g. "~/a.html" becomes ServerUrl +
                // NDIDServicePath + "/a.html".
                if (url.StartsWith("~", StringComparison.InvariantCulture))
                {
                    url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + url.Substring(1);
                }
                MyWebView.Source = url;
            }
            else
            {
                var detail = PrinoMex.Current.Language == "th" ? this._content.DetailThai : this._content.DetailEnglish;
                var imagePath = PrinoMex.Current.Language == "th" ? this._content.ImageThaiPath : this._content.ImageEnglishPath;

                // onerror hides the image if its path fails to load, and max-width caps it at the
                // reported screen width.
                string imgHtml =
                    "<img onerror=\"this.style.display='none'\" " +
                    "style=\"margin:-8; padding: 0; max-width:" +
                    DeviceInfo.Current.ScreenWidth +
                    "; \" " +
                     "src=\"" + imagePath + "\" /> <br/><br/>";

                // The detail text is inserted without escaping, so markup in the content renders
                // as HTML. The font files are relative paths that resolve against the BaseUrl set
                // below.
                var html = "<html><head>" +
                    "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                    "<style type=\"text/css\">" +
                    "@font-face {font-family: DalviroCondense;" +
                    "src: url('Fonts/DalviroCondensed.ttf')}" +
                    "type =\"text/css\">" +
                    "@font-face {font-family: DalviroCondenseBold;" +
                    "src: url('Fonts/DalviroCondensedBold.ttf')}" +
                    "* {font-family: DalviroCondense;}" +
                    "p {font-family: DalviroCondense;" +
                    "font-size: 17;" +
                    "font-weight: bold;" +
                    "margin: 0px 0px 0px 0px;" +
                    "}" +
                    "body{background-color: #ffffff;" +
                    "color:#3a3433}" +
                    "div {margin: 0px 10px 20px 10px;}" +
                    ".actionrow { overflow: hidden; display: table; display: table; width: auto; margin: auto; } .actionrow a { text-decoration: none; color: #906e6b; } .action { text-align: center; width: 112px; display: table-cell; } .action img { width: 40px; height: 40px; margin-bottom: 4px; } </style></head>" +
                    "<body>" +
                    imgHtml +
                    "<div>" +
                    detail +
                    "</div>" +
                    "</body></html>";



                // BaseUrl comes from the platform's IBaseUrl service, so relative references such
                // as Fonts/... load from the app's bundled files.
                var source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = html
                };


                MyWebView.Source = source;
            }


            // Slot 2 is prepared before slot 3, so its button lands in the first column and gets
            // the restyling below.
            this.PrepareAction(
                this._content.ActionType2,
                this._content.ActionURL2,
                this._content.ActionURLEN2,
                this._content.ProductCode2,
                this._content.ButtonNameEN2,
                this._content.ButtonNameTH2
                );

            this.PrepareAction(
                this._content.ActionType3,
                this._content.ActionURL3,
                this._content.ActionURLEN3,
                this._content.ProductCode3,
                this._content.ButtonNameEN3,
                this._content.ButtonNameTH3
                );

            // With at least two children, the first one (if it is a Button) is given a dark
            // background and white text, setting it apart from the second. A single button keeps
            // the primary style.
            if (this.ButtonGrid.Children.Count > 1 && this.ButtonGrid.Children[0] is Button)
            {
                var button = (Button)this.ButtonGrid.Children[0];
                button.BackgroundColor = Color.FromHex("#3E3E3E");
                button.TextColor = Color.White;
            }
        }

        /// <summary>
        /// Types 2 and 3 open a URL outside the app; type 4 runs an in-app action through
        /// ContentUtils. Any other value, including null, adds nothing.
        /// </summary>
        private void PrepareAction(int? actionType, string actionDetail, string actionDetailEN,string productCode, string buttonNameEN, string buttonNameTH)
        {
            if (actionType == 2 || actionType == 3)
            {
                // Each button gets its own star column, so two buttons share the width equally.
                this.ButtonGrid.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = GridLength.Star });

                var buttonText = PrinoMex.Current.Language == "th" ? buttonNameTH : buttonNameEN;
                if (string.IsNullOrEmpty(buttonText))
                {
                    buttonText = LandingResources.contentdetail_button_more_details;
                }

                var button = new Button
                {
                    Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                    Text = buttonText
                };

                button.Clicked += (sender, e) =>
                {
                    // The URL is chosen at tap time, so the language in effect when the button is
                    // pressed decides which address opens.
                    var url = PrinoMex.Current.Language == "th" ? actionDetail : actionDetailEN.GetValueOrDefault(actionDetail);
                    Device.OpenUri(new Uri(url));
                };

                // The column just added is the last one, so the button is placed in it on row 0.
                var index = this.ButtonGrid.ColumnDefinitions.Count > 0 ? this.ButtonGrid.ColumnDefinitions.Count - 1 : 0;

                this.ButtonGrid.Children.Add(button, index, 0);
            }
            else if (actionType == 4)
            {
                this.ButtonGrid.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = GridLength.Star });

                var buttonText = PrinoMex.Current.Language == "th" ? buttonNameTH : buttonNameEN;
                if (string.IsNullOrEmpty(buttonText))
                {
                    // With no configured label, the text is derived from the action detail instead
                    // of a fixed resource.
                    buttonText = ContentUtils.GetActionButtonDisplayText(actionDetail);
                }

                var button = new Button
                {
                    Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                    Text = buttonText
                };
                button.Clicked += async (sender, e) =>
                {
                    // A second tap is ignored while the first action is awaited. Afterwards the
                    // flag stays false until the next OnAppearing, except for action "39", which
                    // re-enables at once.
                    if (buttonClicked)
                    {
                        buttonClicked = false;
                        await ContentUtils.DoSyrorelAction(this, actionDetail, productCode);
                        if (actionDetail == "39")
                        {
                            buttonClicked = true;
                        }
                    }
                };

                var index = this.ButtonGrid.ColumnDefinitions.Count > 0 ? this.ButtonGrid.ColumnDefinitions.Count - 1 : 0;

                this.ButtonGrid.Children.Add(button, index, 0);
            }
        }
        void MyWebView_Navigating(object sender, WebNavigatingEventArgs eventArgs)
        {
        }

        void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // If MainPage is not a NavigationPage, the stack checks and cleanup are skipped and
            // the method goes straight to the pop.
            var navigationPage = Application.Current.MainPage as NavigationPage;
            if (navigationPage != null)
            {
                // When this is the only page on the stack there is nothing to pop to, so the user
                // is sent to the overview or login page instead.
                if (navigationPage.Navigation.NavigationStack.Count == 1)
                {
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                    return;
                }
                else
                {
                    // Deep-link data and language state are reset before popping back to
                    // OpenAccProductListPage.
                    DeferredDeeplink.ClearDeepLinkData();
                    NDIDUtils.ResetLanguage(this);
                    JHWUtils.ResetLanguage();
                }
            }
            NavigationUtils.PopToPage<OpenAccProductListPage>(Application.Current.MainPage.Navigation);
        }

        /// <summary>
        /// The hardware back button gets the same cleanup; returning false lets the default back
        /// navigation go ahead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            DeferredDeeplink.ClearDeepLinkData();
            NDIDUtils.ResetLanguage(this);
            JHWUtils.ResetLanguage();

            return false;
        }
    }
}
