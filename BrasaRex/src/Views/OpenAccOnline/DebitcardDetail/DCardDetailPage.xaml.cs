/*
 * Builds a debit card detail screen by first loading the debit-card circuit-breaker list and then
 * the card status. It dims menu rows, disables the on/off switch and fills the card header
 * according to that status. Handlers read the cached cardStatusEntity and _circuitBreakerList, so
 * they assume loading has finished. Each handler decides from the status whether to act and, for
 * most actions, consults the circuit-breaker list before pushing a follow-up page. A confirmed
 * on/off toggle sends a request and then rebuilds this page in place. The back button picks one of
 * three routes.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;

using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Views.OpenAccOnline.AdjustLimit;
using BrasaRex.Views.OpenAccOnline.ActivateDebitCard;
using BrasaRex.Views.OpenAccOnline.CancelCard;
using BrasaRex.Views.OpenAccOnline.ReplaceDebitCard;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.OpenAccOnline.DebitcardDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DCardDetailPage : ContentPage
    {
        /// <summary>
        /// Backing field for IsFullWaitingSignRunning; like the other display properties below, its
        /// setter raises OnPropertyChanged so bindings against this page refresh.
        /// </summary>
        private bool _isFullWaitingSignRunning;
        private string _AccountNameDisplay;
        private string _AccountNoDisplay;
        private ImageSource _DisplayCardImageDefault;
        /// <summary>
        /// Set once in the constructor, where a null argument becomes false; BackButton_Clicked
        /// pops the stack when true and rebuilds the account detail page when false.
        /// </summary>
        bool isFromAccDetail = false;
        /// <summary>
        /// Assigned in loading from GetCardStatusflag and read by addCard and by every click
        /// handler, so it is null until that call has returned.
        /// </summary>
        BrasaRex.DTO.OpenAccOnline.GetCardStatusResponse cardStatusEntity;
        /// <summary>
        /// showBottomLine is set only in the TRACKING case of loading and read in addCard to add a
        /// divider under the header.
        /// </summary>
        bool _IsOnOffCard, showBottomLine;
        /// <summary>
        /// Guard for OnOff_OnToggled: the handler ignores an event while this is false and sets it
        /// true again on its way out. loading sets it true directly only when the card is currently
        /// off.
        /// </summary>
        bool isSelectOnOff;
        bool _isIndicatorRunning;
        /// <summary>
        /// Copy of the app-wide DCardCircuitBreakers taken in GetCircuitBreaker, handed to
        /// CheckCircuitBreakerDCard together with the menu being opened.
        /// </summary>
        CircuitBreakerDCardListEntity _circuitBreakerList;


        public bool IsFullWaitingSignRunning
        {
            get { return _isFullWaitingSignRunning; }
            set { _isFullWaitingSignRunning = value; OnPropertyChanged(nameof(IsFullWaitingSignRunning)); }
        }

        public string AccountNameDisplay
        {
            get { return _AccountNameDisplay; }
            set { _AccountNameDisplay = value; OnPropertyChanged(nameof(AccountNameDisplay)); }
        }

        public string AccountNoDisplay
        {
            get { return _AccountNoDisplay; } set { _AccountNoDisplay = value; OnPropertyChanged(nameof(AccountNoDisplay)); }
        }

        public ImageSource DisplayCardImageDefault
        {
            get { return _DisplayCardImageDefault; } set { _DisplayCardImageDefault = value; OnPropertyChanged(nameof(DisplayCardImageDefault)); }
        }

        string _DisplayAccountType;
        public string DisplayAccountType
        {
            get { return _DisplayAccountType; } set { _DisplayAccountType = value; OnPropertyChanged(nameof(DisplayAccountType)); }
        }

        string _DisplayAccountNo;
        public string DisplayAccountNo
        {
            get { return _DisplayAccountNo; } set { _DisplayAccountNo = value; OnPropertyChanged(nameof(DisplayAccountNo)); }
        }

        public bool IsOnOffCard
        {
            get { return _IsOnOffCard; } set { _IsOnOffCard = value; OnPropertyChanged(nameof(IsOnOffCard)); }
        }

        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); }
        }

        private SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// The constructor starts loading without awaiting it, so the page is returned before the
        /// status arrives and the handlers can run only after loading has set the status.
        /// </summary>
        public DCardDetailPage(bool? isFromPage)
        {
            isFromAccDetail = isFromPage.GetValueOrDefault(false);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            isSelectOnOff = false;
            var basePage = NavigationUtils.GetCurrentPage();
            IsFullWaitingSignRunning = true;
            loading();           
            IsFullWaitingSignRunning = false;


        }

        /// <summary>
        /// Order matters: the circuit-breaker list is fetched first so handlers have it, then the
        /// status, then labels and the per-status styling. addCard runs last because it reads
        /// AccountNoDisplay, showBottomLine and the status that the earlier steps set.
        /// </summary>
        private async void loading()
        {

            await GetCircuitBreaker();

            cardStatusEntity = await PrinoMex.Current.Connection.GetCardStatusflag(0);

            // BindingContext is set before the display properties are assigned; their setters
            // raise PropertyChanged, so the later values still reach the bindings.
            BindingContext = this;

            AccountNameDisplay = OverviewResources.overview_accounttype_dsaving_debitcard;
            imgChangeBalance.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_bkk_right.png");
            imgManagePIN.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_bkk_right.png");
            imgCancel.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_bkk_right.png");
            imgReplace.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_bkk_right.png");

            ChangeBalancetxt.Text = JHWResources.ResourceManager.GetString("menu_change_balance_new");
            ManagePINtxt.Text = JHWResources.ResourceManager.GetString("menu_manage_pin_new");
            OnOffMaintxt.Text = JHWResources.ResourceManager.GetString("menu_on_off_new");
            OnOffSubtxt.Text = JHWResources.ResourceManager.GetString("onoff_discription");
            Canceltxt.Text = JHWResources.ResourceManager.GetString("menu_card_cancel");
            Replacetxt.Text = JHWResources.ResourceManager.GetString("menu_card_replace");

            // All five menu groups are always shown. Status only lowers opacity to 0.4 as a visual
            // hint, and each click handler enforces on its own which statuses it accepts.
            ChangeBalanceGroup.IsVisible = true;
            ManagePINGroup.IsVisible = true;
            OnOffGroup.IsVisible = true;
            CancelGroup.IsVisible = true;
            ReplaceGroup.IsVisible = true;

            if (!cardStatusEntity.IsError())
            {
                // IsOnOffCard mirrors the server flag, so the switch starts in the card's current
                // on or off state.
                IsOnOffCard = cardStatusEntity.OnOffFlag;
                if (!cardStatusEntity.OnOffFlag) // ถ้าเป็นออฟอยู่
                {
                    isSelectOnOff = true;
                }

                // Example: HOT_CARD dims change balance and on/off but leaves Manage PIN, cancel
                // and replace at full opacity, which matches the handlers that accept HOT_CARD. A
                // status with no case here, such as REPLACED_CARD, dims nothing and leaves
                // AccountNoDisplay unset.
                switch (cardStatusEntity.CardStatus)
                {
                    // A card in tracking shows a tracking message instead of a number, and it is
                    // the only case that asks addCard for the bottom divider. Everything is dimmed
                    // except replace.
                    case JHWCardStatus.TRACKING:
                        ChangeBalancetxt.Opacity = 0.4;
                        ManagePINtxt.Opacity = 0.4;
                        OnOffMaintxt.Opacity = 0.4;
                        OnOffSubtxt.Opacity = 0.4;
                        Canceltxt.Opacity = 0.4;
                        imgChangeBalance.Opacity = 0.4;
                        imgManagePIN.Opacity = 0.4;
                        imgCancel.Opacity = 0.4;
                        showBottomLine = true;
                        SwitchIsOnOff.IsEnabled = false;

                        AccountNoDisplay = JHWResources.ResourceManager.GetString("card_tracking_detail");
                        break;

                    // A new card shows a fixed message and dims everything except replace, with
                    // the switch disabled.
                    case JHWCardStatus.NEW_CARD:
                        ChangeBalancetxt.Opacity = 0.4;
                        ManagePINtxt.Opacity = 0.4;
                        OnOffMaintxt.Opacity = 0.4;
                        OnOffSubtxt.Opacity = 0.4;
                        Canceltxt.Opacity = 0.4;
                        imgChangeBalance.Opacity = 0.4;
                        imgManagePIN.Opacity = 0.4;
                        imgCancel.Opacity = 0.4;
                        SwitchIsOnOff.IsEnabled = false;

                        AccountNoDisplay = JHWResources.ResourceManager.GetString("new_card_detail");
                        break;

                    // An open card keeps all actions available. When it is switched off, only
                    // Manage PIN is dimmed, and the masked card number is shown either way.
                    case JHWCardStatus.OPEN_CARD:
                        if (!cardStatusEntity.OnOffFlag) // ถ้าเป็นออฟอยู่
                        {
                            ManagePINtxt.Opacity = 0.4;
                            imgManagePIN.Opacity = 0.4;

                            AccountNoDisplay = AccountUtils.GetTypeMaskAccount(cardStatusEntity.cardNo);
                        }
                        AccountNoDisplay = AccountUtils.GetTypeMaskAccount(cardStatusEntity.cardNo);
                        break;

                    // For a lost card, cancel and replace stay at full opacity and the masked
                    // number is still shown.
                    case JHWCardStatus.LOST_CARD:
                        ChangeBalancetxt.Opacity = 0.4;
                        ManagePINtxt.Opacity = 0.4;
                        OnOffMaintxt.Opacity = 0.4;
                        OnOffSubtxt.Opacity = 0.4;
                        imgChangeBalance.Opacity = 0.4;
                        imgManagePIN.Opacity = 0.4;
                        SwitchIsOnOff.IsEnabled = false;

                        AccountNoDisplay = AccountUtils.GetTypeMaskAccount(cardStatusEntity.cardNo);
                        break;

                    // For a hot card, only change balance and on/off are dimmed.
                    case JHWCardStatus.HOT_CARD:
                        ChangeBalancetxt.Opacity = 0.4;
                        OnOffMaintxt.Opacity = 0.4;
                        OnOffSubtxt.Opacity = 0.4;
                        imgChangeBalance.Opacity = 0.4;
                        SwitchIsOnOff.IsEnabled = false;

                        AccountNoDisplay = AccountUtils.GetTypeMaskAccount(cardStatusEntity.cardNo);
                        break;

                    // A closed card dims every row and shows a replacement message instead of the
                    // number.
                    case JHWCardStatus.CLOSE:
                        ChangeBalancetxt.Opacity = 0.4;
                        ManagePINtxt.Opacity = 0.4;
                        OnOffMaintxt.Opacity = 0.4;
                        OnOffSubtxt.Opacity = 0.4;
                        Canceltxt.Opacity = 0.4;
                        Replacetxt.Opacity = 0.4;
                        imgChangeBalance.Opacity = 0.4;
                        imgManagePIN.Opacity = 0.4;
                        imgCancel.Opacity = 0.4;
                        imgReplace.Opacity = 0.4;
                        SwitchIsOnOff.IsEnabled = false;

                        AccountNoDisplay = JHWResources.ResourceManager.GetString("replace_card_detail");
                        break;
                }
            }
            else
            {
                // When the status call reports an error, every row is dimmed, the switch is
                // disabled and the header's number line is blank.
                ChangeBalancetxt.Opacity = 0.4;
                ManagePINtxt.Opacity = 0.4;
                OnOffMaintxt.Opacity = 0.4;
                OnOffSubtxt.Opacity = 0.4;
                Canceltxt.Opacity = 0.4;
                Replacetxt.Opacity = 0.4;
                imgChangeBalance.Opacity = 0.4;
                imgManagePIN.Opacity = 0.4;
                imgCancel.Opacity = 0.4;
                imgReplace.Opacity = 0.4;
                SwitchIsOnOff.IsEnabled = false;
                AccountNoDisplay = "";
            }
            addCard();
        }

        /// <summary>
        /// Builds the header inside DcardDetail by placing each view at absolute coordinates. Views
        /// are only added, never cleared, so this relies on running once per page instance.
        /// </summary>
        private void addCard()
        {
            string lang = PrinoMex.Current.Language;
            DcardDetail.HeightRequest = 100;
            DcardDetail.MinimumHeightRequest = 70;

            double size;
            var width = DeviceInfo.Current.ScreenWidth;

            // The scale factor is used only for the activate button width. Example: a 390-wide
            // screen gives 1, and with EnlargeFont it becomes 1.1, so the button is 80 × 1.1 = 88
            // wide.
            if (width >= 414)
            {
                size = 1.04;
            }
            else if (width >= 375)
            {
                size = 1;
            }
            else
            {
                size = 0.9;
            }

            if (PrinoMex.Current.EnlargeFont)
            {
                size *= 1.1;
            }

            // A star column holds the account name and two auto columns follow it; column 1 later
            // takes the activate button. The 100 left margin leaves room for the card image placed
            // at x 3 with width 100.
            Grid grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                ColumnSpacing = 0,
                Margin = new Thickness(100, 0, 5.5, 0),

                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // With WidthProportional, the width of 1 spans the full layout while x 0, y 11 and
            // height 30 stay absolute.
            DcardDetail.Children.Add(grid, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            Label accountName = new CustomLabel
            {
                Text = AccountNameDisplay,
                IsEllipsize = true,
            };
            accountName.SetDynamicResource(Label.StyleProperty, "Style-Label-MainNumber");
            accountName.FontSize = 14;
            grid.Children.Add(accountName, 0, 0);

            // For TRACKING, the label is rebuilt with a 100 right margin as well, keeping the
            // tracking text clear of the right side where the activate button sits.
            Label accountNumber = new CustomLabel
            {
                Text = AccountNoDisplay,

                Margin = new Thickness(100, 0, 0, 0)
            };
            if (cardStatusEntity.CardStatus == JHWCardStatus.TRACKING)
            {
                accountNumber = new CustomLabel
                {
                    Text = AccountNoDisplay,

                    Margin = new Thickness(100, 0, 100, 0)
                };
            }

            accountNumber.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            int heightRequest = 50;
            int yheightRequest = 39;
            // Tracking text is drawn smaller and 5 units higher (y 34 instead of 39), but only
            // when the status call succeeded.
            if (cardStatusEntity.CardStatus == JHWCardStatus.TRACKING && !cardStatusEntity.IsError())
            {
                accountNumber.FontSize = 11;
                yheightRequest = 34;
            }
            DcardDetail.Children.Add(accountNumber, new Rectangle(0, yheightRequest, 1, heightRequest), AbsoluteLayoutFlags.WidthProportional);


            // The default card image is replaced by a language-suffixed image: the off image for
            // an open card that is switched off, and the suspend image for lost or hot cards. The
            // file name is built from PrinoMex.Current.Language.
            Image cardIcon = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.NewDebit.DCard.png"),
            };

            if (cardStatusEntity.CardStatus == JHWCardStatus.OPEN_CARD && !cardStatusEntity.OnOffFlag)
            {
                cardIcon.Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.NewDebit.judhaiOffCard_" + lang + ".png");
            }
            if (cardStatusEntity.CardStatus == JHWCardStatus.LOST_CARD || cardStatusEntity.CardStatus == JHWCardStatus.HOT_CARD)
            {
                cardIcon.Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.NewDebit.judhaiSuspendCard_" + lang + ".png");
            }

            DcardDetail.Children.Remove(cardIcon);
            // With AbsoluteLayoutFlags.None, all four values are absolute: x 3, y 20, 100 wide and
            // 60 high.
            DcardDetail.Children.Add(cardIcon, new Rectangle(3, 20, 100, 60), AbsoluteLayoutFlags.None);

            if (!cardStatusEntity.IsError())
            {
                if (showBottomLine)
                {
                    BoxView line = new BoxView
                    {
                        HeightRequest = 1,
                        Margin = new Thickness(20, 0, 0, 0),
                        Color = (Color)Application.Current.Resources["GrayColor"],
                        Opacity = 0.5,
                    };
                    // YProportional with y 1 pins the 1-unit line to the bottom of the layout, and
                    // width 1 spans it across.
                    DcardDetail.Children.Add(line, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
                }

                // Only a card in tracking gets the activate button, placed in an 80 by 30 grid in
                // column 1 of the header grid and wired to ActivateCard_Click.
                if (cardStatusEntity.CardStatus == JHWCardStatus.TRACKING)
                {
                    Grid tgrid = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(30) }
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(80) }
                        },
                        ColumnSpacing = 0,
                        Margin = new Thickness(0, 10, 10, 0),

                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    grid.Children.Add(tgrid, 1, 0);

                    Button activateBtn = new Button
                    {
                        Text = JHWResources.ResourceManager.GetString("card_active_button_new"),
                        WidthRequest = 80 * size,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.End,
                    };
                    activateBtn.SetDynamicResource(Button.StyleProperty, "Style-Button-MyAcc-Active-Card");
                    tgrid.Children.Add(activateBtn, 0, 0);
                    activateBtn.Clicked += new EventHandler(this.ActivateCard_Click);
                }
            }
        }

        /// <summary>
        /// Acts only for OPEN_CARD, and unlike the other menus it does not consult the
        /// circuit-breaker list. The current limits come from the status strings via decimal.Parse,
        /// and the maxima come from a separate config call.
        /// </summary>
        private async void ChangeBalance_OnClicked(object sender, EventArgs args)
        {
            try {
                if (cardStatusEntity.CardStatus == JHWCardStatus.OPEN_CARD)
                {
                    Xamarin.Forms.Page baseView = NavigationUtils.GetCurrentPage();

                    AdjustLimitConfigEntity balanceLimitEntity = await PrinoMex.Current.Connection.GetAdjustLimitConfig();
                    
                    // If any of the three config values is 0, the handler returns without showing
                    // anything.
                    if (balanceLimitEntity.MaximumWithdrawal == 0 ||  balanceLimitEntity.MaximumSpending == 0 || balanceLimitEntity.LimitChange == 0 )
                    {
                        return;
                    }                    

                    await NavigationUtils.PushPageWithoutTabBar(baseView, new DebitcardLimitAdjustingPage(new DebitCardLimitSettings()
                    {
                        CardNumber = cardStatusEntity.cardNo,
                        Withdrawal = decimal.Parse(cardStatusEntity.WithdrawalLimit),
                        Spending = decimal.Parse(cardStatusEntity.SpendingLimit),
                        MaxWithdrawal = balanceLimitEntity.MaximumWithdrawal,
                        MaxSpending = balanceLimitEntity.MaximumSpending,
                        LimitChange=balanceLimitEntity.LimitChange,
                        AccID= cardStatusEntity.AccID
                    }));
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
                }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the test reads (OPEN_CARD and switched on) or
        /// HOT_CARD, so an open card that is switched off is ignored.
        /// </summary>
        private async void ManagePIN_OnClicked(object sender, EventArgs args)
        {
            try
            {
                if (cardStatusEntity.CardStatus == JHWCardStatus.OPEN_CARD && cardStatusEntity.OnOffFlag || cardStatusEntity.CardStatus == JHWCardStatus.HOT_CARD)
                {
                    Xamarin.Forms.Page baseView = NavigationUtils.GetCurrentPage();

                    // The page is pushed only when CheckCircuitBreakerDCard returns false for this
                    // menu; the same pattern guards cancel, replace, on/off and activate.
                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(_circuitBreakerList, JHWDebitcardMenu.Manage_PIN, baseView, true))
                    {
                        // Opens ActivateDebitCardPage with true and the card number, whereas
                        // ActivateCard_Click opens it with false and null.
                        await NavigationUtils.PushPageWithoutTabBar(baseView, new ActivateDebitCardPage(true, cardStatusEntity.cardNo));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
                }

        private async void CancelCard_OnClicked(object sender, EventArgs args)
        {
            try
            {
                // Cancel is accepted for open, hot and lost cards, matching the statuses that
                // leave the cancel row undimmed.
                if (cardStatusEntity.CardStatus == JHWCardStatus.OPEN_CARD || cardStatusEntity.CardStatus == JHWCardStatus.HOT_CARD || cardStatusEntity.CardStatus == JHWCardStatus.LOST_CARD)
                {
                    Xamarin.Forms.Page basePage=NavigationUtils.GetCurrentPage();
                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(_circuitBreakerList, JHWDebitcardMenu.Card_Cancel, basePage, true))
                    {
                        // The card number is passed as AccNo alongside the card's AccID.
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new CancelDebitCardPage(new BrasaRex.DTO.AccountEntity() { AccNo = cardStatusEntity.cardNo, AccID = cardStatusEntity.AccID }));
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
                }

        private async void ReplaceCard_OnClicked(object sender, EventArgs args)
        {
            try {
                // The test is an exclusion, so every status but REPLACED_CARD reaches the
                // circuit-breaker check, CLOSE and error results included.
                if (cardStatusEntity.CardStatus != JHWCardStatus.REPLACED_CARD )
                {
                    var basePage = NavigationUtils.GetCurrentPage();
                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(_circuitBreakerList, JHWDebitcardMenu.Card_Replace, basePage, true))
                    {
                        await NavigationUtils.PushPageWithoutTabBar(basePage, new ReplaceDSavindCard(cardStatusEntity.AccID));
                    }
                }
        }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Acts only for an open card when the guard is set. IsOnOffCard is read as the state being
        /// asked for: when it is true, the dialog offers to cancel the off state and the request
        /// sends true. Example: a card that is off toggled to on sends OnOffFlag true.
        /// </summary>
        private async void OnOff_OnToggled(object sender, ToggledEventArgs e)
        {
            try {
                if (cardStatusEntity.CardStatus == JHWCardStatus.OPEN_CARD && isSelectOnOff)
                {
                    // The guard is cleared first, so any Toggled event raised while the dialog or
                    // request is pending, including one caused by the reverts below, is skipped.
                    isSelectOnOff = false;
                    var basePage = NavigationUtils.GetCurrentPage();
                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(_circuitBreakerList, JHWDebitcardMenu.On_Off, basePage, true))
                    {
                        var title = IsOnOffCard ? JHWResources.onoff_cancel_off_card : JHWResources.onoff_off_card;
                        var msgOnCard = JHWResources.onoff_confirm_on_card;
                        var msgOffCard = JHWResources.onoff_confirm_off_card;
                        var msg = IsOnOffCard ? msgOnCard : msgOffCard;

                        if (await Application.Current.MainPage.DisplayAlert(title, msg, JHWResources.card_apply_edit_address_confirm, JHWResources.card_apply_cancel))
                        {
                            var req = new OnOffFlagDSavingCardRequest()
                            {
                                CardNumber = cardStatusEntity.cardNo,
                                OnOffFlag = IsOnOffCard
                            };

                            ResultEntity res = await PrinoMex.Current.Connection.OnOffDSavingFlag(req);

                            // A null or failed result shows the error and flips IsOnOffCard back.
                            // Whether the call succeeds or fails, the page is then replaced with a
                            // fresh DCardDetailPage, so the switch is redrawn from the server's
                            // status.
                            if (res == null || !res.Result)
                            {
                                await ErrorUtils.ShowErrorDialog(basePage, res);
                                IsOnOffCard = !IsOnOffCard;
                            }
                            await NavigationUtils.PushAndRemoveNavigationStack(basePage, new DCardDetailPage(false), 1);
                        }
                        else
                        {
                            // Declining the confirmation flips the switch back without sending a
                            // request.
                            IsOnOffCard = !IsOnOffCard;
                        }
                    }
                }
                // Reached on every path that does not throw, which re-arms the guard for the next
                // user toggle.
                isSelectOnOff = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

                }

        /// <summary>
        /// Fires only while the card is in tracking. The button exists only in that case, and this
        /// check repeats the condition.
        /// </summary>
        private async void ActivateCard_Click(object sender, EventArgs e)
        {
            try
            {
                if (cardStatusEntity.CardStatus == JHWCardStatus.TRACKING)
                {
                    var page = NavigationUtils.GetCurrentPage();
                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(_circuitBreakerList, JHWDebitcardMenu.Activate_Card, page, true))
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new ActivateDebitCardPage(false, null));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
                }

        /// <summary>
        /// Three routes: a new-account flow resets the language and replaces the whole stack with
        /// the main page; a page not opened from account detail rebuilds that page; otherwise the
        /// page simply pops.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (PrinoMex.Current.isFormNewAccFlow)
                {
                    New.JHWUtils.ResetLanguage();
                    PrinoMex.Current.isFormNewAccFlow = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);

                    return;
                }

                if (!isFromAccDetail)
                {
                    New.JHWUtils.ResetLanguage();
                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());
                    // When the page was not opened from the account detail page, there is no
                    // detail page underneath to pop to. The account list is fetched again and the
                    // first DSaving account is opened. If the fetch returns nothing, the page
                    // stays where it is.
                    AccountList accList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                    AccountEntity acc = null;
                    // acc stays null when the list is in error or holds no DSaving account,
                    // because FirstOrDefault then yields null.
                    if (accList != null && !accList.IsError())
                    {
                        acc = accList.Account.Where(acc1 => acc1.AccType == AccountType.DSaving).FirstOrDefault();
                    }

                    // A list that came back in an error state still leads to navigation, with acc
                    // left null.
                    if (accList != null)
                    {
                        NavigationUtils.GoToAccountDetailPage(accList.Account, acc, false);
                    }
                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
                }
        /// <summary>
        /// Uses the app-wide list as a cache. The list is fetched only when none is stored or the
        /// stored one is in error, so one successful fetch is reused by later pages. A failed fetch
        /// is stored as well and retried on the next load.
        /// </summary>
        private async Task GetCircuitBreaker()
        {
            if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
            {
                PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
            }
            _circuitBreakerList = PrinoMex.Current.DCardCircuitBreakers;
        }
            }
}
