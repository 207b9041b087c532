/*
 * Shows a mutual fund transaction history page for one account, with Buy, Sell and Switch tabs and
 * a unit holder picker above the list. The constructor sets the Buy flow, maps it to a HistoryFlow
 * mode, stores the account and starts AfterInitialForms, which fetches the mutual fund accounts
 * and builds the picker in code. Choosing a unit holder writes its number into MFAccount, resets
 * paging and calls LoadData. Tab handlers reset paging, swap the tab visuals and reload in the
 * same way. Tapping a buy, sell or switch row pushes a detail page bound to a
 * MutualFundHistoryViewModel.
 */
using BrasaRex.Services;
using BrasaRex.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    public partial class MutualFundHistoryList : ContentPage
    {
        private BrasaRex.SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        private String lang = SAL.PrinoMex.Current.Language;
        private bool isFirstLoad = true;
        /// <summary>
        /// Hex colours that OnFocused (yellow) and OnUnFocused (light grey) assign to Colorline.
        /// </summary>
        public const String WhiteLineColor = "#E0E0E0";
        public const String YellowColor = "#F9CD00";

        public BrasaRex.DTO.AccountEntity SelectedUnitHolder { get; set; }

        AbsoluteLayout unitHolderEntryLayout;
        Views.Custom.SyrorelEntryLineColor UnitHoderEntry;
        Label UnitHolderLabel, selectedUnitHolderLabel;
        ListView UnitHoderListView;
        /// <summary>
        /// Set only in the animation-finished callbacks, so it reflects the last completed expand
        /// or collapse rather than one still running.
        /// </summary>
        bool UnitHoderListExpanded = false;

        DTO.AccountList allUnitHolderList, allUnitHolderListMaster;
        string PreSelectedUnitHolder = "";


        /// <summary>
        /// Raises a change notification so bindings repaint; the constructor sets it to the light
        /// grey RGB 238, 238, 238.
        /// </summary>
        public Color colorbd { get { return _colorbd; } set { _colorbd = value; OnPropertyChanged("colorbd"); } }
        private Color _colorbd;

        BrasaRex.DTO.AccountEntity MFAccount { get; set; }
        public DTO.AccountList _unitholderList { get; set; }
        public ObservableCollection<DTO.MutualFundInfoEntity> mutualfundList { get; set; } = new ObservableCollection<DTO.MutualFundInfoEntity>();
        public ObservableCollection<DTO.MutualFundInfoEntity> temp { get; set; } = new ObservableCollection<DTO.MutualFundInfoEntity>();
        public ObservableCollection<DTO.MutualFundGroupName> groupDup { get; set; }
        public DTO.MutualFundInfoList mfList { get; set; }
        public DTO.ListOfValueList lovCompanyNames { get; set; }

        public string SearchText { get; set; }
        public string Colorline { get; set; }


        #region TAB SELL BUY
        /// <summary>
        /// Holds the active tab; the constructor starts it at Buy and each tab handler overwrites
        /// it along with currentMode.
        /// </summary>
        public DTO.MFFlowType FlowType { get; set; } // BUY or SELL, default = BUY        
        public DTO.MFFlowType GroupFundType { get; set; }
        /// <summary>
        /// Chooses which grouping OnTextChanged passes to BindData and which label child
        /// TapGestureRecognizer_Tapped reads.
        /// </summary>
        public DTO.MFFlowType CurrentGroupFolwType { get; set; }
        String _pageHeader = "";
        /// <summary>
        /// Setter notifies under the name "Page_Header" so a binding on the page updates when the
        /// text changes.
        /// </summary>
        public String Page_Header
        {
            get
            {
                return _pageHeader;

            }
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }

        /// <summary>
        /// Mirrors FlowType as a HistoryFlow value; set by mappingMFFlowType and directly by the
        /// tab handlers.
        /// </summary>
        private BrasaRex.Views.Common.HistoryFlow currentMode;

        public ObservableCollection<DTO.TransactionHisEntity> mutualfundHistory { get; set; } = new ObservableCollection<DTO.TransactionHisEntity>();
        public ObservableCollection<DTO.TransactionHisEntity> mutualfundHistoryList { get; set; }

        /// <summary>
        /// Resource lookups run when the page is constructed, so these keys must already exist in
        /// the application resources by then.
        /// </summary>
        Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
        Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
        Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];
        #endregion
        #region TRANSFER

        bool IsGotoTxn = false;
        bool _isIndicatorRunning = false;
        #endregion

        #region History
        bool _isHistoryNoData = false;
        bool _isHistoryHasData = true;
        /// <summary>
        /// Paging state: index starts at 0 with 15 rows per page; changing tab or unit holder
        /// resets both the index and totalPageIndex to 0 before reloading.
        /// </summary>
        int currentPageIndex = 0;
        int currentPageSize = 15;
        int totalPageIndex = 0;
        #endregion

        #region CREDITCARD                
        bool _isHistoryBillpay = false;
        #endregion

        public Color ColorSeparatorLine { get; set; }

        /// <summary>
        /// Like the other flags below, the setter raises PropertyChanged because the page is its
        /// own BindingContext, and XAML bindings only refresh on that event.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        public bool IsHistoryNoData
        {
            get { return _isHistoryNoData; }
            set
            {
                _isHistoryNoData = value;
                OnPropertyChanged("IsHistoryNoData");
            }
        }
        public bool IsHistoryHasData
        {
            get { return _isHistoryHasData; }
            set
            {
                _isHistoryHasData = value;
                OnPropertyChanged("IsHistoryHasData");
            }
        }
        bool _isHistoryTransfer = true;
        public bool IsHistoryTransfer
        {
            get { return _isHistoryTransfer; }
            set
            {
                _isHistoryTransfer = value;
                OnPropertyChanged("IsHistoryTransfer");
            }
        }
        public bool IsHistoryBillpay
        {
            get { return _isHistoryBillpay; }
            set
            {
                _isHistoryBillpay = value;
                OnPropertyChanged("IsHistoryBillpay");
            }
        }

        BrasaRex.DTO.AccountEntity Account;

        /// <summary>
        /// Invariant culture, so formatting with it does not depend on the device locale.
        /// </summary>
        private IFormatProvider theCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
        private bool _maskFromApp = false;
        private bool _maskFromService = false;
        public bool isRSP = false;

        public MutualFundHistoryList(BrasaRex.DTO.AccountEntity accountEntity)
        {
            // Must run first so the named XAML elements such as ContentLayout and the tab labels
            // exist before later steps touch them.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Binding to the page itself makes its own properties, such as colorbd and
            // IsIndicatorRunning, the sources for the XAML bindings.
            BindingContext = this;

            FlowType = DTO.MFFlowType.Buy;

            GroupFundType = DTO.MFFlowType.groupFund_Fund;

            colorbd = Color.FromRgb(238, 238, 238);

            MFAccount = accountEntity;

            CurrentGroupFolwType = DTO.MFFlowType.groupFund_Fund;
            // With FlowType Buy this sets currentMode to HistoryFlow.BuyFund.
            mappingMFFlowType(FlowType);

            BeforeInitialForms(false);

            Account = accountEntity;

            // Async void: the constructor returns at the first await inside, before the account
            // list arrives, so the picker is added to the page later.
            AfterInitialForms();
        }

        /// <summary>
        /// Maps Buy, Sell and Switch to their HistoryFlow counterparts; any other MFFlowType, such
        /// as the group values, leaves currentMode unchanged.
        /// </summary>
        public void mappingMFFlowType(BrasaRex.DTO.MFFlowType _MFFlowType)
        {
            switch (_MFFlowType)
            {
                case BrasaRex.DTO.MFFlowType.Buy:
                    currentMode = Common.HistoryFlow.BuyFund;
                    break;
                case BrasaRex.DTO.MFFlowType.Sell:
                    currentMode = Common.HistoryFlow.SellFund;
                    break;
                case BrasaRex.DTO.MFFlowType.Switch:
                    currentMode = Common.HistoryFlow.SwitchFund;
                    break;
            }
        }

        /// <summary>
        /// Builds the unit holder row and its drop-down list in code, after fetching the mutual
        /// fund accounts behind a full-screen waiting sign.
        /// </summary>
        async void AfterInitialForms()
        {
            #region Unit Holder Selection

            unitHolderEntryLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 8, 0, 0),
                BackgroundColor = Color.White,
                HeightRequest = 60
            };
            selectedUnitHolderLabel = new Custom.CustomLabel
            {
                FontSize = 16,
                FontFamily = "DalviroCondensed",
                Margin = new Thickness(75, 0, 0, 0),
                IsEllipsize = true,
                AutomationId = "lbl_unitholder_mutualfund"
            };
            Custom.FullWaitingSign.ShowWaitingSign(this);
            _unitholderList = await SAL.PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)DTO.AccountType.MutualFund, true);
            Custom.FullWaitingSign.RemoveWaitingSign(this);

            // With zero or one account the entry shows no drop-down icon; a null list or more than
            // one account takes the else branch and shows the icon.
            if (_unitholderList != null && _unitholderList.Account.Count <= 1)
            {
                UnitHoderEntry = new Custom.SyrorelEntryLineColor
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = false,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    Margin = new Thickness(75, 0, 0, 0),
                    IconImageAutomationId = "ddl_unitholder_mutualfund"
                };
                // Example: with exactly one account its number is masked and shown; with zero
                // accounts the page falls back to the number of the account passed to the
                // constructor.
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_unitholderList.Account.Count == 1 ? _unitholderList.Account[0].AccNo : MFAccount.AccNo);
            }
            else
            {
                UnitHoderEntry = new Custom.SyrorelEntryLineColor
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(MFAccount.AccNo);
            }

            // One recognizer is shared by the entry, icon and both labels, so a tap anywhere on
            // the row toggles the list, even in the single-account layout.
            TapGestureRecognizer unitHolderTap = new TapGestureRecognizer();
            unitHolderTap.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(unitHolderTap);

            // Rectangle (0, 0, 1, 1) with AbsoluteLayoutFlags.All fills the whole 60-unit-high
            // row; the labels below use an absolute y and height but full proportional width.
            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            //icon
            Image accIcon = new Image { AutomationId = "img_mfaccount_mutualfund" };
            accIcon.Source = GetSmallAccountImage();
            accIcon.GestureRecognizers.Add(unitHolderTap);
            // With no proportional flags the icon sits at x 10, y 17 and is 57 by 29 units.
            unitHolderEntryLayout.Children.Add(accIcon, new Rectangle(10, 17, 57, 29), AbsoluteLayoutFlags.None);

            UnitHolderLabel = new Label
            {
                FontSize = 12,
                FontFamily = "Thongterm-Bold",
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                Margin = new Thickness(75, 0, 0, 0),
                IsVisible = true,
                Text = BrasaRex.Resources.MutualFundResources.label_unit_holder,
                AutomationId = "lbl_unitholdertitle_mutualfund"
            };
            UnitHolderLabel.GestureRecognizers.Add(unitHolderTap);
            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);
            selectedUnitHolderLabel.GestureRecognizers.Add(unitHolderTap);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

            // Starts hidden because UnitHoderListExpanded is false; 180 units fits three 60-unit
            // rows.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => { return new UnitHolderSelectionRowViewCell(); })
            };
            // Clearing SelectedItem at the end raises ItemSelected again with null, and the null
            // check stops that second call from doing anything.
            UnitHoderListView.ItemSelected += (sender, e) =>
            {
                if (UnitHoderListView.SelectedItem != null)
                {
                    //set selected list
                    SelectedUnitHolder = UnitHoderListView.SelectedItem as BrasaRex.DTO.AccountEntity;
                    OnPropertyChanged("SelectedUnitHolder");

                    UnitHoderEntry.Text = "";
                    UnitHolderLabel.IsVisible = true;
                    var accountNo = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                    selectedUnitHolderLabel.Text = accountNo;
                    UnitHoderListView.SelectedItem = null;
                    CollapseUnitHolderList();

                    // The chosen account number is written into MFAccount so later loads use it,
                    // and paging restarts at page 0; the LoadData task is not awaited.
                    MFAccount.AccNo = SelectedUnitHolder.AccNo;
                    currentPageIndex = 0;
                    totalPageIndex = 0;
                    this.LoadData(currentPageIndex, currentPageSize);
                }
            };

            //content layout
            StackLayout stk = new StackLayout { Spacing = 0 };
            stk.Children.Add(unitHolderEntryLayout);
            stk.Children.Add(UnitHoderListView);
            // The stack of picker row and list fills ContentLayout.
            ContentLayout.Children.Add(stk, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            #endregion

            ReloadData();
        }

        /// <summary>
        /// Builds an embedded resource name from the bank flag, the size and the account type.
        /// </summary>
        private ImageSource GetSmallAccountImage()
        {
            // For example, when IsKSE is true this gives
            // "BrasaRex.Images.Account.kse_small_mutualfund.png".
            String bankType = SAL.PrinoMex.Current.IsKSE ? "kse" : "acc";
            String accType = "mutualfund";
            return ImageSource.FromResource(String.Format("BrasaRex.Images.Account.{0}_{1}_{2}.png", bankType, "small", accType));
        }

        /// <summary>
        /// Toggles the list based on the flag, which only changes once an animation finishes.
        /// </summary>
        public void UnitHolderEntry_Tapped(object sender, EventArgs e)
        {
            if (UnitHoderListExpanded)
            {
                CollapseUnitHolderList();
            }
            else
            {
                ExpandUnitHolderList();
            }
        }

        private void ExpandUnitHolderList()
        {
            if (UnitHoderListExpanded) return;

            // True on Android when the OS version code is below 21.
            var cantScroll = (Device.RuntimePlatform == Device.Android) && (Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21);

            // Height goes to 0 before the list is made visible so it does not appear at full size
            // before the animation starts.
            UnitHoderListView.HeightRequest = 0;
            UnitHoderListView.IsVisible = true;
            // Animates HeightRequest from 0 to 180 over 250 ms with 16 ms steps.
            Animation animation = new Animation(d => UnitHoderListView.HeightRequest = d, 0, 180);
            animation.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
            {
                // On those Android versions, -1 removes the explicit height request once the
                // animation ends, so the list sizes itself.
                if (cantScroll) UnitHoderListView.HeightRequest = -1;
                UnitHoderListExpanded = true;
            });
        }

        private void CollapseUnitHolderList()
        {
            if (!UnitHoderListExpanded) return;

            var cantScroll = (Device.RuntimePlatform == Device.Android) && (Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21);

            // Animates from 180 down to 0, then hides the list and clears the flag in the finished
            // callback.
            Animation animation = new Animation(d => UnitHoderListView.HeightRequest = d, 180, 0);
            animation.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
            {
                UnitHoderListView.IsVisible = false;
                UnitHoderListExpanded = false;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The history list is shown before any data arrives.
            listDataHistory.IsVisible = true;

            // Runs on a thread-pool thread and loads the current page only when no history rows
            // are held yet, so returning to the page with data keeps it.
            Task.Run(async () =>
            {
                try
                {
                    if (mutualfundHistory == null || mutualfundHistory.Count <= 0)
                    {
                        await LoadData(currentPageIndex, currentPageSize);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        async Task Loading()
        {
        }

        public void ReloadData()
        {
            Task.Run(async () =>
            {
            });
        }

        private void OnUnFocused(object sender, FocusEventArgs e)
        {
            // Colorline is a plain auto-property, so the change must be announced by hand for the
            // line colour binding to update.
            Colorline = WhiteLineColor;
            OnPropertyChanged("Colorline");
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = YellowColor;
            OnPropertyChanged("Colorline");
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Pops this page off the navigation stack.
            await Navigation.PopAsync();
        }

        //Group Bind
        private async Task BindData(BrasaRex.DTO.MFFlowType groupType)
        {
        }
        protected void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only reacts once at least three characters are typed and fund data exists; for
                // example, "ab" does nothing and "abc" starts BindData for the current grouping on
                // a background thread.
                if (mfList != null && mfList.FundInfo.Count > 0 && e.NewTextValue.Length >= 3)
                {
                    switch (CurrentGroupFolwType)
                    {
                        case DTO.MFFlowType.groupFund_Fund:
                            {
                                Task.Run(async () =>
                                {
                                    await BindData(DTO.MFFlowType.groupFund_Fund);
                                });
                                break;
                            }
                        case DTO.MFFlowType.groupFund_AssetMng:
                            {
                                Task.Run(async () =>
                                {
                                    await BindData(DTO.MFFlowType.groupFund_AssetMng);
                                });
                                break;
                            }
                        case DTO.MFFlowType.groupFund_FundType:
                            {
                                Task.Run(async () =>
                                {
                                    await BindData(DTO.MFFlowType.groupFund_FundType);
                                });
                                break;
                            }
                    }
                }

                // Raised on every text change, whether or not a rebind was started, and before any
                // started rebind finishes.
                OnPropertyChanged("mutualfundList");
            }
            catch (Exception)
            {
            }
        }

        private async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // A null selection comes from the deselect below and is ignored.
                if (e.SelectedItem != null)
                {
                    DTO.TransactionHisEntity item = null;
                    if (e.SelectedItem is DTO.TransactionHisEntity)
                    {
                        item = e.SelectedItem as DTO.TransactionHisEntity;
                    }

                    if (item != null)
                    {
                        // Only buy, sell and switch transactions open the detail page; other
                        // transaction types just get deselected.
                        if (item.TransactionType == DTO.TransactionType.BuyFund
                  || item.TransactionType == DTO.TransactionType.SellFund
                 || item.TransactionType == DTO.TransactionType.SwitchFund
                )
                        {
                            Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                            // The detail page gets a view model built from the tapped row as its
                            // BindingContext; the waiting sign is removed only after the push
                            // completes.
                            var viewModel = new MutualFundHistoryViewModel(item);
                            var destination = new MutualFundHistoryPage();
                            destination.BindingContext = viewModel;
                            await Navigation.PushAsync(destination);
                            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }

                    //clear select form item
                    var localListView = (ListView)sender;
                    // Clearing the selection lets the same row be tapped again; it re-raises this
                    // handler with null, which the first check skips.
                    localListView.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
            }
        }

        //BUY SELL,SWITCH
        void TabSell_Click(object sender, EventArgs e)
        {
            // Each tab handler shows its own underline, resets paging, updates the tab labels,
            // sets FlowType and currentMode together, then loads page 0 for that flow.
            lineTabBuy.IsVisible = false;
            lineTabSell.IsVisible = true;
            lineTabSwitch.IsVisible = false;

            currentPageIndex = 0;
            totalPageIndex = 0;

            SetTabMenu(BrasaRex.Views.Common.HistoryFlow.SellFund);
            FlowType = BrasaRex.DTO.MFFlowType.Sell;
            currentMode = Common.HistoryFlow.SellFund;
            firstSetUp();


            LoadData(currentPageIndex, currentPageSize);
        }


        void TabBuy_Click(object sender, EventArgs e)
        {
            lineTabBuy.IsVisible = true;
            lineTabSell.IsVisible = false;
            lineTabSwitch.IsVisible = false;

            currentPageIndex = 0;
            totalPageIndex = 0;

            SetTabMenu(BrasaRex.Views.Common.HistoryFlow.BuyFund);
            FlowType = BrasaRex.DTO.MFFlowType.Buy;
            // Sets currentMode directly; this gives the same result mappingMFFlowType would give
            // for Buy.
            currentMode = Common.HistoryFlow.BuyFund;
            firstSetUp();

            LoadData(currentPageIndex, currentPageSize);
        }

        void TabSwitch_Click(object sender, EventArgs e)
        {
            lineTabBuy.IsVisible = false;
            lineTabSell.IsVisible = false;
            lineTabSwitch.IsVisible = true;

            currentPageIndex = 0;
            totalPageIndex = 0;

            SetTabMenu(BrasaRex.Views.Common.HistoryFlow.SwitchFund);
            FlowType = BrasaRex.DTO.MFFlowType.Switch;
            currentMode = Common.HistoryFlow.SwitchFund;
            firstSetUp();

            LoadData(currentPageIndex, currentPageSize);
        }

        //buy sell switch
        private void SetTabMenu(Common.HistoryFlow modeMenu)
        {
            // For the chosen mode the plain label is hidden and the bold one shown, while the
            // other two tabs show plain labels; for example, SellFund shows TabBuy, TabSwitch and
            // TabSellBold.
            switch (modeMenu)
            {
                case Common.HistoryFlow.BuyFund:
                    {
                        TabBuy.IsVisible = false;
                        TabSell.IsVisible = true;

                        TabSwitch.IsVisible = true;

                        TabBuyBold.IsVisible = true;
                        TabSellBold.IsVisible = false;
                        TabSwitchBold.IsVisible = false;



                        break;
                    }
                case Common.HistoryFlow.SellFund:
                    {
                        TabBuy.IsVisible = true;
                        TabSell.IsVisible = false;

                        TabSwitch.IsVisible = true;

                        TabBuyBold.IsVisible = false;
                        TabSellBold.IsVisible = true;
                        TabSwitchBold.IsVisible = false;

                        break;
                    }
                case Common.HistoryFlow.SwitchFund:
                    {
                        TabBuy.IsVisible = true;

                        TabSell.IsVisible = true;
                        TabSwitch.IsVisible = false;

                        TabBuyBold.IsVisible = false;
                        TabSellBold.IsVisible = false;
                        TabSwitchBold.IsVisible = true;

                        break;
                    }
            }



        }

        private void firstSetUp()
        {

        }


        private void CheckExpand(BrasaRex.DTO.MFFlowType mFFlowType)
        {
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Requires the tapped element to be a StackLayout whose first child is an
            // AbsoluteLayout; otherwise the cast or the child lookup throws.
            var stkButton = sender as StackLayout;
            var absoluteLayout = (AbsoluteLayout)stkButton.Children[0];
            // The group's label sits at child 1 when grouping by asset manager and at child 2 for
            // the other groupings; its BindingContext is taken as the group.
            var stackLayout = this.CurrentGroupFolwType == DTO.MFFlowType.groupFund_AssetMng
                ? (Label)absoluteLayout.Children[1]
                : (Label)absoluteLayout.Children[2];
            DTO.MutualFundGroupName group = stackLayout.BindingContext as DTO.MutualFundGroupName;
            var index = this.groupDup.IndexOf(group);

            CheckExpand(this.CurrentGroupFolwType);

        }
    }
}
