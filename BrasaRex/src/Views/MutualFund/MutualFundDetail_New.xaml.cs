/*
 * Shows one mutual fund's details for a given account, with actions to subscribe, redeem, switch,
 * add to the wishlist, open the statement and open an external link. Each time the page appears,
 * MappingData runs on a background task. It loads the fund record into fundEntity and the
 * customer's holding into custfundEntity, copies formatted values into bindable properties on the
 * main thread, then builds the two quick-action bars through BindBtnData. The transaction handlers
 * read and change the shared fundEntity, so they rely on MappingData having filled it first. The
 * page removes itself from the navigation stack when a MutualFundResult sends the close message.
 */
using System;
using Xamarin.Forms;
using BrasaRex.SAL;
using BrasaRex.SAL.CallAPI;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using BrasaRex.DAL;
using BrasaRex.Services;
using BrasaRex.Views.Robo;
using System.Collections.Generic;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using System.Reflection;
using BrasaRex.DTO;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundDetail_New : ContentPage
    {
        /// <summary>
        /// Message name that SubscribeMessagingCenterClose listens for from MutualFundResult
        /// senders.
        /// </summary>
        const string MSG_Close = "CLOSE_MF_FLOW";

        /// <summary>
        /// Backing field for GainLoss.
        /// </summary>
        string _gainloss;
        public string MFAccount { get; set; }

        public string FundCode { get; set; }

        public string FundName { get; set; }

        public string NAV { get; set; }

        public string NAVValue { get; set; }

        public decimal PortVal { get; set; }

        public decimal UnitVal { get; set; }

        public decimal SizeVal { get; set; }

        public decimal RiskLevelVal { get; set; }

        public decimal OfferPriceVal { get; set; }

        public decimal BidPriceVal { get; set; }

        public decimal SwitchInPriceVal { get; set; }
        public decimal SwitchOutPriceVal { get; set; }

        public string AboutVal { get; set; }

        public decimal ReadyToRedeem { get; set; }



        public bool IsLTF_FundCode { get; set; }

        /// <summary>
        /// Month span passed as text to BindingGraph at the end of MappingData; defaults to 3.
        /// </summary>
        public int monthGraph { get; set; } = 3;

        public string H1 { get; set; }

        /// <summary>
        /// Evaluated on every read, so each use returns the current local time, not the time the
        /// page was built.
        /// </summary>
        public DateTime Hdate
        {
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Colour of the gain/loss indicator. MappingData sets it to green, then to red when the
        /// NAV change is negative. The setter raises change notification so bound views repaint.
        /// </summary>
        Color _btncolor;
        public Color btnColor
        {
            get
            {
                return _btncolor;
            }

            set
            {
                _btncolor = value;
                OnPropertyChanged("btnColor");
            }
        }

        /// <summary>
        /// Holds the NAV change text exactly as received from the fund record; setting it notifies
        /// bindings.
        /// </summary>
        public string GainLoss
        {
            get
            {
                return _gainloss;
            }

            set
            {
                _gainloss = value;
                OnPropertyChanged("GainLoss");
            }
        }

        public string GainLossPer { get; set; }

        /// <summary>
        /// Whether the account holds this fund, taken from CheckHasFund in MappingData. BindBtnData
        /// uses it to choose between redeem and switch, or the wishlist button.
        /// </summary>
        bool hasFund { get; set; }

        bool isFav { get; set; }
        /// <summary>
        /// Taken from PrinoMex.Current once, when the page is constructed; the fund, holding and
        /// favourite calls all go through it.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// Fund record assigned by MappingData and shared with the action handlers, which set its
        /// tranType and account before handing it to WebViewPage.
        /// </summary>
        MutualFundInfoEntity fundEntity { get; set; }

        /// <summary>
        /// Customer holding for FundCode and MFAccount; its portfolio value and units are copied
        /// into fundEntity only when hasFund is true.
        /// </summary>
        MutualFundCutomerEntity custfundEntity { get; set; }

        bool _isShowFillter { get; set; }
        /// <summary>
        /// Decides whether BindBtnData adds the statement button to the detail bar.
        /// </summary>
        public bool IsShowFillter
        {
            get
            {
                return _isShowFillter;
            }

            set
            {
                _isShowFillter = value;
                OnPropertyChanged("IsShowFillter");
            }
        }

        bool _isVisibleStatement { get; set; }

        /// <summary>
        /// The constructor sets this to the opposite of IsVisibleConclude, so the robo flag shows
        /// one section or the other.
        /// </summary>
        public bool IsVisibleStatement
        {
            get
            {
                return _isVisibleStatement;
            }

            set
            {
                _isVisibleStatement = value;
                OnPropertyChanged("IsVisibleStatement");
            }
        }

        private bool _isVisibleConclude { get; set; }
        public bool IsVisibleConclude
        {
            get
            {
                return _isVisibleConclude;
            }

            set
            {
                _isVisibleConclude = value;
                OnPropertyChanged("IsVisibleConclude");
            }
        }

        string _Url { get; set; }
        /// <summary>
        /// Address opened by the conclude button; BindBtnData adds that button only when this is
        /// not null or empty.
        /// </summary>
        public string Url
        {
            get
            {
                return _Url;
            }

            set
            {
                _Url = value;
                OnPropertyChanged("Url");
            }
        }

        /// <summary>
        /// True for the robo flow. It turns on access logging, uses the back text on the navigation
        /// bar, and chooses which robo page an error returns to.
        /// </summary>
        bool _isrobo;
        /// <summary>
        /// Copied onto fundEntity. When true, BindBtnData is given hasfund false, and errors pop
        /// back to RoboInvestingSubscriptionPage.
        /// </summary>
        bool _isInvestingSup;

        /// <summary>
        /// Copied into fundEntity.FixAmount by MappingData.
        /// </summary>
        decimal _fixAmount = 0.00M;
        /// <summary>
        /// Changed only when a robo caller passes isTransfer. When false, every transaction handler
        /// shows the interim alert with robo text instead of navigating, and the main action bar is
        /// hidden.
        /// </summary>
        bool _isTransfer = true;

        /// <summary>
        /// Copied into fundEntity.moduleCode by MappingData.
        /// </summary>
        ModuleCode _moduleCode;

        /// <summary>
        /// Leaves FundCode, MFAccount and BindingContext unset; only the other constructor prepares
        /// the page for a specific fund.
        /// </summary>
        public MutualFundDetail_New()
        {

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SubscribeMessagingCenterClose();
        }
        /// <summary>
        /// Stores the fund, the account and the flow flags, builds the UI, then binds the page to
        /// itself. For example, isRobo true with isTransfer false shows the conclude section, puts
        /// the back text on the navigation bar and later hides the main action bar. When isRobo is
        /// false, the isTransfer argument is ignored and _isTransfer stays true.
        /// </summary>
        public MutualFundDetail_New(string fundcode, string mfaccno, bool isshowfillter = true, bool isRobo = true, string url = "", bool isInvestingSup = false, decimal fixAmount = 0.00M, bool isTransfer = true, ModuleCode moduleCode = ModuleCode.None)
        {
            FundCode = fundcode;
            MFAccount = mfaccno;
            IsVisibleConclude = isRobo;
            IsVisibleStatement = !isRobo;
            // A null or empty url is kept as it is. Otherwise surrounding spaces are trimmed, so
            // the emptiness check and the later Uri build both see the bare address.
            Url = string.IsNullOrEmpty(url) ? url : url.Trim();
            IsShowFillter = isshowfillter;
            _isrobo = isRobo;
            _isInvestingSup = isInvestingSup;
            _fixAmount = fixAmount;
            _moduleCode = moduleCode;


            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Only the robo flow takes the caller's transfer choice and relabels the navigation
            // bar.
            if (isRobo)
            {
                _isTransfer = isTransfer;
                CustomNavigationBar.Text = StringResources.button_back;
            }

            BindingContext = this;
            // Both constructors subscribe, so the page reacts to the close message however it was
            // created.
            SubscribeMessagingCenterClose();
        }
        /// <summary>
        /// Becomes true only after MappingData has completed; from then on, later appearances skip
        /// reloading.
        /// </summary>
        bool isLoading = false;
   
        /// <summary>
        /// Starts the load on a thread-pool task and returns at once; MappingData posts its UI
        /// updates back to the main thread itself.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(async () =>
            {
                if (!isLoading)
                {
                    await MappingData();
                    isLoading = true;
                }

            });

            // Builds a local list of three identical headlines dated today; the list does not
            // leave this method.
            MutualFundRelatedNewsList relatedNews = new MutualFundRelatedNewsList()
            {
                Related =
               new List<MutualFundRelatedNewsEntity>()
               {
                   new MutualFundRelatedNewsEntity()
                   {
                       RelatedNews = "Commercial banks start reserving cash for their ATMs",
                       RelatedNewsDetail = Hdate.ToString("dd MMM yyyy")
                   },
                   new MutualFundRelatedNewsEntity()
                   {
                       RelatedNews = "Commercial banks start reserving cash for their ATMs",
                       RelatedNewsDetail = Hdate.ToString("dd MMM yyyy")
                   },
                   new MutualFundRelatedNewsEntity()
                   {
                       RelatedNews = "Commercial banks start reserving cash for their ATMs",
                       RelatedNewsDetail = Hdate.ToString("dd MMM yyyy")
                   },
               }

            };

        }
        /// <summary>
        /// Runs CheckFlipOA first. Only when it returns true is the main account fetched and the
        /// buy disclaimer page pushed. The waiting sign is removed after the check, and again
        /// inside the main-thread callback.
        /// </summary>
        public async void SubscribeButton_Clicked(object sender, EventArgs e)
        {

            FullWaitingSign.ShowWaitingSign(this);

            // Set before CheckFlipOA so the check sees a buy transaction.
            fundEntity.tranType = TransactionType.BuyFund;
            bool doNext = await MutualFundUtils.CheckFlipOA(this, fundEntity, false);
            if (doNext)
            {
                fundEntity.accEntity = await MutualFundExtension.GetMainAccount(MFAccount);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Navigating needs both the fund's own transfer flag and the page's
                    // _isTransfer. Otherwise an alert shows: MutualFundResources text when the
                    // page allows transfers, and RoboResources text when it does not.
                    if (fundEntity.IsEnableTransfer && _isTransfer)
                    {
                        await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.Fund_Detail, MutualFundResources.Disclaimer, "", TransactionType.BuyFund, 1, MFWebViewMode.Disclaimer));
                    }
                    else
                    {
                        string message = _isTransfer ? MutualFundResources.Error_CheckFundInterim : RoboResources.Error_CheckFundInterim;
                        await DisplayAlert(null, message, "OK");
                    }

                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Looks up the sell account for MFAccount on a background task. On the main thread it then
        /// either shows the lookup error or pushes the sell disclaimer page.
        /// </summary>
        public void RedeemButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                fundEntity.tranType = TransactionType.SellFund;
                fundEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(MFAccount);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (fundEntity.IsEnableTransfer && _isTransfer)
                    {
                        // The account error is checked only when transfers are allowed; the alert
                        // branch ignores it.
                        if (fundEntity.accEntity.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, fundEntity.accEntity);
                        }
                        else
                        {
                            await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SellFund, 1, MFWebViewMode.Disclaimer));
                        }
                    }
                    else
                    {
                        string message = _isTransfer ? MutualFundResources.Error_CheckFundInterim : RoboResources.Error_CheckFundInterim;
                        await DisplayAlert(null, message, "OK");
                    }

                    FullWaitingSign.RemoveWaitingSign(this);

                });

            });
        }

        /// <summary>
        /// Sends the add-favourite request for FundCode on a background task and handles the result
        /// on the main thread.
        /// </summary>
        public void AddFavButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                // When the favourite has been added, the bar is rebuilt with isfav true, so the
                // button shows "added" and no longer responds to taps. A refused add shows its error.
                var result = await connection.AddFavoriteFund(connection.CustomerID, FundCode);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                        return;
                    }
                    BindBtnData(hasFund, true);
                });

            });
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Fetches the full fund list and fills in the switch target before pushing the switch
        /// disclaimer page.
        /// </summary>
        public void SwitchButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            fundEntity.tranType = TransactionType.SwitchFund;

            Task.Run(async () =>
            {
                var mfList = await MutualFundExtension.GetMutualFundInfo();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (fundEntity.IsEnableTransfer && _isTransfer)
                    {
                        // With a null or empty list, nothing is pushed and no alert is shown; the
                        // waiting sign is still removed below.
                        if (mfList != null && mfList.Count > 0)
                        {
                            fundEntity.mutualFundInfoEntityAll = mfList;

                            // Defaults to the first fund, then takes the first fund whose trimmed
                            // code differs, ignoring case, from this fund's code. For a list [A,
                            // B, C], fund A gets B and fund B gets A. If this fund's code is null,
                            // or every code matches, the first entry stays the target.
                            fundEntity.mutualFundInfoEntityTo = mfList[0];

                            foreach (var v in mfList)
                            {
                                if (fundEntity.FundCode != null && v.FundCode != null
                                    && !fundEntity.FundCode.Trim().Equals(v.FundCode.Trim(), StringComparison.OrdinalIgnoreCase))
                                {
                                    fundEntity.mutualFundInfoEntityTo = v;
                                    break;
                                }
                            }

                            await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SwitchFund, 1, MFWebViewMode.Disclaimer));

                        }
                    }
                    else
                    {
                        string message = _isTransfer ? MutualFundResources.Error_CheckFundInterim : RoboResources.Error_CheckFundInterim;
                        await DisplayAlert(null, message, "OK");
                    }


                    FullWaitingSign.RemoveWaitingSign(this);
                });

            });
        }

        /// <summary>
        /// Pushes the statement page for this account and fund; any exception from the push is
        /// caught and dropped.
        /// </summary>
        public async void OnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                fundEntity.tranType = TransactionType.SwitchFund;
                await Navigation.PushAsync(new MutualFundStatement(MFAccount, FundCode, FundName, null, null, false));

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds a Uri from Url and asks the platform to open it on a background task. Exceptions
        /// such as a malformed address are caught and dropped.
        /// </summary>
        public async void OnBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                await Task.Run(() =>
                {
                    Device.OpenUri(new Uri(this.Url));
                });
            }
            catch (Exception)
            {
            }
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Rebuilds both action bars from scratch. The main bar always has subscribe, then either
        /// redeem and switch when hasfund is true, or a single wishlist button. The detail bar
        /// holds conclude when Url is set and statement when IsShowFillter is true. Because each
        /// call clears the old bar, the method can run again after a favourite is added.
        /// </summary>
        private void BindBtnData(bool hasfund, bool isfav)
        {
            var buttonbarNonFund = new List<QuickActionButton>();

            // Icons are embedded resources loaded from this page's assembly.
            QuickActionButton subscribeBtn = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickSubscribeDetail.png", typeof(MutualFundDetail_New).GetTypeInfo().Assembly),
                MutualFundResources.ActionSubscribe,
                16,
                16,
                "",
                "");

            buttonbarNonFund.Add(subscribeBtn);

            var subscribeTapGestureRecognizer = new TapGestureRecognizer();
            subscribeTapGestureRecognizer.Tapped += SubscribeButton_Clicked;
            subscribeBtn.GestureRecognizers.Add(subscribeTapGestureRecognizer);

            if (hasfund)
            {

                QuickActionButton redeemBtn = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickRedeemDetail.png", typeof(MutualFundDetail_New).GetTypeInfo().Assembly),
                    MutualFundResources.ActionRedeem,
                    16,
                    16,
                    "",
                    "");

                buttonbarNonFund.Add(redeemBtn);

                QuickActionButton switchBtn = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickSwitchDetail.png", typeof(MutualFundDetail_New).GetTypeInfo().Assembly),
                    MutualFundResources.ActionSwitch,
                    16,
                    16,
                    "",
                    "");
                buttonbarNonFund.Add(switchBtn);

                var redeemTapGestureRecognizer = new TapGestureRecognizer();
                redeemTapGestureRecognizer.Tapped += RedeemButton_Clicked;
                redeemBtn.GestureRecognizers.Add(redeemTapGestureRecognizer);

                var switchTapGestureRecognizer = new TapGestureRecognizer();
                switchTapGestureRecognizer.Tapped += SwitchButton_Clicked;
                switchBtn.GestureRecognizers.Add(switchTapGestureRecognizer);
            }
            else
            {

                string favIconImage = "";
                string favIconTitle = "";
                bool showAddToWishList = true;
                // An added favourite shows the added icon and the wishlist title; otherwise the
                // add icon and the add title are used.
                if (isfav)
                {
                    favIconImage = "BrasaRex.Images.MutualFund.quickAddedWishList.png";
                    favIconTitle = MutualFundResources.Wishlist;
                    showAddToWishList = false;
                }
                else
                {
                    favIconImage = "BrasaRex.Images.MutualFund.quick_wishList.png";
                    favIconTitle = MutualFundResources.AddToWishlist;
                    showAddToWishList = true;
                }

                QuickActionButton addfavBtn = new QuickActionButton(ImageSource.FromResource(favIconImage, typeof(MutualFundDetail_New).GetTypeInfo().Assembly),
                    favIconTitle,
                   16,
                    16,
                    "",
                    "");

                buttonbarNonFund.Add(addfavBtn);

                // Only the not-yet-added state gets a tap handler, so tapping an added wishlist
                // button does nothing.
                if (showAddToWishList)
                {
                    var addFavTapGestureRecognizer = new TapGestureRecognizer();
                    addFavTapGestureRecognizer.Tapped += AddFavButton_Clicked;
                    addfavBtn.GestureRecognizers.Add(addFavTapGestureRecognizer);
                }
            }

            if (buttonbarNonFund.Count > 0)
            {
                // Existing children are cleared first, so repeated calls leave a single bar in the
                // layout.
                if (QuickActionBarLayout.Children.Count > 0)
                {
                    QuickActionBarLayout.Children.Clear();
                    QuickActionBarLayout.Children.Add(new
                    QuickActionBar(buttonbarNonFund),
                    new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.SizeProportional);
                }
                else
                {
                    QuickActionBarLayout.Children.Add(new
                    QuickActionBar(buttonbarNonFund),
                    new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.SizeProportional);
                }
            }
            else
            {
                QuickActionBarLayout.IsVisible = false;
            }

            var buttonbarHasFund = new List<QuickActionButton>();

            QuickActionButton conlude = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Common.groupRobo.png", typeof(MutualFundDetail_New).GetTypeInfo().Assembly),
               RoboResources.Robo_Conclude,
               16,
               16,
               "",
               "");

            // The tap handler is attached before the Url check; the button is shown only if Url is
            // set.
            TapGestureRecognizer conlude_Tapped = new TapGestureRecognizer();
            conlude_Tapped.Tapped += OnBrowser_Click;
            conlude.GestureRecognizers.Add(conlude_Tapped);

            if (!string.IsNullOrEmpty(Url))
            {
                buttonbarHasFund.Add(conlude);
            }

            QuickActionButton statement = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickStatement.png", typeof(MutualFundDetail_New).GetTypeInfo().Assembly),
               MutualFundResources.TitleStatementText,
               16,
               16,
               "",
               "");

            TapGestureRecognizer statement_Tapped = new TapGestureRecognizer();
            statement_Tapped.Tapped += OnFilter_Click;
            statement.GestureRecognizers.Add(statement_Tapped);

            if (IsShowFillter)
            {
                buttonbarHasFund.Add(statement);
            }

            // When neither conclude nor statement applies, the detail area is hidden rather than
            // left empty.
            if (buttonbarHasFund.Count > 0)
            {
                if (QuickActionDetail.Children.Count > 0)
                {
                    QuickActionDetail.Children.Clear();
                    QuickActionDetail.Children.Add(new
                    QuickActionBar(buttonbarHasFund),
                    new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.SizeProportional);
                }
                else
                {
                    QuickActionDetail.Children.Add(new
                    QuickActionBar(buttonbarHasFund),
                    new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.SizeProportional);
                }
            }
            else
            {
                QuickActionDetail.IsVisible = false;
            }
            // Applied last, so _isTransfer false hides the main bar whatever was built into it.
            QuickActionBarLayout.IsVisible = _isTransfer;
        }

        /// <summary>
        /// Removes this page from the navigation stack, rather than popping it, whenever any
        /// MutualFundResult sends MSG_Close.
        /// </summary>
        void SubscribeMessagingCenterClose()
        {
            MessagingCenter.Subscribe<MutualFundResult>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
        }

        /// <summary>
        /// Runs off the main thread. It loads the fund record, the customer's holding and the
        /// has-fund check, and copies the redeem figures. On a service error it shows the error and
        /// navigates away; otherwise it fills the bindable properties and builds the buttons on the
        /// main thread. Any exception ends the load quietly, and the finally block removes the
        /// waiting sign.
        /// </summary>
        async Task MappingData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                fundEntity = await connection.GetFundInfoByFundCode(FundCode);
                custfundEntity = await connection.GetFundCustomerByAccNo(FundCode, MFAccount);

                var ret = await MutualFundExtension.CheckHasFund(FundCode, MFAccount);
                hasFund = ret.Item1;

                // Each redeem figure is parsed only when present. A value that fails to parse
                // leaves that field unchanged instead of stopping the load.
                if (ret.Item2 != null)
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(ret.Item2.AllowRedeem))
                        try { fundEntity.AllowRedeem = decimal.Parse(ret.Item2.AllowRedeem); } catch { }

                    if (!ExtentionStaticClass.IsNullOrEmpty(ret.Item2.Redeemed))
                        try {
                            fundEntity.Redeemed = decimal.Parse(ret.Item2.Redeemed);
                        }
                        catch
                        {
                        }

                    if (!ExtentionStaticClass.IsNullOrEmpty(ret.Item2.BalanceRedeem))
                        try {
                            fundEntity.BalanceRedeem = decimal.Parse(ret.Item2.BalanceRedeem);
                        }
                        catch
                        {
                        }
                }

                // Access to the detail page is logged only in the robo flow.
                if (_isrobo)
                {
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.FUNDDETAIL);
                }

                // A fund error is shown in preference to a customer error. Robo flows then pop
                // back to the subscription or advisor page, and other flows go to the overview.
                if (fundEntity.IsError() || custfundEntity.IsError())
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (fundEntity.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, fundEntity);
                        }
                        else if (custfundEntity.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, custfundEntity);
                        }

                        if (_isrobo)
                        {
                            if(_isInvestingSup)
                            {
                                await NavigationUtils.PopToPage<RoboInvestingSubscriptionPage>(Application.Current.MainPage.Navigation);
                            }
                            else
                            {
                                await NavigationUtils.PopToPage<RoboSmartAdvisor_New>(Application.Current.MainPage.Navigation);
                            }
                        }
                        else
                        {
                            NavigationUtils.GoToOverviewPage();
                        }

                    });
                    return;
                }

                // Copies the page's flow flags into the shared record, which later travels to
                // WebViewPage.
                if (fundEntity != null)
                {

                    fundEntity.IsRobo = _isrobo;
                    fundEntity.IsInvestingSup = _isInvestingSup;
                    fundEntity.FixAmount = _fixAmount;
                    fundEntity.moduleCode = _moduleCode;

                    // Without a holding, the fund record keeps its own portfolio and unit values.
                    if (custfundEntity != null && hasFund)
                    {
                        fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                        fundEntity.UnitBAL = custfundEntity.UnitBAL;
                    }

                    fundEntity.MFAccountNo = MFAccount;
                    // Thai reads FundNameTH with FundNameEN passed as the default, and any other
                    // language does the reverse, with an empty string as the last default.
                    string fundname = PrinoMex.Current.Language.ToUpper() == "TH" ?
                    fundEntity.FundNameTH.GetValueOrDefault(fundEntity.FundNameEN.GetValueOrDefault("")) :
                                    fundEntity.FundNameEN.GetValueOrDefault(fundEntity.FundNameTH.GetValueOrDefault(""));

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        this.FundName = fundname.Trim();
                        OnPropertyChanged("FundName");

                        this.NAV = string.Format(RoboResources.Robo_NAVASOF, fundEntity.FundDate.ToDateShortYearStringFormat());
                        OnPropertyChanged("NAV");

                        // Formatted with grouping and four decimals; in a culture with comma
                        // grouping, 12345.6 becomes 12,345.6000.
                        this.NAVValue = fundEntity.NAV.GetValueOrDefault(0).ToString("#,##0.0000");
                        OnPropertyChanged("NAVValue");

                        this.PortVal = fundEntity.PortfolioVal.GetValueOrDefault(0);
                        OnPropertyChanged("PortVal");

                        this.UnitVal = fundEntity.UnitBAL.GetValueOrDefault(0);
                        OnPropertyChanged("UnitVal");

                        // A missing risk level, size or price falls back to "0" before parsing.
                        this.RiskLevelVal = int.Parse(fundEntity.RiskLevel.GetValueOrDefault("0"));
                        OnPropertyChanged("RiskLevelVal");

                        this.SizeVal = decimal.Parse(fundEntity.Size.GetValueOrDefault("0"));
                        OnPropertyChanged("SizeVal");

                        this.OfferPriceVal = decimal.Parse(fundEntity.Offer.GetValueOrDefault("0"));
                        OnPropertyChanged("OfferPriceVal");

                        this.BidPriceVal = decimal.Parse(fundEntity.BID.GetValueOrDefault("0"));
                        OnPropertyChanged("BidPriceVal");

                        this.SwitchInPriceVal = decimal.Parse(fundEntity.SwitchIn.GetValueOrDefault("0"));
                        OnPropertyChanged("SwitchInPriceVal");

                        this.SwitchOutPriceVal = decimal.Parse(fundEntity.SwitchOut.GetValueOrDefault("0"));
                        OnPropertyChanged("SwitchOutPriceVal");

                        this.AboutVal = PrinoMex.Current.Language.ToUpper() == "TH" ? fundEntity.AboutTH : fundEntity.AboutEN;
                        OnPropertyChanged("AboutVal");

                        // Drops the top and bottom margin when there is no about text.
                        AboutFund.Margin = AboutVal.IsNullOrEmpty() ? new Thickness(20, 0, 20, 0) : new Thickness(20);

                        H1 = "Commercial banks start reserving cash for their ATMs";
                        OnPropertyChanged("H1");

                        // GainLoss keeps the raw text, and its parsed value only picks the colour.
                        // A negative value such as "-0.0150" turns it red; zero or positive stays
                        // green.
                        GainLoss = fundEntity.NAVChange.GetValueOrDefault("0.0000");
                        Decimal gainloss_ = decimal.Parse(fundEntity.NAVChange.GetValueOrDefault("0"));

                        btnColor = (Color)Application.Current.Resources["GreenbtnColor"];

                        if (gainloss_ < 0)
                        {
                            btnColor = (Color)Application.Current.Resources["RedColor"];
                        }

                        OnPropertyChanged("hasFund");

                        // The favourite check is awaited before the buttons are built, so the
                        // wishlist button starts in the right state.
                        var fav = await MutualFundExtension.CheckIsFav(FundCode);
                        isFav = fav;
                        OnPropertyChanged("isFav");
                        // For the investing-subscription flow, hasfund is passed as false, so the
                        // main bar shows subscribe and the wishlist button.
                        if(fundEntity.IsInvestingSup)
                        {
                            BindBtnData(false, isFav);
                        }
                        else
                        {
                            BindBtnData(hasFund, isFav);
                        }
                        
                        BindingGraph(AccountType.MutualFund, FundCode, monthGraph.ToString());

                    });
                }
                else
                {
                    // Reached when the fund lookup returned no object; the error is shown and the
                    // user goes to the overview.
                    await ErrorUtils.ShowErrorDialog(this, fundEntity);
                    NavigationUtils.GoToOverviewPage();
                }

            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

    }
}
