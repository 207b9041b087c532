/*
 * Lets the user choose how to confirm identity: the in-person iConfirm route or a digital identity
 * provider picked from a grid of tiles. OnAppearing starts NewVersion2, which fetches a config
 * link and the provider lists in parallel and then builds the whole choice layout in code on the
 * main thread. The radio and tile tap handlers share the isSelectiConfirm, isSelectIDP,
 * provideSelected and provideSelectedStack fields, and UpdateNextButton sets the Next button's
 * state from them. NextButton_Clicked sends the chosen route to the back end through
 * PrinoMex.Current.Connection and, on success, pushes the next step page. The on-screen back bar
 * rewrites the navigation stack instead of simply popping.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;
using BrasaRex.Views.Content;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWConfirmIdentitySelectPage : ContentPage
    {
        /// <summary>
        /// The two radio flags both start false, so neither option is selected at first. After the
        /// first tap on either radio, the handlers keep them opposite to each other.
        /// </summary>
        private bool isSelectiConfirm = false;
        private bool isSelectIDP = false;
        /// <summary>
        /// Set once in the constructor. It decides both the header layout and whether NewVersion2
        /// builds the digital-provider option at all.
        /// </summary>
        private bool _isChangeChannel;
        private bool _isVisibleBackButton;
        private bool _isVisibleStack;
        private double _setHeightRequest;
        /// <summary>
        /// Becomes true only at the end of a full (non change-channel) build. OnAppearing checks it
        /// to skip reloading.
        /// </summary>
        private bool _dataLoaded = false;
        private bool subscribed = false;
        private bool _isActivityIndicatorRunning = false;
        /// <summary>
        /// Stays null until at least one provider group is drawn. After that it holds the whole
        /// ListIdp result, which NextButton_Clicked searches for node and service IDs.
        /// </summary>
        IdentityProvideList providerList = null;

        /// <summary>
        /// The two radio images are created once and reused as the Source for both radios, so
        /// selecting a radio only swaps which shared image it shows.
        /// </summary>
        ImageSource radiobutton = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
        ImageSource radiobuttonselected = ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");

        /// <summary>
        /// A single instance lives for the page's lifetime. NewVersion2 appends its heading and
        /// provider grids, and the radio handlers toggle its visibility. Clearing MainLayout
        /// detaches it but does not empty its own children.
        /// </summary>
        private StackLayout listIDPStack = new StackLayout { IsVisible = false };
        /// <summary>
        /// Both radios are replaced with new Image instances in NewVersion2. The handlers reach
        /// them through these fields, so they always act on the instances currently in the layout.
        /// </summary>
        private Image iConfirmRadiobutton = new Image();
        private Image idpRadiobutton = new Image();
        /// <summary>
        /// Starts as an empty, non-null entity. It is replaced by the tapped tile's provider in
        /// SelectBank_Clicked and by the fixed in-person provider in iConfirmProvider.
        /// </summary>
        private IdentityProvideEntity provideSelected = new IdentityProvideEntity();
        /// <summary>
        /// Starts as a StackLayout that is never shown, so resetting its background before the
        /// first tile tap has no visible effect.
        /// </summary>
        private StackLayout provideSelectedStack = new StackLayout();
        private SystemConfigEntity urlValue = new SystemConfigEntity();
        /// <summary>
        /// Empty until the config call finishes, then the config value, or null if the config entry
        /// is missing. It is read by the link handler and passed on to the in-person step page.
        /// </summary>
        private string url = "";
        /// <summary>
        /// Set to true by whichever provider group draws a grid. If it is still false after all
        /// three groups, the digital-provider row is hidden.
        /// </summary>
        private bool isShowNDIDStack = false;

        /// <summary>
        /// Raising PropertyChanged with the property's own name is what lets a binding to this page
        /// property refresh. Writing the backing field directly would not update the view.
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
        
        /// <summary>
        /// Bound visibility of the back bar. It is true unless the page was opened in
        /// change-channel mode.
        /// </summary>
        public bool IsVisibleBackButton
        {
            get
            {
                return _isVisibleBackButton;
            }
            set
            {
                _isVisibleBackButton = value;
                OnPropertyChanged("IsVisibleBackButton");
            }
        }

        /// <summary>
        /// Bound visibility of the spacer that replaces the back bar. It is always the opposite of
        /// IsVisibleBackButton when set in the constructor.
        /// </summary>
        public bool IsVisibleStack
        {
            get
            {
                return _isVisibleStack;
            }
            set
            {
                _isVisibleStack = value;
                OnPropertyChanged("IsVisibleStack");
            }
        }

        /// <summary>
        /// Bound height of that spacer. It is only assigned when the spacer is visible, and
        /// otherwise stays at its default of 0.
        /// </summary>
        public double SetHeightRequest
        {
            get
            {
                return _setHeightRequest;
            }
            set
            {
                _setHeightRequest = value;
                OnPropertyChanged("SetHeightRequest");
            }
        }

        /// <summary>
        /// In change-channel mode the back bar is hidden and an empty spacer of the same height
        /// (44, plus 30 on iOS) keeps the title in its place. The digital-provider option is also
        /// not built in that mode.
        /// </summary>
        public JHWConfirmIdentitySelectPage(bool IsChangeChannel = false)
        {
            _isChangeChannel = IsChangeChannel;
            // In change-channel mode the back bar is hidden (false) and the spacer is shown
            // (true). Otherwise the back bar is shown and the spacer is hidden.
            _isVisibleBackButton = !_isChangeChannel;
            _isVisibleStack = !_isVisibleBackButton;

            // The bound backing fields are set before InitializeComponent, so the first binding
            // pass reads them and no change notification is needed.
            if (_isVisibleStack == true)
            {
                // On Android this yields 44 + 0 = 44. On iOS it yields 44 + 30 = 74.
                double ioStackpConfig = Device.RuntimePlatform == "iOS" ? 30 : 0;
                _setHeightRequest = 44 + ioStackpConfig;
            }

            InitializeComponent();

            // Hiding the system navigation bar leaves the page's own back bar as the only visible
            // way back.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The data is fetched only until a load completes, so coming back to this page does
            // not rebuild the choices.
            if (!_dataLoaded)
            {
                // The indicator is switched on from the main thread before the worker starts.
                // NewVersion2 switches it off once both network calls have finished.
                IsActivityIndicatorRunning = true;
                // NewVersion2 only queues its own Task.Run and returns, so this wrapper and
                // OnAppearing finish without waiting on the network.
                Task.Run(async () =>
                {
                    NewVersion2();
                });

            }
        }

        /// <summary>
        /// An async void event handler, so any exception after the first await is not returned to a
        /// caller.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // This runs only when this page is on top. It strips the pages under it down to the
            // product or content detail page (or the root pair), then shows the status page over
            // that and removes itself.
            if (Navigation.NavigationStack[(Navigation.NavigationStack.Count - 1)] is JHWConfirmIdentitySelectPage)
            {
                // The loop keeps at least two pages on the stack, so it never touches the root.
                while (Navigation.NavigationStack.Count > 2)
                {
                    // This is the page directly beneath this one. For example, with a stack of
                    // root, A, NDIDProductDetailPage, X and this page, X is removed first.
                    // NDIDProductDetailPage then sits directly beneath and the loop breaks.
                    var page = Navigation.NavigationStack[(Navigation.NavigationStack.Count - 2)];
                    if (page is NDIDProductDetailPage || page is ContentDetailPage)
                    {
                        break;
                    }
                    Navigation.RemovePage(page);
                }
                // Continuing that example, the status page is pushed without animation on top of
                // this page, and then this page is removed. That leaves root, A,
                // NDIDProductDetailPage and JHWStatusPage.
                await Navigation.PushAsync(new JHWStatusPage(), false);

                Navigation.RemovePage(this);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the only way back is the on-screen
        /// bar with its stack cleanup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Looks in the assembly that holds this page's runtime type. Contains uses the default
        /// string comparer, so only an exact, case-sensitive match of the full dotted resource name
        /// counts.
        /// </summary>
        private bool CheckIfEmbeddedResourceExists(string imagename)
        {
            var assembly = this.GetType().GetTypeInfo().Assembly;
            string[] resourcenames = assembly.GetManifestResourceNames();

            bool imageFound = resourcenames.Contains(imagename);

            return imageFound;
        }

        /// <summary>
        /// Both back-end calls run in parallel. All view building then moves to the main thread,
        /// because the lists can only be laid out once both results are in.
        /// </summary>
        private void NewVersion2()
        {
            Task.Run(async () =>
            {
                // These two flags record which groups have been drawn. The Idps and IdpsAgent
                // groups read them to decide on headings and margins.
                bool hasIDPList = false;
                bool hasIDPByIdenList = false;
                // Replaced by whatever ListIdp returns. The empty entity only matters if that task
                // never assigns it.
                IdentityProvideList listIdpResult = new IdentityProvideList();

                // The i-Confirm link address is a back-end config entry picked by the UI language.
                // Any language other than "th" gets the English entry.
                string configName = PrinoMex.Current.Language == "th" ? "VERIFY_POINT_URL_TH" : "VERIFY_POINT_URL_EN";
                var tskUrl = Task.Run(async () =>
                {
                    // The first argument is a fixed name, and the second picks the
                    // language-specific entry chosen above.
                    SystemConfigEntity tmpUrl = await PrinoMex.Current.Connection.GetConfigByConfigName("ALTTS", configName);
                    urlValue = tmpUrl;
                    // The null-conditional keeps url null when no config entity comes back.
                    // iConfirmLink_Clicked checks for null before opening the link.
                    url = urlValue?.ConfigValue;
                });

                var tskListCompany = Task.Run(async () =>
                {
                    // The lambda writes to the outer local variable. The value is only read after
                    // WhenAll, so the write is finished by then.
                    listIdpResult = await PrinoMex.Current.Connection.ListIdp();
                });

                // Both calls run at the same time, so the wait is about as long as the slower one.
                // If either call throws, the await rethrows inside this task and none of the
                // layout below is built.
                await Task.WhenAll(new Task[] { tskUrl, tskListCompany });

                // The setter raises PropertyChanged from a worker thread here.
                IsActivityIndicatorRunning = false;

                // Every change to views below happens in this main-thread block, because
                // Xamarin.Forms views must be changed on the UI thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    // The layout is cleared first, so a repeat load replaces the option rows
                    // instead of stacking a second copy.
                    MainLayout.Children.Clear();

                    // The outer grid has two option rows, each followed by a divider row: rows 0
                    // and 2 hold the options, and rows 1 and 3 hold the lines that span all three
                    // columns.
                    var grid = new Grid
                    {
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                    };

                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // The radio and illustration columns size to their content, and the text
                    // column takes all remaining width.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    // Always built showing the unselected image, whatever the selection flags
                    // currently hold.
                    iConfirmRadiobutton = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                        Margin = new Thickness(20, 0, 20, 0)
                    };

                    // Only the small radio image carries this recognizer. Tapping the illustration
                    // or the text of the row does not select the option.
                    var radiobutton_tapGestureRecognizer = new TapGestureRecognizer();
                    radiobutton_tapGestureRecognizer.Tapped += SelectiConfirm_Clicked;
                    iConfirmRadiobutton.GestureRecognizers.Add(radiobutton_tapGestureRecognizer);

                    // A fixed 70 by 70 illustration for the in-person row, placed in column 1.
                    var iConfirm = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 70,
                        WidthRequest = 70,
                        Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.selected_iconfirm.png"),
                    };

                    var sl_right_content = new StackLayout
                    {
                        Margin = new Thickness(20, 0, 20, 0),
                        VerticalOptions = LayoutOptions.Center,
                    };

                    var sl_right_content_header = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0
                    };

                    var lbl_header = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                        Text = JHWResources.confirmidenselectchannel_iconfirm_title
                    };

                    // EndAndExpand pushes the info icon to the far end of the horizontal header,
                    // away from the title label.
                    var imgInfo = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info_black.png"),
                    };

                    sl_right_content_header.Children.Add(lbl_header);
                    sl_right_content_header.Children.Add(imgInfo);

                    // The info icon opens an explanatory alert and does not change the selection.
                    var tapGestureRecognizerInfo = new TapGestureRecognizer();
                    tapGestureRecognizerInfo.Tapped += IConfirmInfo_Clicked;
                    imgInfo.GestureRecognizers.Add(tapGestureRecognizerInfo);

                    var lbl_detail = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        Text = JHWResources.confirmidenselectchannel_iconfirm_subtitle
                    };

                    var sl_right_content_bankList = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0
                    };
                    // Three fixed 19 by 19 logos follow in a row, with the link label appended
                    // after them.
                    sl_right_content_bankList.Children.Add(new Image
                    {
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png"),
                    });
                    sl_right_content_bankList.Children.Add(new Image
                    {
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.NDIDChannel_7-11.png"),
                        Margin = new Thickness(5, 0, 5, 0),
                    });
                    sl_right_content_bankList.Children.Add(new Image
                    {
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.NDIDChannel-CounterService.png"),
                        Margin = new Thickness(0, 0, 5, 0),
                    });

                    var lbl_learn = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                        Text = JHWResources.confirmidenselectchannel_iconfirm_link,
                        TextDecorations = TextDecorations.Underline,
                        VerticalOptions = LayoutOptions.Center
                    };

                    // Tapping the underlined label opens the configured address, if one has
                    // loaded.
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += iConfirmLink_Clicked;
                    lbl_learn.GestureRecognizers.Add(tapGestureRecognizer);

                    sl_right_content_bankList.Children.Add(lbl_learn);

                    //add right - iConfirm
                    sl_right_content.Children.Add(sl_right_content_header);
                    sl_right_content.Children.Add(lbl_detail);
                    sl_right_content.Children.Add(sl_right_content_bankList);

                    // This divider sits in row 1 under the in-person row. Its 10-unit top and
                    // bottom margins space the two option rows apart.
                    var lastLine = new BoxView
                    {
                        HeightRequest = 1,
                        Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"],
                        Margin = new Thickness(0, 10, 0, 10)
                    };

                    // Built the same way as iConfirmRadiobutton. It gets its own tap handler,
                    // which mirrors the in-person handler's logic.
                    idpRadiobutton = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                        Margin = new Thickness(20, 0, 20, 0)
                    };

                    // Like the in-person radio, only the image itself responds to taps.
                    var radiobutton2_tapGestureRecognizer = new TapGestureRecognizer();
                    radiobutton2_tapGestureRecognizer.Tapped += SelectIDP_Clicked;
                    idpRadiobutton.GestureRecognizers.Add(radiobutton2_tapGestureRecognizer);

                    var iConfirm2 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 70,
                        WidthRequest = 70,
                        Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.walkthrough_identity_step2.png"),
                    };

                    var sl_right_content2 = new StackLayout
                    {
                        Margin = new Thickness(20, 0, 20, 0),
                        VerticalOptions = LayoutOptions.Center,
                    };

                    var sl_right_content_header2 = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0
                    };

                    var lbl_header2 = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                        Text = JHWResources.confirmidenselectchannel_idp_title
                    };

                    var imgInfo2 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        HeightRequest = 19,
                        WidthRequest = 19,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info_black.png"),
                    };

                    sl_right_content_header2.Children.Add(lbl_header2);
                    sl_right_content_header2.Children.Add(imgInfo2);

                    var lbl_detail2 = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        Text = JHWResources.confirmidenselectchannel_idp_subtitle
                    };

                    // The provider info icon shows a different alert, built from NDIDResources
                    // strings rather than JHWResources.
                    var tapGestureRecognizerInfo2 = new TapGestureRecognizer();
                    tapGestureRecognizerInfo2.Tapped += IDPInfo_Clicked;
                    imgInfo2.GestureRecognizers.Add(tapGestureRecognizerInfo2);



                    sl_right_content2.Children.Add(sl_right_content_header2);
                    sl_right_content2.Children.Add(lbl_detail2);

                    // Its bottom margin is 15 instead of 10, which separates the second option row
                    // from the provider list added below the grid.
                    var lastLine2 = new BoxView
                    {
                        HeightRequest = 1,
                        Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"],
                        Margin = new Thickness(0, 10, 0, 15)
                    };

                    // In these calls the four numbers read as row, column, row span and column
                    // span. For example, the divider call (1, 0, 1, 3) places it in row 1 across
                    // all three columns.
                    JHWSelectChannelFrameHelper.AddChild(grid, iConfirmRadiobutton, 0, 0, 1, 1);
                    JHWSelectChannelFrameHelper.AddChild(grid, iConfirm, 0, 1, 1, 1);
                    JHWSelectChannelFrameHelper.AddChild(grid, sl_right_content, 0, 2, 1, 1);
                    JHWSelectChannelFrameHelper.AddChild(grid, lastLine, 1, 0, 1, 3);

                    // The digital-provider option and its provider lists are built only outside
                    // change-channel mode.
                    if (_isChangeChannel == false)
                    {
                        // In change-channel mode rows 2 and 3 are still defined but left empty, so
                        // only the in-person row and its divider are drawn.
                        JHWSelectChannelFrameHelper.AddChild(grid, idpRadiobutton, 2, 0, 1, 1);
                        JHWSelectChannelFrameHelper.AddChild(grid, iConfirm2, 2, 1, 1, 1);
                        JHWSelectChannelFrameHelper.AddChild(grid, sl_right_content2, 2, 2, 1, 1);
                        JHWSelectChannelFrameHelper.AddChild(grid, lastLine2, 3, 0, 1, 3);
                    }

                    // The option grid is added before the provider stack, so the provider tiles
                    // appear below both options.
                    MainLayout.Children.Add(grid);

                    if (_isChangeChannel == false)
                    {
                        // The provider list stack starts hidden and only becomes visible while the
                        // digital-provider option is selected.
                        MainLayout.Children.Add(listIDPStack);
                        // The list title is the first child of the provider stack. It is added on
                        // every full build, along with the groups below.
                        listIDPStack.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Text = JHWResources.confirmidenselectchannel_idp_list_title,
                            Margin = new Thickness(20, 0, 0, 0),
                        });

                        // Each group below is drawn only when its list is non-null and non-empty.
                        // The hasIDP flags record which groups appeared, so the headings and
                        // margins of the later groups can adapt.
                        if ((listIdpResult.IdpsByIden != null) && (listIdpResult.IdpsByIden.Count > 0))
                        {
                            // Set before any tile is built, so it is true even if every provider
                            // in the list has an empty name and no tile appears.
                            hasIDPByIdenList = true;

                            listIDPStack.Children.Add(new Label
                            {
                                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                Text = JHWResources.confirmidenselectchannel_idp_list_enroll,
                                Margin = new Thickness(20, 0, 0, 0),
                            });

                            // Count / 3 + 1 always reserves enough rows, with one spare when the
                            // count is a multiple of three. For example, 3 providers give 2
                            // logical rows (4 grid rows), and the second stays empty.
                            int totalIdpByIdenRows = (listIdpResult.IdpsByIden.Count / 3) + 1;

                            // Left and right margins of 20 line the tiles up with the headings,
                            // and the bottom margin of 10 separates this block from the next
                            // group.
                            var idpByIdenGrid = new Grid
                            {
                                Margin = new Thickness(20, 0, 20, 10),
                                ColumnSpacing = 0,
                                RowSpacing = 0,
                            };

                            // Each logical row of tiles takes two grid rows, because every tile is
                            // added with a row span of 2.
                            for (var rowDef = 1; rowDef <= totalIdpByIdenRows; rowDef++)
                            {
                                idpByIdenGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                idpByIdenGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            }

                            // Three equal star columns give each tile a third of the width,
                            // whatever the length of its name.
                            for (var colDef = 1; colDef <= 3; colDef++)
                            {
                                idpByIdenGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                            }

                            // Counts only the tiles actually placed, not every provider in the
                            // list. Row and column positions are derived from this count.
                            var countIdpByIden = 0;
                            int idpByIdenRow = 0, idpByIdenCol = 0;

                            foreach (var idpByIden in listIdpResult.IdpsByIden)
                            {
                                // Tile n sits at grid row (n / 3) * 2 and column n % 3. For
                                // example, n = 4 lands at row 2, column 1.
                                idpByIdenRow = (countIdpByIden / 3) * 2;

                                // Only "th" selects the Thai marketing name, and every other
                                // language gets the English one, the same rule used for the config
                                // URL.
                                string name;
                                if (PrinoMex.Current.Language == "th")
                                {
                                    name = idpByIden.MarketingNameTH;
                                }
                                else
                                {
                                    name = idpByIden.MarketingNameEN;
                                }

                                // The icon resource name is built from the company code. When no
                                // embedded resource has that exact name, a generic icon is used in
                                // its place.
                                string iconName = "BrasaRex.Images.OpenAccOnline." + "NDIDChannel_" + idpByIden.CompanyCode + ".png";

                                // A provider whose name is null or empty is skipped without
                                // advancing the count, so the tiles after it close the gap. For
                                // example, with providers A, unnamed and B, A lands in column 0
                                // and B in column 1.
                                if (!String.IsNullOrEmpty(name))
                                {
                                    // Each call lists every manifest resource name in the
                                    // assembly, so this check runs once per visible provider.
                                    if (!CheckIfEmbeddedResourceExists(iconName))
                                    {
                                        iconName = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                                    }

                                    // Each tile is a StackLayout holding a 30 by 30 icon above a
                                    // centred name. The whole tile is the tap target.
                                    var iconBox = new StackLayout();
                                    iconBox.Children.Add(new Image
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Source = ImageSource.FromResource(iconName),
                                        Margin = new Thickness(0, 5, 0, 0),
                                    });
                                    iconBox.Children.Add(new Label
                                    {
                                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Text = name,
                                        Margin = new Thickness(0, 0, 0, 5)
                                    });

                                    var tapGestureRecognizerSelectIDPByIden = new TapGestureRecognizer();
                                    tapGestureRecognizerSelectIDPByIden.Tapped += SelectBank_Clicked;
                                    // The provider rides on the recognizer as its parameter, and
                                    // SelectBank_Clicked reads it back from
                                    // TappedEventArgs.Parameter. The sender there is the
                                    // recognizer's owner, so it has to be this StackLayout for the
                                    // highlight cast to work.
                                    tapGestureRecognizerSelectIDPByIden.CommandParameter = idpByIden;
                                    iconBox.GestureRecognizers.Add(tapGestureRecognizerSelectIDPByIden);

                                    // The column cycles 0, 1, 2. Together with the row, the fourth
                                    // placed tile (count 3) starts a new logical row at grid row
                                    // 2, column 0.
                                    idpByIdenCol = (countIdpByIden % 3);

                                    JHWSelectChannelFrameHelper.AddChild(idpByIdenGrid, iconBox, idpByIdenRow, idpByIdenCol, 2, 1);

                                    // This is incremented only after a tile is placed, which keeps
                                    // row and column in step with the visible tiles.
                                    countIdpByIden++;
                                }
                            }

                            // The grid is attached and the flag set even if no tile was placed
                            // because every name was empty.
                            isShowNDIDStack = true;
                            listIDPStack.Children.Add(idpByIdenGrid);

                            // The whole result is kept so that NextButton_Clicked can search its
                            // Service list for the node and service IDs of the chosen provider.
                            providerList = listIdpResult;
                        }

                        // The second group uses the same tile layout as the first. Its heading and
                        // margins depend on whether the first group was drawn.
                        if ((listIdpResult.Idps != null) && (listIdpResult.Idps.Count > 0))
                        {
                            hasIDPList = true;

                            // The "other" heading separates this group only when the by-identity
                            // group is shown above it.
                            if (hasIDPByIdenList == true)
                            {
                                listIDPStack.Children.Add(new Label
                                {
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                    Text = JHWResources.confirmidenselectchannel_idp_list_other,
                                    Margin = new Thickness(20, 0, 0, 0),
                                });
                            }

                            // Same row formula as the first group. For example, 5 providers give 5
                            // / 3 + 1 = 2 logical rows, or 4 grid rows, with the fifth tile at
                            // grid row 2, column 1.
                            int totalIdpRows = (listIdpResult.Idps.Count / 3) + 1;

                            // Its bottom margin of 20 is what the agent grid's negative top margin
                            // cancels when both groups are shown.
                            var idpGrid = new Grid
                            {
                                Margin = new Thickness(20, 0, 20, 20),
                                ColumnSpacing = 0,
                                RowSpacing = 0,
                            };

                            for (var rowDef = 1; rowDef <= totalIdpRows; rowDef++)
                            {
                                idpGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                idpGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            }

                            for (var colDef = 1; colDef <= 3; colDef++)
                            {
                                idpGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                            }
                            var countIdp = 0;
                            int idpRow = 0, idpCol = 0;

                            // Placement, naming, icon fallback and tap wiring follow the same
                            // rules as the first group, with their own counter starting at 0.
                            foreach (var idp in listIdpResult.Idps)
                            {
                                idpRow = (countIdp / 3) * 2;

                                string name;
                                if (PrinoMex.Current.Language == "th")
                                {
                                    name = idp.MarketingNameTH;
                                }
                                else
                                {
                                    name = idp.MarketingNameEN;
                                }

                                string iconName = "BrasaRex.Images.OpenAccOnline." + "NDIDChannel_" + idp.CompanyCode + ".png";

                                if (!String.IsNullOrEmpty(name))
                                {
                                    if (!CheckIfEmbeddedResourceExists(iconName))
                                    {
                                        iconName = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                                    }

                                    var iconBox = new StackLayout();
                                    iconBox.Children.Add(new Image
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Source = ImageSource.FromResource(iconName),
                                        Margin = new Thickness(0, 5, 0, 0),
                                    });
                                    iconBox.Children.Add(new Label
                                    {
                                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Text = name,
                                        Margin = new Thickness(0, 0, 0, 5)
                                    });

                                    var tapGestureRecognizerSelectIDP = new TapGestureRecognizer();
                                    tapGestureRecognizerSelectIDP.Tapped += SelectBank_Clicked;
                                    // Each tile carries its own provider entity, which
                                    // SelectBank_Clicked reads back from
                                    // TappedEventArgs.Parameter.
                                    tapGestureRecognizerSelectIDP.CommandParameter = idp;
                                    iconBox.GestureRecognizers.Add(tapGestureRecognizerSelectIDP);

                                    idpCol = (countIdp % 3);

                                    JHWSelectChannelFrameHelper.AddChild(idpGrid, iconBox, idpRow, idpCol, 2, 1);

                                    countIdp++;
                                }
                            }

                            isShowNDIDStack = true;
                            listIDPStack.Children.Add(idpGrid);

                            // Every group stores the same whole result object, so the last group
                            // drawn decides nothing different. providerList ends up as
                            // listIdpResult whenever any group is drawn.
                            providerList = listIdpResult;
                        }
                        
                        // The third group uses the same tile layout. Its heading and top margin
                        // depend on the two groups before it.
                        if ((listIdpResult.IdpsAgent != null) && (listIdpResult.IdpsAgent.Count > 0))
                        {
                            // The "other" heading goes in only when the by-identity group was
                            // shown and the Idps group was not; when Idps is present, its own
                            // heading already covers this group.
                            if ((hasIDPList == false) & (hasIDPByIdenList == true))
                            {
                                listIDPStack.Children.Add(new Label
                                {
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                    Text = JHWResources.confirmidenselectchannel_idp_list_other,
                                    Margin = new Thickness(20, 0, 0, 0),
                                });
                            }

                            // Same formula as the other groups. For example, 6 agents give 6 / 3 +
                            // 1 = 3 logical rows, and the last one stays empty.
                            int totalIdpAgentRows = (listIdpResult.IdpsAgent.Count / 3) + 1;

                            // This first Grid is replaced in both branches below, so only the
                            // margins chosen there take effect.
                            var idpAgentGrid = new Grid();
                            // When the Idps grid is above, the negative top margin pulls the agent
                            // grid up by 20, matching the 20 bottom margin of the Idps grid, so
                            // both read as one block.
                            if (hasIDPList == false)
                            {
                                idpAgentGrid = new Grid
                                {
                                    Margin = new Thickness(20, 0, 20, 20),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                };
                            }
                            else
                            {
                                idpAgentGrid = new Grid
                                {
                                    Margin = new Thickness(20, -20, 20, 20),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                };
                            }


                            for (var rowDef = 1; rowDef <= totalIdpAgentRows; rowDef++)
                            {
                                idpAgentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                idpAgentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            }

                            for (var colDef = 1; colDef <= 3; colDef++)
                            {
                                idpAgentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                            }
                            var countIdpAgent = 0;
                            int idpAgentRow = 0, idpAgentCol = 0;

                            // The loop again uses its own counter, so agent tiles start at row 0,
                            // column 0 of their own grid.
                            foreach (var idpAgent in listIdpResult.IdpsAgent)
                            {
                                idpAgentRow = (countIdpAgent / 3) * 2;

                                string name;
                                if (PrinoMex.Current.Language == "th")
                                {
                                    name = idpAgent.MarketingNameTH;
                                }
                                else
                                {
                                    name = idpAgent.MarketingNameEN;
                                }

                                string iconName = "BrasaRex.Images.OpenAccOnline." + "NDIDChannel_" + idpAgent.CompanyCode + ".png";

                                if (!String.IsNullOrEmpty(name))
                                {
                                    if (!CheckIfEmbeddedResourceExists(iconName))
                                    {
                                        iconName = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                                    }

                                    var iconBox = new StackLayout();
                                    iconBox.Children.Add(new Image
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Source = ImageSource.FromResource(iconName),
                                        Margin = new Thickness(0, 5, 0, 0),
                                    });
                                    iconBox.Children.Add(new Label
                                    {
                                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Text = name,
                                        Margin = new Thickness(0, 0, 0, 5)
                                    });

                                    var tapGestureRecognizerSelectAgentIDP = new TapGestureRecognizer();
                                    tapGestureRecognizerSelectAgentIDP.Tapped += SelectBank_Clicked;
                                    // The agent entity travels as the recognizer's parameter, so
                                    // selecting an agent tile goes through the same
                                    // SelectBank_Clicked path as the other groups.
                                    tapGestureRecognizerSelectAgentIDP.CommandParameter = idpAgent;
                                    iconBox.GestureRecognizers.Add(tapGestureRecognizerSelectAgentIDP);

                                    idpAgentCol = (countIdpAgent % 3);

                                    JHWSelectChannelFrameHelper.AddChild(idpAgentGrid, iconBox, idpAgentRow, idpAgentCol, 2, 1);

                                    countIdpAgent++;
                                }
                            }

                            isShowNDIDStack = true;
                            // When all three groups are present, the stack holds the title, the
                            // enroll heading and grid, the other heading, the Idps grid, and then
                            // this grid.
                            listIDPStack.Children.Add(idpAgentGrid);

                            providerList = listIdpResult;
                        }

                        // When no group produced a grid, the whole digital-provider option row is
                        // hidden, which leaves only the in-person choice.
                        if (isShowNDIDStack == false)
                        {
                            // All four views of row 2 are hidden, but the row definitions remain.
                            // The grid keeps its shape while only the in-person row and its
                            // divider show.
                            idpRadiobutton.IsVisible = false;
                            iConfirm2.IsVisible = false;
                            sl_right_content2.IsVisible = false;
                            lastLine2.IsVisible = false;
                        }

                        // This is set only on the full path. In change-channel mode the flag stays
                        // false, so every OnAppearing fetches and rebuilds again; MainLayout is
                        // cleared first, so the layout is not duplicated.
                        _dataLoaded = true;
                    }
                });
            });

        }

        /// <summary>
        /// Tapping a radio toggles its own state and always sets the other option to the opposite.
        /// So exactly one option is selected after any tap, even when a selected radio is tapped
        /// again.
        /// </summary>
        private void SelectiConfirm_Clicked(object sender, EventArgs e)
        {
            // The empty catch only covers queuing the work. Exceptions inside the main-thread
            // lambda are not caught here.
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Starting from both false, one tap gives iConfirm true and IDP false. A
                    // second tap on the same radio gives iConfirm false and IDP true, which
                    // switches to the digital option.
                    isSelectiConfirm = !isSelectiConfirm;
                    isSelectIDP = !isSelectiConfirm;

                    // Both radios are updated together from the flags, so their images always
                    // match the flag values after a tap.
                    iConfirmRadiobutton.Source = isSelectiConfirm ? radiobuttonselected : radiobutton;
                    idpRadiobutton.Source = isSelectIDP ? radiobuttonselected : radiobutton;

                    // When the digital option is turned off, the highlight on any chosen provider
                    // tile is cleared. provideSelected itself is kept, however.
                    listIDPStack.IsVisible = isSelectIDP;

                    if (isSelectIDP == false)
                    {
                        if (provideSelected != null && provideSelectedStack != null)
                        {
                            provideSelectedStack.BackgroundColor = Color.Transparent;
                        }
                    }

                    // This is called with no provider, so Next stays disabled on the digital
                    // option until a tile is tapped again.
                    UpdateNextButton();
                });
            }
            catch (Exception) { }
        }

        private void SelectIDP_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Starting from both false, a tap here gives IDP true and iConfirm false, and
                    // shows the provider list. A second tap on this radio hands the selection back
                    // to the in-person option.
                    isSelectIDP = !isSelectIDP;
                    isSelectiConfirm = !isSelectIDP;

                    idpRadiobutton.Source = isSelectIDP ? radiobuttonselected : radiobutton;
                    iConfirmRadiobutton.Source = isSelectiConfirm ? radiobuttonselected : radiobutton;


                    // The provider list is shown only while the digital option is selected, and it
                    // is hidden again whenever the in-person option takes over.
                    listIDPStack.IsVisible = isSelectIDP;
                    if (isSelectIDP == false)
                    {
                        // As in the in-person handler, only the highlight is cleared. The
                        // previously chosen provider remains in provideSelected.
                        if (provideSelected != null && provideSelectedStack != null)
                        {
                            provideSelectedStack.BackgroundColor = Color.Transparent;
                        }
                    }
                    // No provider is passed, so selecting the digital option always leaves Next
                    // disabled until a tile is tapped, even if a tile was chosen earlier.
                    UpdateNextButton();


                });
            }
            catch (Exception) { }
        }

        private void iConfirmLink_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A failed or relative address throws from the Uri constructor, and the empty
                // catch swallows it.
                if (url != null)
                {
                    // Device.OpenUri hands the address to the platform, which opens it outside the
                    // app. Before the config arrives url is an empty string, and the Uri
                    // constructor rejects that.
                    Device.OpenUri(new Uri(url));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Next is enabled for the in-person option on its own. For the digital option it also
        /// needs the provider that was just tapped to be passed in.
        /// </summary>
        private void UpdateNextButton(IdentityProvideEntity provide = null)
        {

            // The in-person flag is checked first. Since the handlers keep the two flags opposite
            // after any tap, at most one branch can apply.
            if (isSelectiConfirm == true)
            {
                NextButton.IsEnabled = true;
            }
            else if (isSelectIDP == true && provide != null)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                // This covers the initial state with neither option chosen, and the digital option
                // without a freshly passed provider.
                NextButton.IsEnabled = false;
            }
        }

        private void SelectBank_Clicked(object sender, EventArgs eventArgs)
        {
            try
            {
                // The tile's StackLayout is the sender. The previous tile is un-highlighted before
                // the new one is marked, so only one tile is ever highlighted.
                var tappedEvt = eventArgs as TappedEventArgs;
                if (null != tappedEvt)
                {
                    if (provideSelected != null && provideSelectedStack != null)
                    {
                        provideSelectedStack.BackgroundColor = Color.Transparent;
                    }

                    // If the parameter is not an IdentityProvideEntity, provideSelected becomes
                    // null and UpdateNextButton disables Next.
                    provideSelected = tappedEvt.Parameter as IdentityProvideEntity;
                    // If the sender is not a StackLayout, this yields null and the next line
                    // throws, which the empty catch swallows after the old highlight has already
                    // been cleared.
                    provideSelectedStack = sender as StackLayout;
                    provideSelectedStack.BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowTwoColor"];

                    // Passing the new provider is what allows Next to be enabled while the digital
                    // option is selected.
                    UpdateNextButton(provideSelected);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This builds the fixed provider entry for the in-person route and also overwrites
        /// provideSelected with it.
        /// </summary>
        private IdentityProvideEntity iConfirmProvider()
        {
            // Every identifying field is the same fixed value, so the IdpName and IdpID sent by
            // NextButton_Clicked are identical.
            IdentityProvideEntity provider = new IdentityProvideEntity()
            {
                IdpID = "ALTTS",
                IdpName = "ALTTS",
                CompanyCode = "ALTTS",
                MarketingNameEN = "Dalviro i-Confirm",
                MarketingNameTH = "Dalviro i-Confirm"
            };
            // After an in-person Next, provideSelected no longer holds the last tapped tile. If
            // the user later switches to the digital option, they must tap a tile again before
            // Next is enabled.
            provideSelected = provider;
            return provider;
        }




        /// <summary>
        /// The info handlers only show an alert and leave the selection and the Next state
        /// untouched.
        /// </summary>
        private void IConfirmInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The alert is awaited inside the main-thread lambda, so the handler itself
                    // returns at once.
                    await CustomActionAlert.DisplayAlert(JHWResources.confirmselectchannel_iconfirminfo_title, JHWResources.confirmselectchannel_iconfirminfo_subtitle, JHWResources.confirmselectchannel_close_popup);
                });
            }
            catch (Exception) { }
        }

        private void IDPInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Uses the NDIDResources set for title, body and close text, unlike the
                    // in-person info alert.
                    await CustomActionAlert.DisplayAlert(NDIDResources.confirmselectchannel_idpinfo_title, NDIDResources.confirmselectchannel_idpinfo_subtitle, NDIDResources.confirmselectchannel_close_popup);
                });
            }
            catch (Exception) { }
        }




        private void NextButton_Clicked(object sender, EventArgs e)
        {
            // The empty catch only covers the synchronous part. Exceptions thrown inside the
            // Task.Run lambdas or the main-thread callbacks below do not reach it.
            try
            {
                // The in-person route wins whenever its flag is set. The digital branch also
                // requires a non-null provideSelected.
                if (isSelectiConfirm == true)
                {
                    // PostPageViewJadhai is called with fixed names before any request is made,
                    // and its result is not awaited or checked.
                    PrinoMex.Current.PostPageViewJadhai("JHRequestICONFIRM", "JHApplyAccount_NewCust");
                    // provideSelected starts as a new entity and is not cleared by the shown code,
                    // so this check passes on the in-person path.
                    if (provideSelected != null)
                    {
                        // The call returns the fixed provider and also overwrites provideSelected
                        // with it.
                        IdentityProvideEntity provider = iConfirmProvider();

                        // The waiting sign is shown here on the calling thread and removed from
                        // the worker thread after the request returns.
                        FullWaitingSign.ShowWaitingSign(this);

                        Task.Run(async () => {
                            // Both transaction IDs are read from PrinoMex.Current at send time,
                            // along with the fixed provider's IdpName and IdpID.
                            ResultEntity result = await PrinoMex.Current.Connection.SelectedALTTS(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, provider.IdpName, provider.IdpID);

                            FullWaitingSign.RemoveWaitingSign(this);

                            Device.BeginInvokeOnMainThread(async () => {
                                // For either route, an error result with IsUnsuccessPage replaces
                                // the stack with the unsuccess page. Other errors show a dialog
                                // and leave the user on this page.
                                if (result.IsError())
                                {
                                    if (result.IsUnsuccessPage == true)
                                    {
                                        // The unsuccess page receives the full result entity, so
                                        // it can show the back end's error details.
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                                    }
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                }
                                else
                                {
                                    subscribed = false;
                                    // The config link travels to the step page as is, so it may
                                    // still be empty or null if the config call returned nothing.
                                    await Navigation.PushAsync(new ZENDEREXConfirmALTTSStepPage(provider, url));
                                }
                            });

                        });
                    }
                }
                else if (isSelectIDP == true && provideSelected != null)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHRequestNDID", "JHApplyAccount_NewCust");

                    // A local copy is taken so that later taps on other tiles, which replace
                    // provideSelected, cannot change the provider sent in this request.
                    IdentityProvideEntity provider = provideSelected;
                    String nodeID = null;
                    String serviceID = null;

                    // This finds the first authoritative source that references the chosen
                    // provider and takes its node ID and the ID of the service that contains it.
                    // The break ends only the inner loop, so a match in a later service overwrites
                    // these values.
                    if (providerList?.Service != null)
                    {
                        // For example, if services S1 and S2 both list a source whose
                        // ReferenceIdpID matches, the result ends up as S2's ID and the node of
                        // S2's first matching source.
                        foreach (ServiceOperationEntity service in providerList?.Service)
                        {
                            if (service.ASList?.AsSource != null)
                            {
                                foreach (AuthoritativeSourceEntity source in service.ASList?.AsSource)
                                {
                                    // The comparison is ordinal string equality, so IDs must match
                                    // exactly in case and content. A null IdpID matches only a
                                    // null ReferenceIdpID.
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

                    // When no mapping is found, the tap does nothing: there is no request and no
                    // message.
                    if (nodeID == null || serviceID == null) { return; }

                    // Shown only after a mapping is found, so an early return leaves no waiting
                    // sign behind.
                    FullWaitingSign.ShowWaitingSign(this);

                    Task.Run(async () => {
                        // Unlike the in-person call, the whole provider entity is sent along with
                        // the node and service IDs found above.
                        ResultEntity result = await PrinoMex.Current.Connection.SelectedIDP(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, provider, nodeID, serviceID);


                        // The waiting sign is removed from a worker thread before control returns
                        // to the main thread.
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () => {

                            // The same error handling as the in-person branch: the unsuccess page
                            // for IsUnsuccessPage results, and a dialog for other errors.
                            if (result.IsError())
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            else
                            {
                                subscribed = false;
                                // The bank steps page receives only the provider. The node and
                                // service IDs are used for this request alone.
                                await Navigation.PushAsync(new JHWConfirmIdentityBankStepsPage(provider));
                            }
                        });
                    });
                }
            }
            catch (Exception) { }
        }
    }
}
