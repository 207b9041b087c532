/*
 * Shows a choice between two verification channels, an i-Confirm option and a list of identity
 * providers, and sends the chosen one to the server. OnAppearing posts a page view and, until data
 * has been loaded, starts NewVersion2. NewVersion2 fetches a config URL, the provider lists and
 * the i-Confirm channel list in parallel, then rebuilds MainLayout on the main thread as a
 * radio-style grid, plus a hidden stack of provider tiles unless the page is in change-channel
 * mode. Radio taps flip isSelectiConfirm and isSelectIDP, tile taps record provideSelected and
 * highlight its stack, and UpdateNextButton enables NextButton from that state. NextButton_Clicked
 * posts the choice off the UI thread and then, back on the main thread, pushes the next step page
 * or shows the failure.
 */
using System;
using Newtonsoft.Json;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.SAL.Gateway.Requests.NDID;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Services;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentitySelectPage : ContentPage
    {
        /// <summary>
        /// Both flags start false, so nothing is chosen before the first radio tap. Each radio
        /// handler sets one flag to the negation of the other, so after any tap exactly one of them
        /// is true.
        /// </summary>
        private bool isSelectiConfirm;
        private bool isSelectIDP;
        /// <summary>
        /// Set once from the constructor argument. When true, the IDP option row, its divider and
        /// the provider tile stack are never added, so only the i-Confirm option is shown. The back
        /// button is hidden and the header stack is shown instead.
        /// </summary>
        private bool _isChangeChannel;
        private bool _isVisibleBackButton;
        /// <summary>
        /// Raises a change notice on every set so bound views update. The backing field is declared
        /// further down. It is set true in OnAppearing before loading starts and set false on the
        /// main thread once the three fetches have finished.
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
        /// <summary>
        /// The constructor assigns the backing field directly, before InitializeComponent, so no
        /// change notice is raised for the starting value. It is always the inverse of
        /// change-channel mode.
        /// </summary>
        public bool IsVisibleBackButton
        {
            get => _isVisibleBackButton;
            set
            {
                _isVisibleBackButton = value;
                OnPropertyChanged(nameof(IsVisibleBackButton));
            }
        }
        private bool _isVisibleStack;
        /// <summary>
        /// Starts as the inverse of IsVisibleBackButton, so it is true only when the page was
        /// opened with IsChangeChannel set.
        /// </summary>
        public bool IsVisibleStack
        {
            get => _isVisibleStack;
            set
            {
                _isVisibleStack = value;
                OnPropertyChanged(nameof(IsVisibleStack));
            }
        }

        private double _setHeightRequest;

        /// <summary>
        /// Assigned only when IsVisibleStack is true: 44 on non-iOS platforms and 74 on iOS (44
        /// plus 30). In the default mode it keeps the double default of 0.
        /// </summary>
        public double SetHeightRequest
        {
            get => _setHeightRequest;
            set
            {
                _setHeightRequest = value;
                OnPropertyChanged(nameof(SetHeightRequest));
            }
        }

        /// <summary>
        /// Becomes true only at the end of the non-change-channel branch of the UI build. In
        /// change-channel mode it stays false, so every OnAppearing fetches the data again and
        /// rebuilds the layout.
        /// </summary>
        private bool _dataLoaded = false;
        private bool subscribed = false;
        bool _isActivityIndicatorRunning;

        /// <summary>
        /// Replaced by the fetched result whenever any of the three IDP lists has entries.
        /// NextButton_Clicked searches its Service collection to find the node and service IDs for
        /// the chosen provider.
        /// </summary>
        IdentityProvideList providerList = new IdentityProvideList();

        /// <summary>
        /// Loaded once in the constructor. The radio handlers swap these two sources into the radio
        /// images to show which option is selected.
        /// </summary>
        ImageSource radiobutton;
        ImageSource radiobuttonselected;
        /// <summary>
        /// Created once per page and hidden at start. NewVersion2 adds it to MainLayout and fills
        /// it with headings and tile grids. The radio handlers show it only while isSelectIDP is
        /// true.
        /// </summary>
        StackLayout listIDPStack = new StackLayout()
        {
            IsVisible = false
        };
        /// <summary>
        /// Placeholders so the radio handlers always have an object to touch. NewVersion2 replaces
        /// both with the images it places in the grid.
        /// </summary>
        Image iConfirmRadiobutton = new Image();
        Image idpRadiobutton = new Image();

        /// <summary>
        /// Starts as an empty entity, not null, so the null checks in the handlers pass before any
        /// tile is tapped. SelectBank_Clicked replaces it with the tapped provider, and
        /// iConfirmProvider overwrites it with a fixed entity.
        /// </summary>
        IdentityProvideEntity provideSelected = new IdentityProvideEntity();

        /// <summary>
        /// The tile stack that is currently highlighted. It is reset to transparent when another
        /// tile is tapped, or when a radio tap leaves the IDP option.
        /// </summary>
        StackLayout provideSelectedStack = new StackLayout();

        /// <summary>
        /// Filled by the config fetch in NewVersion2. url is opened by the i-Confirm link and
        /// passed to the ALTTS step page after a successful submit.
        /// </summary>
        SystemConfigEntity urlValue = new SystemConfigEntity();

        string url = "";

        /// <summary>
        /// Set true when any of the three IDP lists is non-empty. If it is still false after the
        /// build, the IDP option row and its divider are hidden.
        /// </summary>
        private bool isShowNDIDStack;

        /// <summary>
        /// Derives the display flags before InitializeComponent runs, so the values are in place
        /// when the XAML is loaded. With IsChangeChannel true, the back button is hidden, the stack
        /// is visible and the height is 74 on iOS or 44 elsewhere. With the default false, the back
        /// button shows and the height stays 0.
        /// </summary>
        public NDIDConfirmIdentitySelectPage(bool IsChangeChannel = false)
        {
            radiobutton = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
            radiobuttonselected = ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");
            _isChangeChannel = IsChangeChannel;
            _isVisibleBackButton = !_isChangeChannel;
            _isVisibleStack = !_isVisibleBackButton;
            if (_isVisibleStack)
            {
                var height = Device.RuntimePlatform == Device.iOS ? 30 : 0;
                _setHeightRequest = 44 + height;
            }
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Posts a page view whose names depend on CurrentFlowName: flow 1 and flow 2 each post
        /// their own names, and any other value posts nothing. The load runs on a pool thread and
        /// is not awaited, so OnAppearing returns at once while the activity indicator shows.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (PrinoMex.Current.CurrentFlowName == 1)
            {
                PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidSelectIdp", "ApplyNewAccountWithNdid");
            }
            else if (PrinoMex.Current.CurrentFlowName == 2)
            {
                PrinoMex.Current.PostPageView("ApplyNewUserSelectIdp", "ApplyNewUser");
            }

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                Task.Run(async () =>
                {
                    NewVersion2();
                });
            }
        }

        /// <summary>
        /// Acts only when this page is on top of the stack. Going down from the page just below
        /// this one, it removes pages until it reaches an NDIDProductDetailPage or
        /// ContentDetailPage, or until only two pages remain. It then pushes NDIDStatusPage without
        /// animation and removes itself. Example: [Root, A, ProductDetail, B, C, this] drops C and
        /// B, then stops, and ends as [Root, A, ProductDetail, Status]. With [Root, X, this] it
        /// drops X and ends as [Root, Status].
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            var navigationStack = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (navigationStack is NDIDConfirmIdentitySelectPage)
            {
                while (Navigation.NavigationStack.Count > 2)
                {
                    var page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    if (page is NDIDProductDetailPage || page is Content.ContentDetailPage)
                    {
                        break;
                    }
                    Navigation.RemovePage(page);
                }

                await Navigation.PushAsync(new NDIDStatusPage(), false);
                Navigation.RemovePage(this);
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the page does not pop. It is
        /// left only through its own buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Matches the full manifest resource name exactly against the names in this page's
        /// assembly. The list is read again on every call. NewVersion2 uses it to fall back to a
        /// default icon when no icon is embedded for a company code.
        /// </summary>
        private bool CheckIfEmbeddedResourceExists(string imagename)
        {
            var assembly = GetType().GetTypeInfo().Assembly;
            var resources = assembly.GetManifestResourceNames();
            return resources.Contains(imagename);
        }

        /// <summary>
        /// Runs the whole load on a pool thread. The three fetches run in parallel, and each writes
        /// its result to a captured local or to a field. Only after all of them finish is the UI
        /// built, on the main thread, so every result is already assigned when the layout code
        /// reads it.
        /// </summary>
        private void NewVersion2()
        {
            Task.Run(async () =>
            {
                var hasIDPList = false;
                var hasIDPByIdenList = false;

                var listIdpResult = new IdentityProvideList();
                var listiConfirm = new ResultList();

                // The config name depends only on whether the language is exactly "th". Any other
                // language uses the EN name.
                var configName = PrinoMex.Current.Language == "th" ? "VERIFY_POINT_URL_TH" : "VERIFY_POINT_URL_EN";
                var taskGetConfigByConfigName = Task.Run(async () =>
                {
                    // Besides storing the entity, this copies ConfigValue into url, which the link
                    // handler and the i-Confirm submit path read later.
                    var result = await PrinoMex.Current.Connection.GetConfigByConfigName("ALTTS", configName);
                    urlValue = result;
                    url = urlValue.ConfigValue;
                });
                var taskListIdp = Task.Run(async () =>
                {
                    listIdpResult = await PrinoMex.Current.Connection.ListIdp();
                });
                var taskListiConfirm = Task.Run(async () =>
                {
                    listiConfirm = await PrinoMex.Current.Connection.ListiConfirm();
                });
                // Waiting for all three tasks means listIdpResult, listiConfirm and url are all
                // set before the main-thread block below reads them.
                await Task.WhenAll(taskGetConfigByConfigName, taskListIdp, taskListiConfirm);

                // Set on the main thread, so the property change is raised on the UI
                // thread.
                Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);

                // MainLayout and its children must be changed on the main thread. It is cleared
                // first, so a reload in change-channel mode replaces the old grid instead of
                // adding a second one.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    MainLayout.Children.Clear();

                    // Four rows by three columns. Row 0 holds the i-Confirm option, row 1 a
                    // divider, row 2 the IDP option and row 3 a second divider. The columns hold
                    // the radio image, the 70-point icon and the text stack, and the text stack
                    // takes the remaining width.
                    var grid = new Grid()
                    {
                        ColumnSpacing = 0,
                        RowSpacing = 0
                    };

                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    // Always created showing the unselected image, whatever the current selection
                    // flags are. Tapping it runs SelectiConfirm_Clicked.
                    iConfirmRadiobutton = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                        Margin = new Thickness(20, 0, 20, 0)
                    };

                    var iConfirmRadiobuttonTap = new TapGestureRecognizer();
                    iConfirmRadiobuttonTap.Tapped += SelectiConfirm_Clicked;
                    iConfirmRadiobutton.GestureRecognizers.Add(iConfirmRadiobuttonTap);
                    var iConfirmImage = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 70,
                        WidthRequest = 70,
                        Source = ImageSource.FromResource("BrasaRex.Images.NDID.selected_iconfirm.png")
                    };

                    var iconfirmStack = new StackLayout()
                    {
                        Margin = new Thickness(20, 0, 20, 0),
                        VerticalOptions = LayoutOptions.Center
                    };

                    var iconfirmTextStack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0
                    };

                    var iconfirmTextLabel = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                        Text = NDIDResources.confirmidenselectchannel_iconfirm_title
                    };
                    // EndAndExpand pushes the info icon to the right end of the horizontal title
                    // row. Tapping it opens the i-Confirm info popup.
                    var iconfirmInfoImage = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info_black.png")
                    };

                    var iconfirmInfoTap = new TapGestureRecognizer();
                    iconfirmInfoTap.Tapped += IConfirmInfo_Clicked;
                    iconfirmInfoImage.GestureRecognizers.Add(iconfirmInfoTap);

                    iconfirmTextStack.Children.Add(iconfirmTextLabel);
                    iconfirmTextStack.Children.Add(iconfirmInfoImage);

                    var iconfirmLabel = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        Text = NDIDResources.confirmidenselectchannel_iconfirm_subtitle
                    };

                    var iconfirmLinkView = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 0
                    };

                    var iconfirmBankImageStack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0
                    };

                    // Adds one small bank icon per i-Confirm channel entry, named from its
                    // ResultValue. Nothing is added when Result is null or TotalRecord is 0.
                    // Unlike the provider tiles, there is no existence check or fallback icon
                    // here.
                    if (listiConfirm.Result != null && listiConfirm.TotalRecord > 0)
                    {
                        foreach (var result in listiConfirm.Result)
                        {
                            string image = "BrasaRex.Images.NDID.NDIDChannel_" + result.ResultValue + ".png";
                            iconfirmBankImageStack.Children.Add(new Image
                            {
                                HeightRequest = 19,
                                WidthRequest = 19,
                                Source = ImageSource.FromResource(image),
                                Margin = new Thickness(0, 0, 5, 0)
                            });
                        }
                    }

                    // Underlined so it reads as a link. Tapping it opens url through
                    // iConfirmLink_Clicked.
                    var iconfirmLink = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                        Text = NDIDResources.confirmidenselectchannel_iconfirm_link,
                        TextDecorations = TextDecorations.Underline,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 5, 0, 0)
                    };
                    var iconfirmLinkTap = new TapGestureRecognizer();
                    iconfirmLinkTap.Tapped += iConfirmLink_Clicked;
                    iconfirmLink.GestureRecognizers.Add(iconfirmLinkTap);
                    iconfirmLinkView.Children.Add(iconfirmBankImageStack);
                    iconfirmLinkView.Children.Add(iconfirmLink);
                    iconfirmStack.Children.Add(iconfirmTextStack);
                    iconfirmStack.Children.Add(iconfirmLabel);
                    iconfirmStack.Children.Add(iconfirmLinkView);

                    var boxViewTop = new BoxView()
                    {
                        HeightRequest = 1,
                        Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"],
                        Margin = new Thickness(0, 10, 0, 10)
                    };

                    // Built the same way as the i-Confirm radio. Its tap runs SelectIDP_Clicked,
                    // which also shows or hides listIDPStack.
                    idpRadiobutton = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                        Margin = new Thickness(20, 0, 20, 0)
                    };

                    var idpRadiobuttonTap = new TapGestureRecognizer();
                    idpRadiobuttonTap.Tapped += SelectIDP_Clicked;
                    idpRadiobutton.GestureRecognizers.Add(idpRadiobuttonTap);

                    var idpImage = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 70,
                        WidthRequest = 70,
                        Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_identity_step2.png")
                    };

                    var idpStack = new StackLayout()
                    {
                        Margin = new Thickness(20, 0, 20, 0),
                        VerticalOptions = LayoutOptions.Center
                    };

                    var idpTextStack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0
                    };

                    var idpTextLabel = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                        Text = NDIDResources.confirmidenselectchannel_idp_title
                    };
                    var idpInfoImage = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info_black.png")
                    };

                    var idpInfoTap = new TapGestureRecognizer();
                    idpInfoTap.Tapped += IDPInfo_Clicked;
                    idpInfoImage.GestureRecognizers.Add(idpInfoTap);

                    idpTextStack.Children.Add(idpTextLabel);
                    idpTextStack.Children.Add(idpInfoImage);

                    var idpLabel = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        Text = NDIDResources.confirmidenselectchannel_idp_subtitle
                    };

                    idpStack.Children.Add(idpTextStack);
                    idpStack.Children.Add(idpLabel);

                    var boxViewBottom = new BoxView()
                    {
                        HeightRequest = 1,
                        Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"],
                        Margin = new Thickness(0, 10, 0, 15)
                    };

                    // The i-Confirm option fills row 0 across the three columns. The top divider
                    // goes in row 1, and its trailing 3 matches the three columns it runs across.
                    NDIDSelectChannelFrameHelper.AddChild(grid, iConfirmRadiobutton, 0, 0, 1, 1);
                    NDIDSelectChannelFrameHelper.AddChild(grid, iConfirmImage, 0, 1, 1, 1);
                    NDIDSelectChannelFrameHelper.AddChild(grid, iconfirmStack, 0, 2, 1, 1);
                    NDIDSelectChannelFrameHelper.AddChild(grid, boxViewTop, 1, 0, 1, 3);

                    // In change-channel mode the IDP option and the bottom divider are left out,
                    // so rows 2 and 3 stay empty.
                    if (!_isChangeChannel)
                    {
                        NDIDSelectChannelFrameHelper.AddChild(grid, idpRadiobutton, 2, 0, 1, 1);
                        NDIDSelectChannelFrameHelper.AddChild(grid, idpImage, 2, 1, 1, 1);
                        NDIDSelectChannelFrameHelper.AddChild(grid, idpStack, 2, 2, 1, 1);
                        NDIDSelectChannelFrameHelper.AddChild(grid, boxViewBottom, 3, 0, 1, 3);
                    }
                    MainLayout.Children.Add(grid);

                    // The provider section is added and filled only outside change-channel mode.
                    // Its title label always comes first, whether or not any list has entries.
                    if (!_isChangeChannel)
                    {
                        MainLayout.Children.Add(listIDPStack);

                        listIDPStack.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Text = NDIDResources.confirmidenselectchannel_idp_list_title,
                            Margin = new Thickness(20, 0, 0, 0)
                        });

                        // Providers the user is already enrolled with come first, under their own
                        // heading, and hasIDPByIdenList records this so the later sections know
                        // whether to add the "other" heading.
                        if (listIdpResult.IdpsByIden != null && listIdpResult.IdpsByIden.Count > 0)
                        {
                            hasIDPByIdenList = true;

                            listIDPStack.Children.Add(new Label
                            {
                                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                Text = NDIDResources.confirmidenselectchannel_idp_list_enroll,
                                Margin = new Thickness(20, 0, 0, 0)
                            });

                            // Tiles go three per row, and each tile row uses two RowDefinitions.
                            // Example: 7 entries give numberRow 3, so 6 Auto rows. Exactly 6
                            // entries also give 3, and the extra pair of Auto rows stays empty.
                            int numberRow = listIdpResult.IdpsByIden.Count / 3 + 1;

                            var idpByIdenGrid = new Grid
                            {
                                Margin = new Thickness(20, 0, 20, 10),
                                ColumnSpacing = 0,
                                RowSpacing = 0
                            };

                            for (int row = 1; row <= numberRow; row++)
                            {
                                idpByIdenGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                idpByIdenGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            }

                            for (int column = 1; column <= 3; column++)
                            {
                                idpByIdenGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            }

                            var sequenceByIdp = 0;
                            var row1ByIdp = 0;
                            var col1ByIdp = 0;

                            foreach (var data in listIdpResult.IdpsByIden)
                            {
                                // sequence counts only tiles actually placed, so entries skipped
                                // for an empty name leave no gaps. Example: the fifth placed tile
                                // has sequence 4, so row1 is 4 / 3 * 2 = 2 and col1 is 4 % 3 = 1.
                                row1ByIdp = sequenceByIdp / 3 * 2;
                                string marketingNameByIdp;
                                // The display name follows the same "th" test as the config name.
                                // An empty name in the chosen language skips the entry entirely.
                                if (PrinoMex.Current.Language == "th")
                                {
                                    marketingNameByIdp = data.MarketingNameTH;
                                }
                                else
                                {
                                    marketingNameByIdp = data.MarketingNameEN;
                                }
                                // The icon is looked up by CompanyCode. If no such resource is
                                // embedded, the default icon is used so the tile still renders.
                                string imageByIdp = "BrasaRex.Images.NDID.NDIDChannel_" + data.CompanyCode + ".png";

                                if (!string.IsNullOrEmpty(marketingNameByIdp))
                                {
                                    if (!CheckIfEmbeddedResourceExists(imageByIdp))
                                    {
                                        imageByIdp = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                                    }
                                    var imageByIdpView = new Image
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Source = ImageSource.FromResource(imageByIdp),
                                        Margin = new Thickness(0, 5, 0, 0)
                                    };

                                    var labelByIdpView = new Label()
                                    {
                                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Text = marketingNameByIdp,
                                        Margin = new Thickness(0, 0, 0, 5)
                                    };

                                    var idpByIdenStack = new StackLayout();
                                    idpByIdenStack.Children.Add(imageByIdpView);
                                    idpByIdenStack.Children.Add(labelByIdpView);
                                    var tapIdpByIden = new TapGestureRecognizer();
                                    tapIdpByIden.Tapped += SelectBank_Clicked;
                                    // The entity travels as CommandParameter, and
                                    // SelectBank_Clicked reads it back from
                                    // TappedEventArgs.Parameter. The recognizer sits on the tile's
                                    // stack, which SelectBank_Clicked receives as sender and
                                    // highlights.
                                    tapIdpByIden.CommandParameter = data;
                                    idpByIdenStack.GestureRecognizers.Add(tapIdpByIden);
                                    col1ByIdp = sequenceByIdp % 3;

                                    // The trailing 2, 1 lines up with the two RowDefinitions added
                                    // per tile row, starting at the even row row1ByIdp.
                                    NDIDSelectChannelFrameHelper.AddChild(idpByIdenGrid, idpByIdenStack, row1ByIdp, col1ByIdp, 2, 1);
                                    sequenceByIdp++;
                                }

                            }

                            isShowNDIDStack = true;
                            listIDPStack.Children.Add(idpByIdenGrid);

                            // The whole result is kept, not only this list, because
                            // NextButton_Clicked needs its Service collection.
                            providerList = listIdpResult;
                        }

                        // The "other" heading is added here only when the enrolled section was
                        // shown. Without an enrolled section, these tiles sit directly under the
                        // title.
                        if (listIdpResult.Idps != null && listIdpResult.Idps.Count > 0)
                        {
                            hasIDPList = true;

                            if (hasIDPByIdenList)
                            {
                                listIDPStack.Children.Add(new Label
                                {
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                    Text = NDIDResources.confirmidenselectchannel_idp_list_other,
                                    Margin = new Thickness(20, 0, 0, 0)
                                });
                            }
                            int numberRow = listIdpResult.Idps.Count / 3 + 1;

                            var idpGrid = new Grid
                            {
                                Margin = new Thickness(20, 0, 20, 20),
                                ColumnSpacing = 0,
                                RowSpacing = 0
                            };

                            for (int row = 1; row <= numberRow; row++)
                            {
                                idpGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                idpGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            }

                            for (int column = 1; column <= 3; column++)
                            {
                                idpGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            }

                            var sequence = 0;
                            var row1 = 0;
                            var col1 = 0;

                            foreach (var data in listIdpResult.Idps)
                            {
                                row1 = sequence / 3 * 2;
                                string marketingName;
                                if (PrinoMex.Current.Language == "th")
                                {
                                    marketingName = data.MarketingNameTH;
                                }
                                else
                                {
                                    marketingName = data.MarketingNameEN;
                                }
                                string image = "BrasaRex.Images.NDID.NDIDChannel_" + data.CompanyCode + ".png";

                                if (!string.IsNullOrEmpty(marketingName))
                                {
                                    if (!CheckIfEmbeddedResourceExists(image))
                                    {
                                        image = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                                    }
                                    var imageView = new Image
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Source = ImageSource.FromResource(image),
                                        Margin = new Thickness(0, 5, 0, 0)
                                    };

                                    var labelView = new Label()
                                    {
                                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Text = marketingName,
                                        Margin = new Thickness(0, 0, 0, 5)
                                    };

                                    var idpStackView = new StackLayout();
                                    idpStackView.Children.Add(imageView);
                                    idpStackView.Children.Add(labelView);
                                    var tapBank = new TapGestureRecognizer();
                                    tapBank.Tapped += SelectBank_Clicked;
                                    tapBank.CommandParameter = data;
                                    idpStackView.GestureRecognizers.Add(tapBank);
                                    col1 = sequence % 3;

                                    NDIDSelectChannelFrameHelper.AddChild(idpGrid, idpStackView, row1, col1, 2, 1);
                                    sequence++;
                                }
                            }

                            isShowNDIDStack = true;
                            listIDPStack.Children.Add(idpGrid);

                            providerList = listIdpResult;
                        }

                        // Agent providers get the "other" heading only when the enrolled section
                        // exists and the Idps section does not, so the heading appears at most
                        // once in the stack.
                        if (listIdpResult.IdpsAgent != null && listIdpResult.IdpsAgent.Count > 0)
                        {
                            if (!hasIDPList && hasIDPByIdenList)
                            {
                                listIDPStack.Children.Add(new Label
                                {
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                    Text = NDIDResources.confirmidenselectchannel_idp_list_other,
                                    Margin = new Thickness(20, 0, 0, 0)
                                });
                            }

                            int numberRow = listIdpResult.IdpsAgent.Count / 3 + 1;

                            // This grid is replaced in both branches below. When an Idps grid
                            // precedes it, the -20 top margin cancels that grid's 20 bottom
                            // margin, so the agent tiles continue directly under it.
                            var idpGrid = new Grid();

                            if (!hasIDPList)
                            {
                                idpGrid = new Grid
                                {
                                    Margin = new Thickness(20, 0, 20, 20),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };
                            }
                            else
                            {
                                idpGrid = new Grid
                                {
                                    Margin = new Thickness(20, -20, 20, 20),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };
                            }
                            for (int row = 1; row <= numberRow; row++)
                            {
                                idpGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                idpGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            }

                            for (int column = 1; column <= 3; column++)
                            {
                                idpGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            }

                            var sequence = 0;
                            var row1 = 0;
                            var col1 = 0;

                            foreach (var data in listIdpResult.IdpsAgent)
                            {
                                row1 = sequence / 3 * 2;
                                string marketingName;
                                if (PrinoMex.Current.Language == "th")
                                {
                                    marketingName = data.MarketingNameTH;
                                }
                                else
                                {
                                    marketingName = data.MarketingNameEN;
                                }
                                string image = "BrasaRex.Images.NDID.NDIDChannel_" + data.CompanyCode + ".png";

                                if (!string.IsNullOrEmpty(marketingName))
                                {
                                    if (!CheckIfEmbeddedResourceExists(image))
                                    {
                                        image = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                                    }
                                    var imageView = new Image
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Source = ImageSource.FromResource(image),
                                        Margin = new Thickness(0, 5, 0, 0)
                                    };

                                    var labelView = new Label()
                                    {
                                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Text = marketingName,
                                        Margin = new Thickness(0, 0, 0, 5)
                                    };

                                    var idpStackView = new StackLayout();
                                    idpStackView.Children.Add(imageView);
                                    idpStackView.Children.Add(labelView);
                                    var tapBank = new TapGestureRecognizer();
                                    tapBank.Tapped += SelectBank_Clicked;
                                    tapBank.CommandParameter = data;
                                    idpStackView.GestureRecognizers.Add(tapBank);
                                    col1 = sequence % 3;

                                    NDIDSelectChannelFrameHelper.AddChild(idpGrid, idpStackView, row1, col1, 2, 1);
                                    sequence++;
                                }
                            }

                            isShowNDIDStack = true;
                            listIDPStack.Children.Add(idpGrid);

                            providerList = listIdpResult;
                        }

                        // When none of the three lists had entries, the whole IDP option row is
                        // hidden and only i-Confirm can be chosen.
                        if (!isShowNDIDStack)
                        {
                            idpRadiobutton.IsVisible = false;
                            idpImage.IsVisible = false;
                            idpStack.IsVisible = false;
                            boxViewBottom.IsVisible = false;
                        }

                        // Set only in this branch, so a page in change-channel mode fetches and
                        // rebuilds on every OnAppearing.
                        _dataLoaded = true;
                    }
                });
            });
        }

        /// <summary>
        /// Runs on the main thread because it changes images and visibility. Each tap toggles: from
        /// nothing chosen, the first tap selects i-Confirm, and a second tap deselects it and
        /// selects IDP, which shows the tile list.
        /// </summary>
        private void SelectiConfirm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    isSelectiConfirm = !isSelectiConfirm;

                    isSelectIDP = !isSelectiConfirm;

                    iConfirmRadiobutton.Source = isSelectiConfirm ? radiobuttonselected : radiobutton;
                    idpRadiobutton.Source = isSelectIDP ? radiobuttonselected : radiobutton;

                    listIDPStack.IsVisible = isSelectIDP;

                    // Leaving the IDP option only clears the tile highlight. provideSelected keeps
                    // its last value.
                    if (!isSelectIDP && provideSelected != null && provideSelectedStack != null)
                    {
                        provideSelectedStack.BackgroundColor = Color.Transparent;
                    }

                    // No provider is passed, so if this tap selects IDP the Next button stays
                    // disabled until a tile is tapped again.
                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Mirror of SelectiConfirm_Clicked with the roles swapped. Each tap flips isSelectIDP and
        /// sets isSelectiConfirm to its opposite, then updates both radio images, the list
        /// visibility and the Next button.
        /// </summary>
        private void SelectIDP_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    isSelectIDP = !isSelectIDP;

                    isSelectiConfirm = !isSelectIDP;

                    idpRadiobutton.Source = isSelectIDP ? radiobuttonselected : radiobutton;
                    iConfirmRadiobutton.Source = isSelectiConfirm ? radiobuttonselected : radiobutton;

                    listIDPStack.IsVisible = isSelectIDP;

                    if (!isSelectIDP && provideSelected != null && provideSelectedStack != null)
                    {
                        provideSelectedStack.BackgroundColor = Color.Transparent;
                    }

                    UpdateNextButton();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens the verify-point URL loaded by NewVersion2. Before that load finishes, url still
        /// holds its starting value. A value the Uri constructor rejects throws inside the try and
        /// is swallowed by the catch.
        /// </summary>
        private void iConfirmLink_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (url != null)
                {
                    Device.OpenUri(new Uri(url));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Two paths, chosen by the radio flags. Each shows the waiting sign, posts the selection
        /// with the current transaction IDs on a pool thread, removes the sign, then handles the
        /// result on the main thread. A result flagged IsUnsuccessPage replaces the stack with
        /// NDIDUnsuccessPage, any other error shows a dialog, and success pushes the next step
        /// page.
        /// </summary>
        private void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (isSelectiConfirm)
                {
                    if (provideSelected != null)
                    {
                        // iConfirmProvider also overwrites provideSelected, so after this path the
                        // earlier tile choice is replaced by the fixed entity.
                        var provider = iConfirmProvider();
                        FullWaitingSign.ShowWaitingSign(this);
                        Task.Run(async () =>
                        {
                            var result = await PrinoMex.Current.Connection.SelectedALTTS(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, provider.IdpName, provider.IdpID);

                            FullWaitingSign.RemoveWaitingSign(this);

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if(result.IsError())
                                {
                                    if (result.IsUnsuccessPage != null && (bool)result.IsUnsuccessPage)
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                                    }
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                }
                                else
                                {
                                    subscribed = false;
                                    // url is handed on so the next page can use the verify-point
                                    // address loaded by NewVersion2.
                                    await Navigation.PushAsync(new NDIDConfirmALTTSStepPage(provider, url));
                                }
                            });
                        });
                    }
                }
                else if (isSelectIDP && provideSelected != null)
                {
                    // The node and service IDs come from providerList. An AS source whose
                    // ReferenceIdpID equals the chosen provider's IdpID supplies NodeID, and its
                    // owning service supplies ServiceID.
                    var provider = provideSelected;

                    string nodeID = null;
                    string serviceID = null;

                    if (providerList?.Service != null)
                    {
                        foreach (var service in providerList?.Service)
                        {
                            if (service.ASList?.AsSource != null)
                            {
                                foreach (var source in service.ASList.AsSource)
                                {
                                    if (source.ReferenceIdpID == provider.IdpID)
                                    {
                                        nodeID = source.NodeID;
                                        serviceID = service.ServiceID;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // With no matching source, the method returns before showing the waiting sign
                    // or posting anything, so the tap has no visible effect.
                    if (nodeID == null || serviceID == null)
                    {
                        return;
                    }

                    FullWaitingSign.ShowWaitingSign(this);
                    // Posts an analytics event carrying the provider's English marketing name,
                    // whatever the UI language is.
                    PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountIdpSelect", provider.MarketingNameEN);
                    Task.Run(async () =>
                    {
                        // Unlike the i-Confirm path, the whole provider entity is sent, together
                        // with the node and service IDs found above.
                        var result = await PrinoMex.Current.Connection.SelectedIDP(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, provider, nodeID, serviceID);
                        
                        FullWaitingSign.RemoveWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsError())
                            {
                                if (result.IsUnsuccessPage != null && (bool)result.IsUnsuccessPage)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            else
                            {
                                subscribed = false;
                                await Navigation.PushAsync(new NDIDConfirmIdentityBankStepsPage(provider));
                            }
                        });
                    });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Enabled whenever i-Confirm is selected. For the IDP option, it is enabled only when a
        /// provider is passed in, which happens only from SelectBank_Clicked. The radio handlers
        /// call this with no argument, so selecting IDP by radio disables the button until a tile
        /// is tapped.
        /// </summary>
        private void UpdateNextButton(IdentityProvideEntity provide = null)
        {
            if (isSelectiConfirm)
            {
                NextButton.IsEnabled = true;
                return;
            }
            else if (isSelectIDP && provide != null)
            {
                NextButton.IsEnabled = true;
                return;
            }
            NextButton.IsEnabled = false;
        }

        /// <summary>
        /// Tiles can only be tapped while listIDPStack is visible, which is when the IDP option is
        /// selected, so no flag is checked here. The previous tile's highlight is cleared before
        /// the new entity and its stack are stored, which keeps at most one tile highlighted.
        /// </summary>
        private void SelectBank_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (e is TappedEventArgs)
                {
                    if (provideSelected != null && provideSelectedStack != null)
                    {
                        provideSelectedStack.BackgroundColor = Color.Transparent;
                    }
                    provideSelected = (e as TappedEventArgs).Parameter as IdentityProvideEntity;
                    provideSelectedStack = sender as StackLayout;
                    // sender is the tile's StackLayout because the tap recognizer was added to
                    // that stack in NewVersion2.
                    provideSelectedStack.BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowTwoColor"];
                    
                    UpdateNextButton(provideSelected);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns a fixed entity and also assigns it to provideSelected as a side effect.
        /// NextButton_Clicked reads IdpName and IdpID from it for the SelectedALTTS call, and
        /// passes it on to NDIDConfirmALTTSStepPage.
        /// </summary>
        private IdentityProvideEntity iConfirmProvider()
        {
            return provideSelected = new IdentityProvideEntity() { IdpID = "ALTTS", IdpName = "ALTTS", CompanyCode = "ALTTS", MarketingNameEN = "Sample Bank i-Confirm", MarketingNameTH = "Sample Bank i-Confirm" };
        }

        /// <summary>
        /// Shows the i-Confirm info popup on the main thread. The popup has only a close button.
        /// </summary>
        private void IConfirmInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CustomActionAlert.DisplayAlert(NDIDResources.confirmselectchannel_iconfirminfo_title, NDIDResources.confirmselectchannel_iconfirminfo_subtitle, NDIDResources.confirmselectchannel_close_popup);
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same as IConfirmInfo_Clicked but with the IDP info texts. It uses the same close label.
        /// </summary>
        private void IDPInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CustomActionAlert.DisplayAlert(NDIDResources.confirmselectchannel_idpinfo_title, NDIDResources.confirmselectchannel_idpinfo_subtitle, NDIDResources.confirmselectchannel_close_popup);
                });
            }
            catch (Exception)
            {

            }
        }
    }
}
