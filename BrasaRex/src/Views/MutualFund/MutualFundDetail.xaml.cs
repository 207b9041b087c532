/*
 * Shows one mutual fund for one account and drives the buy, sell, switch, wishlist and statement
 * actions from that page. Each constructor stores the fund code, account and flow type and
 * subscribes to a close message so another page can take this one off the stack. OnAppearing
 * starts MappingData on a background task. BindBtnData builds the quick action bar and wires its
 * buttons to the click handlers below. Those handlers fill in the shared fundEntity, do their
 * server calls inside Task.Run, and switch back to the main thread with
 * Device.BeginInvokeOnMainThread before pushing the next page and removing the waiting sign.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundDetail : ContentPage
    {
        /// <summary>
        /// Connection taken from PrinoMex.Current when the page is created; AddFavButton_Clicked
        /// uses it for both the customer id and the call, while the other handlers read
        /// PrinoMex.Current.Connection directly.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Message name passed to SubscribeMessagingCenterClose; a MutualFundResult sender
        /// publishing it under this name makes the page remove itself.
        /// </summary>
        private const string MSG_Close = "CLOSE_MF_FLOW";
        private string _gainloss;
        private string _btntxt;
        private Color _btncolor;
        /// <summary>
        /// Guard for OnAppearing, which runs MappingData only while this is false and sets it to
        /// true after MappingData has completed, so appearances after the first finished load skip
        /// the reload.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Holds the robo fund entity passed to the RoboFundEntity constructor; the other
        /// constructors leave this empty default in place.
        /// </summary>
        public RoboFundEntity _fundcode = new RoboFundEntity();
        public MFFlowType FlowType { get; set; }
        public BreakerMenuEntity BreakerMenu = new BreakerMenuEntity();
        public FlipInfoEntity FlipInfo { get; set; } = new FlipInfoEntity();
        public string MFAccount { get; set; }
        public string FundCode { get; set; }
        public string FundName { get; set; }
        public string NAV { get; set; }
        public string NAVValue { get; set; }

        public decimal PortVal { get; set; }
        public decimal UnitVal { get; set; }
        public decimal SizeVal { get; set; }
        public int RiskLevelVal { get; set; }
        public decimal OfferPriceVal { get; set; }
        public decimal BidPriceVal { get; set; }
        public decimal SwitchInPriceVal { get; set; }
        public decimal SwitchOutPriceVal { get; set; }
        /// <summary>
        /// Only btnColor, GainLoss and btntxt raise OnPropertyChanged when set; the auto properties
        /// around them do not, so changing those after binding does not refresh the view.
        /// </summary>
        public Color btnColor
        {
            get
            {
                return this._btncolor;
            }
            set
            {
                _btncolor = value;
                OnPropertyChanged(nameof(btnColor));
            }
        }
        public string GainLoss
        {
            get
            {
                return this._gainloss;
            }
            set
            {
                _gainloss = value;
                OnPropertyChanged(nameof(GainLoss));
            }
        }
        public string btntxt
        {
            get
            {
                return this._btntxt;
            }
            set
            {
                _btntxt = value;
                OnPropertyChanged(nameof(btntxt));
            }
        }
        public string GainLossPer { get; set; }
        public string H1 { get; set; }

        /// <summary>
        /// Not stored: every read returns DateTime.Now, so two reads can differ.
        /// </summary>
        public DateTime Hdate
        {
            get
            {
                var now = DateTime.Now;
                return now;
            }
        }

        public string AboutVal { get; set; }
        public decimal ReadyToRedeem { get; set; }
        public bool IsLTF_FundCode { get; set; }

        /// <summary>
        /// hasFund is passed back into BindBtnData by AddFavButton_Clicked, so it must reflect
        /// whether the fund is held before the wishlist button is tapped; isSMA is set to true only
        /// by the RoboFundEntity constructor.
        /// </summary>
        private bool hasFund { get; set; }
        private bool hasFundFactSheet { get; set; }
        private bool isFav { get; set; }
        private bool isSMA { get; set; }
        private MutualFundInfoEntity fundEntity { get; set; }
        private MutualFundCutomerEntity custfundEntity { get; set; }

        /// <summary>
        /// Unlike the other three constructors, this one leaves BindingContext unset.
        /// </summary>
        public MutualFundDetail()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SubscribeMessagingCenterClose();
        }

        public MutualFundDetail(string fundcode, string mfaccno)
        {
            FundCode = fundcode;
            MFAccount = mfaccno;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            SubscribeMessagingCenterClose();
        }
        /// <summary>
        /// The account check below comes after InitializeComponent because btnbuysellswitch is a
        /// XAML-named element that exists only after that call.
        /// </summary>
        public MutualFundDetail(string fundcode, string mfaccno, MFFlowType mFFlow)
        {
            FundCode = fundcode;
            MFAccount = mfaccno;
            FlowType = mFFlow;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            SubscribeMessagingCenterClose();

            // With a null, empty or whitespace account number the action bar container is hidden,
            // so none of the buy, sell or switch buttons can be reached from this page.
            if (mfaccno.IsNullOrEmptyOrWhiteSpace())
            {
                if (btnbuysellswitch.IsVisible)
                {
                    btnbuysellswitch.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Marks the page as isSMA and trims the entity's FundCode into FundCode; a null entity or
        /// a null FundCode would throw here before InitializeComponent runs.
        /// </summary>
        public MutualFundDetail(RoboFundEntity fundcode, string mfaccno, MFFlowType mFFlow)
        {
            isSMA = true;
            FundCode = fundcode.FundCode.Trim();
            MFAccount = mfaccno;
            _fundcode = fundcode;
            FlowType = mFFlow;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

            SubscribeMessagingCenterClose();

            if (mfaccno.IsNullOrEmptyOrWhiteSpace())
            {
                if (btnbuysellswitch.IsVisible)
                {
                    btnbuysellswitch.IsVisible = false;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The task is not awaited, so OnAppearing returns at once and the page is shown before
            // MappingData finishes; an exception inside it is not observed here.
            Task.Run(async () =>
            {
                if (isLoading == false)
                {
                    await MappingData();
                    isLoading = true;
                }
            });

            MutualFundRelatedNewsList mutualFundRelatedNewsList = new MutualFundRelatedNewsList();
            mutualFundRelatedNewsList.Related = new List<MutualFundRelatedNewsEntity>() { new MutualFundRelatedNewsEntity { RelatedNews = "Commercial banks start reserving cash for their ATMs", RelatedNewsDetail = this.Hdate.ToString("dd MMM yyyy") }, new MutualFundRelatedNewsEntity { RelatedNews = "Commercial banks start reserving cash for their ATMs", RelatedNewsDetail = this.Hdate.ToString("dd MMM yyyy") }, new MutualFundRelatedNewsEntity { RelatedNews = "Commercial banks start reserving cash for their ATMs", RelatedNewsDetail = this.Hdate.ToString("dd MMM yyyy") } };
        }

        /// <summary>
        /// async void event handler; the outer catch keeps a failing call from escaping and clears
        /// the waiting sign.
        /// </summary>
        public async void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each menu action first asks PrinoMex.Current.isCircuitBreaker whether
                // that menu is open; the string is the menu id ("27" buy, "28" sell, "29" switch,
                // "31" account opening), and nothing below runs unless it returns true.
                if (PrinoMex.Current.isCircuitBreaker("27", this, true, "MENU"))
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // CheckFlipOA receives fundEntity with the buy transaction type and this fund
                    // code, and its result picks between the buy disclaimer page and the account
                    // opening flow below.
                    fundEntity.tranType = TransactionType.BuyFund;
                    fundEntity.FundCode = FundCode;
                    bool isPassed = await MutualFundUtils.CheckFlipOA(this, fundEntity, true);

                    // The rule check is sent with this account, this fund and the fixed
                    // transaction code, and its answer lands in rulefund.
                    MutualFundRuleEntity rulefund = new MutualFundRuleEntity();
                    ParamMutualFundRule param_check = new ParamMutualFundRule();
                    param_check.AccountNo = MFAccount;
                    param_check.TransCode = "72";
                    param_check.FundCode = FundCode;
                    // StartNew with an async lambda returns a Task<Task>; awaiting it yields the
                    // inner task, and awaiting that inner task waits until rulefund has been
                    // assigned from CheckAccountAndFundRule.
                    var task2 = await Task.Factory.StartNew(async () =>
                    {
                        rulefund = await PrinoMex.Current.Connection.CheckAccountAndFundRule(param_check);
                    });
                    await task2;
                    // When the rule check reports an error, neither branch runs and only the
                    // waiting sign is removed; a non-empty AccountKnowType shows a notice that has
                    // a single button, after which the flow continues.
                    if (!rulefund.IsError())
                    {
                        if (!string.IsNullOrEmpty(rulefund.AccountKnowType))
                        {
                            await DisplayAlert("คุณอยู่ในกลุ่มลูกค้าที่มีความเสี่ยงในการทำธุรกรรมออนไลน์", "เพื่อเป็นการแจ้งเพื่อทราบ", "ทำรายการต่อ");
                        }
                        if (isPassed)
                        {
                            // The buy menu is checked again here, after the rule check and any
                            // notice have been awaited, before the account lookup and navigation.
                            if (PrinoMex.Current.isCircuitBreaker("27", this, true, "MENU"))
                            {
                                await Task.Run(async () =>
                                {
                                    // The main account lookup runs on the background thread; the
                                    // page push must then run on the main thread, so it is posted
                                    // through BeginInvokeOnMainThread.
                                    fundEntity.accEntity = await MutualFund.MutualFundExtension.GetMainAccount(this.MFAccount);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.Fund_Detail, MutualFundResources.Disclaimer, "", TransactionType.BuyFund, 1, MFWebViewMode.Disclaimer));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                });
                            }
                        }
                        else
                        {
                            // Not passed by CheckFlipOA: the account opening flow is offered
                            // instead, gated by its own menu id.
                            if (PrinoMex.Current.isCircuitBreaker("31", this, true, "MENU"))
                            {
                                await Task.Run(async () =>
                                {
                                    // Fresh FundDetail and MFAODetail objects are created on each
                                    // tap, so values from an earlier tap are not carried into the
                                    // flip page.
                                    FlipInfo.FundDetail = new MutualFundInfoEntity();
                                    FlipInfo.MFAODetail = new MFAOInfoEntity();
                                    
                                    FlipInfo.FundDetail.accEntity = await MutualFund.MutualFundExtension.GetMainAccount(this.MFAccount);
                                    var checkList = await PrinoMex.Current.Connection.CheckAccountOpening();
                                    // For this error code the message is shown with OK and Cancel
                                    // on whatever page is current; OK opens the app store and then
                                    // goes to the overview or login page, and the return stops the
                                    // flip navigation in either case.
                                    if (checkList.ErrorCode == "M0671")
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, checkList.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                                            {
                                                NavigationUtils.GoToSyrorelAppStore();
                                                NavigationUtils.GoToOverviewPageOrLoginPage();
                                            }
                                        }); 
                                        return;
                                    }
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // The fetched main account is copied into fundEntity
                                        // before fundEntity replaces FundDetail, so FlipPage gets
                                        // the fund data together with that account.
                                        fundEntity.accEntity = FlipInfo.FundDetail.accEntity;
                                        FlipInfo.FundDetail = fundEntity;
                                        FlipInfo.MFAODetail.MFAccount = MFAccount;
                                        await Navigation.PushAsync(new MFAO.MFFlip.FlipPage(FlipInfo, MFAOResources.flip_message, null, null, false));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                });  
                            }
                        } 
                        
                    }

                    // On the rule check error path this is the only place the waiting sign is
                    // removed.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
               
            }
            catch(Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
               
            }
            
        }

        /// <summary>
        /// Same gating and waiting sign pattern as the buy action, using the sell menu id.
        /// </summary>
        public async void RedeemButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (PrinoMex.Current.isCircuitBreaker("28", this, true, "MENU"))
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Task.Run(async () =>
                    {
                        fundEntity.tranType = TransactionType.SellFund;
                        // The sell account is looked up from the MF account number on a background
                        // thread, and the result is then checked on the main thread.
                        fundEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(this.MFAccount);
                        
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Three outcomes: when transfer is disabled the interim alert is
                            // shown; when the account lookup failed its error dialog is shown;
                            // otherwise the sell disclaimer page is pushed.
                            if (fundEntity.IsEnableTransfer)
                            {
                                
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
                                await DisplayAlert(null, MutualFundResources.Error_CheckFundInterim, "OK");
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            
            
           
        }

        /// <summary>
        /// Unlike the other action handlers, this one has no circuit breaker check and no
        /// try/catch.
        /// </summary>
        public async void AddFavButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Task.Run(async () =>
            {
                // The wishlist add is sent to the server for the current customer; once it is
                // added, the buttons are rebuilt as already in the wishlist, which leaves the
                // wishlist button without a tap handler. A refused add shows its error instead.
                var result = await connection.AddFavoriteFund(connection.CustomerID, this.FundCode);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                        return;
                    }
                    // Add to fav
                    BindBtnData(hasFund, true);
                });
            
            });
            FullWaitingSign.RemoveWaitingSign(this);
           
        }

        /// <summary>
        /// Loads the full fund list for the switch flow; when the list is null or empty nothing is
        /// pushed and only the waiting sign is cleared.
        /// </summary>
        public async void SwitchButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if(PrinoMex.Current.isCircuitBreaker ("29", this, true, "MENU")){            
                    FullWaitingSign.ShowWaitingSign(this);

                    fundEntity.tranType = TransactionType.SwitchFund;
                    await Task.Run(async () =>
                    {
                        List<MutualFundInfoEntity> mfList = await MutualFund.MutualFundExtension.GetMutualFundInfo();

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (mfList != null && mfList.Count > 0)
                            {
                                // The whole list goes to the switch page as the set of possible
                                // target funds.
                                fundEntity.mutualFundInfoEntityAll = mfList;
                                fundEntity.mutualFundInfoEntityTo = mfList[0];

                                foreach (var mf in mfList)
                                {
                                    if (fundEntity.FundCode != null && mf.FundCode != null && fundEntity.FundCode.Trim().Equals(mf.FundCode.Trim(), StringComparison.OrdinalIgnoreCase) == false)
                                    {
                                        fundEntity.mutualFundInfoEntityTo = new MutualFundInfoEntity();
                                        break;
                                    }
                                }

                                await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SwitchFund, 1, MFWebViewMode.Disclaimer));
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch(Exception e4)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            
        }

        
        /// <summary>
        /// Opens the statement page for this account and fund. It also sets the shared fundEntity
        /// to the switch transaction type, and any exception is swallowed.
        /// </summary>
        public async void OnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                fundEntity.tranType = TransactionType.SwitchFund;
                await Navigation.PushAsync(new MutualFundStatement( MFAccount, FundCode, FundName, null, null, false));
            }
            catch(Exception e4)
            {
            }
            
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Rebuilds the quick action bar. Subscribe always comes first. With hasfund true, Redeem
        /// and Switch follow and isfav is ignored, giving three buttons. With hasfund false, a
        /// single wishlist button follows. For example, (false, true) gives Subscribe plus a
        /// "Wishlist" button with no tap handler, while (false, false) gives Subscribe plus a
        /// tappable "Add to wishlist" button.
        /// </summary>
        private void BindBtnData(bool hasfund, bool isfav)
        {
            List<QuickActionButton> actionButtons = new List<QuickActionButton>();

            QuickActionButton subscribeBtn = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickSubscribeDetail.png"), MutualFundResources.ActionSubscribe, iconWidth: 16, iconHeight: 16);
            actionButtons.Add(subscribeBtn);

            var subscribeBtnTap = new TapGestureRecognizer();
            subscribeBtnTap.Tapped += SubscribeButton_Clicked;
            subscribeBtn.GestureRecognizers.Add(subscribeBtnTap);

            if (hasfund)
            {
                QuickActionButton redeemBtn = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickRedeemDetail.png"), MutualFundResources.ActionRedeem, iconWidth: 16, iconHeight: 16);
                actionButtons.Add(redeemBtn);

                QuickActionButton switchBtn = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickSwitchDetail.png"), MutualFundResources.ActionSwitch, iconWidth: 16, iconHeight: 16);
                actionButtons.Add(switchBtn);

                var redeemBtnTap = new TapGestureRecognizer();
                redeemBtnTap.Tapped += RedeemButton_Clicked;
                redeemBtn.GestureRecognizers.Add(redeemBtnTap);

                var switchBtnTap = new TapGestureRecognizer();
                switchBtnTap.Tapped += SwitchButton_Clicked;
                switchBtn.GestureRecognizers.Add(switchBtnTap);
            }
            else
            {

                string iconFav;
                string labelFav;
                bool isClickable = true;

                if (isfav)
                {
                    iconFav = "BrasaRex.Images.MutualFund.quickAddedWishList.png";
                    labelFav = MutualFundResources.Wishlist;
                    isClickable = false;
                }
                else
                {
                    iconFav = "BrasaRex.Images.MutualFund.quick_wishList.png";
                    labelFav = MutualFundResources.AddToWishlist;
                    isClickable = true;
                }


                QuickActionButton favBtn = new QuickActionButton(ImageSource.FromResource(iconFav), labelFav, iconWidth: 16, iconHeight: 16);
                actionButtons.Add(favBtn);
                if (isClickable)
                {
                    var favBtnTap = new TapGestureRecognizer();
                    favBtnTap.Tapped += AddFavButton_Clicked;
                    favBtn.GestureRecognizers.Add(favBtnTap);
                }
            }

            // Replaces the whole container content on every call, so the old buttons and their tap
            // recognizers are dropped instead of piling up.
            btnbuysellswitch.Content = new Overview.QuickActionBar(actionButtons);
        }

        /// <summary>
        /// Registers this page as the subscriber; the handler removes the page from the navigation
        /// stack with RemovePage instead of popping it, so the page can be closed even when it is
        /// not on top.
        /// </summary>
        private void SubscribeMessagingCenterClose()
        {
            MessagingCenter.Subscribe<MutualFundResult>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
        }
    }
}
