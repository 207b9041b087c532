/*
 * Shows a detail page for one account subgroup. The constructor works out a headline total, its
 * caption and a localized title, then binds the page to itself. On first appearance it fetches
 * portfolio detail from PrinoMex.Current.Connection and keeps only the accounts that match the
 * subgroup's type. For each of those accounts, or for each fund of a mutual-fund account, it adds
 * an expandable row and a thin divider to MainStackLayout. After a pause it has each row measure
 * its expanded height, then clears the bound loading flags so the data shows.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPage : ContentPage
    {
        public string PageTitle { get; set; }

        /// <summary>
        /// Accounts from the fetched response that match _currentAccountType, filled by
        /// CreateAccountList and read by the row builders.
        /// </summary>
        List<AccountEntity> AccountList;
        decimal? _netAssetValue = null;
        /// <summary>
        /// Headline total shown at the top of the page. It raises a change notification so the
        /// bound label updates.
        /// </summary>
        public decimal? NetAssetValue
        {
            get { return _netAssetValue; }
            set
            {
                _netAssetValue = value;
                OnPropertyChanged("NetAssetValue");
            }
        }
        /// <summary>
        /// Holds scrollView.Y, written by DetailRow_ItemTapped just before it scrolls.
        /// </summary>
        double Y;
        bool _isAsset;
        public bool IsAsset
        {
            get { return _isAsset; }
            set
            {
                _isAsset = value;
                OnPropertyChanged("IsAsset");
            }
        }
        string _showText;
        public string ShowText
        {
            get { return _showText; }
            set
            {
                _showText = value;
                OnPropertyChanged("ShowText");
            }
        }
        bool _isEnlarge;
        public bool IsEnlarge
        {
            get { return _isEnlarge; }
            set
            {
                _isEnlarge = value;
                OnPropertyChanged("IsEnlarge");
            }
        }
        /// <summary>
        /// Last non-zero scroll offset seen on iOS, used to undo a jump back to the top.
        /// </summary>
        private double savedScrollPos { get; set; }

        /// <summary>
        /// Rows built by CreateRowNew, kept so OnAppearing can ask each one for its expanded
        /// height.
        /// </summary>
        private List<DynamicAssetDetailRowMain> _dynamicDetalRowList = new List<DynamicAssetDetailRowMain>();

        public DetailPage(bool isAsset, string title, AccountSubGroup accSubGroup)
        {
            // The page starts with data hidden and the waiting sign shown, and OnAppearing clears
            // both once loading is done.
            IsHideData = true;
            IsShowWaitingSign = true;
            _currentAccountType = accSubGroup.AccType;
            IsAsset = isAsset;
            if (isAsset)
            {
                // Asset pages total the available balances, while liability pages total the
                // outstanding principal.
                NetAssetValue = accSubGroup.GetSumAvaiBal();
                ShowText = BrasaRex.Resources.KSEResources.kse_total_amount;
            }
            else
            {
                NetAssetValue = accSubGroup.GetSumOutsPrinc();
                // These six loan types use the principal caption, and any other liability uses the
                // balance caption.
                if (accSubGroup.AccType == AccountType.PersonalLoan || accSubGroup.AccType == AccountType.HomeLoan || accSubGroup.AccType == AccountType.AutoLoan || accSubGroup.AccType == AccountType.iFinLoan || accSubGroup.AccType == AccountType.KPCLoan || accSubGroup.AccType == AccountType.SmileCashLine2)
                {
                    ShowText = BrasaRex.Resources.KSEResources.kse_total_outstanding_principle;
                }
                else
                {
                    ShowText = BrasaRex.Resources.KSEResources.kse_total_outstanding_balance;
                }
            }


            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The title is built per language, and any language other than en or th leaves
            // PageTitle null. For example, in English a title of "Savings" becomes "Savings "
            // followed by the details text.
            if (PrinoMex.Current.Language == "en")
                PageTitle = title + " " + BrasaRex.Resources.KSEResources.kse_details;
            else if (PrinoMex.Current.Language == "th")
            {
                string type = "";
                // In Thai the order is details text, then a type word, then the title. Deposit
                // types get the word with no trailing space, EWallet gets it with a trailing
                // space, and every other type gets no word.
                if (_currentAccountType == AccountType.Saving || _currentAccountType == AccountType.eSaving || _currentAccountType == AccountType.Current || _currentAccountType == AccountType.Fixed)
                {
                    type = "บัญชี";
                }
                if (_currentAccountType == AccountType.EWallet)
                {
                    type = "บัญชี ";
                }
                PageTitle = BrasaRex.Resources.KSEResources.kse_details + type + title;
            }
            // PageTitle raises no change notification, so it has to be set before the binding
            // context is assigned for the binding to read it.
            BindingContext = this;

            // The scroll-restore handler is attached only on iOS.
            if (Device.RuntimePlatform == Device.iOS)
            {
                scrollView.Scrolled += (object sender, ScrolledEventArgs e) =>
                {
                    // Sometimes the page snaps down to 0 after loading animation, so we detect this and restore manually.
                    if(e.ScrollY == 0 && savedScrollPos > 15)
                    {
                        // For example, if savedScrollPos is 300 and an event reports 0, the view
                        // jumps back to 300 without animation. Saved positions of 15 or less are
                        // never restored.
                        scrollView.ScrollToAsync(0, savedScrollPos, false);
                    } else
                    {
                        // A zero offset is never saved, so savedScrollPos keeps the last real
                        // position.
                        if(scrollView.ScrollY != 0)
                        {
                            savedScrollPos = scrollView.ScrollY;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Type of the subgroup, used both to filter accounts and to choose the Thai type word.
        /// </summary>
        AccountType _currentAccountType;
        AccountList _response;
        /// <summary>
        /// Stops later appearances of the page from fetching and adding the rows a second time.
        /// </summary>
        bool _isLoaded = false;
        public bool IsHideData
        {
            get { return _isHideData; }
            set { _isHideData = value; OnPropertyChanged("IsHideData"); }
        }

        public bool IsShowWaitingSign
        {
            get { return _isShowWaitingSign; }
            set { _isShowWaitingSign = value; OnPropertyChanged("IsShowWaitingSign"); }
        }
        bool _isHideData;
        bool _isShowWaitingSign = true;
        /// <summary>
        /// CreateAccountList must run before CreateRowNew because the rows are built from
        /// AccountList. Row heights are read only after an 800 ms pause that follows adding the
        /// rows. The two flags are cleared on every appearance, including the first one after
        /// loading.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_isLoaded)
            {
                _response = await PrinoMex.Current.Connection.ListPortfolioDetailKSE(false);
                CreateAccountList();
                CreateRowNew();

                await System.Threading.Tasks.Task.Delay(800);
                foreach (DynamicAssetDetailRowMain rowmain in _dynamicDetalRowList)
                {
                    rowmain.GetExpandedHeight();
                }
                _isLoaded = true;
            }
            IsHideData = false;
            IsShowWaitingSign = false;
        }

        /// <summary>
        /// LoanOther accounts are changed to PersonalLoan in place before the type check, so they
        /// appear on a PersonalLoan page. A PersonalLoan page also takes iFinLoan, KPCLoan and
        /// SmileCashLine2 accounts. For example, with the page type PersonalLoan and a response of
        /// [LoanOther, KPCLoan, HomeLoan], the first two are kept.
        /// </summary>
        private void CreateAccountList()
        {
            if (AccountList == null)
                AccountList = new List<AccountEntity>();

            foreach (AccountEntity accountEntity in _response.Account)
            {
                if (accountEntity.AccType == AccountType.LoanOther)
                {
                    accountEntity.AccType = AccountType.PersonalLoan;
                }
                if (accountEntity.AccType == _currentAccountType || (_currentAccountType == AccountType.PersonalLoan && (accountEntity.AccType == AccountType.iFinLoan || accountEntity.AccType == AccountType.KPCLoan || accountEntity.AccType == AccountType.SmileCashLine2)))
                {
                    AccountList.Add(accountEntity);
                }

            }
        }

        /// <summary>
        /// Rows start expanded and are tracked in _dynamicDetalRowList. Each row is followed by a
        /// white divider at 10% opacity.
        /// </summary>
        private void CreateRowNew() // Create the asset details rows
        {
            foreach (AccountEntity account in AccountList)
            {
                if (account.AccType == AccountType.MutualFund)
                {
                    // A mutual-fund account with a fund list gets one row per fund, and a fund
                    // list that is present but empty produces no row for that account.
                    if (account.MutualFundList != null && account.MutualFundList.Fund != null)
                    {
                        foreach (MutualFundCutomerEntity mutualfund in account.MutualFundList.Fund)
                        {
                            DynamicAssetDetailRowMain DetailRow = new DynamicAssetDetailRowMain() { IsAsset = IsAsset, IsExpand = true, Account = account, Mutualfund = mutualfund };
                            BoxView boxView1 = new BoxView { BackgroundColor = Color.White, Opacity = .10, Margin = new Thickness(20, 18, 0, 0), HeightRequest = 1 };
                            MainStackLayout.Children.Add(DetailRow);
                            MainStackLayout.Children.Add(boxView1);
                            _dynamicDetalRowList.Add(DetailRow);
                        }
                    }
                    // If the fund list or its Fund collection is null, one row is shown for the
                    // account itself. Mutual-fund dividers use a top margin of 18.
                    if (account.MutualFundList == null || account.MutualFundList.Fund == null)
                    {
                        DynamicAssetDetailRowMain DetailRow = new DynamicAssetDetailRowMain() { IsAsset = IsAsset, IsExpand = true, Account = account };
                        BoxView boxView1 = new BoxView { BackgroundColor = Color.White, Opacity = .10, Margin = new Thickness(20, 18, 0, 0), HeightRequest = 1 };
                        MainStackLayout.Children.Add(DetailRow);
                        MainStackLayout.Children.Add(boxView1);
                        _dynamicDetalRowList.Add(DetailRow);
                    }


                }
                else
                {
                    DynamicAssetDetailRowMain DetailRow = new DynamicAssetDetailRowMain() { IsAsset = IsAsset, IsExpand = true, Account = account };
                    // Accounts that are not mutual funds use a divider with a top margin of 20.
                    BoxView boxView1 = new BoxView { BackgroundColor = Color.White, Opacity = .10, Margin = new Thickness(20, 20, 0, 0), HeightRequest = 1 };
                    MainStackLayout.Children.Add(DetailRow);
                    MainStackLayout.Children.Add(boxView1);
                    _dynamicDetalRowList.Add(DetailRow);
                }
            }
        }

        /// <summary>
        /// Builds collapsed AssetDetailRow rows with zero-margin dividers and does not add them to
        /// _dynamicDetalRowList. Any exception raised while adding mutual-fund rows is caught and
        /// ignored, so that account shows only the rows added before the error.
        /// </summary>
        private void CreateRow()
        {

            foreach (AccountEntity account in AccountList)
            {
                if (account.AccType == AccountType.MutualFund)
                {
                    try
                    {
                        if (account.MutualFundList != null && account.MutualFundList.Fund != null)
                        {
                            foreach (MutualFundCutomerEntity mutualfund in account.MutualFundList.Fund)
                            {
                                AssetDetailRow DetailRow = new AssetDetailRow() { IsAsset = IsAsset, IsExpand = false, Account = account, Mutualfund = mutualfund };
                                BoxView boxView1 = new BoxView { BackgroundColor = Color.White, Opacity = .10, Margin = new Thickness(0, 0, 0, 0), HeightRequest = 1 };
                                MainStackLayout.Children.Add(DetailRow);
                                MainStackLayout.Children.Add(boxView1);
                            }
                        }
                    }
                    catch (Exception) { }
                }
                else
                {
                    AssetDetailRow DetailRow = new AssetDetailRow() { IsAsset = IsAsset, IsExpand = false, Account = account };
                    BoxView boxView1 = new BoxView { BackgroundColor = Color.White, Opacity = .10, Margin = new Thickness(0, 0, 0, 0), HeightRequest = 1 };
                    MainStackLayout.Children.Add(DetailRow);
                    MainStackLayout.Children.Add(boxView1);
                }
            }
        }

        /// <summary>
        /// Reads scrollView.Y, which is the scroll view's position inside its parent rather than
        /// its scroll offset. It then scrolls to that value without animation.
        /// </summary>
        private void DetailRow_ItemTapped(object sender, EventArgs e)
        {
            AssetDetailRow assetDetailRow = (AssetDetailRow)sender;
            Y = scrollView.Y;
            scrollView.ScrollToAsync(0, Y, false);
        }
    }
}
