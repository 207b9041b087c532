/*
 * Shows one mutual fund account's unit holder selector above two tabbed lists: a redeem list and a
 * statement list. The constructor sets up the tabs and years, then AfterInitialForms fetches the
 * unit holder accounts and builds a tappable row with an animated drop-down list. Choosing an
 * account writes its number into MFAccount and reloads the subscription and redemption data, which
 * OnAppearing and ReloadData also load. RedeemExecute, reached through RedeemCommand, fetches one
 * fund's details and holding for MFAccount and opens the sell disclaimer page. MFAccount,
 * _selectedYear and UnitHoderListExpanded are shared by these paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Utilities;
using BrasaRex.Views.Utilities.Landing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundSSFRMFLTFPage : ContentPage, ViewModels.IViewModelCallback
    {
        private AbsoluteLayout unitHolderEntryLayout;
        private SyrorelEntryLineColor UnitHoderEntry { get; set; }
        private Label UnitHolderLabel;
        private Label selectedUnitHolderLabel;
        private ListView UnitHoderListView;
        /// <summary>
        /// Set only inside the finish callbacks of the expand and collapse animations, so it
        /// changes after the 250 ms animation ends. ExpandUnitHolderList and CollapseUnitHolderList
        /// return early based on it.
        /// </summary>
        private bool UnitHoderListExpanded;
        /// <summary>
        /// An auto-property, so the list handler raises the change notification for it by hand.
        /// </summary>
        public AccountEntity SelectedUnitHolder { get; set; }
        private AccountList allUnitHolderList;
        private string PreSelectedUnitHolder;

        private MutualFundInfoEntity fundEntity { get; set; }
        private MutualFundCutomerEntity custfundEntity { get; set; }
        private List<string> _years;
        public List<string> Years
        {
            get
            {
                return this._years;
            }
            set
            {
                _years = value;
                // BindingContext is the page itself, so this notification refreshes XAML bindings
                // to Years.
                OnPropertyChanged("Years");
            }
        }

        /// <summary>
        /// When the language is "th" the year is moved by 543, so 2024 becomes 2567. The value is
        /// passed unchanged to LoadSubscriptionLTFRMFByYear.
        /// </summary>
        private int _selectedYear = (PrinoMex.Current.Language == "th") ? DateTime.Now.Year + 543 : DateTime.Now.Year;

        private int StartNoSellbyLTFYear = 2020;

        private AccountEntity MFAccount { get; set; }

        private Color yellow = Color.FromRgb(255, 213, 0);
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        private List<MutualFundCutomerEntity> RedeemContents = new List<MutualFundCutomerEntity>();
        private ObservableCollection<DataModels> SubscribeContents = new ObservableCollection<DataModels>();

        /// <summary>
        /// Filled by AfterInitialForms. Only its account count decides whether the drop-down icon
        /// is shown.
        /// </summary>
        public AccountList _unitholderList { get; set; }

        ICommand _redeemCommand;
        /// <summary>
        /// Each read of the getter wraps RedeemExecute in a new Command&lt;string&gt;. The command
        /// parameter is the fund code.
        /// </summary>
        public ICommand RedeemCommand
        {
            get
            {
                _redeemCommand = new Command<string>(RedeemExecute);
                return _redeemCommand;
            }
        }

        private Color _colorbd;
        public Color colorbd
        {
            get
            {
                return _colorbd;
            }
            set
            {
                _colorbd = value;
                OnPropertyChanged("colorbd");
            }
        }

        private string _txtDateNow;
        public string txtDateNow
        {
            get
            {
                return _txtDateNow;
            }
            set
            {
                _txtDateNow = value;
                OnPropertyChanged("txtDateNow");
            }
        }

        /// <summary>
        /// Loads the fund's details and this account's holding of it, then copies PortfolioVal,
        /// UnitBAL and BalanceRedeem onto fundEntity before passing it to WebViewPage. Any
        /// exception from the awaits or the parsing lands in the empty catch, so the page simply
        /// does not navigate.
        /// </summary>
        private async void RedeemExecute(string fundCode)
        {
            try
            {
                fundEntity = await connection.GetFundInfoByFundCode(fundCode);
                custfundEntity = await connection.GetFundCustomerByAccNo(fundCode, MFAccount.AccNo);
                fundEntity.tranType = TransactionType.SellFund;
                // This is the same object as fundEntity, so accEntity set here travels with
                // fundEntity to the web view page.
                var sellFundEntity = fundEntity;
                sellFundEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(MFAccount.AccNo);
                fundEntity.MFAccountNo = MFAccount.AccNo;
                fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                fundEntity.UnitBAL = custfundEntity.UnitBAL;
                // The balance string is parsed, reformatted by ToDisplayUnit and parsed again. The
                // stored decimal therefore carries only what the display string holds. A null or
                // non-numeric balance throws into the catch.
                string balanceRedeem = ExtentionStaticClass.ToDisplayUnit(decimal.Parse(custfundEntity.BalanceRedeem));
                fundEntity.BalanceRedeem = decimal.Parse(balanceRedeem);
                await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SellFund, 1, MFWebViewMode.Disclaimer, null, null));
            }
            catch (Exception)
            {
            }
        }

        public MutualFundSSFRMFLTFPage(AccountEntity account)
        {
            // Must run first: the XAML-named elements such as ListDataTab1 and TabRedeem are null
            // until it has run.
            InitializeComponent();
            ListDataTab1.ItemTemplate = CreateRedeemItemTemplate();
            ListDataTab2.ItemTemplate = new DataTemplate(() => new StatementItemTemplate().LoadDataTemplate());
            NavigationPage.SetHasNavigationBar(this, false);

            // Lets XAML bind straight to Years, colorbd and RedeemCommand on the page.
            this.BindingContext = this;
            colorbd = Color.FromRgb(238, 238, 238);
            this.MFAccount = account;
            // The redeem tab starts selected: its underline is shown and its text is drawn darker
            // than the subscribe tab.
            CheckIsVisible("lineTabSubscript", false);
            CheckIsVisible("lineTabRedeem", true);
            TabRedeem.TextColor = Color.FromRgb(58, 52, 51);
            TabSubscribe.TextColor = Color.FromRgb(153, 153, 153);
            PeriodYearData();
            // Async void, so the constructor returns before the account list arrives and before
            // the selector is added to ContentLayout.
            AfterInitialForms(true);
        }

        /// <summary>
        /// Builds the selector row in code and places it in ContentLayout. The waiting sign covers
        /// only the account fetch.
        /// </summary>
        private async void AfterInitialForms(bool redeem)
        {
            unitHolderEntryLayout = new AbsoluteLayout { Margin = new Thickness(0, 8, 0, 0), BackgroundColor = Color.White, HeightRequest = 60 };
            selectedUnitHolderLabel = new CustomLabel { FontSize = 16, FontFamily = "DalviroCondensed", Margin = new Thickness(75, 0, 0, 0), IsEllipsize = true ,AutomationId="lbl_unitholder_mutualfund"};

            FullWaitingSign.ShowWaitingSign(this);
			_unitholderList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.UT);
			FullWaitingSign.RemoveWaitingSign(this);

			// A list of one or zero accounts hides the dropdown icon and shows the first account,
			// or no account when there is none. A null list falls to the else branch and shows
			// MFAccount.
			if (_unitholderList != null && _unitholderList.Account.Count <= 1)
            {
                UnitHoderEntry = new SyrorelEntryLineColor { IsEnableEntry = false, IsVisibleIcon = false, IsVisibleLine = false, HeightRequestEntry = 60, Margin = new Thickness(75, 0, 0, 0), IconImageAutomationId= "ddl_unitholder_mutualfund" };
                selectedUnitHolderLabel.Text = _unitholderList.Account.Count > 0 ? AccountUtils.GetTypeMaskAccount(_unitholderList.Account[0].AccNo) : "";
            }
            else
            {
                // Reached with more than one account or with a null list. Here the shown number
                // comes from MFAccount rather than the list.
                UnitHoderEntry = new SyrorelEntryLineColor { IsEnableEntry = false, IsVisibleIcon = true, IsVisibleLine = false, HeightRequestEntry = 60, IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"), Margin = new Thickness(75, 0, 0, 0), LabelAutomationId = "lbl_allunitholder_mutualfund" };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(MFAccount.AccNo);
            }

            // One recognizer is shared by the entry, the image and both labels, so a tap anywhere
            // on the row toggles the list.
            var selectUnitHolderTap = new TapGestureRecognizer();
            selectUnitHolderTap.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(selectUnitHolderTap);

            // With AbsoluteLayoutFlags.All, (0,0,1,1) fills the whole row. The image sits at
            // absolute x 10 with width 57, ending at 67. That is why the labels use a left margin
            // of 75.
            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);


            var accImageEntry = new Image { AutomationId = "img_mfaccount_mutualfund" };
            accImageEntry.Source = GetSmallAccountImage();
            accImageEntry.GestureRecognizers.Add(selectUnitHolderTap);
            unitHolderEntryLayout.Children.Add(accImageEntry, new Rectangle(10, 17, 57, 29), AbsoluteLayoutFlags.None);

            UnitHolderLabel = new Label { FontSize = 12, FontFamily = "Thongterm-Bold", TextColor = (Color)App.Current.Resources["WarmGrayColor"], Margin = new Thickness(75, 0, 0, 0), IsVisible = true, Text = MutualFundResources.label_unit_holder,AutomationId= "lbl_unitholdertitle_mutualfund" };
            UnitHolderLabel.GestureRecognizers.Add(selectUnitHolderTap);
            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);


            selectedUnitHolderLabel.GestureRecognizers.Add(selectUnitHolderTap);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

            // Starts hidden because UnitHoderListExpanded is false at first. A height of 180
            // matches the end of the expand animation, and with 60-pixel rows it shows three
            // accounts.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)App.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => { return new UnitHolderSelectionRowViewCell(); })
            };

            // The null check is needed because clearing SelectedItem below raises ItemSelected
            // again with a null item.
            UnitHoderListView.ItemSelected += (sender, e) =>
            {
                if (UnitHoderListView.SelectedItem != null)
                {
                    SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                    OnPropertyChanged("SelectedUnitHolder");
                    UnitHoderEntry.Text = "";
                    UnitHolderLabel.IsVisible = true;
                    var temp = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);

                    selectedUnitHolderLabel.Text = temp;
                    UnitHoderListView.SelectedItem = null;
                    CollapseUnitHolderList();
                    // MFAccount is a class instance, so this changes the account object the page
                    // received. Later calls to RedeemExecute then use the chosen unit holder.
                    MFAccount.AccNo = SelectedUnitHolder.AccNo;
                    LoadSubscriptionLTFRMFByYear(_selectedYear);
                    // The redemption list is always loaded with the SSF group code, whatever
                    // account is chosen.
                    LoadRedeptionLTFRMF(FundGroupCode.SSF.ToString(), true);
                }
            };

            StackLayout layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(unitHolderEntryLayout);
            layout.Children.Add(UnitHoderListView);

            ContentLayout.Children.Add(layout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // Loading runs on a thread-pool thread and sets ItemsSource on the main thread.
            Task.Run(() => Loading());
        }

        private ImageSource GetSmallAccountImage()
        {
            // For example, when IsKSE is true this gives
            // "BrasaRex.Images.Account.kse_small_mutualfund.png".
            string brand = PrinoMex.Current.IsKSE ? "kse" : "acc";
            string type = "mutualfund";
            return ImageSource.FromResource("BrasaRex.Images.Account." + brand + "_small_" + type + ".png");
        }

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

        /// <summary>
        /// The height is zeroed before the list is made visible, so it grows from 0 to 180 in 16 ms
        /// frames over 250 ms. On Android below API 21, HeightRequest is set back to -1 afterwards,
        /// which drops the fixed request.
        /// </summary>
        private void ExpandUnitHolderList()
        {
            if (UnitHoderListExpanded)
            {
                return;
            }

            bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

            UnitHoderListView.HeightRequest = 0;
            UnitHoderListView.IsVisible = true;

            var animation = new Animation(
                    d => UnitHoderListView.HeightRequest = d,
                    0,
                    180
                );

            animation.Commit(this, "expand", 16, 250, Easing.Linear, (arg1, arg2) =>
            {
                if (cantScroll)
                {
                    UnitHoderListView.HeightRequest = -1;
                }

                UnitHoderListExpanded = true;
            });

        }

        /// <summary>
        /// Animates from 180 down to 0, then hides the list and clears the flag once the animation
        /// finishes.
        /// </summary>
        private void CollapseUnitHolderList()
        {
            if (!UnitHoderListExpanded)
            {
                return;
            }

            bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

            var animation = new Animation(
                d => UnitHoderListView.HeightRequest = d,
                180,
                0
            );

            animation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) =>
            {

                UnitHoderListView.IsVisible = false;
                UnitHoderListExpanded = false;
            });
        }

        /// <summary>
        /// Runs on every appearance, including the first and the return from a pushed page. Both
        /// loads start on thread-pool threads without being awaited, so they run concurrently in no
        /// fixed order.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Task.Run(() => {
                LoadSubscriptionLTFRMFByYear(_selectedYear);
            }).ConfigureAwait(false);
            Task.Run(() => {
                LoadRedeptionLTFRMF(FundGroupCode.SSF.ToString(), true);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Fetches the same account list as AfterInitialForms a second time. It fills the drop-down
        /// sorted by account number using string ordering.
        /// </summary>
        async Task Loading()
        {
            var list = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.UT);

            // The list view is touched on the main thread only; a failed call lists nothing.
            if (list != null && list.Account != null)
                Device.BeginInvokeOnMainThread(() => UnitHoderListView.ItemsSource = list.Account.OrderBy(s => s.AccNo));
        }

        /// <summary>
        /// Refetches the accounts, refreshes the shown number and the drop-down, then reloads both
        /// data lists after a 400 ms pause.
        /// </summary>
        public void ReloadData()
        {
            Task.Run(async () =>
            {
                var accountList = (await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.UT)).Account;

                // Unit holder (UT) accounts, as in Loading(). With more than one, the list is
                // refilled. With none, FirstOrDefault returns null and the AccNo access below
                // throws inside the task.
                if (accountList.Count(ac => ac.AccType == AccountType.UT) > 1)
                {
                    selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(MFAccount.AccNo);

                    // Unlike Loading, this refill is filtered to unit holder accounts and keeps
                    // the service's order rather than sorting.
                    UnitHoderListView.ItemsSource = accountList.Where(ac => ac.AccType == AccountType.UT);
                }
                else
                {
                    AccountEntity account = accountList.FirstOrDefault(ac => ac.AccType == AccountType.UT);

                    var temp = AccountUtils.GetTypeMaskAccount(account.AccNo);

                    selectedUnitHolderLabel.Text = temp;
                }
                await Task.Delay(400);
                LoadSubscriptionLTFRMFByYear(_selectedYear);
                LoadRedeptionLTFRMF(FundGroupCode.SSF.ToString(), true);

            });

        }
    }
}
