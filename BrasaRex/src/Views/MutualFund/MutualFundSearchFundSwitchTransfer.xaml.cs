/*
 * Lets the user pick the destination fund for a mutual-fund switch by listing the other funds of
 * the source fund's asset company, grouped by fund type under collapsible headers. The constructor
 * fills the "from" header and queries accounts, then starts BindData on a background task.
 * BindData loads the fund list once into mfList, filters it through SearchFund, groups it into
 * group, and has CheckExpand build groupDup from group's expand flags as the list's items source.
 * Typing or clearing the search text reruns BindData, and tapping a header toggles a group and
 * rebuilds. Selecting a fund stores it as the destination and enables the next button, which
 * pushes the redemption page; MSG_Close messages from later flow pages remove this page.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using BrasaRex.Views.Transfer;
using System.Linq;
using BrasaRex.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Robo;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Model;
using System.Globalization;
using BrasaRex.SAL;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundSearchFundSwitchTransfer : ContentPage
    {
        /// <summary>
        /// Message name shared with the later pages of the flow: when any subscribed sender posts
        /// it, this page is removed, and the redemption page pushed from here removes itself.
        /// </summary>
        const string MSG_Close = "CLOSE_MF_FLOW";
        const string RELOAD_DATA = "RELOAD_DATA";
        const string fomatDec = "#,##0.0000";
        const string fomatDec2 = "#,##0.00";
        /// <summary>
        /// The constructor sets these header texts before CheckAccList assigns BindingContext, so
        /// the first binding picks them up; later changes to the destination pair are announced by
        /// name in OnSelected.
        /// </summary>
        public string displayAccountTypeTo { get; set; }
        public string displayAccountNoTo { get; set; }
        public string displayAccountTypeFrom { get; set; }
        public string displayAccountNoFrom { get; set; }
        /// <summary>
        /// English company name of the last company header CheckExpand emitted; it must be ""
        /// before a rebuild so that the first group again gets the header.
        /// </summary>
        public string assetFund { get; set; }
        public Image imageTo { get; set; }
        public Image imageFrom { get; set; }
        public Image imageDefault { get; set; }
        public string displayAccAvailBal { get; set; }
        public Image displayMultiAccIcon { get; set; }
        public TransferPage page { get; set; }
        /// <summary>
        /// The fund being switched from; its AssetCompany and FundCode drive the filtering, and the
        /// chosen destination is written into it before it is handed to the redemption page.
        /// </summary>
        public MutualFundInfoEntity _funEntity { get; set; }
        public AccountEntity _accEntity { get; set; }
        public MutualFundInfoEntity _mutualFundInfoEntityTo { get; set; }
        public AccountList _accList { get; set; }
        private string _assetCompanyNames;
        public MutualFundInfoList mfList { get; set; }
        /// <summary>
        /// Groups as built by BindData, with every fund and the IsExpand flag of each group; the
        /// list is not bound to this collection directly.
        /// </summary>
        public ObservableCollection<MutualFundGroupName> group { get; set; }
        /// <summary>
        /// Display copy rebuilt by CheckExpand in the same order and count as group, so an index
        /// found here addresses the same group in group.
        /// </summary>
        public ObservableCollection<MutualFundGroupName> groupDup { get; set; }
        /// <summary>
        /// Last groupDup that was bound to the list; CheckExpand falls back to it when a rebuild
        /// gives no usable first entry.
        /// </summary>
        public ObservableCollection<MutualFundGroupName> groupDupFirst { get; set; }
        public MFFlowType CurrentGroupFolwType { get; set; }
        /// <summary>
        /// Raises its own change notification because it is set after BindingContext has been
        /// assigned.
        /// </summary>
        public string AssetCompanyNames
        {
            get
            {
                return _assetCompanyNames;
            }
            set
            {
                _assetCompanyNames = value;
                OnPropertyChanged("AssetCompanyNames");
            }
        }
        /// <summary>
        /// Colour string switched between the two constants below by the focus handlers, which
        /// raise the change notification manually.
        /// </summary>
        public string Colorline { get; set; }
        public string SearchText { get; set; }

        public const string WhiteLineColor = "#E0E0E0";
        public const string YellowColor = "#F9CD00";

        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Nothing is loaded when funEntity is null: the list stays empty and the next button stays
        /// disabled. The header fields are only filled for a switch that already carries a
        /// mutualFundInfoEntityTo object.
        /// </summary>
        public MutualFundSearchFundSwitchTransfer(MutualFundInfoEntity funEntity)
        {
            _funEntity = funEntity;
            group = new ObservableCollection<MutualFundGroupName>();
            groupDupFirst = new ObservableCollection<MutualFundGroupName>();
            // The named controls exist only after InitializeComponent, so the visibility and
            // enabled settings must come after it.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LblNoDataTabBuy.IsVisible = false;
            // Stays disabled until OnSelected records a destination fund.
            btn_next.IsEnabled = false;
            if (funEntity != null)
            {
                if (funEntity.tranType == TransactionType.SwitchFund && funEntity.mutualFundInfoEntityTo != null)
                {
                    _mutualFundInfoEntityTo = funEntity.mutualFundInfoEntityTo;
                    assetFund = "";
                    displayAccountTypeFrom = funEntity.FundCode.GetValueOrDefault("").Trim();
                    // The Thai name is preferred when the app language is TH and the English name
                    // otherwise, each falling back to the other language.
                    displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? funEntity.FundNameTH.GetValueOrDefault(funEntity.FundNameEN.GetValueOrDefault("")).Trim() : funEntity.FundNameEN.GetValueOrDefault(funEntity.FundNameTH.GetValueOrDefault("")).Trim();
                    imageFrom = new Image { Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany) };
                    imageDefault = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
                    displayAccountTypeTo = MutualFundResources.SelectFund;
                }
                GetAssetCompImage();
                GetCurrencyAccountLabel();
                CheckAccList();
                // BindData runs off the UI thread and marshals its list changes through
                // Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    await BindData(MFFlowType.groupFund_FundType, false);
                });
            }
        }
        /// <summary>
        /// SubscribeMessagingCenterClose unsubscribes before it subscribes, so a page that appears
        /// several times still holds one handler per sender type.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SubscribeMessagingCenterClose();
        }
        /// <summary>
        /// Robo flows pop back to the robo subscription or advisor page, and if popping throws, the
        /// page stays where it is. All other flows remove this page.
        /// </summary>
        async void SyrorelTransactionHeaderView_BackButtonClicked(object sender, EventArgs e)
        {
            if (_funEntity.IsRobo)
            {
                if (_funEntity.IsInvestingSup)
                {
                    try
                    {
                        await NavigationUtils.PopToPage<RoboInvestingSubscriptionPage>(Application.Current.MainPage.Navigation);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        await NavigationUtils.PopToPage<RoboSmartAdvisor_New>(Application.Current.MainPage.Navigation);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            else
            {
                SendMessagingCenterClose();
            }
        }
        async void SyrorelTransactionHeaderView_FromAccountImageClicked(object sender, EventArgs e)
        {
        }
        async void SyrorelTransactionHeaderView_ToAccountImageClicked(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Acts only for a switch. The redemption page subscribes to MSG_Close for any sender type
        /// with itself as subscriber and removes itself when the message arrives. The waiting sign
        /// is taken down after the push completes.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            if (_funEntity.tranType == TransactionType.SwitchFund)
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (_mutualFundInfoEntityTo == null || string.IsNullOrEmpty(_mutualFundInfoEntityTo.FundCode))
                {
                    // Gives the next page a non-null, empty destination object when no fund code
                    // has been chosen.
                    _funEntity.mutualFundInfoEntityTo = new MutualFundInfoEntity();
                    MutualFundRedemptionBy pageRedeemBy = new MutualFundRedemptionBy(_funEntity, null, null, false);
                    MessagingCenter.Subscribe<object>(pageRedeemBy, MSG_Close, (s) =>
                    {
                        pageRedeemBy.Navigation.RemovePage(pageRedeemBy);
                    });
                    await Navigation.PushAsync(pageRedeemBy);
                }
                else
                {
                    MutualFundRedemptionBy pageRedeemBy = new MutualFundRedemptionBy(_funEntity, null, null, false);
                    MessagingCenter.Subscribe<object>(pageRedeemBy, MSG_Close, (s) =>
                    {
                        pageRedeemBy.Navigation.RemovePage(pageRedeemBy);
                    });
                    await Navigation.PushAsync(pageRedeemBy);
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Removes this page from its navigation stack directly; no message is posted.
        /// </summary>
        void SendMessagingCenterClose()
        {
            Navigation.RemovePage(this);
        }
        /// <summary>
        /// Registers one handler for each of the five sender types that can end the flow; every one
        /// of them removes this page.
        /// </summary>
        void SubscribeMessagingCenterClose()
        {
            MessagingCenter.Unsubscribe<TransferPage>(this, MSG_Close);
            MessagingCenter.Unsubscribe<WebViewPage>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundResult>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundRedemptionBy>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundRiskAssesment>(this, MSG_Close);
            MessagingCenter.Subscribe<TransferPage>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
            MessagingCenter.Subscribe<WebViewPage>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
            MessagingCenter.Subscribe<MutualFundResult>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
            MessagingCenter.Subscribe<MutualFundRedemptionBy>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
            MessagingCenter.Subscribe<MutualFundRiskAssesment>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
        }
        /// <summary>
        /// For a buy from an account, a credit card shows its available limit and any other account
        /// type shows GetDisplayBalance, both as N2 with invariant culture, so 12345.6 gives
        /// "12,345.60". For a sell it shows UnitBAL as N4 plus the unit label, so 1234.5 gives
        /// "1,234.5000" and the label. For a switch neither branch runs and displayAccAvailBal
        /// stays unset. Any exception leaves the label as it was.
        /// </summary>
        public void GetCurrencyAccountLabel()
        {
            try
            {
                if (_funEntity.tranType == TransactionType.BuyFund && _funEntity.accEntity != null)
                {
                    _accEntity = _funEntity.accEntity;
                    decimal? balance = AccountUtils.GetDisplayBalance(_accEntity);
                    if (_accEntity.AccType == AccountType.CreditCard)
                    {
                        // A missing limit becomes 0.00, so for a card only IsError blanks the
                        // label.
                        balance = _accEntity.AvailCreditLimit.GetValueOrDefault(0.00m);
                        if (!balance.HasValue || _accEntity.IsError())
                        {
                            displayAccAvailBal = "";
                        }
                        else
                        {
                            displayAccAvailBal = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        displayAccAvailBal = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                    }
                }
                else if (_funEntity.tranType == TransactionType.SellFund && _funEntity.accEntity != null)
                {
                    displayAccAvailBal = string.Format("{0:N4}", _funEntity.UnitBAL) + " " + MutualFundResources.Unit;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// The destination starts with the default company icon until OnSelected replaces it with
        /// the chosen fund's icon.
        /// </summary>
        public void GetAssetCompImage()
        {
            try
            {
                imageTo = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Counts the accounts that may fund a purchase. Saving, Current and eSaving are allowed by
        /// default; buying from a card drops Saving and eSaving, adds CreditCard and appends one
        /// KeyinCC entry. Example: with Saving, Current and CreditCard accounts, the card case
        /// gives Current, CreditCard and KeyinCC, which is 3, and the other case gives Saving and
        /// Current, which is 2. It returns 0 on any exception, such as a null list.
        /// </summary>
        public static int GetAccountList(AccountList accountList, MutualFundInfoEntity mutualFundInfoEntity)
        {
            List<AccountEntity> listAcc = new List<AccountEntity>();
            List<AccountType> allowAccType = new List<AccountType>();
            var totalAccount = 0;
            try
            {
                allowAccType.AddRange(new AccountType[] { AccountType.Saving, AccountType.Current, AccountType.eSaving });
                if (mutualFundInfoEntity.BuyFromCreditCard)
                {
                    allowAccType.Add(AccountType.CreditCard);
                    allowAccType.Remove(AccountType.Saving);
                    allowAccType.Remove(AccountType.eSaving);
                    allowAccType.Remove(AccountType.DSaving);
                }
                listAcc = accountList.Account.Where(acc => allowAccType.Contains(acc.AccType)).ToList();
                if (mutualFundInfoEntity.BuyFromCreditCard)
                {
                    listAcc.Add(new AccountEntity
                    {
                        AccType = AccountType.KeyinCC,
                        AccGroup = AccountGroup.Owner,
                    });
                }
                totalAccount = listAcc.Count;
            }
            catch (Exception)
            {

            }
            return totalAccount;
        }
        async void CheckAccList()
        {
            // The fourth argument depends only on BuyFromCreditCard.
            AccountList accounts_ = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, _funEntity.BuyFromCreditCard ? 6 : 5, false);
            _accList = accounts_;
            // The multi-account icon is shown only for a buy with more than one eligible account.
            if (GetAccountList(_accList, _funEntity) > 1 && _funEntity.tranType == TransactionType.BuyFund)
            {
                displayMultiAccIcon = new Image { Source = ImageSource.FromResource("BrasaRex.Images.Transfer.MF_selectAcc.png") };
            }
            // Assigned after the await, so bindings only see the header properties once the
            // account query has returned.
            BindingContext = this;
        }
        /// <summary>
        /// isSearch suppresses the waiting sign while the user types. Each outcome ends on the main
        /// thread either with the grouped list shown or with the no-data label shown and the list
        /// hidden, and the waiting sign is removed in each case.
        /// </summary>
        async Task BindData(MFFlowType groupType, bool isSearch)
        {
            try
            {
                if (!isSearch)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                }
                // Fetched only on the first call; every later call, including each search, reuses
                // the cached list.
                mfList = mfList == null ? await connection.ListFundInfoByFundName(null, false) : mfList;
                if (!mfList.IsError() && mfList.FundInfo != null && mfList.FundInfo.Count > 0)
                {
                    // Returns either a filtered copy or the cached mfList object itself.
                    MutualFundInfoList mutualFundInfoList = SearchFund();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!mutualFundInfoList.IsError() && mutualFundInfoList.FundInfo != null && mutualFundInfoList.FundInfo.Count > 0)
                        {
                            if (!listDataGroupAsset.IsVisible)
                            {
                                listDataGroupAsset.IsVisible = true;
                            }
                            if (LblNoDataTabBuy.IsVisible)
                            {
                                LblNoDataTabBuy.IsVisible = false;
                            }
                            // Previous groups and the utility cache are cleared before rebuilding.
                            group.Clear();
                            MutualFundUtils.ClearCache();

                            CurrentGroupFolwType = MFFlowType.groupFund_FundType;

                            #region CalculateAssetFund
                            // Restricts the funds to the source fund's asset company whatever the
                            // search text is. When SearchFund returned mfList itself, this
                            // assignment also replaces the cached FundInfo, so later searches see
                            // only this company's funds.
                            mutualFundInfoList.FundInfo = mutualFundInfoList.FundInfo.Where(x => x.AssetCompany == _funEntity.AssetCompany).ToList();
                            // After the filter above, the first group holds this company's funds,
                            // and it is the only one used.
                            var dataFundGroup = await MutualFundUtils.GetFundInfoGroupByAssetCompanyWithHeader(mutualFundInfoList.FundInfo);
                            if (dataFundGroup.Count > 0)
                            {
                                List<MutualFundInfoEntity> newMutualFunInfo = new List<MutualFundInfoEntity>();
                                foreach (MutualFundInfoEntity mf in dataFundGroup[0])
                                {
                                    // Excludes the source fund, comparing codes after lower-casing
                                    // and trimming.
                                    if (mf.AssetCompany == _funEntity.AssetCompany && mf.FundCode.ToLower().Trim() != _funEntity.FundCode.ToLower().Trim())
                                    {
                                        newMutualFunInfo.Add(mf);
                                    }
                                }
                                // Each fund-type group is given the company names so that
                                // CheckExpand can emit the company header above the first group.
                                var infoGroups = await MutualFundUtils.GetFundInfoGroupFundTypeWithHeader(newMutualFunInfo);
                                foreach (var infoGroup in infoGroups)
                                {
                                    infoGroup.AssetCompanyNameEN = dataFundGroup[0].AssetCompanyNameEN;
                                    infoGroup.AssetCompanyNameTH = dataFundGroup[0].AssetCompanyNameTH;
                                    group.Add(infoGroup);
                                }
                                CheckExpand(CurrentGroupFolwType);
                                // CheckExpand sets assetFund as it runs; it is cleared again so
                                // the next rebuild starts fresh.
                                assetFund = "";
                            }
                            #endregion
                            #region Calculate FundType
                            else
                            {
                                // No company group came back, so the page shows its empty state.
                                group.Clear();
                                MutualFundUtils.ClearCache();
                                AssetCompanyNames = "";
                                if (!LblNoDataTabBuy.IsVisible)
                                {
                                    LblNoDataTabBuy.IsVisible = true;
                                }
                                if (listDataGroupAsset.IsVisible)
                                {
                                    listDataGroupAsset.IsVisible = false;
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            group.Clear();
                            MutualFundUtils.ClearCache();
                            AssetCompanyNames = "";
                            if (!LblNoDataTabBuy.IsVisible)
                            {
                                LblNoDataTabBuy.IsVisible = true;
                            }
                            if (listDataGroupAsset.IsVisible)
                            {
                                listDataGroupAsset.IsVisible = false;
                            }
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        group.Clear();
                        MutualFundUtils.ClearCache();
                        AssetCompanyNames = "";
                        if (!LblNoDataTabBuy.IsVisible)
                        {
                            LblNoDataTabBuy.IsVisible = true;
                        }
                        if (listDataGroupAsset.IsVisible)
                        {
                            listDataGroupAsset.IsVisible = false;
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
            }
            catch (Exception)
            {
                // Covers failures before any work was handed to the main thread.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Search text shorter than three characters returns the whole cached mfList, the same
        /// object. Longer text keeps the funds whose code contains it, ignoring case, and drops the
        /// source fund; "abc" matches "XABC-A" but not "AB-C". On an exception it falls back to
        /// mfList.
        /// </summary>
        MutualFundInfoList SearchFund()
        {
            var mutualInfoList = new MutualFundInfoList()
            {
                FundInfo = new List<MutualFundInfoEntity>()
            };

            string txtSearch;
            try
            {
                txtSearch = SearchText.GetValueOrDefault("").Trim();
                if (!string.IsNullOrEmpty(txtSearch) && txtSearch.Length >= 3)
                {
                    mutualInfoList.FundInfo = mfList.FundInfo.Where(x => x.FundCode.ToLower().IndexOf(txtSearch.ToLower(), StringComparison.OrdinalIgnoreCase) != -1 && x.FundCode.ToLower().Trim() != _funEntity.FundCode.ToLower().Trim()).ToList();
                    return mutualInfoList;
                }
            }
            catch (Exception)
            {
            }

            return mfList;
        }
        /// <summary>
        /// Builds one display entry per group. Only an entry whose company name differs from
        /// assetFund becomes a header with IsAsset and the localized company name, and because
        /// BindData gives every group the same company, only the first does. Example: with Equity
        /// expanded and Bond collapsed, the entries are a header Equity entry with the up arrow and
        /// its funds, then a Bond entry with the down arrow and no funds.
        /// </summary>
        void CheckExpand(MFFlowType mFFlowType)
        {
            groupDup = new ObservableCollection<MutualFundGroupName>();
            var index = 0;
            foreach (MutualFundGroupName mutualFundGroupName in group)
            {
                MutualFundGroupName mutualFundGroupName1 = new MutualFundGroupName();
                #region AssetCompanyName
                if (assetFund != mutualFundGroupName.AssetCompanyNameEN.Trim())
                {
                    if (!mutualFundGroupName1.IsAsset)
                    {
                        mutualFundGroupName1.IsAsset = true;
                    }
                    mutualFundGroupName1.AssetCompanyNameEN = mutualFundGroupName.AssetCompanyNameEN.Trim();
                    mutualFundGroupName1.AssetCompanyNameTH = mutualFundGroupName.AssetCompanyNameTH.Trim();
                    // The English name is used when the language is EN and the Thai name in every
                    // other case.
                    mutualFundGroupName1.AssetCompanyName = PrinoMex.Current.Language.ToUpper() == "EN" ? mutualFundGroupName.AssetCompanyNameEN.Trim() : mutualFundGroupName.AssetCompanyNameTH.Trim();
                    assetFund = mutualFundGroupName1.AssetCompanyNameEN;
                    AssetCompanyNames = mutualFundGroupName1.AssetCompanyName;
                }
                else if (mutualFundGroupName1.IsAsset)
                {
                    mutualFundGroupName1.IsAsset = false;
                }
                #endregion
                mutualFundGroupName1.FundGroupName = mutualFundGroupName.FundGroupName.Trim();
                mutualFundGroupName1.StateExpand = ImageSource.FromResource("BrasaRex.Images.MutualFund.MF_utilityDown.png");
                // Funds are copied only into expanded groups, so a collapsed group shows its
                // header alone.
                if (mutualFundGroupName.IsExpand)
                {
                    mutualFundGroupName1.StateExpand = ImageSource.FromResource("BrasaRex.Images.MutualFund.MF_utilityUP.png");
                    foreach (MutualFundInfoEntity mutualFundInfoEntity in mutualFundGroupName.ToList())
                    {
                        MutualFundInfoEntity mutualFundInfoEntity1 = new MutualFundInfoEntity();
                        // After this assignment mutualFundInfoEntity1 refers to the original
                        // entity, so the trims below change the objects shared with group.
                        mutualFundInfoEntity1 = mutualFundInfoEntity;
                        mutualFundInfoEntity1.FundNameEN = mutualFundInfoEntity.FundNameEN.Trim();
                        mutualFundInfoEntity1.FundNameTH = mutualFundInfoEntity.FundNameTH.Trim();
                        mutualFundGroupName1.Add(mutualFundInfoEntity1);
                    }
                }
                groupDup.Add(mutualFundGroupName1);
                index++;
            }
            // The new entries are bound only when the first one carries a company name; otherwise
            // the list keeps its previous ItemsSource and groupDup points back to it.
            if (groupDup.Count > 0 && !groupDup[0].AssetCompanyName.IsNullOrEmpty())
            {
                listDataGroupAsset.ItemsSource = groupDup;
                groupDupFirst = groupDup;
            }
            else
            {
                groupDup = groupDupFirst;
            }
        }
        /// <summary>
        /// Restores the unfocused colour and notifies the binding by name.
        /// </summary>
        void OnUnFocused(object sender, FocusEventArgs e)
        {
            Colorline = WhiteLineColor;
            OnPropertyChanged("Colorline");
        }
        void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = YellowColor;
            OnPropertyChanged("Colorline");
        }
        /// <summary>
        /// Rebinds when the cached list has funds and the text is at least three characters long,
        /// or when the text is cleared. Lengths one and two do nothing, so typing "a" then "ab"
        /// keeps the old results, "abc" filters, and deleting back to "" lists the funds again.
        /// Before mfList has loaded, only clearing the text triggers a rebind.
        /// </summary>
        protected void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if ((mfList != null && mfList != null && mfList.FundInfo.Count > 0 && e.NewTextValue.Length >= 3) || e.NewTextValue.Length == 0)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await BindData(MFFlowType.groupFund_FundType, true);
                    });
                }
                OnPropertyChanged("mutualfundList");
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The choice is stored both in _funEntity, which the next page reads, and in
        /// _mutualFundInfoEntityTo, which Button_Clicked checks.
        /// </summary>
        async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                ListView listView = (ListView)sender;
                if (e.SelectedItem != null)
                {
                    MutualFundInfoEntity mutualFundInfoEntity = ((MutualFundInfoEntity)e.SelectedItem);
                    _funEntity.mutualFundInfoEntityTo = mutualFundInfoEntity;
                    _mutualFundInfoEntityTo = mutualFundInfoEntity;
                    // Clearing the selection lets the same row fire again; the event that this
                    // raises has a null item and is ignored by the check above.
                    listView.SelectedItem = null;
                    displayAccountTypeTo = mutualFundInfoEntity.FundCode.GetValueOrDefault("").Trim();
                    displayAccountNoTo = PrinoMex.Current.Language.ToUpper() == "TH" ? mutualFundInfoEntity.FundNameTH.GetValueOrDefault(mutualFundInfoEntity.FundNameEN.GetValueOrDefault("")).Trim() : mutualFundInfoEntity.FundNameEN.GetValueOrDefault(mutualFundInfoEntity.FundNameTH.GetValueOrDefault("")).Trim();
                    imageTo = new Image { Source = MutualFundUtils.GetAssetCompImage(mutualFundInfoEntity.AssetCompany) };
                    OnPropertyChanged("displayAccountTypeTo");
                    OnPropertyChanged("displayAccountNoTo");
                    OnPropertyChanged("imageTo");
                    if (!btn_next.IsEnabled)
                    {
                        btn_next.IsEnabled = true;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Walks the header's visual tree: the first child of the tapped StackLayout is an
        /// AbsoluteLayout, and the first child of that is the title label, whose BindingContext is
        /// a groupDup entry. Its index toggles the matching group in group, and assetFund is
        /// cleared so the rebuild emits the company header again. Cast failures or an index of -1
        /// end in the empty catch.
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                Label lblAssetCompanyTitle = ((Label)((AbsoluteLayout)((StackLayout)sender).Children[0]).Children[0]);
                MutualFundGroupName items = lblAssetCompanyTitle.BindingContext as MutualFundGroupName;
                var index = groupDup.IndexOf(items);
                group[index].IsExpand = !group[index].IsExpand;
                assetFund = "";
                CheckExpand(CurrentGroupFolwType);
            }
            catch
            {
            }
        }
        /// <summary>
        /// On iOS only, the tapped cell flashes the frame colour for 300 ms and then returns to the
        /// list colour.
        /// </summary>
        async void ViewCell_Tapped(System.Object sender, System.EventArgs e)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                ViewCell viewCell = (ViewCell)sender;
                if (viewCell.View != null)
                {
                    viewCell.View.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["WhiteGrayFrameColor"];
                    await Task.Delay(300);
                    viewCell.View.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["WhiteGrayListviewColor"];
                }
            }
        }

    }
}
