/*
 * Shows a portfolio screen with three tabs (assets, liabilities and insurance), each with a large
 * pie graph and one row per sub-group, built from the groups, totals and graph data passed to the
 * constructor. The constructor stores that data, binds the three large graphs, picks the total to
 * display and lays out the tab bar by which categories are available; OnAppearing then adds the
 * rows once. Tab changes from the Tabbar swap the total and slide graphs on or off screen by the
 * screen width. Each large graph and each row raises Navigated when its graph has loaded, and
 * FullWaitingSignAction hides the waiting sign only once every available category has reported.
 * Tapping a row shows the waiting sign while a detail page is pushed.
 */
using BrasaRex.Commons;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioPage : ContentPage
    {
        #region Declarations

        private bool _isAsset;
        private bool _isInsurance;
        private bool _isLiability;
        /// <summary>
        /// Starts true so the waiting sign is visible from the first layout until
        /// FullWaitingSignAction finds all graphs loaded.
        /// </summary>
        private bool _isShowWaitingSign = true;
        private decimal? _sumValue;
        private double _topOpacity;
        private bool _isAssetsAvailable = true;
        private bool _isLiabitiesAvailable = true;
        private bool _isInsurancesAvailable = true;
        /// <summary>
        /// Per-category totals from the constructor; Tabbar_Tabbed and the constructor copy one of
        /// them into SumValue depending on the selected tab.
        /// </summary>
        private decimal? _assetsValue = 0;
        private decimal? _liabilitiesValue = 0;
        private decimal? _insurancesValue = 0;
        /// <summary>
        /// Layout bounds for the three tab buttons and their underline box views, all zero until
        /// the constructor assigns them from the availability flags; a category left at zero size
        /// takes no space in the tab bar.
        /// </summary>
        private Rectangle _recAsset = new Rectangle(0,0,0,0);
        private Rectangle _recAssetBoxview = new Rectangle(0, 0, 0, 0);
        private Rectangle _recInsurance = new Rectangle(0, 0, 0, 0);
        private Rectangle _recInsuranceBoxview = new Rectangle(0, 0, 0, 0);
        private Rectangle _recLiability = new Rectangle(0, 0, 0, 0);
        private Rectangle _recLiabilityBoxView = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// Graph data shared by the large pie graph and by every row of the same category; each row
        /// is bound to the same array along with its own account type.
        /// </summary>
        private decimal?[] _assetsGraphData = null;
        private decimal?[] _liabilitiesGraphData = null;
        private decimal?[] _insurancesGraphData = null;

        /// <summary>
        /// Set by the Navigated handlers of the three large pie graphs.
        /// </summary>
        private bool _isGraph1Loaded = false;
        private bool _isGraph2Loaded = false;
        private bool _isInsuranceGraphLoaded = false;

        /// <summary>
        /// Set only when the number of Navigated events from a category's rows equals the number of
        /// rows added for it.
        /// </summary>
        private bool _isSmallGraph1Loaded = false;
        private bool _isSmallGraph2Loaded = false;
        private bool _isSmallInsuranceGraphLoaded = false;

        /// <summary>
        /// Incremented once per row added, so the Navigated handlers know how many row graphs must
        /// report before the category counts as loaded.
        /// </summary>
        private int _liabilityCount = 0;
        private int _assetCount = 0;
        private int _insuranceCount = 0;

        /// <summary>
        /// Incremented once per row Navigated event and compared with the matching row count above.
        /// </summary>
        private int _countSmallGraph1 = 0;
        private int _countSmallGraph2 = 0;
        private int _countInsuranceGraph = 0;

        /// <summary>
        /// Copied from the constructor; the negation decides whether each large pie graph is told
        /// to show its graph.
        /// </summary>
        private bool _isAssetNullOrError = false;
        private bool _isLiabilityNullOrError = false;
        private bool _isInsuranceNullOrError = false;
        private bool _isHasData = false;

        private bool last_tabbed = false;

        /// <summary>
        /// Guards the header background load in OnAppearing so it runs only on the first
        /// appearance.
        /// </summary>
        private bool _initialized = false;

        private List<AccountSubGroup> _assetGroup;
        private List<AccountSubGroup> _liabilityGroup;
        private List<InsuranceSubGroup> _insuranceGroup;

        /// <summary>
        /// Guards row creation in OnAppearing so that appearing again, for example after popping a
        /// detail page, does not add the rows a second time.
        /// </summary>
        private bool _isLoaded = false;

        #endregion Declarations

        #region Properties

        /// <summary>
        /// Each property below stores its value and raises OnPropertyChanged with its own name, so
        /// XAML bindings against this page (it is its own BindingContext) refresh.
        /// </summary>
        public double TopOpacity
        {
            set
            {
                _topOpacity = value;
                OnPropertyChanged("TopOpacity");
            }
            get => _topOpacity;
        }

        public bool IsAsset
        {
            set
            {
                _isAsset = value;
                OnPropertyChanged("IsAsset");
            }
            get => _isAsset;
        }

        public bool IsInsurance
        {
            set
            {
                _isInsurance = value;
                OnPropertyChanged("IsInsurance");
            }
            get => _isInsurance;
        }

        public bool IsLiability
        {
            set
            {
                _isLiability = value;
                OnPropertyChanged("IsLiability");
            }
            get => _isLiability;
        }

        /// <summary>
        /// Bound to the waiting sign; FullWaitingSignAction and the row click handlers set it.
        /// </summary>
        public bool IsShowWaitingSign
        {
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged("IsShowWaitingSign");
            }
            get => _isShowWaitingSign;
        }

        /// <summary>
        /// The total shown for the selected tab; CheckHasData reads it to set IsHasData.
        /// </summary>
        public decimal? SumValue
        {
            set
            {
                _sumValue = value;
                OnPropertyChanged("SumValue");
            }
            get => _sumValue;
        }

        /// <summary>
        /// The three availability flags decide the tab bar layout in the constructor, and
        /// FullWaitingSignAction waits only on categories whose flag is true.
        /// </summary>
        public bool IsAssetsAvailable
        {
            set
            {
                _isAssetsAvailable = value;
                OnPropertyChanged("IsAssetsAvailable");
            }
            get
            {
                return _isAssetsAvailable;
            }
        }

        public bool IsLiabitiesAvailable
        {
            set
            {
                _isLiabitiesAvailable = value;
                OnPropertyChanged("IsLiabitiesAvailable");
            }
            get
            {
                return _isLiabitiesAvailable;
            }
        }

        public bool IsInsurancesAvailable
        {
            set
            {
                _isInsurancesAvailable = value;
                OnPropertyChanged("IsInsurancesAvailable");
            }
            get
            {
                return _isInsurancesAvailable;
            }
        }

        public bool IsHasData
        {
            set
            {
                _isHasData = value;
                OnPropertyChanged("IsHasData");
            }
            get => _isHasData;
        }

        public Rectangle RecAsset
        {
            set
            {
                _recAsset = value;
                OnPropertyChanged("RecAsset");
            }
            get
            {
                return _recAsset;
            }
        }

        public Rectangle RecAssetBoxView
        {
            set
            {
                _recAssetBoxview = value;
                OnPropertyChanged("RecAssetBoxView");
            }
            get
            {
                return _recAssetBoxview;
            }
        }

        public Rectangle RecInsurance
        {
            set
            {
                _recInsurance = value;
                OnPropertyChanged("RecInsurance");
            }
            get
            {
                return _recInsurance;
            }
        }

        public Rectangle RecInsuranceBoxView
        {
            set
            {
                _recInsuranceBoxview = value;
                OnPropertyChanged("RecInsuranceBoxView");
            }
            get
            {
                return _recInsuranceBoxview;
            }
        }

        public Rectangle RecLiability
        {
            set
            {
                _recLiability = value;
                OnPropertyChanged("RecLiability");
            }
            get
            {
                return _recLiability;
            }
        }

        public Rectangle RecLiabilityBoxView
        {
            set
            {
                _recLiabilityBoxView = value;
                OnPropertyChanged("RecLiabilityBoxView");
            }
            get
            {
                return _recLiabilityBoxView;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The optional availability flags default to true and the null-or-error flags to false, so
        /// a caller passing only the required arguments gets all three tabs with graphs shown.
        /// </summary>
        public PortfolioPage(bool isFromAsset, bool isFromLibilite, bool isFromInsurance, List<AccountSubGroup> assetGroup, List<AccountSubGroup> liabilitiesGroup, List<InsuranceSubGroup> insuranceGroups, decimal? sumAsset, decimal? sumLiability, decimal? sumInsurances, decimal?[] AssetGraphData, decimal?[] LiabilityGraphData, decimal?[] InsuranceGraphData, bool isAssetAvailable = true, bool isLiabilityAvailable = true, bool isInsuranceAvailable = true, bool isAssetNullOrError = false, bool isLiabilityNullOrError = false, bool isInsuranceNullOrError = false)
        {
            this.TopOpacity = 1;
            NavigationPage.SetHasNavigationBar(this, false);
            // InitializeComponent must run before the named XAML elements such as PieGraph are
            // used below.
            InitializeComponent();

            _assetGroup = assetGroup;
            _liabilityGroup = liabilitiesGroup;
            _insuranceGroup = insuranceGroups;

            _assetsValue = sumAsset;
            _liabilitiesValue = sumLiability;
            _insurancesValue = sumInsurances;

            _assetsGraphData = AssetGraphData;
            _liabilitiesGraphData = LiabilityGraphData;
            _insurancesGraphData = InsuranceGraphData;
            IsAssetsAvailable = isAssetAvailable;
            IsLiabitiesAvailable = isLiabilityAvailable;
            IsInsurancesAvailable = isInsuranceAvailable;


            _isAssetNullOrError = isAssetNullOrError;
            _isLiabilityNullOrError = isLiabilityNullOrError;
            _isInsuranceNullOrError = isInsuranceNullOrError;

            // Each large graph gets its category's data with no account type filter, and is told
            // to show only when its category was not flagged null or error; only the insurance
            // graph passes IsInsurance.
            this.PieGraph.BindingGraph(true, _assetsGraphData, null, !this._isAssetNullOrError);
            this.PieGraph2.BindingGraph(false, _liabilitiesGraphData, null, !this._isLiabilityNullOrError);
            this.InsurancePieGraph.BindingGraph(false, _insurancesGraphData, null, !_isInsuranceNullOrError, IsInsurance: true);

            // The checks run in order, so if more than one flag is true the last one wins:
            // insurance over liability over asset.
            if (isFromAsset)
            {
                SumValue = _assetsValue;
            }
            if (isFromLibilite)
            {
                SumValue = _liabilitiesValue;
            }
            if (isFromInsurance)
            {
                SumValue = _insurancesValue;
            }

            // Evaluated after SumValue is chosen, so it reflects the selected category's total.
            IsHasData = CheckHasData();

            last_tabbed = isFromInsurance;
            // OnAppearing calls SetShowGraph again with the current tab flags, so graph positions
            // are recomputed before the page is shown.
            SetShowGraph(IsAsset, isFromInsurance);

            // Setting
            MessagingCenter.Subscribe<object>(this, "setting-change-language", page =>
            {
                UpdateUILanguage();
            });

            // Header Upload Image
            MessagingCenter.Subscribe<object, object>(this, "edit-profile-completed", (page, data) =>
            {
                object[] objects = null;
                if (data != null)
                {
                    objects = (object[])data;
                }

                if (objects != null && objects.Length > 0)
                {
                    bool isConfigRoleUploadImageFindResource = (bool)objects[2];
                    if (isConfigRoleUploadImageFindResource != false)
                    {
                        CoverImageUtils.SetVerticalBackgroundImage(headerBackgroundImage, serverBackgroundImage);
                    }
                }
            });

            // Set before the tab flags below, so the property change notifications for IsAsset,
            // IsLiability and IsInsurance reach the XAML bindings.
            this.BindingContext = this;

            IsAsset = isFromAsset;
            IsLiability = isFromLibilite;
            IsInsurance = isFromInsurance;

            // With all three tabs, x positions 0, 0.5 and 1 with widths 0.33, 0.33 and 0.34
            // (summing to 1) split the bar into thirds; each underline box view sits at y 45 with
            // height 2 below its 46-tall tab.
            if (this.IsAssetsAvailable && this.IsLiabitiesAvailable && this.IsInsurancesAvailable)
            {
                RecAsset = new Rectangle(0, 0, 0.33, 46);
                RecLiability = new Rectangle(0.5, 0, 0.33, 46);
                RecInsurance = new Rectangle(1, 0, 0.34, 46);

                RecAssetBoxView = new Rectangle(0, 45, 0.33, 2);
                RecLiabilityBoxView = new Rectangle(0.5, 45, 0.33, 2);
                RecInsuranceBoxView = new Rectangle(1, 45, 0.34, 2);
            }
            else
            {
                // With two categories each tab gets width 0.5, one at x 0 and one at x 1; a single
                // category gets the full width 1 at x 0, and the missing ones keep their zero
                // rectangles.
                if (this.IsAssetsAvailable && this.IsLiabitiesAvailable)
                {
                    RecAsset = new Rectangle(0, 0, 0.5, 46);
                    RecLiability = new Rectangle(1, 0, 0.5, 46);

                    RecAssetBoxView = new Rectangle(0, 45, 0.5, 2);
                    RecLiabilityBoxView = new Rectangle(1, 45, 0.5, 2);
                }
                else if (this.IsAssetsAvailable && this.IsInsurancesAvailable)
                {
                    RecAsset = new Rectangle(0, 0, 0.5, 46);
                    RecInsurance = new Rectangle(1, 0, 0.5, 46);

                    RecAssetBoxView = new Rectangle(0, 45, 0.5, 2);
                    RecInsuranceBoxView = new Rectangle(1, 45, 0.5, 2);
                }
                else if (this.IsLiabitiesAvailable && this.IsInsurancesAvailable)
                {
                    RecLiability = new Rectangle(0, 0, 0.5, 46);
                    RecLiabilityBoxView = new Rectangle(0, 45, 0.5, 2);

                    RecInsurance = new Rectangle(1, 0, 0.5, 46);
                    RecInsuranceBoxView = new Rectangle(1, 45, 0.5, 2);
                }
                else if (this.IsAssetsAvailable)
                {
                    RecAsset = new Rectangle(0, 0, 1, 46);
                    RecAssetBoxView = new Rectangle(0, 45, 1, 2);
                }
                else if (this.IsLiabitiesAvailable)
                {
                    RecLiability = new Rectangle(0, 0, 1, 46);
                    RecLiabilityBoxView = new Rectangle(0, 45, 1, 2);
                }
                else if (this.IsInsurancesAvailable)
                {
                    RecInsurance = new Rectangle(0, 0, 1, 46);
                    RecInsuranceBoxView = new Rectangle(0, 45, 1, 2);
                }
            }
        }
        #endregion Constructors

        #region Event handlers

        private void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs once per page instance; later appearances skip the server background load.
            if (!_initialized)
            {
                // Setting Server background
                CoverImageUtils.SetVerticalBackgroundImage(headerBackgroundImage, serverBackgroundImage);
                _initialized = true;
            }
            if (!_isLoaded)
            {
                // A null or empty group adds no rows, so its row count stays 0 and no row
                // Navigated event will set its small-graph flag.
                if (_assetGroup != null && _assetGroup.Count > 0)
                {
                    AddAssetsRow();
                }
                if (_liabilityGroup != null && _liabilityGroup.Count > 0)
                {
                    AddLiabilityRow();
                }
                if (_insuranceGroup != null && _insuranceGroup.Count > 0)
                {
                    AddInsuranceRow();
                }
                _isLoaded = true;
            }

            // In "sim" mode the waiting sign is dropped right away instead of waiting for graph
            // Navigated events.
            if (PrinoMex.Current.Mode == "sim")
            {
                FullWaitingSignAction();
            }
            SetShowGraph(IsAsset, IsInsurance);
        }

        /// <summary>
        /// The three large-graph handlers each mark their graph as loaded and then recheck whether
        /// the waiting sign can be hidden.
        /// </summary>
        private void PieGraph2_Navigated(object sender, EventArgs e)
        {
            _isGraph2Loaded = true;
            FullWaitingSignAction();
        }

        private void InsurancePieGraph_Navigated(object sender, EventArgs e)
        {
            _isInsuranceGraphLoaded = true;
            FullWaitingSignAction();
        }

        private void PieGraph_Navigated(object sender, EventArgs e)
        {
            _isGraph1Loaded = true;
            FullWaitingSignAction();
        }

        private void BackButtonTapped(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }

        /// <summary>
        /// The sender is the Tabbar, whose three flags are copied onto the page; the total, graph
        /// positions and IsHasData are then recomputed in that order, since CheckHasData reads the
        /// new SumValue.
        /// </summary>
        private void Tabbar_Tabbed(object sender, EventArgs e)
        {
            this.IsAsset = (sender as Tabbar).IsAsset;
            this.IsLiability = (sender as Tabbar).IsLiability;
            this.IsInsurance = (sender as Tabbar).IsInsurance;

            // As in the constructor, a later true flag overrides an earlier one when picking the
            // total.
            if (IsAsset == true)
            {
                SumValue = _assetsValue;
            }
            if (IsLiability == true)
            {
                SumValue = _liabilitiesValue;
            }
            if (IsInsurance == true)
            {
                SumValue = _insurancesValue;
            }

            SetShowGraph(IsAsset, IsInsurance);
            IsHasData = CheckHasData();
            last_tabbed = IsAsset;

        }

        /// <summary>
        /// Builds one AccountRow per asset sub-group, showing its summed available balance and
        /// display account type, and counts the rows in _assetCount; an exception stops the loop,
        /// rows already added stay, and the exception is not passed on.
        /// </summary>
        private void AddAssetsRow()
        {
            try
            {
                foreach (AccountSubGroup account in _assetGroup)
                {
                    AccountRow row = new AccountRow
                    {
                        AvailableValue = account.GetSumAvaiBal(),
                        AccountType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = account.AccType }),
                        AccountSubGroup = account,
                        BackgroundColor = Color.FromHex("#221D1D")
                    };

                    // A sub-group with a zero balance, or one its own check reports as null or
                    // error, gets a row without a graph.
                    bool isShowGraph = true;
                    if (account.GetSumAvaiBal() == 0 || account.CheckSumAssetIsNullOrError())
                    {
                        isShowGraph = false;
                    }

                    // Every row shares the asset graph data; the account type passed lets the row
                    // pick out its own sub-group.
                    row.BindingGraph(true, _assetsGraphData, account.AccType, isShowGraph);
                    row.Clicked += this.AssetsRow_Clicked;
                    row.Navigated += AssetsRow_Navigated;

                    this.AssetsStackLayout.Children.Add(row);

                    _assetCount++;
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Example: with 3 asset rows, the small-graph flag becomes true on the third Navigated
        /// event; every event also rechecks the waiting sign.
        /// </summary>
        private void AssetsRow_Navigated(object sender, EventArgs e)
        {
            _countSmallGraph1++;
            if (_countSmallGraph1 == _assetCount)
            {
                _isSmallGraph1Loaded = true;
            }
            FullWaitingSignAction();
        }

        /// <summary>
        /// The waiting sign stays visible until the push of the asset detail page (first argument
        /// true) completes.
        /// </summary>
        private async void AssetsRow_Clicked(object sender, EventArgs e)
        {
            AccountRow row = sender as AccountRow;
            IsShowWaitingSign = true;
            await NavigationUtils.PushPageWithoutTabBar(this, new DetailPage(true, row.AccountType, row.AccountSubGroup));
            IsShowWaitingSign = false;
        }

        /// <summary>
        /// Same as AddAssetsRow but for liabilities: the row value is the summed outstanding
        /// principal, the graph flag uses the liability null-or-error check, and rows are counted
        /// in _liabilityCount.
        /// </summary>
        private void AddLiabilityRow()
        {
            try
            {
                foreach (AccountSubGroup account in _liabilityGroup)
                {
                    AccountRow row = new AccountRow
                    {
                        AvailableValue = account.GetSumOutsPrinc(),
                        AccountType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = account.AccType }),
                        AccountSubGroup = account,
                        BackgroundColor = Color.FromHex("#221D1D")
                    };

                    bool isShowGraph = true;
                    if (account.GetSumOutsPrinc() == 0 || account.CheckSumLiabilityIsNullOrError())
                    {
                        isShowGraph = false;
                    }
                    row.BindingGraph(false, _liabilitiesGraphData, account.AccType, isShowGraph);
                    row.Clicked += this.LiabilityRow_Clicked;
                    row.Navigated += Liability_Navigated;

                    this.LiabilitiesStackLayout.Children.Add(row);

                    _liabilityCount++;
                }
            }
            catch (Exception ex)
            {
               
            }
        }

        /// <summary>
        /// Removes only the AccountRow children of the assets layout; any other children stay. Rows
        /// are gathered into a separate list first because removing inside the first loop would
        /// change the collection being enumerated.
        /// </summary>
        private void RemoveAsset()
        {
            List<View> listView = new List<View>();
            foreach (View child in AssetsStackLayout.Children)
            {
                if (child is AccountRow)
                {
                    listView.Add(child);
                }
            }

            foreach (View view in listView)
            {
                AssetsStackLayout.Children.Remove(view);
            }
        }

        private void RemoveLiability()
        {
            List<View> listView = new List<View>();
            foreach (View child in LiabilitiesStackLayout.Children)
            {
                if (child is AccountRow)
                {
                    listView.Add(child);
                }
            }

            foreach (View view in listView)
            {
                LiabilitiesStackLayout.Children.Remove(view);
            }
        }

        /// <summary>
        /// Clears and rebuilds the rows of all three categories; the row counts keep growing from
        /// their earlier values because they are not reset here.
        /// </summary>
        private void UpdateUILanguage()
        {
            try
            {
                RemoveAsset();
                RemoveLiability();
                RemoveInsurance();
                AddAssetsRow();
                AddLiabilityRow();
                AddInsuranceRow();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Marks the liability rows loaded once as many Navigated events have arrived as liability
        /// rows were added.
        /// </summary>
        private void Liability_Navigated(object sender, EventArgs e)
        {
            _countSmallGraph2++;
            if (_countSmallGraph2 == _liabilityCount)
            {
                _isSmallGraph2Loaded = true;
            }
            FullWaitingSignAction();
        }

        /// <summary>
        /// Pushes the detail page with false as first argument for liabilities, keeping the waiting
        /// sign up until the push completes.
        /// </summary>
        private async void LiabilityRow_Clicked(object sender, EventArgs e)
        {
            AccountRow row = sender as AccountRow;
            IsShowWaitingSign = true;
            await NavigationUtils.PushPageWithoutTabBar(this, new DetailPage(false, row.AccountType, row.AccountSubGroup));
            IsShowWaitingSign = false;
        }

        /// <summary>
        /// Builds insurance rows like the other two categories, but the row label comes from
        /// GetCategoryInsuranceName and the graph is bound with the insurance flag and the
        /// sub-group's display group instead of an account type.
        /// </summary>
        private void AddInsuranceRow()
        {
            try
            {
                foreach (InsuranceSubGroup insurance in _insuranceGroup)
                {
                    AccountRow row = new AccountRow
                    {
                        AvailableValue = insurance.GetSumAvaiBal(),
                        AccountType = GetCategoryInsuranceName(insurance.InsuGroup.ToString()),
                        InsuranceSubGroup = insurance,
                        BackgroundColor = Color.FromHex("#221D1D")
                    };

                    bool isShowGraph = true;
                    if (insurance.GetSumAvaiBal() == 0 || insurance.CheckSumInsuranceIsNullOrError())
                    {
                        isShowGraph = false;
                    }

                    row.BindingGraph(false, _insurancesGraphData, null, isShowGraph, true, insurance.DisplayInsuGroup);
                    row.Clicked += this.InsuranceRow_Clicked;
                    row.Navigated += InsuranceRow_Navigated;

                    this.InsurancesStackLayout.Children.Add(row);

                    _insuranceCount++;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Compares the given text with the ToString of three InsuranceGroup values and returns the
        /// matching localized label; any other text, including null, returns null.
        /// </summary>
        public string GetCategoryInsuranceName(string insuGroup)
        {
            if (insuGroup == InsuranceGroup.LifeInsurance.ToString())
            {
                return InsuranceResources.PortfolioToplevel_life;
            }
            else if (insuGroup == InsuranceGroup.NonLifeInsurance.ToString())
            {
                return InsuranceResources.PortfolioToplevel_nonlife;
            }
            else if (insuGroup == InsuranceGroup.UnitLink.ToString())
            {
                return InsuranceResources.PortfolioToplevel_unitlink;
            }
            return null;
        }

        private void RemoveInsurance()
        {
            List<View> listView = new List<View>();
            foreach (View child in InsurancesStackLayout.Children)
            {
                if (child is AccountRow)
                {
                    listView.Add(child);
                }
            }

            foreach (View view in listView)
            {
                InsurancesStackLayout.Children.Remove(view);
            }
        }

        /// <summary>
        /// Stores the tapped row in the static accountRowBack before pushing the insurance detail
        /// page, so the field holds the last tapped insurance row.
        /// </summary>
        private async void InsuranceRow_Clicked(object sender, EventArgs e)
        {
            AccountRow row = sender as AccountRow;
            accountRowBack = row;
            IsShowWaitingSign = true;
            await NavigationUtils.PushPageWithoutTabBar(this, new InsuranceDetailPage(row.AccountType, row.InsuranceSubGroup));
            IsShowWaitingSign = false;
        }

        private void InsuranceRow_Navigated(object sender, EventArgs e)
        {
            _countInsuranceGraph++;
            if (_countInsuranceGraph == _insuranceCount)
            {
                _isSmallInsuranceGraphLoaded = true;
            }
            FullWaitingSignAction();
        }

        /// <summary>
        /// Each category's readiness starts true and is only tested when that category is
        /// available, so an unavailable tab never holds the waiting sign. Example: assets and
        /// liabilities available, insurance not; the sign hides only after PieGraph, PieGraph2 and
        /// every asset and liability row have raised Navigated.
        /// </summary>
        private void FullWaitingSignAction()
        {
            bool isGraph1ReadyToShow = true;
            bool isGraph2ReafyToShow = true;
            bool isInsuranceGraphReadyToShow = true;
            if (PrinoMex.Current.Mode == "sim")
            {
                IsShowWaitingSign = false;
                return;
            }
            if (this.IsAssetsAvailable)
            {
                isGraph1ReadyToShow = this._isGraph1Loaded && this._isSmallGraph1Loaded;
            }
            if (this.IsLiabitiesAvailable)
            {
                isGraph2ReafyToShow = this._isGraph2Loaded && this._isSmallGraph2Loaded;
            }
            if (this.IsInsurancesAvailable)
            {
                isInsuranceGraphReadyToShow = this._isInsuranceGraphLoaded && this._isSmallInsuranceGraphLoaded;
            }
            if (isGraph1ReadyToShow && isGraph2ReafyToShow && isInsuranceGraphReadyToShow)
            {
                IsShowWaitingSign = false;
            }
            else
            {
                IsShowWaitingSign = true;
            }
        }

        /// <summary>
        /// Set Show graph (Asset, Insurance or Liability)
        /// </summary>
        /// <param name="IsShowAssetGraph"></param>
        /// <param name="IsShowInsuranceGraph"></param>
        private void SetShowGraph(bool IsShowAssetGraph, bool IsShowInsuranceGraph)
        {
            // Graphs that are not selected are moved one screen width to the right, off screen;
            // the selected one sits at 0.
            double distance = DeviceInfo.Current.ScreenWidth;
            // Asset takes precedence over insurance; when neither flag is set the liability graph
            // is shown.
            if (IsShowAssetGraph)
            {
                this.PieGraph.TranslationX = 0;
                this.PieGraph2.TranslationX = distance;
                this.InsurancePieGraph.TranslationX = distance;
            }
            else
            {
                if (IsShowInsuranceGraph)
                {
                    this.PieGraph.TranslationX = distance;
                    this.PieGraph2.TranslationX = distance;
                    this.InsurancePieGraph.TranslationX = 0;
                }
                else
                {
                    this.PieGraph.TranslationX = distance;
                    this.PieGraph2.TranslationX = 0;
                    this.InsurancePieGraph.TranslationX = distance;
                }
            }
        }

        #endregion Event handlers

        #region Protected methods
        /// <summary>
        /// Public and static, so it is shared by all instances of this page; only
        /// InsuranceRow_Clicked assigns it here.
        /// </summary>
        public static AccountRow accountRowBack;

        // Check exist data
        private bool CheckHasData()
        {
            // Check data
            if (this.SumValue > 0)
            {
                // A null SumValue makes the lifted comparison false, so a missing total, zero or a
                // negative value all report no data.
                return true;
            }
            else
            {
                return false;
            }
        }




        #endregion Protected methods
    }
}
