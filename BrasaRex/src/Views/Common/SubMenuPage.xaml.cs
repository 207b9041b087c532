/*
 * Shows a list-style submenu and routes a tapped row to the next page, with the header text and
 * rows picked by a ProcessMode. Each constructor fills the menu in BeforeInitialForms, builds the
 * XAML, binds the page to itself and then calls AfterInitialForms. When an ISubMenuPageCallBack is
 * supplied, it takes over: on load it receives the header label, back control, list view and
 * separator line, it handles every row tap, and it decides how the page closes. Without one,
 * Menu_ItemSelected maps the row's MenuID to a flow for the current mode and pushes the matching
 * page. In that case the page also listens on MessagingCenter for unlock messages that remove it
 * from the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using BrasaRex.Helpers;
using BrasaRex.Services;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.Views.Schedule;
using BrasaRex.Views.Overview;
using System.Web;


namespace BrasaRex.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubMenuPage : ContentPage
	{
        #region "Local Properties"
        /// <summary>
        /// Backing store for Account. Only the account-taking constructor sets it, and it is passed
        /// on to the mutual fund pages opened from the more-actions menu.
        /// </summary>
        private DTO.AccountEntity _account;
        public DTO.AccountEntity Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                OnPropertyChanged(nameof(Account));
            }
        }
        /// <summary>
        /// The connection is read once, when the page is created. The unlock OTP request uses this
        /// copy, while the Apply PromptPay path reads PrinoMex.Current.Connection again at tap
        /// time.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// These colours are looked up in the application resource dictionary when the page is
        /// constructed and cast to Color. BeforeInitialForms uses them for the default separator
        /// and for per-row separator colours.
        /// </summary>
        private Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
        private Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
        private Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];
        private string _pageHeader = "";
        private string _backText = "";
        private double _separatorHeight = 1;
        /// <summary>
        /// Fixed by the constructor. It selects the menu built in BeforeInitialForms, the branch
        /// taken in Menu_ItemSelected and the way LogOutAndClose leaves the page.
        /// </summary>
        private ProcessMode currentMode;
        /// <summary>
        /// Starts as the constructor argument. A tap in Favorite_FromTxn or Hisory_FromTxn mode
        /// sets it to true for the rest of the page's life, and the favourites branch hands it to
        /// FavoriteListPage.
        /// </summary>
        private bool IsGotoTxn;
        /// <summary>
        /// Opaque object handed unchanged to the callback's OnLoadPage and to FavoriteListPage.
        /// </summary>
        public object SelectedObject { get; set; }
        /// <summary>
        /// Null when the first constructor is used or a null callback is passed. Every place that
        /// checks it gives the callback priority over the built-in behaviour.
        /// </summary>
        private ISubMenuPageCallBack callBackMethod;
        /// <summary>
        /// Fixed en-US culture passed to TimeSpan.TryParseExact when the RSP downtime window is
        /// parsed.
        /// </summary>
        private IFormatProvider theCultureInfo = new System.Globalization.CultureInfo("en-US");
        #endregion

        #region Constructor + Initialize Controller
        /// <summary>
        /// Chains to the callback overload with a null callback, so the page uses its built-in menu
        /// handling. The null binds to ISubMenuPageCallBack because the account overload would need
        /// a bool in its third slot, where isGotoTxn sits.
        /// </summary>
        public SubMenuPage(ProcessMode mode,  bool isGotoTxn = false,object selectedObject = null)
                           : this(mode,null,isGotoTxn,selectedObject){



        }
        /// <summary>
        /// Order matters: BeforeInitialForms fills MenuList and Page_Header so the values exist
        /// when BindingContext is set right after InitializeComponent. AfterInitialForms must
        /// follow InitializeComponent because it passes the XAML controls LblHeader, BackPage,
        /// lvMenu and SeparatorHeaderLine to the callback.
        /// </summary>
        public SubMenuPage(ProcessMode mode, ISubMenuPageCallBack __callBackMethod, bool isGotoTxn = false, object selectedObject = null)
        {
            SelectedObject = selectedObject;
            callBackMethod = __callBackMethod;
            BeforeInitialForms(mode, isGotoTxn);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, so the XAML bindings resolve against the
            // properties declared on this class.
            BindingContext = this;
            AfterInitialForms();
        }

        /// <summary>
        /// Same sequence as the callback overload, plus an Account for the more-actions menu. It
        /// also starts RSPDownTimeMasterModel.Current.Init on a thread-pool task without awaiting
        /// it; the RSP schedule row later reads RSPDownTime.ConfigValue from that model.
        /// </summary>
        public SubMenuPage(ProcessMode mode, DTO.AccountEntity account,ISubMenuPageCallBack __callBackMethod, bool isGotoTxn = false, object selectedObject = null)
        {
            Account = account;
            SelectedObject = selectedObject;
            callBackMethod = __callBackMethod;
            BeforeInitialForms(mode, isGotoTxn);
            InitializeComponent();
            Task.Run(() =>
            {
                //call to initialize data
                RSPDownTimeMasterModel.Current.Init();
            });
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            AfterInitialForms();
        }

        /// <summary>
        /// Plain auto-properties without change notification. MenuList is announced by name at the
        /// end of BeforeInitialForms, and the other two are read when BindingContext is assigned.
        /// </summary>
        public List<SubMenuList> MenuList { get; set; }
        public bool IsShowSeparatorLine { get; set; }
        public Color ColorSeparatorLine { get; set; }
        public string Page_Header
        {
            get { return _pageHeader; }
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(Page_Header));
            }
        }
        public double SeparatorHeight
        {
            get { return _separatorHeight; }
            set
            {
                _separatorHeight = value;
                OnPropertyChanged(nameof(SeparatorHeight));
            }
        }
        /// <summary>
        /// Resets the list and the separator defaults, then fills MenuList for the given mode.
        /// Modes without a case, such as Other and UserProfile_ChangeMobile, keep an empty list and
        /// an empty header, which a callback can change in OnLoadPage. Any exception is swallowed,
        /// leaving whatever rows were added before it.
        /// </summary>
        private void BeforeInitialForms(ProcessMode mode, bool isGotoTxn)
        {
            try
            {
                MenuList = new List<SubMenuList>();
                currentMode = mode;
                IsGotoTxn = isGotoTxn;
                IsShowSeparatorLine = true;
                // Defaults for every mode (line shown, height 1, white). Some cases override them:
                // favourites, history and apply make the line transparent, and history, apply and
                // more actions hide it.
                SeparatorHeight = 1;
                ColorSeparatorLine = _white_1_Color;
                switch (mode)
                {
                    // Both unlock modes share the same two-row menu. In Menu_ItemSelected, row 2
                    // in the OTP mode requests a reset directly and row 1 opens UnlockOTPPage.
                    case ProcessMode.UserProfile_UnlockOTP:
                    case ProcessMode.UserProfile_UnlockPin:
                        {
                            Page_Header = BrasaRex.Resources.UserProfileResources.UnlockPIN_page_submenu;
                            MenuList.Add(new SubMenuList() { MenuID = 1, MenuText = BrasaRex.Resources.UserProfileResources.UnlockPIN_submenu_1, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 2, MenuText = BrasaRex.Resources.UserProfileResources.UnlockPIN_submenu_2, showimage = false });
                        }
                        break;
                    // MenuID values are not positions: this list holds IDs 1, 2, 3 and 5, and
                    // Menu_ItemSelected maps by ID (1 transfer, 2 bill pay, 3 PromptPay, 5 SWIFT).
                    case ProcessMode.Favorite_FromMore:
                    case ProcessMode.Favorite_FromTxn:
                        {
                            ColorSeparatorLine = Color.Transparent;
                            SeparatorHeight = 1;
                            Page_Header = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteList_Page_Header;
                            MenuList.Add(new SubMenuList() { MenuID = 1, MenuText = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteList_Submenu_1, SeparatorRowColor = _white_4_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 2, MenuText = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteList_Submenu_2, SeparatorRowColor = _white_4_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 3, MenuText = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteList_Submenu_3, SeparatorRowColor = _white_4_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 5, MenuText = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteList_Submenu_5, SeparatorRowColor = _white_4_Color, showimage = false });
                        }
                        break;
                    // Display order differs from ID order: bill alert (11) sits third. The mobile
                    // ATM row (4) appears only when PrinoMex.IsEnableMobileATM is true, so the
                    // list has eight or nine rows. Rows that do not set showimage keep the
                    // SubMenuList default.
                    case ProcessMode.Hisory_FromMore:
                    case ProcessMode.Hisory_FromTxn:
                        {
                            ColorSeparatorLine = Color.Transparent;
                            SeparatorHeight = 1;
                            IsShowSeparatorLine = false;
                            Page_Header = BrasaRex.Resources.TransferResources.history_page_header_transaction_hisory;
                            MenuList.Add(new SubMenuList() { MenuID = 1, MenuText = BrasaRex.Resources.TransferResources.history_submenu_transfer, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 2, MenuText = BrasaRex.Resources.TransferResources.history_submenu_billpay, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 11, MenuText = BrasaRex.Resources.TransferResources.history_submenu_bill_alert, SeparatorRowColor = _pinkishGray_2_Color });
                            MenuList.Add(new SubMenuList() { MenuID = 3, MenuText = BrasaRex.Resources.TransferResources.history_submenu_loan, showimage = false, SeparatorRowColor = _pinkishGray_2_Color });

                            if (PrinoMex.IsEnableMobileATM)
                            {
                                MenuList.Add(new SubMenuList() { MenuID = 4, MenuText = BrasaRex.Resources.TransferResources.mobileatatm_header, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            }

                            MenuList.Add(new SubMenuList() { MenuID = 6, MenuText = BrasaRex.Resources.TransferResources.scan_transaction_history, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 7, MenuText = BrasaRex.Resources.TransferResources.eDonation_Histry, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 8, MenuText = BrasaRex.Resources.TransferResources.marketplace_History, SeparatorRowColor = _pinkishGray_2_Color });
                            MenuList.Add(new SubMenuList() { MenuID = 9, MenuText = BrasaRex.Resources.TransferResources.history_submenu_TA, SeparatorRowColor = _pinkishGray_2_Color });
                            MenuList.Add(new SubMenuList() { MenuID = 10, MenuText = BrasaRex.Resources.TransferResources.history_submenu_swift, SeparatorRowColor = _pinkishGray_2_Color });
                        }
                        break;
                    // Rows 1 to 4 match the switch cases in the Apply branch of Menu_ItemSelected:
                    // PromptPay registration, auto pay terms, a nested SMS banking submenu and NCB
                    // terms.
                    case ProcessMode.Apply_FromMore:
                        {
                            ColorSeparatorLine = Color.Transparent;
                            IsShowSeparatorLine = false;
                            Page_Header = BrasaRex.Resources.ApplyResources.apply_menu_title;
                            MenuList.Add(new SubMenuList() { MenuID = 1, MenuText = BrasaRex.Resources.ApplyResources.apply_menu_choice_promptpay, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 2, MenuText = BrasaRex.Resources.ApplyResources.apply_menu_choice_autopay, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 3, MenuText = BrasaRex.Resources.ApplyResources.apply_menu_choice_sms_banking, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                            MenuList.Add(new SubMenuList() { MenuID = 4, MenuText = BrasaRex.Resources.ApplyResources.apply_menu_choice_ncb, SeparatorRowColor = _pinkishGray_2_Color, showimage = false });
                        }
                        break;
                    // The only mode that sets showimage to true. The icons are embedded resources
                    // loaded by name, and rows 1 to 3 open transaction history, the RSP schedule
                    // and dividends.
                    case ProcessMode.MoreActions_FromTxn:
                        {
                            Page_Header = BrasaRex.Resources.OverviewResources.detail_quick_more_acctions;
                            IsShowSeparatorLine = false;
                            MenuList.Add(new SubMenuList() { MenuID = 1, image = ImageSource.FromResource("BrasaRex.Images.MutualFund.transactionHist.png"), MenuText = BrasaRex.Resources.MutualFundResources.transaction_history_page_header, SeparatorRowColor = _pinkishGray_2_Color, showimage = true });
                            MenuList.Add(new SubMenuList() { MenuID = 2, image = ImageSource.FromResource("BrasaRex.Images.MutualFund.scheduleList.png"), MenuText = BrasaRex.Resources.MutualFundResources.RSP_Header, SeparatorRowColor = _pinkishGray_2_Color, showimage = true });
                            MenuList.Add(new SubMenuList() { MenuID = 3, image = ImageSource.FromResource("BrasaRex.Images.MutualFund.dividendHistory.png"), MenuText = BrasaRex.Resources.MutualFundResources.Dividend_Header, SeparatorRowColor = _pinkishGray_2_Color, showimage = true });
                        }
                        break;
                    case ProcessMode.Other:
                    default:
                        break;
                }
                // MenuList has no notifying setter, so the change is announced explicitly here.
                OnPropertyChanged("MenuList");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Runs after the XAML exists. With a callback, the callback gets the controls and no
        /// MessagingCenter subscriptions are made. Without one, each subscription removes this page
        /// from the navigation stack when an unlock flow reports that it is done.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                if (callBackMethod != null)
                {

                    // Besides the controls, the callback receives the mode, IsGotoTxn and
                    // SelectedObject, so it can change the header and rows that BeforeInitialForms
                    // set.
                    callBackMethod.OnLoadPage(this, currentMode, IsGotoTxn, SelectedObject,LblHeader,BackPage,lvMenu,SeparatorHeaderLine);

                }
                else
                {
                    // Subscriptions typed on UnlockOTPPage with no source filter accept the
                    // message from any instance of that page.
                    MessagingCenter.Subscribe<UserProfile.UnlockOTP.UnlockOTPPage>(this, "unlock-otp-back", (obj) =>
                    {
                        Navigation.RemovePage(this);
                    });
                    MessagingCenter.Subscribe<UserProfile.UnlockOTP.UnlockOTPPage>(this, "unlock-otp-online", (obj) =>
                    {
                        Navigation.RemovePage(this);
                    });
                    // The trailing this is a source filter, so only this page's own Send after an
                    // unlock OTP request removes it. The unlock-pin-appform subscription below has
                    // no filter and reacts to any SubMenuPage that sends that message.
                    MessagingCenter.Subscribe<SubMenuPage>(this, "unlock-otp-appform", (obj) =>
                    {
                        Navigation.RemovePage(this);
                    }, this);
                    MessagingCenter.Subscribe<UserProfile.UnlockOTP.UnlockOTPPage>(this, "unlock-pin-online", (obj) =>
                    {
                        Navigation.RemovePage(this);
                    });
                    MessagingCenter.Subscribe<SubMenuPage>(this, "unlock-pin-appform", (obj) =>
                    {
                        Navigation.RemovePage(this);
                    });
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region "Custom Component Controller"
        /// <summary>
        /// Closes the page and returns the navigation task. A callback decides through OnBackPage.
        /// Otherwise the unlock modes and Other go through ExtentionStaticClass.PopPage, the listed
        /// favourites, history, apply, change-mobile and more-actions modes pop the navigation
        /// stack, and any other mode pops a modal page.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            if (callBackMethod != null)
            {
                return callBackMethod?.OnBackPage(this);
            }
            switch (currentMode)
            {
                case ProcessMode.UserProfile_UnlockOTP:
                case ProcessMode.UserProfile_UnlockPin:
                case ProcessMode.Other:
                    return ExtentionStaticClass.PopPage(this);
                case ProcessMode.UserProfile_ChangeMobile:
                case ProcessMode.Favorite_FromMore:
                case ProcessMode.Favorite_FromTxn:
                case ProcessMode.Hisory_FromMore:
                case ProcessMode.Hisory_FromTxn:
                case ProcessMode.Apply_FromMore:
                case ProcessMode.MoreActions_FromTxn:
                    return Navigation.PopAsync();
                default:
                    return Navigation.PopModalAsync();

            }
        }
        /// <summary>
        /// Returning true consumes the hardware back press. The close task is started but not
        /// awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogOutAndClose();
            return true;
        }
        /// <summary>
        /// An async void event handler; it awaits the same close path that the hardware back button
        /// starts.
        /// </summary>
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }
        /// <summary>
        /// Handles a row tap. When a callback is present, it gets the row and the handler returns.
        /// Otherwise the current mode and the row's MenuID decide which page to push. Exceptions
        /// are swallowed, and the finally block clears the selection, so the same row can be tapped
        /// again, and removes the waiting sign.
        /// </summary>
        private async void Menu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem in the finally block raises ItemSelected again with null,
                // and this check makes that second call do nothing.
                if (e.SelectedItem != null)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    ListView lisview = (ListView)sender;
                    var requireSetOTP = false;
                    if (e.SelectedItem is SubMenuList)
                    {
                        if (callBackMethod != null)
                        {
                            // Returning here still runs the finally block, which clears the
                            // selection and hides the waiting sign shown above.
                            callBackMethod?.OnSelectedItemMenu(this, (SubMenuList)e.SelectedItem);
                            return;
                        }
                        var model = (SubMenuList)e.SelectedItem;
                        // The waiting sign is removed before any navigation. Only the PromptPay
                        // apply path shows it again, around its server check.
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (currentMode == ProcessMode.UserProfile_UnlockOTP)
                        {
                            // Row 2 (reset) sends the unlock OTP request straight away; any other
                            // row opens UnlockOTPPage for CASA.
                            if (model != null && model.MenuID == 2)
                            {
                                requireSetOTP = true;
                            }
                            if (requireSetOTP)
                            {
                                var result = await connection.RequestRefNoUnlockOTP();
                                ImageSource img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png");
                                var title = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_app_titile;
                                // On error only the image and the title switch to the failure
                                // versions. The detail text stays the success text, and the result
                                // with its RefNo is passed to the result page either way.
                                if (result.IsError())
                                {
                                    img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_failed.png");
                                    title = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_failed_app_titile;
                                }
                                var page = new Loan.LoanManageAccount.ResultAppFromPage(result,
                                                                                        title,
                                                                                        BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_app_detail,
                                                                                        img,
                                                                                        "",
                                                                                        result.RefNo,
                                                                                        new UserProfile.UnlockOTP.ResultPageCallback());
                                await Navigation.PushAsync(page);
                                // Sent after the result page is pushed. This page's filtered
                                // subscription then removes it from the stack, so going back from
                                // the result page skips this menu.
                                MessagingCenter.Send(this, "unlock-otp-appform");
                            }
                            else
                            {
                                var obj = new UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.CASA, ModuleFlow.UnlockOTP);
                                await Navigation.PushAsync(obj);
                            }
                        }
                        else if (currentMode == ProcessMode.Favorite_FromMore || currentMode == ProcessMode.Favorite_FromTxn)
                        {
                            bool isPromtpay = false;
                            // Transfer is the default, so row 1 and any ID without a mapping open
                            // transfer favourites. Only row 3 sets the PromptPay flag.
                            FavoriteFlow mode = FavoriteFlow.Transfer;
                            if (model != null)
                            {
                                if (model.MenuID == 2)
                                {
                                    mode = FavoriteFlow.Billpay;
                                }
                                else if (model.MenuID == 3)
                                {
                                    mode = FavoriteFlow.Promotpay;
                                    isPromtpay = true;
                                }
                                else if (model.MenuID == 4)
                                {
                                    mode = FavoriteFlow.TopupEWallet;
                                }
                                else if (model.MenuID == 5)
                                {
                                    mode = FavoriteFlow.TransferSwift;
                                }
                            }
                            if (currentMode == ProcessMode.Favorite_FromTxn)
                            {
                                IsGotoTxn = true;
                            }
                            // SWIFT favourites are pushed without the tab bar on
                            // NavigationUtils.GetCurrentPage(). The other flows push
                            // FavoriteListPage on this page's Navigation with the mode, IsGotoTxn,
                            // SelectedObject and the PromptPay flag.
                            if (mode == FavoriteFlow.TransferSwift)
                            {
                                var swiftFavoritePage = new TransferSwift.SwiftFavoritePage();
                                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), swiftFavoritePage);
                                
                            }
                            else
                            {
                                await Navigation.PushAsync(new Favorite.FavoriteListPage(mode, IsGotoTxn, SelectedObject, isPromtpay));
                            }
                        }
                        else if (currentMode == ProcessMode.Hisory_FromMore || currentMode == ProcessMode.Hisory_FromTxn)
                        {
                            // The checks are separate ifs, but each ID matches at most one of
                            // them, so the result equals a lookup, and Transfer stays for row 1
                            // and any unknown ID. Example: row 11 sets BillAlert, which opens
                            // HistoryBillAlertListPage.
                            HistoryFlow mode = HistoryFlow.Transfer;
                            if (model != null)
                            {
                                if (model.MenuID == 2)
                                {
                                    mode = HistoryFlow.Billpay;
                                }
                                if (model.MenuID == 3)
                                {
                                    mode = HistoryFlow.Loan;
                                }
                                if (model.MenuID == 4)
                                {
                                    mode = HistoryFlow.MobileATM;
                                }
                                if (model.MenuID == 5)
                                {
                                    mode = HistoryFlow.TopupEWallet;
                                }
                                if (model.MenuID == 6)
                                {
                                    mode = HistoryFlow.ScanToPay;
                                }
                                if (model.MenuID == 7)
                                {
                                    mode = HistoryFlow.eDonation;
                                }
                                if (model.MenuID == 8)
                                {
                                    mode = HistoryFlow.Marketplace;
                                }
                                if (model.MenuID == 9)
                                {
                                    mode = HistoryFlow.TravelInsurance;
                                }
                                if (model.MenuID == 10)
                                {
                                    mode = HistoryFlow.TransferSwift;
                                }
                                if (model.MenuID == 11)
                                {
                                    mode = HistoryFlow.BillAlert;
                                }
                            }
                            if (currentMode == ProcessMode.Hisory_FromTxn)
                            {
                                IsGotoTxn = true;
                            }
                            // Transfer and bill pay history set the shared
                            // PrinoMex.Current.IsMaskV2 flag before the list page is created; the
                            // other history flows leave it as it was.
                            if (mode == HistoryFlow.Transfer || mode == HistoryFlow.Billpay)
                            {
                                PrinoMex.Current.IsMaskV2 = true;
                            }
                            // The loan branch and the final else build the same HistoryListPage;
                            // only SWIFT and bill alert use their own pages.
                            if (mode == HistoryFlow.Loan)
                            {
                                await Navigation.PushAsync(new History.HistoryListPage(mode, false));
                            }
                            else if (mode == HistoryFlow.TransferSwift)
                            {
                                await Navigation.PushAsync(new TransferSwift.SwiftHistoryListPage());
                            }
                            else if (mode == HistoryFlow.BillAlert)
                            {
                                await Navigation.PushAsync(new History.HistoryBillAlertListPage());
                              }
                            else
                            {
                                await Navigation.PushAsync(new History.HistoryListPage(mode, false));
                            }
                        }
                        else if (currentMode == ProcessMode.Apply_FromMore)
                        {
                            // model is non-null here because the type check above succeeded, so
                            // MenuID is read directly.
                            switch (model.MenuID)
                            {
                                case 1:
                                    {
                                        FullWaitingSign.ShowWaitingSign(this);
                                        // The PromptPay terms page receives the result of
                                        // CheckMenuAnyID. On error an error dialog is shown and
                                        // nothing is pushed.
                                        var _result = await PrinoMex.Current.Connection.CheckMenuAnyID();
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        if (!_result.IsError())
                                            {
                                            await NavigationUtils.PushPageWithoutTabBar(this, new RegisterPromptPay.PromptPayTermPage(_result));
                                        }
                                        else
                                            {
                                            await ErrorUtils.ShowErrorDialog(this, _result);
                                        }
                                    }
                                    break;
                                case 2:
                                    // Auto pay and NCB both go through the shared terms page and
                                    // are told apart by the SubTypeTermandConditions value and a
                                    // flow-specific callback.
                                    await NavigationUtils.PushPageWithoutTabBar(this, new Views.TermandConditions.TermandConditionsPage(DTO.SubTypeTermandConditions.AutoDebit, new Apply.AutoPay.ApplyAutoPayTermCallback()));
                                    break;
                                case 3:
                                    // Opens another SubMenuPage in Other mode. Its own menu starts
                                    // empty, and the SMS banking callback receives its controls
                                    // and handles its taps.
                                    await NavigationUtils.PushPageWithoutTabBar(this, new Views.Common.SubMenuPage(ProcessMode.Other, new Apply.SMS.SmsBankingSubMenuPageCallBack()));
                                    break;
                                case 4:
                                    await NavigationUtils.PushPageWithoutTabBar(this, new Views.TermandConditions.TermandConditionsPage(DTO.SubTypeTermandConditions.NCB, new Apply.NCB.ApplyNcbTermCallback()));
                                    break;
                                default: break;
                            }
                        }
                        else if (currentMode == ProcessMode.MoreActions_FromTxn)
                        {
                            if (model.MenuID == 1)
                            {
                                // Reuses this page in history mode. BeforeInitialForms still
                                // builds the history list, but the mutual fund callback receives
                                // the controls and the taps.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new Views.Common.SubMenuPage(ProcessMode.Hisory_FromTxn, new MutualFundTransactionHistoryMenuCallBack(Account)));
                            }
                            else if (model.MenuID == 2)
                            {
                                bool isRSP_DownTime = false;
                                // ConfigValue is expected as start-end, each part in hh:mm:ss, for
                                // example 22:00:00-02:00:00. If either part fails to parse, the
                                // page treats it as downtime. A value with no dash leaves a single
                                // element, so reading [1] throws and the catch ends the tap
                                // without opening anything.
                                var rspDownTime = RSPDownTimeMasterModel.Current.RSPDownTime.ConfigValue.Split('-');
                                if (TimeSpan.TryParseExact(rspDownTime[0], "hh':'mm':'ss", theCultureInfo, out TimeSpan bTime)
                                   && TimeSpan.TryParseExact(rspDownTime[1], "hh':'mm':'ss", theCultureInfo, out TimeSpan eTime))
                                {
                                    if (IsCurrentTimeBetween(bTime, eTime))
                                    {
                                        isRSP_DownTime = true;
                                    }
                                }
                                else
                                {
                                    isRSP_DownTime = true;
                                }
                                
                                // Outside the window, the RSP schedule list opens with the current
                                // mode and Account. Inside the window, or when the config fails to
                                // parse, an alert is shown instead.
                                if (!isRSP_DownTime)
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new RSPListSchedule(currentMode,Account));
                                    
                                    

                                }
                                else
                                {
                                    await DisplayAlert(null, BrasaRex.Resources.TransferResources.transfer_rsp_downtime_notify, BrasaRex.Resources.StringResources.button_ok);
                                }

                            }
                            else if (model.MenuID == 3)
                            {
                                // Dividends open for the page's Account, which is null unless the
                                // account-taking constructor was used.
                                await NavigationUtils.PushPageWithoutTabBar(this, new MutualFund.Dividend.DividendPage(Account));
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                ((ListView)sender).SelectedItem = null;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Tells whether the current local time of day lies inside a window, both ends included,
        /// that may wrap past midnight. When start equals end, only that exact instant matches,
        /// because the same-day test then needs now to be both at or after and at or before that
        /// value.
        /// </summary>
        private bool IsCurrentTimeBetween(TimeSpan startTime, TimeSpan endTime)
        {

            if (DateTime.Now.TimeOfDay == startTime)
                return true;
            if (DateTime.Now.TimeOfDay == endTime)
                return true;
            // Same-day window: with 01:00-03:00, a time of 02:00 returns true and 04:00 returns
            // false.
            if (startTime <= endTime)
            {
                if (DateTime.Now.TimeOfDay >= startTime)
                    return DateTime.Now.TimeOfDay <= endTime;
                else
                    return false;
            }
            else
            {
                // The window wraps midnight when start is after end. With 23:00-02:00, 01:00 is
                // before the end and returns true, 23:30 is after the start and returns true, and
                // 12:00 falls in the gap and returns false.
                if (DateTime.Now.TimeOfDay >= endTime)
                    return !(DateTime.Now.TimeOfDay <= startTime);
                else
                    return true;
            }

        }

        #endregion
	}
}
