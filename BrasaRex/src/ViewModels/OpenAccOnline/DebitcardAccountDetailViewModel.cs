/*
 * Backs a debit card detail screen for one account. The constructor fills the masked number, card
 * name, images and a date-range caption, and binds Clicked to ExecuteMenu and Activate to
 * OnActivate. UpdateDisplay loads the cached circuit breakers and then the card status response,
 * and ExecuteMenu reads the status, flags and limits that UpdateDisplay stores. IsIndicatorRunning
 * is the state both share: while either one holds it, the other returns at once. Each menu tap
 * goes through a circuit breaker check and then a card status check before a target page is
 * pushed.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.DebitcardDetail;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.OpenAccOnline
{
    /// <summary>
    /// View model for the debit card detail screen: it loads card status and circuit breakers and
    /// sends menu taps to the matching action screen.
    /// </summary>
    public class DebitcardAccountDetailViewModel : ViewModelBase
    {
        //Command
        public ICommand Clicked { get; } //Active YourCard, manage pin, manage fire wall, manage balance
        public bool IsShowConfigError = false;

        //Paremeter setting
        const int MILLISECOND_TO_MINUTE = 60000;
        const string DATE_TIME_FORMAT = "hhmmss";
        const int LISTVIEW_ROW_HEIGHT = 65;
        const int REFRESH_THRESHOLD = 1000;

        private JHWCardStatus cardStatus;
        /// <summary>
        /// The setter raises no change notification, so bindings to CardStatus do not refresh on
        /// their own. ExecuteMenu reads this value to decide which menus may act.
        /// </summary>
        public JHWCardStatus CardStatus
        {
            get => this.cardStatus;
            private set
            {
                this.cardStatus = value;
            }
        }
        /// <summary>
        /// UpdateDisplay copies these three flags from a successful status response. A failed
        /// refresh clears only InactiveCardFlag, so OnOffFlag and IsExpireCard keep the values from
        /// the last good response.
        /// </summary>
        public bool OnOffFlag { get; private set; }
        public bool InactiveCardFlag { get; private set; }
        public bool IsExpireCard { get; private set; }
        private bool _isShowBalanceError;
        private bool _isIndicatorRunning;
        
        /// <summary>
        /// Taken from account.AccID in the constructor. It is the key for GetCardStatusflag, and it
        /// is also passed to the limit and replace screens.
        /// </summary>
        private int _accID;
        private AccountEntity _account;
        public AccountEntity Account
        {
            get { return _account; }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }
        /// <summary>
        /// Built once in the constructor. It is read only to compose the caption in
        /// _currencyUpdateTime.
        /// </summary>
        private DateFilterModel DateFilter;
        /// <summary>
        /// Full account number as given. It goes to the limit and on/off screens, and
        /// UpdateMaskCardNumber builds the masked display text from it again.
        /// </summary>
        private string cardNOUnMask;
        private string _currencyUpdateTime;
        public string CurrencyUpdateTime
        {
            get { return _currencyUpdateTime; }
            set
            {
                _currencyUpdateTime = value;
                OnPropertyChanged("CurrencyUpdateTime");
            }
        }
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        #region proprety element
        private ImageSource _cardImage;
        public ImageSource CardImage
        {
            get => this._cardImage;
            set
            {
                this._cardImage = value;
                OnPropertyChanged("CardImage");
            }
        }
        private ImageSource _backgroundImage;
        public ImageSource BackgroundImage
        {
            get => this._backgroundImage;
            set
            {
                this._backgroundImage = value;
                OnPropertyChanged("BackgroundImage");
            }
        }
        private string _cardname;
        public string Cardname
        {
            get => this._cardname;
            set
            {
                this._cardname = value;
                OnPropertyChanged("Cardname");
            }
        }
        string _cardNumber;
        private string _cardNumberDisplay;
        /// <summary>
        /// The getter returns the display text held in _cardNumberDisplay. The constructor sets
        /// that text to the masked number.
        /// </summary>
        public string CardNumber
        {
            get => this._cardNumberDisplay;
            set
            {
                this._cardNumberDisplay = value;
                OnPropertyChanged("CardNumber");
            }
        }
        private bool _isCardNumberVisible;
        public bool IsCardNumberVisible
        {
            get => this._isCardNumberVisible;
            set
            {
                this._isCardNumberVisible = value;
                OnPropertyChanged("IsCardNumberVisible");
            }
        }

        /// <summary>
        /// Last response from GetCardStatusflag, kept as it is even when it is null or an error.
        /// CardStatus only takes a value from it when the response has no error, so the menus that
        /// check OPEN_CARD first read it only after a good response.
        /// </summary>
        private GetCardStatusResponse cardStatusEntity;
        private CircuitBreakerDCardListEntity _circuitBreakerList;
        private decimal _maximumWithdrawal;
        private decimal _maximumSpending;
        private decimal _limitChangePerClick;
        private decimal _limitBalance;
        #endregion

        /// <summary>
        /// IsIndicatorRunning guards against repeated taps; every path out must set it back to
        /// false, or later taps are ignored.
        /// </summary>
        public async void ExecuteMenu(JHWDebitcardMenu menu)
        {
            //For avoid LongClick ISSUE
            if (IsIndicatorRunning)
            {
                return;
            }
            // The page is captured before any await so that dialogs and pushes target the page
            // that was showing when the tap happened.
            var currentPage = NavigationUtils.GetCurrentPage();
            // Set before the circuit breaker check, so a second tap during any await below is
            // dropped by the check above.
            this.IsIndicatorRunning = true;

            // A true result means the circuit breaker blocks this menu, so nothing else runs.
            if (PrinoMex.Current.Connection.CheckCircuitBreakerDCard(this._circuitBreakerList, menu, currentPage))
            {
                this.IsIndicatorRunning = false;
                return;
            }
            else
            {
                // For NEW_CARD or TRACKING the guard is cleared early, but control still runs on
                // into the switch. The OPEN_CARD checks there return for the PIN, limit, on/off
                // and cancel menus, while Card_Replace still opens, now without blocking a second
                // tap.
                if (CardStatus == JHWCardStatus.NEW_CARD || CardStatus == JHWCardStatus.TRACKING)
                {
                    this.IsIndicatorRunning = false;
                }
            }
            // Each case either returns after clearing the guard itself or breaks to the final
            // reset below.
            switch (menu)
            {
                case JHWDebitcardMenu.Manage_PIN:
                    if (this.CardStatus != JHWCardStatus.OPEN_CARD)
                    {
                        this.IsIndicatorRunning = false;
                        return;
                    }else
                    {
                        // A card switched off drops out with no action, before the expiry and
                        // lost-card checks.
                        if (this.cardStatusEntity.OnOffFlag == false)
                        {
                            this.IsIndicatorRunning = false;
                        }
                        else if (IsExpireCard || CardStatus == JHWCardStatus.LOST_CARD)
                        {
                            // The alert is awaited, so the guard stays set until the user
                            // dismisses it; the final reset then clears it.
                            await App.Current.MainPage.DisplayAlert(Resources.ZENDEREXResources.account_detail_popup_error_header, Resources.ZENDEREXResources.account_detail_popup_error_message, Resources.ZENDEREXResources.idp_term_disagree_alert_ok);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new Views.OpenAccOnline.ActivateDebitCard.ActivateDebitCardPage(true, this._cardNumber));
                        }
                    }
                    
                    break;
                case JHWDebitcardMenu.Change_Balance:
                    if(this.CardStatus != JHWCardStatus.OPEN_CARD)
                    {
                        this.IsIndicatorRunning = false;
                        return;
                    }
                    this.IsShowConfigError = false;
                    // The limit config is fetched on every tap rather than cached. The user's
                    // current limits come from cardStatusEntity, while the maximums and step come
                    // from this config.
                    var balanceConfig = await PrinoMex.Current.Connection.GetAdjustLimitConfig();
                    // A zero maximum or step in the config stops the limit screen from opening;
                    // nothing is shown to the user.
                    if (balanceConfig.MaximumWithdrawal == 0 || balanceConfig.MaximumSpending == 0 || balanceConfig.LimitChange == 0)
                    {
                        this.IsIndicatorRunning = false;
                        return;
                    }

                    // decimal.Parse throws if the status response holds an empty or non-numeric
                    // limit; the limits come from the last UpdateDisplay.
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new Views.OpenAccOnline.AdjustLimit.DebitcardLimitAdjustingPage(new DebitCardLimitSettings()
                    {
                        CardNumber = this.cardNOUnMask,
                        Withdrawal = decimal.Parse(this.cardStatusEntity.WithdrawalLimit),
                        Spending = decimal.Parse(this.cardStatusEntity.SpendingLimit),
                        MaxWithdrawal = balanceConfig.MaximumWithdrawal,
                        MaxSpending = balanceConfig.MaximumSpending,
                        LimitChange = balanceConfig.LimitChange,
                        AccID = this._accID,
                    }));
                    // The guard stays set until the limit page push completes, and is then cleared
                    // after the switch.
                    break;
                case JHWDebitcardMenu.On_Off:
                    if (this.CardStatus != JHWCardStatus.OPEN_CARD)
                    {
                        this.IsIndicatorRunning = false;
                        return;
                    }
                    // The current on/off state comes from the stored response rather than from the
                    // OnOffFlag property. Both hold the same value after a successful refresh.
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new Views.OpenAccOnline.OnOffDebitCard.OnOffDSavingCard(this.cardStatusEntity.OnOffFlag, this.cardNOUnMask));
                    break;
                case JHWDebitcardMenu.Card_Cancel:
                    if (this.CardStatus != JHWCardStatus.OPEN_CARD)
                    {
                        this.IsIndicatorRunning = false;
                        return;
                    }
                    // The whole account entity is handed to the cancel screen, not just the number
                    // or ID.
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new Views.OpenAccOnline.CancelCard.CancelDebitCardPage(this.Account));
                    break;
                // Replace has no OPEN_CARD check and opens for any status.
                case JHWDebitcardMenu.Card_Replace:
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new Views.OpenAccOnline.ReplaceDebitCard.ReplaceDSavindCard(this._accID));
                    break;
                // History and FX_Alert take no action here; they fall through to the guard reset.
                case JHWDebitcardMenu.History:
                    break;
                case JHWDebitcardMenu.FX_Alert:
                    break;
                default:
                    break;
            }
            // Shared exit for every case that breaks, including the empty ones.
            this.IsIndicatorRunning = false;
        }

        private ICommand _activate;
        public ICommand Activate
        {
            get { return _activate; }
        }

        /// <summary>
        /// OnActivate opens activation only when the circuit breaker does not block Activate_Card.
        /// </summary>
        public async void OnActivate()
        {
            // Unlike ExecuteMenu, this path does not use IsIndicatorRunning, so a running refresh
            // does not block it.
            var currentPage = NavigationUtils.GetCurrentPage();
            if (PrinoMex.Current.Connection.CheckCircuitBreakerDCard(this._circuitBreakerList, JHWDebitcardMenu.Activate_Card, NavigationUtils.GetCurrentPage()))
            {
                return;
            }
            // The full-screen waiting sign covers the page while the activation page is pushed,
            // and it is removed after the awaited push completes.
            FullWaitingSign.ShowWaitingSign(currentPage);
            await NavigationUtils.PushPageWithoutTabBar(currentPage, new Views.OpenAccOnline.ActivateDebitCard.ActivateDebitCardPage(false, null));
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        //Constructor
        public DebitcardAccountDetailViewModel(AccountEntity account) : base(null)
        {

            this.Account = account;
            // The menu value arrives as the command parameter. ExecuteMenu is async void, so
            // Execute returns at its first await and errors are not passed back through the
            // command.
            this.Clicked = new Command<JHWDebitcardMenu>((x) => { this.ExecuteMenu(x); });
            this._activate = new Command(this.OnActivate);

            // One month back from now; this sets both the window width and the start date.
            int MONTH = 1;
            // Sets a one-month window ending now; it is used only to build the date-range text
            // below.
            this.DateFilter = new DateFilterModel()
            {
                Months = MONTH,
                StartDate = DateTime.Now.AddMonths(-MONTH),
                EndDate = DateTime.Now,
            };

            this.cardNOUnMask = account.AccNo;
            this._cardNumberDisplay = AccountUtils.GetTypeMaskAccount(account.AccNo);
            // The backing field is already set on the line above; this assignment goes through the
            // property to raise the change notification as well.
            this.CardNumber = AccountUtils.GetTypeMaskAccount(account.AccNo);
            this._accID = account.AccID;
            this.Cardname = OverviewResources.overview_accounttype_dsaving_debitcard;
            // Written to the backing field directly, so no notification fires during construction.
            // The caption reads as the resource text, a space, then the start date, " - ", and the
            // end date, both formatted by ToDateStringFormat.
            this._currencyUpdateTime = OverviewResources.detail_showing_between + " "
                + ExtentionStaticClass.ToDateStringFormat(this.DateFilter.StartDate) + " - "
                + ExtentionStaticClass.ToDateStringFormat(this.DateFilter.EndDate);

            this.BackgroundImage = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.Dsaving_card_background.png");
            this.CardImage = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card.png");
            // Starts false so that the first UpdateDisplay and the first menu tap are not
            // rejected.
            this.IsIndicatorRunning = false;
        }

        /// <summary>
        /// Refreshes the card status. Returns false when a refresh is already running, when the
        /// token is cancelled, or when an exception is thrown.
        /// </summary>
        public async Task<bool> UpdateDisplay(CancellationTokenSource source)
        {
            try
            {
                // && binds tighter than ||, so this reads IsIndicatorRunning || (source != null &&
                // cancelled). With a null source, only the guard can stop the refresh.
                if (this.IsIndicatorRunning || source != null && source.IsCancellationRequested)
                {
                    return false;
                }
                // Cleared at the start of every refresh, so a failed lookup leaves it false
                // instead of keeping the last response's value.
                this.InactiveCardFlag = false;
                this.IsIndicatorRunning = true;
                // The delay does not take the token, so a cancel during the wait is seen only by
                // the check after the status call.
                if(source != null)
                {
                    // A token source adds a two-second delay before the calls, and the token is
                    // checked again afterwards.
                    await Task.Delay(2000);
                }
                // Breakers are loaded before the status, so menu taps after a refresh have a list
                // to check against.
                await this.GetCircuitBreaker();
                // The status is reset to 0 before the call, so a failed lookup leaves no stale
                // OPEN_CARD to unlock the menus.
                this.CardStatus = 0;
                this.cardStatusEntity = await PrinoMex.Current.Connection.GetCardStatusflag(this._accID);
                if (this.cardStatusEntity != null && !cardStatusEntity.IsError())
                {
                    this.CardStatus = cardStatusEntity.CardStatus;
                    // A replaced card loads the same two images that the constructor sets.
                    if (this.CardStatus == JHWCardStatus.REPLACED_CARD)
                    {
                        this.CardImage = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card.png");
                        this.BackgroundImage = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.Dsaving_card_background.png");
                    }
                    
                    this.OnOffFlag = cardStatusEntity.OnOffFlag;
                    this.InactiveCardFlag = cardStatusEntity.InactiveCardFlag;
                    this.IsExpireCard = cardStatusEntity.CardExpireFlag;
                }
                else if(this.cardStatusEntity == null || cardStatusEntity.IsError())
                {
                    // An error code of zero or below is not shown; a missing or non-numeric code
                    // shows the dialog.
                    if (!int.TryParse(this.cardStatusEntity?.ErrorCode, out int res) || res > 0)
                    {
                        // The dialog is posted to the main thread and not awaited, so
                        // UpdateDisplay goes on and returns true without waiting for it. A null
                        // response reaches the dialog as null.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), this.cardStatusEntity);
                        });
                        // Same value as the reset before the call; the status stays 0 on the error
                        // path either way.
                        this.CardStatus = 0;
                    }
                }
                // When cancelled here the indicator stays set to true, so refreshes and menu taps
                // are blocked until it is reset.
                if (source != null && source.IsCancellationRequested)
                {
                    // A true result means only that the refresh ran through. It is also returned
                    // after an error response, not only after success.
                    return false;
                }
                this.IsIndicatorRunning = false;
                return true;
            }catch(Exception ex)
            {
                var t = ex.InnerException;
                // Any exception from the delay or the service calls ends here. The guard is
                // released so later taps and refreshes can run.
                this.IsIndicatorRunning = false;
                return false;
            }
        }

        public void UpdateMaskCardNumber()
        {
            // Sets the display text back to the masked form of the full number, through the
            // property so bindings update.
            this.CardNumber = AccountUtils.GetTypeMaskAccount(this.cardNOUnMask);
        }

        /// <summary>
        /// Circuit breakers are cached in settings and fetched again only when they are missing or
        /// hold an error.
        /// </summary>
        private async Task GetCircuitBreaker()
        {
            // The cache lives on PrinoMex.Current and is shared across instances. It is fetched
            // when it is missing or holds an error; otherwise the first good result is reused.
            if(PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
            {
                PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
            }
            // Each refresh takes the shared cache, which is the list that ExecuteMenu and
            // OnActivate pass to CheckCircuitBreakerDCard.
            this._circuitBreakerList = PrinoMex.Current.DCardCircuitBreakers;
        }
    }
}
