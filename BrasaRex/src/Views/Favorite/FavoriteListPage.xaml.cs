/*
 * Shows a customer's saved favourites as a bound list and turns a tapped row into the next step of
 * a payment or transfer. The list holds bill or top-up billers, or transfer and PromptPay
 * recipients. The constructor fixes the mode, header and flags, builds the XAML, binds the page to
 * itself and subscribes to messages that trigger a reload. The first OnAppearing starts LoadData
 * on a background task. LoadData asks the connection for the mode's list, maps each entry to a
 * TransactionFavoriteList row and swaps Content_FavoriteList on the main thread. Row taps pass
 * circuit-breaker checks before NextStateFlow_SelectFav loads accounts and biller or fixed-deposit
 * data and pushes a TransferPage; Delete, Edit and Add handlers call the server or push other
 * pages.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using System.Linq;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using System.IO;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteListPage : ContentPage
    {
        /// <summary>
        /// Set once from the constructor's mode. It decides which server list LoadData fetches,
        /// which delete dialog texts and delete call are used, and which branch
        /// NextStateFlow_SelectFav follows.
        /// </summary>
        FavoriteFlow currentMode;
        /// <summary>
        /// Separator colour chosen per mode in BeforeInitialForms: WhiteFiveColor for Billpay,
        /// WhiteColor for Transfer, Promotpay and TopupEWallet.
        /// </summary>
        Color _colorSeparatorRows;
        /// <summary>
        /// When true, a tapped row starts a transfer or bill payment; when false, it opens
        /// FavoriteEditPage for that row.
        /// </summary>
        bool IsGotoTxn = false;
        bool _isShowSeparatorPage = false;
        bool _isShowAddFavorite = false;
        string _pageHeader = "";
        bool _isFavoriteNoData = false;
        bool _isFavoriteHasData = true;
        bool _isIndicatorRunning;
        /// <summary>
        /// Filled from the biller list response in LoadData; AddFavorite_OnTapped uses it in
        /// TopupEWallet mode to look up the biller to add.
        /// </summary>
        string _billerIDEWallet;
        /// <summary>
        /// When this is an AccountEntity, it becomes the preferred from-account in
        /// NextStateFlow_SelectFav. If its AccType is EWallet, it also narrows the transfer
        /// favourites in LoadData.
        /// </summary>
        public object SelectedObject { get; set; }
        /// <summary>
        /// Keeps OnAppearing from reloading each time the page reappears, such as after a pushed
        /// page is popped; later reloads come only from the messaging subscriptions.
        /// </summary>
        bool _initialForm = false;
        /// <summary>
        /// Copied into every transfer row's IsPromptPay and used to pick the PromptPay TransferPage
        /// callback; true when the constructor flag is set or the mode is Promotpay.
        /// </summary>
        private bool IsPromptpay { get; set; }

        /// <summary>
        /// Style1 is used for secondary text lines. Style2 and Style3 both read the bold main-body
        /// style; bill rows use Style2 on their second line, and transfer rows put Style3 on the
        /// nickname or PromptPay line.
        /// </summary>
        Style Style1 = ((Style)Application.Current.Resources["Style-Label-SubBody"]);
        Style Style2 = ((Style)Application.Current.Resources["Style-Label-MainBodyBold"]);
        Style Style3 = ((Style)Application.Current.Resources["Style-Label-MainBodyBold"]);
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// The order of calls matters: mode state and the empty collection are set before
        /// InitializeComponent, bindings resolve when BindingContext is assigned, and message
        /// subscriptions are added last.
        /// </summary>
        public FavoriteListPage(
            FavoriteFlow mode,
            bool isGotoTxn,
            object selectedObject,
            bool ispromptpay = false)
        {
            SelectedObject = selectedObject;
            IsPromptpay = ispromptpay;
            // Promotpay mode forces PromptPay behaviour even when the caller passed ispromptpay as
            // false.
            if (mode == FavoriteFlow.Promotpay)
            {
                IsPromptpay = true;
            }

            // Runs before InitializeComponent so Content_FavoriteList already exists and the
            // header and flags are set when the XAML is built.
            BeforeInitialForms(mode, isGotoTxn);

            InitializeComponent();

            // The system navigation bar is hidden; the page's own back control is wired to
            // BackButton_Clicked, which pops the page.
            NavigationPage.SetHasNavigationBar(this, false);

            // The XAML binds straight to this page's properties, so each setter below must raise
            // OnPropertyChanged with its exact property name for the view to update.
            BindingContext = this;
            AfterInitialForms();
        }

        /// <summary>
        /// Has no change notification of its own. The code replaces the whole collection and raises
        /// OnPropertyChanged("Content_FavoriteList") by hand each time.
        /// </summary>
        public ObservableCollection<TransactionFavoriteList> Content_FavoriteList { get; set; }
        /// <summary>
        /// Controls the separator area of the page; BeforeInitialForms turns it on only in Billpay
        /// mode.
        /// </summary>
        public bool IsShowSeparatorPage
        {
            get
            {
                return _isShowSeparatorPage;
            }
            set
            {
                this._isShowSeparatorPage = value;
                this.OnPropertyChanged("IsShowSeparatorPage");
            }
        }
        /// <summary>
        /// Header text picked per mode from the resource strings; it stays empty for a mode the
        /// switch does not list.
        /// </summary>
        public string Page_Header
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                this._pageHeader = value;
                this.OnPropertyChanged("Page_Header");
            }
        }
        /// <summary>
        /// Shows the add-favourite control, which BeforeInitialForms enables for Billpay and
        /// TopupEWallet only.
        /// </summary>
        public bool IsShowAddFavorite
        {
            get
            {
                return _isShowAddFavorite;
            }
            set
            {
                this._isShowAddFavorite = value;
                this.OnPropertyChanged("IsShowAddFavorite");
            }
        }
        /// <summary>
        /// LoadData always sets this and IsFavoriteHasData together as opposites, so only one of
        /// the empty-state view and the list view is visible.
        /// </summary>
        public bool IsFavoriteNoData
        {
            get
            {
                return _isFavoriteNoData;
            }
            set
            {
                this._isFavoriteNoData = value;
                this.OnPropertyChanged("IsFavoriteNoData");
            }
        }
        /// <summary>
        /// Starts true so the list view shows before the first load; LoadData sets it false only
        /// when the server returns no entries.
        /// </summary>
        public bool IsFavoriteHasData
        {
            get
            {
                return _isFavoriteHasData;
            }
            set
            {
                this._isFavoriteHasData = value;
                this.OnPropertyChanged("IsFavoriteHasData");
            }
        }
        /// <summary>
        /// Turned on in AfterInitialForms and turned off at the end of LoadData or in its catch.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                this._isIndicatorRunning = value;
                this.OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Raises change notification like the other bound properties; its value is the biller code
        /// used to start adding a top-up favourite.
        /// </summary>
        public string BillerIDEWallet
        {
            get
            {
                return _billerIDEWallet;
            }
            set
            {
                this._billerIDEWallet = value;
                this.OnPropertyChanged("BillerIDEWallet");
            }
        }
        /// <summary>
        /// Befores the initial forms.
        /// </summary>
        /// <param name="mode">Mode.</param>
        /// <param name="isGotoTxn">If set to <c>true</c> is goto TXN.</param>
        private void BeforeInitialForms(FavoriteFlow mode, bool isGotoTxn)
        {
            // Fills in per-mode display state. For example, Billpay gets WhiteFiveColor
            // separators, the separator page, the add button and the bill header, while Transfer
            // gets white separators and no add button. Exceptions are swallowed so the page still
            // builds with default flags.
            try
            {
                this.Content_FavoriteList = new ObservableCollection<TransactionFavoriteList>();
                this.currentMode = mode;
                this.IsShowSeparatorPage = false;

                // Both colours are read from the application resources; a missing key throws and
                // ends up in the empty catch.
                Color color1 = ((Color)Application.Current.Resources["WhiteColor"]);
                Color color2 = ((Color)Application.Current.Resources["WhiteFiveColor"]);

                // Stored for NextStateFlow_SelectFav, which branches on it after a row is tapped.
                IsGotoTxn = isGotoTxn;

                // A mode not listed here keeps the defaults: no separator page, no add button and
                // an empty header.
                switch (mode)
                {
                    case FavoriteFlow.Transfer:
                        {
                            this._colorSeparatorRows = color1;
                            this.IsShowSeparatorPage = false;
                            this.IsShowAddFavorite = false;
                            this.Page_Header = FavoriteResources.Favorite_FavoriteTransfer_Page_Header;
                            break;
                        }
                    case FavoriteFlow.Billpay:
                        {
                            this._colorSeparatorRows = color2;
                            this.IsShowSeparatorPage = true;
                            this.IsShowAddFavorite = true;
                            this.Page_Header = FavoriteResources.Favorite_FavoriteBill_Page_Header;
                            break;
                        }
                    case FavoriteFlow.Promotpay:
                        {
                            this._colorSeparatorRows = color1;
                            this.IsShowSeparatorPage = false;
                            this.IsShowAddFavorite = false;
                            this.Page_Header = TransferResources.transfer_promptpay;
                            break;
                        }
                    case FavoriteFlow.TopupEWallet:
                        {
                            this._colorSeparatorRows = color1;
                            this.IsShowSeparatorPage = false;
                            this.IsShowAddFavorite = true;
                            // Top-up mode shows the add button but not the separator page.
                            this.Page_Header = FavoriteResources.Favorite_FavoriteList_Submenu_4; //เติมเงิน-เพิ่ม Favorite
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // Notifies the binding about the new empty collection created at the start of this
                // method.
                this.OnPropertyChanged("Content_FavoriteList");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// After the initial forms.
        /// </summary>
        private void AfterInitialForms()
        {
            // Registers the two reload triggers and switches the busy indicator on until the first
            // LoadData completes.
            try
            {
                // Stays on until LoadData finishes or fails.
                IsIndicatorRunning = true;

                // The BillerEntity payload of the message is not read; any add-favourite success
                // message simply clears the list and reloads from the server.
                MessagingCenter.Subscribe<object, BillerEntity>(
                   this,
                   "add-favorite-biller-success",
                   (page, item) =>
                   {
                       // Clearing first is required because LoadData does nothing when the
                       // collection already has items.
                       if ((this.Content_FavoriteList != null) & (this.Content_FavoriteList.Count > 0))
                       {
                           this.Content_FavoriteList.Clear();
                       }

                       LoadData();
                   });

                // Same reload pattern for edits: clear the current rows, then let LoadData fetch a
                // fresh list.
                MessagingCenter.Subscribe<object>(
                   this,
                   "edit-favorite-success",
                   (page) =>
                   {
                       if ((this.Content_FavoriteList != null) & (this.Content_FavoriteList.Count > 0))
                       {
                           this.Content_FavoriteList.Clear();
                       }

                       LoadData();
                   });
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Logs the out and close.
        /// </summary>
        /// <returns>The out and close.</returns>
        private Task<Page> LogOutAndClose()
        {
            // Only pops this page from the navigation stack and returns the popped page through
            // the task.
            return this.Navigation.PopAsync();
        }
        /// <summary>
        /// Fetches the favourites for currentMode, maps them to display rows and swaps the bound
        /// collection on the main thread. It is async void, so callers cannot await it; it runs
        /// only when the list is empty. Any exception just stops the busy indicator.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                // Loading happens only when the collection is empty; the message handlers clear it
                // before calling here so a reload actually fetches.
                if (!((this.Content_FavoriteList != null) & (this.Content_FavoriteList.Count > 0)))
                {
                    // Shows the list state while the request is in flight; the empty-state view
                    // appears only if the response has no entries.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsFavoriteHasData = true;
                        IsFavoriteNoData = false;
                    });

                    // Billpay and TopupEWallet share the biller list call and row layout; every
                    // other mode uses the transfer list.
                    if (this.currentMode == FavoriteFlow.Billpay ||
                        this.currentMode == FavoriteFlow.TopupEWallet)
                    {
                        CustFavBillerList favList = null;
                        var favoriteData = new ObservableCollection<TransactionFavoriteList>();
                        // Billpay sends an empty flow string. For TopupEWallet, an enum's
                        // GetHashCode returns its underlying integer, so the flow becomes that
                        // number as text.
                        string flow = "";

                        if (this.currentMode == FavoriteFlow.TopupEWallet)
                        {
                            flow = FavoriteFlow.TopupEWallet.GetHashCode().ToString();

                        }
                        favList = await PrinoMex.Current.Connection.ListFavoriteBiller(flow);

                        // Kept for AddFavorite_OnTapped, which looks up this biller code when
                        // adding a top-up favourite.
                        BillerIDEWallet = favList.BillerIDEWallet;

                        // A missing response, missing list or zero entries all lead to the
                        // empty-state view.
                        if (favList != null && favList.CustFavBiller != null && favList.CustFavBiller.Count > 0)
                        {
                            // Rows are collected in a plain list and wrapped in one new
                            // ObservableCollection, so the view gets a single replacement instead
                            // of an event for every row.
                            var ___tempdate = new List<TransactionFavoriteList>();

                            foreach (var item in favList.CustFavBiller)
                            {
                                // FavoriteID takes the biller's id; Delete_Clicked and
                                // Edit_Clicked later find the row again by this value from the
                                // menu item's CommandParameter.
                                var dm = new TransactionFavoriteList();
                                dm.FavoriteID = item.BillerId;
                                if (this.currentMode == FavoriteFlow.TopupEWallet)
                                {
                                    dm.FavoriteFlow = FavoriteFlow.TopupEWallet;
                                }
                                else

                                {
                                    dm.FavoriteFlow = FavoriteFlow.Billpay;
                                }
                                dm.IsPromptPay = false;
                                // Biller rows show all three lines: label, biller name and the
                                // Ref1 reference.
                                dm.IsShowLine_1 = true;
                                dm.IsShowLine_2 = true;
                                dm.IsShowLine_3 = true;
                                dm.StyleLine_1 = Style1;
                                dm.StyleLine_2 = Style2;
                                dm.StyleLine_3 = Style1;
                                // Line heights differ by platform: 14/22/14 on iOS and 16/23/16
                                // elsewhere.
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    dm.HeightLine_1 = 14;
                                    dm.HeightLine_2 = 22;
                                    dm.HeightLine_3 = 14;
                                }
                                else
                                {
                                    dm.HeightLine_1 = 16;
                                    dm.HeightLine_2 = 23;
                                    dm.HeightLine_3 = 16;
                                }
                                // Falls back to the category name in the current language when no
                                // nickname is set; for example, an empty BillerNickName shows the
                                // category name instead.
                                dm.FavoriteLine_1 = (string.IsNullOrEmpty(item.BillerNickName) ? item.GetCategoryName(PrinoMex.Current.Language) : item.BillerNickName);
                                dm.FavoriteLine_2 = item.GetBillerName(PrinoMex.Current.Language);
                                dm.FavoriteLine_3 = item.Ref1;
                                // The raw biller entity is kept on the row;
                                // NextStateFlow_SelectFav and FavoriteList_ItemSelected cast it
                                // back to CustFavBillerEntity.
                                dm.Item = item;
                                // Default icon is set first so the row still has an image when
                                // there is no logo path or the logo URI cannot be built.
                                dm.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                                try
                                {
                                    // A path starting with "~" has the tilde removed and is
                                    // appended to a fixed web base address. For example,
                                    // "~/logo/a.png" becomes the base followed by "/logo/a.png";
                                    // any other path is used as it stands.
                                    if (!item.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                                    {
                                        string uri = $"{item.SYRORELLogoPath}";
                                        if (item.SYRORELLogoPath.StartsWith("~"))
                                        {
                                            uri = "https://www.onlinebanking.example/Web.WebSite" + ((item.SYRORELLogoPath.StartsWith("~")) ? item.SYRORELLogoPath.TrimStart('~') : item.SYRORELLogoPath);
                                        }

                                        // The Uri constructor throws on a malformed path; the
                                        // catch below then restores the default icon.
                                        dm.ImageFavorite = new UriImageSource
                                        {
                                            Uri = new Uri(uri),
                                            CachingEnabled = true
                                        };
                                    }
                                }
                                catch
                                {
                                    // Falls back to the default bill icon when building the logo
                                    // URI fails.
                                    dm.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                                }
                                ___tempdate.Add(dm);
                            }
                            // Marshalled to the main thread because LoadData can run on a
                            // thread-pool thread started by OnAppearing.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.Content_FavoriteList = new ObservableCollection<TransactionFavoriteList>(___tempdate);
                                this.OnPropertyChanged("Content_FavoriteList");
                            });
                        }
                        else
                        {
                            // No saved billers: switch to the empty-state view.
                            IsFavoriteHasData = false;
                            IsFavoriteNoData = true;
                        }
                    }
                    else
                    {
                        // Transfer path, used for Transfer, Promotpay and any other mode that is
                        // not a biller mode.
                        FavoriteTransferList favList = null;
                        favList = await PrinoMex.Current.Connection.ListFavoriteTransfer();
                        if (favList != null && favList.FavoriteTransfer != null && favList.FavoriteTransfer.Count > 0)
                        {
                            // The response list is filtered in place. PromptPay mode keeps only
                            // P2P favourites and every other mode drops them; a missing FavType
                            // counts as 0.
                            if (this.currentMode == FavoriteFlow.Promotpay)
                            {
                                favList.FavoriteTransfer.RemoveAll((x) => x.FavType.GetValueOrDefault(0) != TranFavType.P2P.GetHashCode());
                            }
                            else
                            {
                                favList.FavoriteTransfer.RemoveAll((x) => x.FavType.GetValueOrDefault(0) == TranFavType.P2P.GetHashCode());
                            }

                            bool filter_wallet_acc = false;
                            // When the page is opened from an e-wallet account, transfer
                            // favourites are narrowed below. To survive, an entry needs an allowed
                            // FavType, an allowed AccType and a bank code accepted by
                            // IsFenlarexBankCode. Failing any one check drops the entry.
                            if (this.SelectedObject != null && this.SelectedObject is AccountEntity && (this.SelectedObject as AccountEntity).AccType == AccountType.EWallet)
                            {
                                filter_wallet_acc = true;
                            }

                            var ___tempdate = new List<TransactionFavoriteList>();
                            foreach (var item in favList.FavoriteTransfer)
                            {
                                if (filter_wallet_acc)
                                {
                                    // Allowed FavType values are OnUs, Download and ORFT. A null
                                    // FavType never equals any of them, so such entries are
                                    // skipped.
                                    if (item.FavType != (int)TranFavType.OnUs && item.FavType != (int)TranFavType.Download && item.FavType != (int)TranFavType.ORFT)
                                    {
                                        continue;
                                    }
                                    // Allowed AccType values are EWallet, WalletAccount, Others,
                                    // KTC and DemandDeposits; a null AccType is skipped the same
                                    // way.
                                    if (item.AccType != (int)AccountType.EWallet && item.AccType != (int)AccountType.WalletAccount && item.AccType != (int)AccountType.Others && item.AccType != (int)AccountType.KTC && item.AccType != (int)AccountType.DemandDeposits)
                                    {
                                        continue;
                                    }

                                    if (!AccountUtils.IsFenlarexBankCode(item.BankCode))
                                    {
                                        continue;
                                    }
                                }

                                // ToAccno keeps the raw account number. A missing AccID gives
                                // FavoriteID 0, which is then the key used by the delete and edit
                                // handlers.
                                var dm = new TransactionFavoriteList();
                                dm.ToAccno = item.AccNo;
                                if (item.AccID.HasValue)
                                {
                                    dm.FavoriteID = item.AccID.Value;
                                }
                                else
                                {
                                    dm.FavoriteID = 0;
                                }
                                dm.FavoriteFlow = FavoriteFlow.Transfer;
                                // Every transfer row gets the page-level PromptPay flag, which
                                // later decides the layout branch and the circuit-breaker check on
                                // selection.
                                dm.IsPromptPay = this.IsPromptpay;
                                dm.IsShowLine_1 = true;
                                dm.IsShowLine_2 = true;
                                // Transfer rows use two lines only; the third is hidden.
                                dm.IsShowLine_3 = false;
                                dm.StyleLine_1 = Style1;
                                dm.StyleLine_2 = Style2;
                                dm.StyleLine_3 = Style1;
                                // Transfer heights are 14/19/14 on iOS and 16/21/16 elsewhere,
                                // smaller in the middle line than bill rows.
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    dm.HeightLine_1 = 14;
                                    dm.HeightLine_2 = 19;
                                    dm.HeightLine_3 = 14;
                                }
                                else
                                {
                                    dm.HeightLine_1 = 16;
                                    dm.HeightLine_2 = 21;
                                    dm.HeightLine_3 = 16;
                                }
                                // The raw FavoriteTransferEntity is kept for
                                // NextStateFlow_SelectFav, which copies account fields from it.
                                dm.Item = item;

                                // PromptPay rows put the bold style on the second line, which
                                // shows the formatted PromptPay id.
                                if (dm.IsPromptPay)
                                {
                                    dm.StyleLine_1 = Style1;
                                    dm.StyleLine_2 = Style3;

                                    int PromptPayIDType = 0;

                                    // The id type passed to the default image depends only on
                                    // length: an AccNo of 13 characters gives 0, and one of 10
                                    // characters or fewer (including empty) gives 1.
                                    if (item.AccNo.GetValueOrDefault("").Length > 10)
                                    {
                                        PromptPayIDType = 0;
                                    }
                                    else
                                    {
                                        PromptPayIDType = 1;
                                    }

                                    dm.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(true, PromptPayIDType, item.AccNo, 0, item.AccID.GetValueOrDefault(0).ToString());
                                    dm.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
                                    dm.FavoriteLine_2 = AccountUtils.GetFormatPromptPay(item.AccNo);

                                    // If IFileService reports a file at the row's LocalFilePath,
                                    // its bytes replace the default image. The stream factory
                                    // rereads the file each time the image source opens it.
                                    string _localFileName = dm.LocalFilePath;

                                    if (!_localFileName.IsNullOrEmptyOrWhiteSpace() && DependencyService.Get<IFileService>().HasFile(_localFileName))
                                    {
                                        dm.ImageFavorite = ImageSource.FromStream(() => { return new MemoryStream(DependencyService.Get<IFileService>().ReadFile(_localFileName)); });
                                    }
                                }
                                else
                                {
                                    // Ordinary transfer rows make the first line, the nickname or
                                    // name, the bold one.
                                    dm.StyleLine_1 = Style3;
                                    dm.StyleLine_2 = Style1;

                                    // When the circuit-breaker check for this bank code under ORFT
                                    // returns false, both text lines are greyed;
                                    // FavoriteList_ItemSelected uses the same check to block
                                    // selecting such rows.
                                    if (!PrinoMex.Current.isCircuitBreaker(item.BankCode, Application.Current.MainPage, false, "ORFT"))
                                    {
                                        dm.FavoriteLineColor_1 = Color.FromRgb(201, 193, 193);
                                        dm.FavoriteLineColor_2 = Color.FromRgb(201, 193, 193);
                                    }

                                    dm.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));

                                    // Each length case (exactly 10, 11 to 14, exactly 15, other)
                                    // passes the trimmed number to GetDisplayAccountNo for display
                                    // formatting.
                                    if (item.AccNo.GetValueOrDefault("").Trim().Length == 10)
                                    {
                                        dm.FavoriteLine_2 = AccountUtils.GetDisplayAccountNo(item.AccNo.GetValueOrDefault("").Trim());
                                    }
                                    else if (item.AccNo.GetValueOrDefault("").Trim().Length > 10 && item.AccNo.GetValueOrDefault("").Trim().Length < 15)
                                    {
                                        dm.FavoriteLine_2 = AccountUtils.GetDisplayAccountNo(item.AccNo.GetValueOrDefault("").Trim());
                                    }
                                    else if (item.AccNo.GetValueOrDefault("").Trim().Length == 15)
                                    {
                                        dm.FavoriteLine_2 = AccountUtils.GetDisplayAccountNo(item.AccNo.GetValueOrDefault("").Trim());
                                    }
                                    else
                                    {
                                        dm.FavoriteLine_2 = AccountUtils.GetDisplayAccountNo(item.AccNo.Trim());
                                    }


                                    // Image priority: a stored local file first, then a
                                    // number-based image for 15-character numbers, then the bank
                                    // logo, active or inactive by the circuit-breaker result.
                                    dm.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(false, 0, null, 0);

                                    string _localFileName = dm.LocalFilePath;

                                    if (!_localFileName.IsNullOrEmptyOrWhiteSpace() && DependencyService.Get<IFileService>().HasFile(_localFileName))
                                    {
                                        dm.ImageFavorite = ImageSource.FromStream(() => { return new MemoryStream(DependencyService.Get<IFileService>().ReadFile(_localFileName)); });
                                    }
                                    else if (item.AccNo.GetValueOrDefault("").Trim().Length == 15)
                                    {
                                        dm.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(false, 0, item.AccNo.GetValueOrDefault("").Trim());
                                    }
                                    else
                                    {
                                        // With no bank code, the generic default image set above
                                        // stays.
                                        if (!item.BankCode.IsNullOrEmptyOrWhiteSpace())
                                        {
                                            if (PrinoMex.Current.isCircuitBreaker(item.BankCode, Application.Current.MainPage, false, "ORFT"))
                                            {
                                                // Bank is allowed under ORFT, so its normal logo is
                                                // used.
                                                dm.ImageFavorite = FavoriteExtention.GetImageFromBankCode(item.BankCode);
                                            }
                                            else
                                            {
                                                // The embedded resource name is built from the bank
                                                // code; for example, BankCode "002" gives
                                                // BrasaRex.Images.Bank.bank_002_inactive.png.
                                                dm.ImageFavorite = ImageSource.FromResource($"BrasaRex.Images.Bank.bank_{item.BankCode}_inactive.png");

                                                // For bank code "011", when isTTB is set, the
                                                // inactiveNew variant replaces the inactive image
                                                // chosen above.
                                                if (item.BankCode == "011" && PrinoMex.Current.isTTB)
                                                {
                                                    dm.ImageFavorite = ImageSource.FromResource($"BrasaRex.Images.Bank.bank_{item.BankCode}_inactiveNew.png");
                                                }
                                            }
                                        }
                                    }
                                }
                                ___tempdate.Add(dm);
                            }
                            // Same single swap of the bound collection as in the biller path,
                            // posted to the main thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.Content_FavoriteList = new ObservableCollection<TransactionFavoriteList>(___tempdate);
                                this.OnPropertyChanged("Content_FavoriteList");
                            });
                        }
                        else
                        {
                            // No transfer favourites remain, either from the server or after the
                            // P2P filter: show the empty-state view.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsFavoriteHasData = false;
                                IsFavoriteNoData = true;
                            });
                        }
                    }

                    // Queued after the collection swap, so it runs after the new rows are in
                    // place; it stops the busy indicator for both paths.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.OnPropertyChanged("Content_FavoriteList");
                        IsIndicatorRunning = false;
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a network error or a null field, only hides the indicator;
                // rows already shown stay.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }
        /// <summary>
        /// An event that when the back button is pressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Keeps the default back behaviour.
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // LoadData is async void, so Task.Run returns once LoadData reaches its first await.
            // _initialForm is therefore set before the data has arrived, which is enough to stop a
            // second start from the next OnAppearing.
            _ = Task.Run(() =>
            {
                if (!_initialForm)
                {
                    LoadData();
                    _initialForm = true;
                }
            });
        }
        /// <summary>
        /// back button event
        /// </summary>
        protected async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Pops this page through LogOutAndClose.
            await this.LogOutAndClose();
        }
        /// <summary>
        /// favorite  list onitem selected event
        /// </summary>
        protected void FavoriteList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Runs the checks in order: the ORFT bank check for transfer rows, the biller or menu
            // check for bill rows, then the menu check for PromptPay rows. A failed check clears
            // the selection and returns, so the row can be tapped again. Clearing raises this
            // event again with a null item, which the null check ignores.
            bool isAllow = true;
            if (e.SelectedItem != null)
            {
                var item_fav = e.SelectedItem as TransactionFavoriteList;
                if (item_fav != null)
                {
                    // Only rows holding a FavoriteTransferEntity, and flagged as transfer
                    // favourites, get the per-bank ORFT check.
                    var _fav_item = item_fav.Item as FavoriteTransferEntity;
                    if (_fav_item != null)
                    {
                        if (item_fav.IsFavoriteTransfer)
                        {
                            isAllow = PrinoMex.Current.isCircuitBreaker(_fav_item.BankCode, this, false, "ORFT");
                        }

                        if (!isAllow)
                        {
                            (sender as ListView).SelectedItem = null;
                            return;
                        }
                    }

                    // Bill rows are checked per biller id under "BILLPAY"; if the row has no
                    // biller entity, the general menu check with "5" is used instead.
                    if (item_fav.IsFavoriteBillPayment)
                    {
                        var _fav_billpay_item = item_fav.Item as CustFavBillerEntity;
                        if (_fav_billpay_item != null)
                        {
                            isAllow = PrinoMex.Current.isCircuitBreaker(_fav_billpay_item.BRABEDEXBillerId.ToString(), this, true, "BILLPAY");
                        }
                        else
                        {
                            isAllow = PrinoMex.Current.isCircuitBreaker("5", this, true, "MENU");
                        }
                        if (!isAllow)
                        {
                            (sender as ListView).SelectedItem = null;
                            return;
                        }
                    }
                    // PromptPay rows also need the menu check with "3".
                    if (item_fav.IsPromptPay)
                    {
                        isAllow = PrinoMex.Current.isCircuitBreaker("3", this, true, "MENU");
                        if (!isAllow)
                        {
                            (sender as ListView).SelectedItem = null;
                            return;
                        }
                    }
                    if (isAllow)
                    {
                        // Runs off the UI thread because NextStateFlow_SelectFav blocks on
                        // Task.WaitAll and on the Result of an action sheet posted to the main
                        // thread; blocking the main thread there would never let the sheet
                        // complete.
                        Task.Run(async () =>
                        {
                            await NextStateFlow_SelectFav(sender, e);
                        });
                    }
                }
            }
        }
        /// <summary>
        /// delete item in list
        /// </summary>
        protected async void Delete_Clicked(object sender, EventArgs e)
        {
            // Set only after the server confirms the delete, so the finally block notifies the
            // binding only on success.
            bool isRemove = false;
            try
            {
                // The waiting sign stays up through the confirm dialog and the server call; the
                // finally block removes it on every path.
                FullWaitingSign.ShowWaitingSign(this);

                if ((sender != null) && (sender is MenuItem))
                {
                    // Dialog texts depend on mode: bill texts for Billpay and TopupEWallet,
                    // transfer texts otherwise.
                    string _strDialogTitle = "";
                    string _strDialogMsg = "";

                    if (this.currentMode == FavoriteFlow.Billpay ||
                        this.currentMode == FavoriteFlow.TopupEWallet)
                    {
                        _strDialogTitle = FavoriteResources.Favorite_FavoriteBill_Del_Title;
                        _strDialogMsg = FavoriteResources.Favorite_FavoriteBill_Del_Message;
                    }
                    else
                    {
                        _strDialogTitle = FavoriteResources.Favorite_FavoriteTransfer_Del_Title;
                        _strDialogMsg = FavoriteResources.Favorite_FavoriteTransfer_Del_Message;
                    }

                    // The menu item's CommandParameter must hold the row's FavoriteID as a boxed
                    // int. A wrong type, or no matching row for First, throws into the empty catch
                    // and nothing is deleted.
                    int favID = (int)(sender as MenuItem).CommandParameter;
                    var data_fav = this.Content_FavoriteList.First(c => c.FavoriteID == favID);

                    if (data_fav != null)
                    {
                        // The message resource is a format string; its placeholder gets the row's
                        // first line, such as the nickname.
                        _strDialogMsg = string.Format(_strDialogMsg, data_fav.FavoriteLine_1);
                    }

                    // Nothing is sent to the server unless the user confirms.
                    bool confirmDelete = await CustomActionAlert.DisplayAlert(_strDialogTitle, _strDialogMsg, StringResources.button_Yes_I_m_sure, StringResources.button_Cancel, true, DestructionPosition.Left, true, true);

                    if (confirmDelete)
                    {
                        if (this.currentMode == FavoriteFlow.Billpay ||
                            this.currentMode == FavoriteFlow.TopupEWallet)
                        {
                            // Biller favourites are deleted by biller id; transfer favourites
                            // below by AccID, both taken from FavoriteID.
                            var _deleteResult = await PrinoMex.Current.Connection.DeleteFavoriteBiller(favID);

                            if (_deleteResult.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, _deleteResult);
                            }
                            else
                            {
                                // The row is removed locally only after the server reports
                                // success; the list is not reloaded from the server.
                                this.Content_FavoriteList.Remove(data_fav);

                                // update favorite data
                                isRemove = true;
                            }
                        }
                        else
                        {
                            var _deleteResult = await PrinoMex.Current.Connection.DeleteFavoriteTransfer(favID);
                            if (_deleteResult.IsError())
                            {
                                // On a failed delete the error dialog is shown and the row stays.
                                await ErrorUtils.ShowErrorDialog(this, _deleteResult);
                            }
                            else
                            {
                                this.Content_FavoriteList.Remove(data_fav);

                                // update favorite data
                                isRemove = true;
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
                // Always removes the waiting sign, including after exceptions or a cancelled
                // dialog.
                FullWaitingSign.RemoveWaitingSign(this);

                if (isRemove)
                {
                    this.OnPropertyChanged("Content_FavoriteList");
                }
            }
        }
        /// <summary>
        /// add favorite item in list
        /// </summary>
        protected async void AddFavorite_OnTapped(object sender, EventArgs e)
        {
            // The tapped StackLayout is disabled while the action runs to block double taps, and
            // re-enabled afterwards or in the catch.
            try
            {
                if (((StackLayout)sender).IsEnabled)
                {
                    ((StackLayout)sender).IsEnabled = false;
                    // Top-up mode looks up the biller named by BillerIDEWallet and opens
                    // AddBillerPage in TopUp mode; other modes open the biller search page
                    // modally.
                    if (this.currentMode == FavoriteFlow.TopupEWallet)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        var _selectedItemBiller = await PrinoMex.Current.Connection.GetBillerByBillerCode(BillerIDEWallet, "", "");

                        FullWaitingSign.RemoveWaitingSign(this);

                        // Either the error dialog or the AddBillerPage push runs on the main
                        // thread after the lookup result arrives.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (_selectedItemBiller.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, _selectedItemBiller);
                            }
                            else
                            {
                                await this.Navigation.PushAsync(new AddBillerPage(_selectedItemBiller, BillerFlow.FromFavorite, BillPaymentTransferPageCallback.PaymentModes.TopUp));
                            }
                        });
                    }
                    else
                    {
                        // Modal push wrapped in a NavigationPage so the search page has its own
                        // navigation stack.
                        await this.Navigation.PushModalAsync(new NavigationPage(new SearchAddFavBillPage(BillerFlow.FromFavorite)));
                    }
                    ((StackLayout)sender).IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ((StackLayout)sender).IsEnabled = true;
            }
        }
        /// <summary>
        /// edit item in list
        /// </summary>
        private async void Edit_Clicked(object sender, EventArgs e)
        {
            // Opens FavoriteEditPage for the row whose FavoriteID matches the menu item's
            // CommandParameter; the list reloads when an edit-favorite-success message arrives.
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                if ((sender != null) && (sender is MenuItem))
                {
                    int favID = (int)(sender as MenuItem).CommandParameter;
                    var data_fav = this.Content_FavoriteList.First(c => c.FavoriteID == favID);

                    if (data_fav != null)
                    {
                        await this.Navigation.PushAsync(new FavoriteEditPage(currentMode, favID, (data_fav as TransactionFavoriteList)));
                    }
                }
            }
            catch (Exception ex)
            {
                // The finally block also removes the sign, so it is removed twice on failure.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// next state flow for select favorite item in list
        /// </summary>
        private async Task NextStateFlow_SelectFav(object sender, SelectedItemChangedEventArgs e)
        {
            // Runs on a background task from FavoriteList_ItemSelected, so UI work inside is
            // posted to the main thread. The finally block clears the selection and the waiting
            // sign on every path, including early returns.
            try
            {
                if ((e.SelectedItem != null) && (e.SelectedItem is TransactionFavoriteList))
                {
                    var item = e.SelectedItem as TransactionFavoriteList;

                    // Without IsGotoTxn, a tap just opens the edit page for the row.
                    if (IsGotoTxn)
                    {

                        AccountEntity fromAccount = null;
                        bool useSelectedAccount = false;

                        if (this.currentMode == FavoriteFlow.Billpay ||
                            this.currentMode == FavoriteFlow.TopupEWallet)
                        {
                            // Shown here and removed in the finally block after navigation is
                            // queued or an early return.
                            FullWaitingSign.ShowWaitingSign(this);
                            AccountList accList = null;
                            BillerEntity billInfo = null;

                            // A row without a biller entity gets an empty CustFavBillerEntity, so
                            // the biller lookup still runs and fails through the null or error
                            // branch below.
                            var toAccount = item.Item as CustFavBillerEntity;
                            if (toAccount == null) { toAccount = new CustFavBillerEntity(); }
                            // StartNew with an async lambda returns a Task of Task; awaiting it
                            // gives the inner task, which WaitAll then blocks on until the account
                            // list has loaded.
                            Task __task1 = await Task.Factory.StartNew(async () =>
                           {
                               accList = await PrinoMex.Current.Connection.ListAccountInquiryByAccTypeV2(20, true);
                           });

                            Task billInfoTask = await Task.Factory.StartNew(async () =>
                        {
                            var _getBillInfo = await PrinoMex.Current.Connection.GetBillerByBillerCode(toAccount.BRABEDEXBillerId.ToString(), null, null);

                            billInfo = _getBillInfo;
                        });

                            // Blocks this background thread until both the account list and the
                            // biller lookup have finished.
                            Task.WaitAll(__task1, billInfoTask);

                            // An enum's GetHashCode is its integer value, so these are the integer
                            // codes of the CASA account types.
                            int[] accTypeCasa = new int[] {
                            AccountType.Saving.GetHashCode(),
                            AccountType.eSaving.GetHashCode(),
                            AccountType.Current.GetHashCode(),
                            AccountType.DSaving.GetHashCode()
                        };

                            // BR22 : Customer with only have only CA
                            if (accList != null && accList.Account != null && accList.Account.Count > 0 && accList.Account.Exists(accItem => accTypeCasa.Contains(accItem.AccType.GetHashCode())))
                            {
                                AccountEntity selectedAccount = null;

                                // From-account priority: the page's SelectedObject account, then
                                // the primary account, then the account with the lowest AccType
                                // code. The first two also set useSelectedAccount.
                                if ((SelectedObject != null) && (SelectedObject is AccountEntity))
                                {
                                    selectedAccount = (SelectedObject as AccountEntity);
                                    useSelectedAccount = true;
                                }

                                if (selectedAccount == null)
                                {
                                    selectedAccount = accList.Account.Find(accItem => accItem.PrimaryAcc.GetValueOrDefault(false));
                                    useSelectedAccount = true;
                                }

                                if (selectedAccount == null)
                                {
                                    // Reached only when there is no selected or primary account;
                                    // the list is known to be non-empty here, so First does not
                                    // throw.
                                    selectedAccount = accList.Account.OrderBy(c => c.AccType.GetHashCode()).First();
                                }

                                fromAccount = selectedAccount;
                            }

                            // A null lookup shows the invalid-biller alert and an error result
                            // shows the error dialog; both return without navigating.
                            if (billInfo == null)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await this.DisplayAlert(null, TransferResources.transfer_message_invalid_biller, StringResources.button_ok);
                                });

                                return;
                            }
                            else if (billInfo.IsError())
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, billInfo);
                                });

                                return;
                            }
                            else
                            {
                                // The looked-up biller details are attached to the favourite
                                // before it is handed to the TransferPage.
                                toAccount.BillerInfo = billInfo;

                                var callback = new BillPaymentTransferPageCallback();
                                callback.ListV2Mode = true;

                                // The bill payment opens at amount entry and cannot go back before
                                // it; fromAccount may be null when the customer has no CASA
                                // account.
                                TransferPage trans = new TransferPage(TransferResources.transfer_pay_a_bill, FavoriteResources.BackPage_To_Favorite, fromAccount, toAccount, amount: null, callback: callback, initialState: TransferPage.TransferPageState.EnterAmount, minimumState: TransferPage.TransferPageState.EnterAmount);
                                trans.ForceAllowChangeFromAccount = true;

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        // The biller is selected on the TransferPage before it is
                                        // pushed, so the page appears with the payee already set.
                                        await trans.OnToAccountSelected(toAccount as CustFavBillerEntity);
                                        await this.Navigation.PushAsync(trans);
                                    }
                                    catch (Exception ex2)
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, ex2);
                                    }
                                });
                                return;
                            }
                        }
                        else
                        {
                            // Transfer and PromptPay path: loads the accounts and fixed-deposit
                            // types in parallel, then builds the destination account from the
                            // saved favourite.
                            FullWaitingSign.ShowWaitingSign(this);

                            AccountList accList = null;
                            ListOfValueEntity _selectedFixedDepType = null;
                            AccountEntity toAccount = new AccountEntity();
                            FavoriteTransferEntity fav = item.Item as FavoriteTransferEntity;
                            ListOfValueList fixedDepTypeList = null;
                            bool isCancelSelectedFav = false;

                            Task __task1 = await Task.Factory.StartNew(async () =>
                            {
                                accList = await PrinoMex.Current.Connection.ListAccountInquiryByAccTypeV2(20, true);
                            });

                            // Same StartNew unwrapping as above, here for the fixed-deposit type
                            // list.
                            Task fixedDepTypeTask = await Task.Factory.StartNew(async () =>
                            {
                                fixedDepTypeList = await PrinoMex.Current.Connection.ListFixedDepType();
                            });

                            Task.WaitAll(__task1, fixedDepTypeTask);

                            int[] accTypeCasa = new int[] {
                            AccountType.Saving.GetHashCode(),
                            AccountType.eSaving.GetHashCode(),
                            AccountType.Current.GetHashCode(),
                            AccountType.DSaving.GetHashCode()
                        };

                            // BR22 : Customer with only have only CA
                            if (accList != null && accList.Account != null && accList.Account.Count > 0 && accList.Account.Exists(accItem => accTypeCasa.Contains(accItem.AccType.GetHashCode())))
                            {
                                AccountEntity selectedAccount = null;

                                if ((SelectedObject != null) && (SelectedObject is AccountEntity))
                                {
                                    selectedAccount = (SelectedObject as AccountEntity);
                                    useSelectedAccount = true;
                                }

                                if (selectedAccount == null)
                                {
                                    selectedAccount = accList.Account.Find(accItem => accItem.PrimaryAcc.GetValueOrDefault(false));
                                    useSelectedAccount = true;
                                }

                                if (selectedAccount == null)
                                {
                                    selectedAccount = accList.Account.OrderBy(c => c.AccType.GetHashCode()).First();
                                }

                                fromAccount = selectedAccount;
                            }

                            // The destination account is built from the favourite. AccType
                            // defaults to Saving and takes the saved AccType only when the bank
                            // code is "025" and a value exists.
                            toAccount.AccID = item.FavoriteID;
                            toAccount.AccNo = fav.AccNo;
                            toAccount.BankCode = fav.BankCode;
                            toAccount.AccType = AccountType.Saving;
                            toAccount.AccNickName = fav.AccNickName;
                            toAccount.AccName = fav.AccName;

                            if (fav.BankCode == "025")
                            {
                                if (fav.AccType.HasValue)
                                {
                                    toAccount.AccType = (AccountType)fav.AccType.Value;
                                }
                            }

                            // For a fixed account, the user must pick a deposit type from an
                            // action sheet before the transfer page is pushed.
                            if (AccountUtils.IsFixedAccount(toAccount))
                            {
                                // With no deposit types, only a cannot-load alert is shown, and
                                // the flow goes on with no type selected.
                                if (fixedDepTypeList.Count == 0)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await this.DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                                    });
                                }
                                else
                                {
                                    List<string> buttonList = new List<string>();

                                    foreach (var depType in fixedDepTypeList)
                                    {
                                        string Member_fieldLabelTextVerified;

                                        // Labels use the Thai name when the current language is
                                        // "th" and the default name otherwise.
                                        if (PrinoMex.Current.Language == "th")
                                            Member_fieldLabelTextVerified = depType.ListOfValueNameTH;
                                        else
                                            Member_fieldLabelTextVerified = depType.ListOfValueName;

                                        buttonList.Add(Member_fieldLabelTextVerified);
                                    }

                                    // The action sheet must run on the main thread; the
                                    // TaskCompletionSource hands its result back, and Task.Result
                                    // blocks this background thread until the user answers.
                                    var __taskSelectedButton = new TaskCompletionSource<string>();
                                    string selectedButton = "";

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var _taskResult = await this.DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());

                                        __taskSelectedButton.SetResult(_taskResult);
                                    });

                                    selectedButton = __taskSelectedButton.Task.Result;

                                    // Cancel or an empty answer marks the selection as cancelled;
                                    // the transfer page is still built but never pushed.
                                    if (!string.IsNullOrEmpty(selectedButton) && selectedButton != StringResources.button_Cancel)
                                    {
                                        // buttonList was filled in the same order as
                                        // fixedDepTypeList, so the label's index maps back to its
                                        // deposit type; duplicate labels resolve to the first
                                        // match.
                                        int index = buttonList.IndexOf(selectedButton);

                                        if (index >= 0)
                                        {
                                            var depType = fixedDepTypeList[index];
                                            _selectedFixedDepType = depType;
                                        }
                                        else
                                        {
                                            _selectedFixedDepType = null;
                                        }
                                    }
                                    else
                                    {
                                        isCancelSelectedFav = true;
                                    }
                                }
                            }

                            TransferPage trans;
                            // minimumState is EnterAmount when the from-account came from
                            // SelectedObject or the primary account, and SelectFromAccount
                            // otherwise. For example, with no CASA accounts, fromAccount is null
                            // and the user must pick one first.
                            if (this.IsPromptpay)
                            {
                                trans = new TransferPage(TransferResources.transfer_promptpay, StringResources.button_back, fromAccount, toAccount, amount: null, callback: new TransferPromptPay(), initialState: TransferPage.TransferPageState.EnterAmount, minimumState: (useSelectedAccount ? TransferPage.TransferPageState.EnterAmount : TransferPage.TransferPageState.SelectFromAccount));
                            }
                            else
                            {
                                var callback = new OtherAccountTransferPageCallback();
                                // The chosen deposit type, or null when none was picked, is passed
                                // to the other-account transfer through its callback.
                                callback.SelectedFixedDepType = _selectedFixedDepType;
                                trans = new TransferPage(TransferResources.transfer_transfer_to_other_account, StringResources.button_back, fromAccount, toAccount, amount: null, callback: callback, initialState: TransferPage.TransferPageState.EnterAmount, minimumState: (useSelectedAccount ? TransferPage.TransferPageState.EnterAmount : TransferPage.TransferPageState.SelectFromAccount));
                            }
                            // Both transfer variants let the user change the from-account later.
                            trans.ForceAllowChangeFromAccount = true;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (!isCancelSelectedFav)
                                {
                                    await Navigation.PushAsync(trans);
                                }
                            });
                            return;
                        }
                    }
                    else
                    {
                        // Edit flow; posted to the main thread because this method runs on a
                        // background task.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushAsync(new FavoriteEditPage(currentMode, item.FavoriteID, item));
                        });
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Clears the row selection so the same favourite can be tapped again, and removes
                // the waiting sign. This runs on the main thread because this method runs on a
                // background task.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        (sender as ListView).SelectedItem = null;
                    }
                    catch (Exception ex2) { }

                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
        }
    }
}
