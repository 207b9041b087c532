/*
 * Backs the travel card account page: it shows the card's THB balance, a list of foreign currency
 * rows and the card's status, and sends each menu, buy, sell, top-up and withdraw tap to the
 * matching page. UpdateDisplay is the central refresh. A timer calls it, and it fetches circuit
 * breakers, balance and status (only when none are cached) and then every rate. It then chooses
 * how to build or patch the Currency rows, and the two SetTHB overloads set the THB balance and
 * its buttons. Two flags, IsIndicatorRunning and isProcessing, keep a refresh and a user action
 * from running at once. The error flags let only one error dialog show at a time.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.TravelCard.AccountDetail;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.TravelCard.CardActive;
using BrasaRex.Views.TravelCard.CardCancel;
using BrasaRex.Views.TravelCard.OnOffCard;
using BrasaRex.Views.TravelCard.FxAlert;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Em = BrasaRex.Resources.TravelCardResources;

namespace BrasaRex.ViewModels.TravelCard
{
    /// <summary>
    /// Holds cached server configuration, the last balance and rate responses, and the refresh
    /// deadline. Tap handlers and the timer-driven refresh share all of these, so both busy flags
    /// must be cleared on every exit path.
    /// </summary>
    public class AccountDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Converts a configured number of minutes to milliseconds. For example, a setting of 2
        /// gives 120000.
        /// </summary>
        private const int MILLISECOND_TO_MINUTE = 1 * 60000;
        /// <summary>
        /// Height of one currency row. ListViewHeight is this times the row count.
        /// </summary>
        private const int LISTVIEW_ROW_HEIGHT = 65;
        /// <summary>
        /// Safety margin in milliseconds. It is taken off the refresh period and off the two-minute
        /// trading deadline, so both end one second early.
        /// </summary>
        private const int REFRESH_THRESHOLD = 1000;

        private ImageSource _cardImage;
        public ICommand Clicked { get; private set; }
        public ICommand Activate { get; private set; }

        public ImageSource CardImage { get { return _cardImage; } set { _cardImage = value; OnPropertyChanged(nameof(CardImage)); }  }

        private ImageSource _backgroundImage;
        public ImageSource BackgroundImage { get { return _backgroundImage; } set { _backgroundImage = value; OnPropertyChanged(nameof(BackgroundImage)); } }

        private ImageSource _thbFlag;
        public ImageSource THBFlag { get { return _thbFlag; } set { _thbFlag = value; OnPropertyChanged(nameof(THBFlag)); } }

        private string _thbBalance;
        public string THBBalance { get { return _thbBalance; } set { _thbBalance = value; OnPropertyChanged(nameof(THBBalance)); } }

        public ICommand TopUpTHB { get; private set; }
        public ICommand WithdrawTHB { get; private set; }

        private string _cardNumber;
        /// <summary>
        /// _cardNumber keeps the raw number used for navigation and requests, while this field
        /// holds only the text shown through CardNumber, which may be masked or empty.
        /// </summary>
        private string _cardNumberDisplay;
        public string CardNumber { get { return _cardNumberDisplay; } set { _cardNumberDisplay = value; OnPropertyChanged(nameof(CardNumber)); } }

        public CardStatus CardStatus { get; private set; }

        public bool OnOffFlag { get; private set; }

        public bool InactiveCardFlag { get; private set; }

        public bool  IsExpireCard { get; private set; }
        /// <summary>
        /// Last successful balance and status response. When it is null or an error, the next
        /// UpdateDisplay fetches it again. Otherwise the cached copy is reused, which ClearStatus
        /// undoes.
        /// </summary>
        GetBalanceAndStatusResponseEntity _balanceAndStatus = null;

        /// <summary>
        /// Latest rate response. It is replaced on every refresh, and top-up and withdraw read its
        /// RefNo and GetRateTime.
        /// </summary>
        GetAllRateResponseEntity _allRate = null;

        /// <summary>
        /// Auto-property with no change notification, so UpdateDisplay raises OnPropertyChanged for
        /// it by hand after rebuilding or patching the rows.
        /// </summary>
        public ObservableCollection<CurrencyEntity> Currency { get; set; }

        private string _currencyUpdateTime;
        public string CurrencyUpdateTime { get { return _currencyUpdateTime; } set { _currencyUpdateTime = value; OnPropertyChanged(nameof(CurrencyUpdateTime)); } }

        private int _listViewHeight;
        public int ListViewHeight { get { return _listViewHeight; } set { _listViewHeight = value; OnPropertyChanged(nameof(ListViewHeight)); } }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning { get { return _isIndicatorRunning; } set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); } }

        private bool _isWithdrawEnabled;
        public bool IsWithdrawEnabled { get { return _isWithdrawEnabled; } set { _isWithdrawEnabled = value; OnPropertyChanged(nameof(IsWithdrawEnabled)); } }

        private bool _isTopUpEnabled;
        public bool IsTopUpEnabled { get { return _isTopUpEnabled; } set { _isTopUpEnabled = value; OnPropertyChanged(nameof(IsTopUpEnabled)); } }

        public FXRate THB { get; set; }

        /// <summary>
        /// First USD rate seen by UpdateCurrencyBar. It is never replaced after that and is passed
        /// into the buy and sell callbacks.
        /// </summary>
        FXRate _usd = null;

        /// <summary>
        /// Cached configuration values. A value of zero or less means "not loaded", so each getter
        /// asks the server again until it gets a positive number.
        /// </summary>
        int _refreshRateTime = 0;
        decimal _maximumWithdrawal = decimal.Zero;
        decimal _maximumSpending = decimal.Zero;
        decimal _limitChangePerClick = decimal.Zero;
        decimal _limitBalance = decimal.Zero;
        /// <summary>
        /// Error flags. Each getter and UpdateDisplay checks the others before showing a dialog, so
        /// one failing refresh cycle produces at most one popup.
        /// </summary>
        private bool _isShowFxError = false;
        private bool _isShowBalanceError = false;
        public bool IsShowConfigError = false;

        /// <summary>
        /// True only while UpdateDisplay is fetching or applying rates. Buy and sell read it to
        /// refuse a trade confirmed against a rate that is being replaced.
        /// </summary>
        public bool isGetRateNow = false;
        TVCTimer _timer;

        /// <summary>
        /// Time of day after which buy and sell taps are ignored. UpdateDisplay sets it; until then
        /// it is zero, so every buy or sell tap returns early.
        /// </summary>
        TimeSpan _timespan;

        /// <summary>
        /// Set for the whole length of a user action. UpdateDisplay skips its run while this is
        /// set, and every handler returns at once if it is already set.
        /// </summary>
        bool isProcessing = false;

        private CircuitBreakerListEntity _circuitBreakerList;
        /// <summary>
        /// THB balance row used by WithdrawClicked. Either SetTHB overload replaces it, except on
        /// the early returns for a balance error or a closed card.
        /// </summary>
        public CcyBalance _thbCcyBalance { get; set; }

        private int _accID;

        /// <summary>
        /// Wires the four commands, keeps the raw card number and account id, and sets default
        /// images. THBBalance starts at "0" until a SetTHB overload runs.
        /// </summary>
        public AccountDetailPageViewModel(string cardNumber, int accID)
        {
            Clicked = new Command<TravelCardMenu>(x => ExecuteMenu(x));

            Activate = new Command(OnActivate);

            TopUpTHB = new Command(TopUpClicked);

            WithdrawTHB = new Command(WithdrawClicked);

            _cardNumber = cardNumber;
            _accID = accID;

            BackgroundImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.tvc_background.png");

            CardImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card.png");

            THBBalance = "0";

            IsIndicatorRunning = false;

            // The timer's callback is UpdateDisplay, so each tick runs a refresh, which passes a
            // cancellation source.
            _timer = new TVCTimer(UpdateDisplay);
        }

        /// <summary>
        /// Returns the refresh period in milliseconds and caches it after the first positive
        /// result. For example, a config value of "2" becomes 2 * 60000 - 1000 = 119000. When the
        /// value cannot be parsed, TryParse writes 0 into the cache and 0 is returned, so the call
        /// is tried again next time.
        /// </summary>
        public async Task<int> GetRefreshRateTime()
        {
            if (_refreshRateTime <= 0)
            {
                var response = await PrinoMex.Current.Connection.GetRefreshRateTime();

                // Success needs a non-null, non-error response with at least one config entry, and
                // only the first entry is read.
                if (response != null && !response.IsError() && response.Configs != null && response.Configs.Any() && response.Configs[0] != null)
                {
                    if (int.TryParse(response.Configs[0].ConfigValue, out _refreshRateTime))
                    {
                        _refreshRateTime = (_refreshRateTime * MILLISECOND_TO_MINUTE) - REFRESH_THRESHOLD;
                    }

                    return _refreshRateTime;
                }
                else
                {
                    // Unlike the limit getters, this one also stays silent when a rate error is
                    // already showing.
                    if (!IsShowConfigError && !_isShowBalanceError && !_isShowFxError)
                    {
                        IsShowConfigError = true;

                        // An error code that parses to zero or less shows no dialog. A missing
                        // code or a non-numeric one does.
                        if (!int.TryParse(response?.ErrorCode, out int errorCode) || errorCode > 0)
                        {
                            Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), response));
                        }
                    }
                }

                return 0;
            }
            else
            {
                return _refreshRateTime;
            }
        }

        /// <summary>
        /// Cached getter for the highest withdrawal limit. It returns 0 on any failure, and
        /// ExecuteMenu treats 0 as "do not open the limit page".
        /// </summary>
        public async Task<decimal> GetMaximumWithdrawal()
        {
            if (_maximumWithdrawal <= decimal.Zero)
            {
                var response = await PrinoMex.Current.Connection.GetMaximumWithdrawalLimit();

                if (response != null && !response.IsError() && response.Configs != null && response.Configs.Any() && response.Configs[0] != null)
                {
                    // If the value does not parse, the field becomes zero, so the method returns 0
                    // and the next call fetches again.
                    decimal.TryParse(response.Configs[0].ConfigValue, out _maximumWithdrawal);

                    return _maximumWithdrawal;
                }
                else
                {
                    // This dialog appears for any error code, with no check on the code's value as
                    // in GetRefreshRateTime. It also stays silent once a config or balance error
                    // has been shown.
                    if (!IsShowConfigError && !_isShowBalanceError)
                    {
                        IsShowConfigError = true;
                        Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), response));
                    }

                    return 0;
                }
            }
            else
            {
                return _maximumWithdrawal;
            }
        }

        /// <summary>
        /// Cached getter for the highest spending limit. It works like GetMaximumWithdrawal: it
        /// returns 0 on failure and re-fetches until a positive value is stored.
        /// </summary>
        public async Task<decimal> GetMaximumSpending()
        {
            if (_maximumSpending <= decimal.Zero)
            {
                var response = await PrinoMex.Current.Connection.GetMaximumSpendingLimit();

                if (response != null && !response.IsError() && response.Configs != null && response.Configs.Any() && response.Configs[0] != null)
                {
                    decimal.TryParse(response.Configs[0].ConfigValue, out _maximumSpending);

                    return _maximumSpending;
                }
                else
                {
                    if (!IsShowConfigError && !_isShowBalanceError)
                    {
                        IsShowConfigError = true;
                        Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), response));
                    }

                    return 0;
                }
            }
            else
            {
                return _maximumSpending;
            }
        }

        /// <summary>
        /// Cached getter for the amount a limit changes per tap. It also works like
        /// GetMaximumWithdrawal, returning 0 on failure.
        /// </summary>
        public async Task<decimal> GetLimitChangePerClick()
        {
            if (_limitChangePerClick <= decimal.Zero)
            {
                var response = await PrinoMex.Current.Connection.GetLimitChangePerClick();

                if (response != null && !response.IsError() && response.Configs != null && response.Configs.Any() && response.Configs[0] != null)
                {
                    decimal.TryParse(response.Configs[0].ConfigValue, out _limitChangePerClick);

                    return _limitChangePerClick;
                }
                else
                {
                    if (!IsShowConfigError && !_isShowBalanceError)
                    {
                        IsShowConfigError = true;
                        Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), response));
                    }

                    return 0;
                }
            }
            else
            {
                return _limitChangePerClick;
            }
        }

        /// <summary>
        /// Cached getter for the balance limit passed into buy and top-up callbacks. BuyClicked
        /// stops when it returns 0.
        /// </summary>
        public async Task<decimal> GetLimitBalance()
        {
            if (_limitBalance <= decimal.Zero)
            {
                var response = await PrinoMex.Current.Connection.GetLimitBalance();

                if (response != null && !response.IsError() && response.Configs != null && response.Configs.Any() && response.Configs[0] != null)
                {
                    decimal.TryParse(response.Configs[0].ConfigValue, out _limitBalance);

                    return _limitBalance;
                }
                else
                {
                    if (!IsShowConfigError && !_isShowBalanceError)
                    {
                        IsShowConfigError = true;
                        Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), response));
                    }

                    return 0;
                }
            }
            else
            {
                return _limitBalance;
            }
        }

        /// <summary>
        /// Handles a menu tap. Taps are ignored while a refresh or another action runs, and also
        /// when the card is not open, hot or lost. Once the circuit breaker clears, the method
        /// routes to one page per menu value. isProcessing is set before any await and cleared at
        /// the end, or before each early return that follows setting it.
        /// </summary>
        public async void ExecuteMenu(TravelCardMenu menu)
        {
            if (IsIndicatorRunning || isProcessing)
            {
                return;
            }

            if (CardStatus != CardStatus.OPEN_CARD &&
            CardStatus != CardStatus.HOT_CARD &&
            CardStatus != CardStatus.LOST_CARD)
            {
                return;
            }

            var currentPage = NavigationUtils.GetCurrentPage();

            isProcessing = true;

            // The cached circuit breaker list may block this menu. When it does, the call itself
            // handles the user feedback and the method only releases the busy flag.
            if (PrinoMex.Current.Connection.CheckCircuitBreaker(_circuitBreakerList, menu, currentPage, true))
            {
                isProcessing = false;
                return;
            }

            switch (menu)
            {
                case TravelCardMenu.History:
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TransactionHistoryMainPage(_cardNumber, Currency, THB));
                    break;
                case TravelCardMenu.FX_Alert:
                    // The FX alert page stays closed for expired, inactive, hot or lost cards.
                    // Each of these shows the same generic error popup.
                    if (IsExpireCard ||
                InactiveCardFlag ||
                CardStatus == CardStatus.HOT_CARD ||
                CardStatus == CardStatus.LOST_CARD)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(
                            Em.account_detail_popup_error_header,
                            Em.account_detail_popup_error_message,
                            Em.account_detail_ok);
                        break;
                    }

                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new BrasaRex.Views.TravelCard.FxAlert.FxAlertPage(_cardNumber, Currency));
                    break;
                case TravelCardMenu.Manage_PIN:
                    // PIN management is refused for expired or lost cards, then separately for
                    // cards switched off, which get their own message. A hot card that is switched
                    // on still goes through.
                    if (IsExpireCard ||
                    CardStatus == CardStatus.LOST_CARD)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(
                            Em.account_detail_popup_error_header,
                            Em.account_detail_popup_error_message,
                            Em.account_detail_ok);
                        break;
                    }
                    else if (!OnOffFlag)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(
                            Em.account_detail_popup_error_header,
                            Em.account_detail_alert_off_card,
                            Em.account_detail_ok);
                        break;
                    }

                    // The true argument opens the activation page for PIN management. OnActivate
                    // passes false for first-time activation.
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardActivePage(true, _cardNumber));
                    break;
                case TravelCardMenu.Change_Balance:
                    // Cleared first so that this attempt can show one config error dialog. The
                    // first failing getter sets it again and silences the two after it.
                    IsShowConfigError = false;
                    var maxWithdrawal = await GetMaximumWithdrawal();

                    var maxSpending = await GetMaximumSpending();

                    var limitPerClick = await GetLimitChangePerClick();

                    // A zero from any limit means its lookup failed, and a missing balance means
                    // there are no current limits. The method leaves here, so isProcessing has to
                    // be cleared before the return.
                    if (maxWithdrawal == decimal.Zero || maxSpending == decimal.Zero || limitPerClick == decimal.Zero || _balanceAndStatus == null)
                    {
                        isProcessing = false;
                        return;
                    }

                    var limitSetting = new CardLimitSettings
                    {
                        CardNumber = _cardNumber,
                        Withdrawal = _balanceAndStatus.WithdrawalLimit,
                        Spending = _balanceAndStatus.SpendingLimit,
                        MaxWithdrawal = maxWithdrawal,
                        MaxSpending = maxSpending,
                        LimitChange = limitPerClick,
                        AccID = _accID
                    };

                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardLimitAdjustingPage(limitSetting));
                    break;
                case TravelCardMenu.On_Off:
                    // With no cached status there is no on/off flag to pass, so the tap does
                    // nothing.
                    if (_balanceAndStatus == null)
                    {
                        break;
                    }
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new BrasaRex.Views.TravelCard.OnOffCard.OnOffCard(_balanceAndStatus.OnOffFlag));
                    break;
                case TravelCardMenu.Card_Cancel:
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new CardCancelPage(_cardNumber));
                    break;
                case TravelCardMenu.VBV:
                    // The waiting sign covers the VBV request and any error popup, and is removed
                    // on both branches.
                    FullWaitingSign.ShowWaitingSign(currentPage);
                    var VBVResponse = await PrinoMex.Current.Connection.GetVBVInfo();

                    if (VBVResponse != null && !VBVResponse.IsError())
                    {
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new VBVMainPage(VBVResponse.EnrollmentStatus, VBVResponse.ActiveStatus));
                    }
                    else
                    {
                        // Falls back to the generic unexpected-error text with a fixed suffix when
                        // the response or its message is missing.
                        string msg = string.IsNullOrEmpty(VBVResponse?.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : VBVResponse.ErrorMessage;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, msg, TravelCardResources.account_detail_ok);
                    }
                    FullWaitingSign.RemoveWaitingSign(currentPage);

                    break;
            }

            isProcessing = false;
        }

        /// <summary>
        /// Opens first-time card activation. It checks the circuit breaker before the busy guard,
        /// so a blocked breaker can respond even while a refresh runs. The waiting sign stays until
        /// the push finishes.
        /// </summary>
        public async void OnActivate()
        {
            if (PrinoMex.Current.Connection.CheckCircuitBreaker(_circuitBreakerList, TravelCardMenu.Activate_Card, NavigationUtils.GetCurrentPage(), true))
            {
                return;
            }

            var currentPage = NavigationUtils.GetCurrentPage();

            if (IsIndicatorRunning || isProcessing)
            {
                return;
            }

            isProcessing = true;
            FullWaitingSign.ShowWaitingSign(currentPage);
            await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardActivePage(false));
            FullWaitingSign.RemoveWaitingSign(currentPage);
            isProcessing = false;
        }

        /// <summary>
        /// Starts a purchase of a foreign currency. The tap is ignored while busy or once the
        /// current time reaches _timespan. For example, a refresh at 10:00:00 sets the deadline to
        /// 10:01:59, and a tap at 10:02:00 returns. The refresh timer is cancelled for the trade,
        /// and the finally block always removes the waiting sign and clears isProcessing.
        /// Exceptions are swallowed.
        /// </summary>
        public async void BuyClicked(CurrencyEntity currencyEntity)
        {
            var currentPage = NavigationUtils.GetCurrentPage();

            if (IsIndicatorRunning || isProcessing || TimeSpan.Compare(DateTime.Now.TimeOfDay, _timespan) >= 0)
            {
                return;
            }

            try
            {
                isProcessing = true;
                CancelTimer();
                FullWaitingSign.ShowWaitingSign(currentPage);
                if (PrinoMex.Current.Connection.CheckCircuitBreaker(_circuitBreakerList, TravelCardMenu.Buy_Fx, currentPage, true))
                {
                    // A blocked breaker restarts the refresh cycle that CancelTimer stopped, then
                    // returns through the finally block.
                    await RestartTimer();

                    return;
                }

                // Cleared so that a failed limit lookup here can show its own dialog.
                IsShowConfigError = false;
                var limit = await GetLimitBalance();

                if (limit == decimal.Zero)
                {
                    return;
                }

                // Asks the server to confirm the shown ask rate for this currency before the
                // purchase page opens.
                var checkRateResponse = await PrinoMex.Current.Connection.CheckBuyRate(currencyEntity.AskRate, currencyEntity.Ccy);

                if (checkRateResponse != null && !checkRateResponse.IsError())
                {
                    // If a refresh is swapping rates right now, the confirmed rate may already be
                    // stale. The user is told to retry, and the timer restarts instead of the page
                    // opening.
                    if (!isGetRateNow)
                    {

                        // The callback carries the row, card number, THB and USD rates and the
                        // balance limit into the purchase page.
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new CcyBuyTransferPage(
                            TravelCardResources.ccy_buy_transfer_title,
                            TravelCardResources.card_apply_back,
                            null,
                            null,
                            null,
                            new CcyBuyTransferPageCallback(currencyEntity, _cardNumber, THB, _usd, limit),
                            CcyBuyTransferPage.TransferPageState.SelectFromAccount,
                            CcyBuyTransferPage.TransferPageState.SelectFromAccount,
                            null,
                            false,
                            null));
                    }
                    else
                    {
                        await currentPage.DisplayAlert(string.Empty, "Rate has been changed. Please try again.", "OK");
                        await RestartTimer();
                    }
                }
                else
                {
                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(currentPage, checkRateResponse);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
                isProcessing = false;
            }
        }

        /// <summary>
        /// Sells a foreign currency. It follows the same guards, deadline, timer cancellation and
        /// finally cleanup as BuyClicked, but confirms the bid rate and needs no balance limit.
        /// </summary>
        public async void SellClicked(CurrencyEntity currencyEntity)
        {
            var currentPage = NavigationUtils.GetCurrentPage();

            if (IsIndicatorRunning || isProcessing || TimeSpan.Compare(DateTime.Now.TimeOfDay, _timespan) >= 0)
            {
                return;
            }

            try
            {
                isProcessing = true;
                CancelTimer();
                FullWaitingSign.ShowWaitingSign(currentPage);
                if (PrinoMex.Current.Connection.CheckCircuitBreaker(_circuitBreakerList, TravelCardMenu.Sell_Fx, currentPage, true))
                {
                    await RestartTimer();

                    return;
                }

                // Confirms the displayed bid rate before the sale page opens.
                var checkRateResponse = await PrinoMex.Current.Connection.CheckSellRate(currencyEntity.BidRate, currencyEntity.Ccy);

                if (checkRateResponse != null && !checkRateResponse.IsError())
                {
                    if (!isGetRateNow)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new CcySellTransferPage(
                        TravelCardResources.ccy_sell_transfer_title,
                            TravelCardResources.card_apply_back,
                            null,
                            null,
                            null,
                            new CcySellTransferPageCallback(currencyEntity, _cardNumber, THB, _usd),
                            CcySellTransferPage.TransferPageState.SelectFromAccount,
                            CcySellTransferPage.TransferPageState.SelectFromAccount,
                            null,
                            false,
                            null));
                    }
                    else
                    {
                        await currentPage.DisplayAlert(string.Empty, "Rate has been changed. Please try again.", "OK");
                        await RestartTimer();
                    }
                }
                else
                {
                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(currentPage, checkRateResponse);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
                isProcessing = false;
            }
        }

        /// <summary>
        /// Opens the THB top-up page. The circuit breaker path restarts the timer and releases both
        /// the sign and the busy flag by hand, because this method has no finally block. THB must
        /// already be set by a SetTHB overload.
        /// </summary>
        public async void TopUpClicked()
        {
            if (IsIndicatorRunning || isProcessing)
            {
                return;
            }

            var currentPage = NavigationUtils.GetCurrentPage();
            isProcessing = true;
            FullWaitingSign.ShowWaitingSign(currentPage);
            if (PrinoMex.Current.Connection.CheckCircuitBreaker(_circuitBreakerList, TravelCardMenu.Buy_Fx, currentPage, true))
            {
                await RestartTimer();
                FullWaitingSign.RemoveWaitingSign(currentPage);
                isProcessing = false;

                return;
            }
            // The fetched limit goes to the callback as is. Unlike BuyClicked, a result of 0 does
            // not stop the top-up.
            var limit = await GetLimitBalance();
            // Only RefNo from this request model is used. It comes from the last rate response, or
            // is empty when no rates have loaded.
            var dataModel = new LogBuySellRequestEntity
            {
                ActionTrade = ActionTrade.BUY,
                Currency = THB.Ccy,
                RefNo = (_allRate != null ? _allRate.RefNo : string.Empty),
                RateDate = (_allRate != null ? _allRate.GetRateTime : DateTime.Now),
                ExpiredTime = string.Empty
            };

            await NavigationUtils.PushPageWithoutTabBar(currentPage, new THBTopUpTransferPage(
            TravelCardResources.account_detail_thb_topup,
            TravelCardResources.card_apply_back,
            null,
            null,
            null,
            new THBTopUpTransferPageCallback(THB, _cardNumber, dataModel.RefNo, limit),
            THBTopUpTransferPage.TransferPageState.SelectFromAccount,
            THBTopUpTransferPage.TransferPageState.SelectFromAccount, 
            null, false, null,false));

            FullWaitingSign.RemoveWaitingSign(currentPage);
            isProcessing = false;
        }

        /// <summary>
        /// Opens the THB withdrawal page with the cached THB balance row. Cleanup is manual on both
        /// exits, as in TopUpClicked.
        /// </summary>
        public async void WithdrawClicked()
        {
            if (IsIndicatorRunning || isProcessing)
            {
                return;
            }

            var currentPage = NavigationUtils.GetCurrentPage();
            isProcessing = true;
            FullWaitingSign.ShowWaitingSign(currentPage);
            
            if (PrinoMex.Current.Connection.CheckCircuitBreaker(_circuitBreakerList, TravelCardMenu.Sell_Fx, currentPage, true))
            {
                await RestartTimer();
                isProcessing = false;
                FullWaitingSign.RemoveWaitingSign(currentPage);
                return;
            }

            var dataModel = new LogBuySellRequestEntity
            {
                ActionTrade = ActionTrade.SELL,
                Currency = THB.Ccy,
                RefNo = (_allRate != null ? _allRate.RefNo : string.Empty),
                RateDate = (_allRate != null ? _allRate.GetRateTime : DateTime.Now),
                ExpiredTime = string.Empty
            };

            await NavigationUtils.PushPageWithoutTabBar(currentPage, new THBWithdrawTransferPage(
            TravelCardResources.account_detail_thb_withdraw,
            TravelCardResources.card_apply_back,
            null,
            null,
            null,
            new THBWithdrawTransferPageCallback(_thbCcyBalance, _cardNumber, dataModel.RefNo),
            THBWithdrawTransferPage.TransferPageState.SelectFromAccount,
            THBWithdrawTransferPage.TransferPageState.SelectFromAccount, 
            null, false, null,false));

            FullWaitingSign.RemoveWaitingSign(currentPage);
            isProcessing = false;
        }

        /// <summary>
        /// Runs one refresh cycle and returns true only when it reaches the end. It skips when busy
        /// or cancelled. IsIndicatorRunning serves as the lock that tap handlers check. After every
        /// await it checks cancellation again and releases the indicator on each early exit. Any
        /// exception also releases it and returns false, and the finally block always clears
        /// isGetRateNow.
        /// </summary>
        public async Task<bool> UpdateDisplay(CancellationTokenSource source)
        {
            try
            {
                bool isCancel = source != null && source.IsCancellationRequested;

                if (IsIndicatorRunning || isProcessing || isCancel)
                {
                    return false;
                }

                // The inactive flag is taken from the cached balance before each refresh and set
                // again when a new balance response succeeds.
                InactiveCardFlag = _balanceAndStatus != null && _balanceAndStatus.InactiveCardFlag;

                IsIndicatorRunning = true;

                // Only timer-driven runs, which pass a source, wait two seconds first. Direct
                // calls with null start at once.
                if (source != null)
                {
                    await Task.Delay(2000);
                }

                // Opens a two-minute trading window ending one threshold early. For example, a run
                // at 10:00:00.000 sets 10:01:59.000.
                _timespan = DateTime.Now.TimeOfDay.Add(TimeSpan.FromMinutes(2)).Add(TimeSpan.FromMilliseconds(-1 * REFRESH_THRESHOLD));

                // Balance and status are fetched only when nothing valid is cached. The circuit
                // breakers load first so that menu checks have a list, and the status falls back
                // to OPEN_CARD while the request runs.
                if (_balanceAndStatus == null || _balanceAndStatus.IsError())
                {
                    await GetCircuitBreaker();

                    CardStatus = CardStatus.OPEN_CARD;
                    var balanceAndStatus = await PrinoMex.Current.Connection.GetBalanceAndStatusNew(_accID);

                    if (source != null && source.IsCancellationRequested)
                    {
                        IsIndicatorRunning = false;

                        return false;
                    }

                    if (balanceAndStatus != null && !balanceAndStatus.IsError())
                    {
                        _isShowBalanceError = false;
                        // Setting Currency to null makes the row list rebuild from scratch later,
                        // so new lock and sell states take effect.
                        Currency = null;
                        CardStatus = balanceAndStatus.CardStatus;
                        // A replaced card gets the grey artwork. Other statuses keep whichever
                        // image was set last.
                        if(CardStatus == CardStatus.REPLACED_CARD)
                        {
                            CardImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_gray.png");
                        }
                        OnOffFlag = balanceAndStatus.OnOffFlag;

                        InactiveCardFlag = balanceAndStatus.InactiveCardFlag;
                        IsExpireCard = balanceAndStatus.CardExpireFlag;
                        _balanceAndStatus = balanceAndStatus;
                    }
                    else
                    {
                        // Only one dialog appears across balance, rate and config errors. When
                        // another error is already showing, this failure is only flagged.
                        if (!_isShowBalanceError && !_isShowFxError && !IsShowConfigError)
                        {
                            // A non-positive numeric code shows nothing and leaves
                            // _isShowBalanceError unchanged.
                            if (!int.TryParse(balanceAndStatus?.ErrorCode, out int errorCode) || errorCode > 0)
                            {
                                Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), balanceAndStatus));
                                CardStatus = CardStatus.OPEN_CARD;
                                _balanceAndStatus = null;
                                _isShowBalanceError = true;
                            }
                        }
                        else
                        {
                            _isShowBalanceError = true;
                        }
                    }
                }

                if (source != null && source.IsCancellationRequested)
                {
                    IsIndicatorRunning = false;

                    return false;
                }

                // Rates are fetched on every run, unlike the cached balance. The flag stays set
                // until the finally block.
                isGetRateNow = true;
                _allRate = await PrinoMex.Current.Connection.GetAllRate();

                if (source != null && source.IsCancellationRequested)
                {
                    IsIndicatorRunning = false;

                    return false;
                }

                if (_allRate != null && !_allRate.IsError())
                {
                    // After a rate error, the rows were built from balances alone, so they are
                    // dropped and rebuilt from fresh rates.
                    if (_isShowFxError)
                    {
                        Currency = null;
                    }

                    _isShowFxError = false;

                    CurrencyUpdateTime = _allRate.GetRateTime.ToDateTimeStringFormat(true, false, 0, false);
                }
                else
                {
                    if (!_isShowFxError && !_isShowBalanceError && !IsShowConfigError)
                    {
                        if (!int.TryParse(_allRate?.ErrorCode, out int errorCode) || errorCode > 0)
                        {
                            Device.BeginInvokeOnMainThread(async () => await BrasaRex.Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), _allRate));
                            _isShowFxError = true;
                        }
                    }
                    else
                    {
                        _isShowFxError = true;
                    }
                }

                // Choosing the row source: with rates but no balance, rows come from rates; with a
                // balance but no rates, rows come from balances; with both, the list is built when
                // absent or else patched in place. When both failed, the current rows are kept.
                if (!_isShowFxError && _isShowBalanceError)
                {
                    Currency = new ObservableCollection<CurrencyEntity>();
                    UpdateCurrencyNoBalance();
                }
                else if (!_isShowBalanceError && _isShowFxError)
                {
                    Currency = new ObservableCollection<CurrencyEntity>();
                    UpdateCurrencyNoFxRate();
                }
                else if (!_isShowFxError && !_isShowBalanceError)
                {
                    if (Currency == null)
                    {
                        Currency = new ObservableCollection<CurrencyEntity>();
                        UpdateCurrencyBar();
                    }
                    else
                    {
                        UpdateFxRate();
                    }
                }

                if (Currency != null)
                {
                    // For example, 4 currency rows give 65 * 4 = 260.
                    ListViewHeight = LISTVIEW_ROW_HEIGHT * Currency.Count();
                }

                OnPropertyChanged(nameof(Currency));

                IsIndicatorRunning = false;

                return true;
            }
            catch (Exception)
            {
                IsIndicatorRunning = false;

                return false;
            }
            finally
            {
                isGetRateNow = false;
            }
        }

        /// <summary>
        /// Builds the full currency list from rates and the cached balance. Each rate except THB
        /// becomes a row whose lock flags and buy command depend on card status. THB goes to SetTHB
        /// instead. A second pass copies balances into matching rows and adds sell commands.
        /// </summary>
        private void UpdateCurrencyBar()
        {
            foreach (var fxRate in _allRate.FXRates)
            {
                var thisFxRate = new CurrencyEntity();

                if (fxRate.Ccy.Equals("THB"))
                {
                    // The rate overload runs before the balance overload below. The balance
                    // overload builds THB only when it is null, so the real THB rates survive.
                    SetTHB(fxRate);
                }

                if (fxRate.Ccy.Equals("USD") && _usd == null)
                {
                    _usd = fxRate;
                }

                if (!fxRate.Ccy.Equals("THB"))
                {
                    thisFxRate.RefNo = _allRate.RefNo;
                    thisFxRate.FlagPath = fxRate.FlagPath;
                    thisFxRate.Balance = decimal.Zero;
                    thisFxRate.BidRate = fxRate.BidRate;
                    thisFxRate.AskRate = fxRate.AskRate;
                    thisFxRate.RateDPS = fxRate.RateDPS;
                    thisFxRate.AmountDPS = fxRate.AmountDPS;
                    thisFxRate.Ccy = fxRate.Ccy;
                    thisFxRate.CcyPair = fxRate.CcyPair;
                    thisFxRate.FlagTransferPath = fxRate.FlagTransferPath;

                    thisFxRate.IsLostCard = false;
                    thisFxRate.IsLock = false;

                    // Any status other than open locks the row. Lost, hot or expired cards are
                    // also marked lost, which later still allows selling.
                    if (_balanceAndStatus.CardStatus != CardStatus.OPEN_CARD)
                    {
                        if (IsExpireCard ||
                        _balanceAndStatus.CardStatus == CardStatus.LOST_CARD ||
                        _balanceAndStatus.CardStatus == CardStatus.HOT_CARD)
                        {
                            thisFxRate.IsLostCard = true;
                        }

                        thisFxRate.IsLock = true;
                    }
                    else if (InactiveCardFlag || IsExpireCard)
                    {
                        thisFxRate.IsLostCard = true;
                        thisFxRate.IsLock = true;
                    }
                    else
                    {
                        thisFxRate.BuyCommand = new Command<CurrencyEntity>(x => BuyClicked(x));
                    }

                    Currency.Add(thisFxRate);
                }
            }

            foreach (var balance in _balanceAndStatus.CcyBalances)
            {
                foreach (var currentCurrency in Currency)
                {
                    if (balance.Ccy.Equals(currentCurrency.Ccy) && !balance.Ccy.Equals("THB"))
                    {
                        currentCurrency.Balance = balance.Balance;


                        // Selling needs a positive balance and either an unlocked, loaded row or a
                        // locked lost row. For example, a hot card holding 50 USD can sell, while
                        // a non-open card that is not lost, expired or hot cannot.
                        if (currentCurrency.Balance > decimal.Zero && 
                        ((!currentCurrency.IsLoadFailed && !currentCurrency.IsLock) ||
                        (currentCurrency.IsLock && currentCurrency.IsLostCard)))
                        {
                            currentCurrency.SellCommand = new Command<CurrencyEntity>(x => SellClicked(x));
                        }
                    }
                    else if (balance.Ccy.Equals("THB"))
                    {
                        SetTHB(balance);
                    }
                }
            }
        }

        /// <summary>
        /// Patches the existing rows with new rates and dp values in place, keeping their balances,
        /// commands and lock flags. It does not add rates for currencies not already listed.
        /// </summary>
        private void UpdateFxRate()
        {
            foreach (var currentCurrency in Currency)
            {
                foreach (var fxRate in _allRate.FXRates)
                {
                    if (currentCurrency.Ccy.Equals(fxRate.Ccy))
                    {
                        currentCurrency.BidRate = fxRate.BidRate;
                        currentCurrency.AskRate = fxRate.AskRate;
                        currentCurrency.RateDPS = fxRate.RateDPS;
                        currentCurrency.AmountDPS = fxRate.AmountDPS;
                    }
                }
            }
        }

        /// <summary>
        /// Builds rows from rates alone while the balance is in error. The rows get zero balances
        /// and no buy or sell commands. THB goes to SetTHB, and rows are marked load-failed when
        /// the balance is missing or in error.
        /// </summary>
        private void UpdateCurrencyNoBalance()
        {
            foreach (var fxRate in _allRate.FXRates)
            {
                if (fxRate.Ccy.Equals("THB"))
                {
                    SetTHB(fxRate);
                    continue;
                }

                var thisCurrency = new CurrencyEntity();
                thisCurrency.RefNo = _allRate.RefNo;
                thisCurrency.FlagPath = fxRate.FlagPath;
                thisCurrency.Balance = decimal.Zero;
                thisCurrency.BidRate = fxRate.BidRate;
                thisCurrency.AskRate = fxRate.AskRate;
                thisCurrency.RateDPS = fxRate.RateDPS;
                thisCurrency.AmountDPS = fxRate.AmountDPS;
                thisCurrency.Ccy = fxRate.Ccy;
                thisCurrency.CcyPair = fxRate.CcyPair;
                thisCurrency.FlagTransferPath = fxRate.FlagTransferPath;

                thisCurrency.IsLoadFailed = _balanceAndStatus == null || _balanceAndStatus.IsError();
                Currency.Add(thisCurrency);
            }
        }

        /// <summary>
        /// Builds rows from balances alone while rates are in error. Rates are zero, amounts use 2
        /// decimal places, and there are no commands. Rows are marked load-failed when the rate
        /// response is missing or in error.
        /// </summary>
        private void UpdateCurrencyNoFxRate()
        {
            foreach (var balance in _balanceAndStatus.CcyBalances)
            {
                if (balance.Ccy.Equals("THB"))
                {
                    SetTHB(balance);
                    continue;
                }

                var thisCurrency = new CurrencyEntity();
                thisCurrency.RefNo = string.Empty;
                thisCurrency.FlagPath = balance.FlagPath;
                thisCurrency.Balance = balance.Balance;
                thisCurrency.BidRate = decimal.Zero;
                thisCurrency.AskRate = decimal.Zero;
                thisCurrency.RateDPS = 0;
                thisCurrency.AmountDPS = 2;
                thisCurrency.Ccy = balance.Ccy;
                thisCurrency.CcyPair = balance.CcyPair;
                thisCurrency.FlagTransferPath = balance.FlagTransferPath;
                thisCurrency.IsLoadFailed = _allRate == null || _allRate.IsError();

                Currency.Add(thisCurrency);
            }
        }

        /// <summary>
        /// Sets THB from a rate. A flag path that is not a valid URI throws inside Uri and is
        /// ignored, which keeps the previous flag. After that the state is chosen: a balance error
        /// shows "N/A" with both buttons off, a non-open card turns both off and leaves the text
        /// unchanged, and an open card gets a zero placeholder balance with only top-up on.
        /// </summary>
        private void SetTHB(FXRate fXRate)
        {
            THB = fXRate;

            try
            {
                if (!THB.FlagPath.IsNullOrEmpty())
                {
                    THBFlag = ImageSource.FromUri(new Uri(THB.FlagPath));
                }
            }
            catch (Exception)
            {
            }

            if (_isShowBalanceError)
            {
                THBBalance = "N/A";
                IsWithdrawEnabled = false;
                IsTopUpEnabled = false;
                return;
            }

            // Dereferences the cached status. This overload therefore needs _balanceAndStatus set
            // whenever there is no balance error.
            if (_balanceAndStatus.CardStatus != CardStatus.OPEN_CARD)
            {
                IsWithdrawEnabled = false;
                IsTopUpEnabled = false;
                return;
            }
            
            _thbCcyBalance = new CcyBalance()
            {
                Ccy = fXRate.Ccy,
                CcyPair = fXRate.CcyPair,
                Balance = decimal.Zero,
                FlagPath = fXRate.FlagPath,
                FlagTransferPath = fXRate.FlagTransferPath
            };

            IsWithdrawEnabled = false;
            IsTopUpEnabled = true;

            // The "n2" format gives two decimals with culture grouping, so the placeholder shows
            // as "0.00".
            THBBalance = _thbCcyBalance.Balance.ToString("n2");
        }

        /// <summary>
        /// Sets the THB balance and its buttons. When no THB rate has arrived, it makes one with
        /// zero rates and 2 decimal places. Expired, lost, hot or retained cards may only withdraw
        /// a positive balance. Other non-open cards get no buttons. Open cards can always top up
        /// and can withdraw only above zero.
        /// </summary>
        private void SetTHB(CcyBalance balance)
        {
            if (THB == null)
            {
                THB = new FXRate();
                THB.AmountDPS = 2;
                THB.RateDPS = 2;
                THB.AskRate = decimal.Zero;
                THB.BidRate = decimal.Zero;
                THB.Ccy = balance.Ccy;
                THB.CcyPair = balance.CcyPair;
                THB.FlagPath = balance.FlagPath;
                THB.FlagTransferPath = balance.FlagTransferPath;

                try
                {
                    if (!THB.FlagPath.IsNullOrEmpty())
                    {
                        THBFlag = ImageSource.FromUri(new Uri(THB.FlagPath));
                    }
                }
                catch (Exception)
                {
                }
            }

            _thbCcyBalance = balance;

            if (IsExpireCard ||
            _balanceAndStatus.CardStatus == CardStatus.LOST_CARD ||
            _balanceAndStatus.CardStatus == CardStatus.HOT_CARD ||
            _balanceAndStatus.CardStatus == CardStatus.RETAINED_CARD)
            {
                if (_thbCcyBalance.Balance <= decimal.Zero)
                {
                    IsWithdrawEnabled = false;
                }
                else
                {
                    IsWithdrawEnabled = true;
                }

                IsTopUpEnabled = false;
            }
            else if (_balanceAndStatus.CardStatus != CardStatus.OPEN_CARD)
            {
                IsWithdrawEnabled = false;
                IsTopUpEnabled = false;
            }
            else if (_thbCcyBalance.Balance <= decimal.Zero)
            {
                IsWithdrawEnabled = false;
                IsTopUpEnabled = true;
            }
            else
            {
                IsWithdrawEnabled = true;
                IsTopUpEnabled = true;
            }

            // For example, 1234.5 shows as "1,234.50" under a culture using comma grouping.
            THBBalance = balance.Balance.ToString("n2");
        }

        /// <summary>
        /// Drops the cached status, so the next UpdateDisplay fetches balance, status and circuit
        /// breakers again.
        /// </summary>
        public void ClearStatus()
        {
            _balanceAndStatus = null;
        }

        /// <summary>
        /// Shows the masked form of the raw card number.
        /// </summary>
        public void UpdateMaskAccount()
        {
            CardNumber = AccountUtils.GetTypeMaskAccount(_cardNumber);
        }

        /// <summary>
        /// Restarts the timer with no initial delay, at the configured period. When the period
        /// cannot be read, the result is 0 and the timer stays as it was, for example cancelled
        /// after a buy or sell tap.
        /// </summary>
        private async Task RestartTimer()
        {
            var refreshRate = await GetRefreshRateTime();
            if (refreshRate > 0)
            {
                ResetTimer();
                StartTimer(0, refreshRate);
            }
        }

        public void CancelTimer()
        {
            _timer.Cancel();
        }

        public void StartTimer(int dueTime, int period)
        {
            _timer.Start(dueTime, period);
        }

        public void ResetTimer()
        {
            _timer.Reset();
        }

        /// <summary>
        /// The circuit breaker list is cached on the shared PrinoMex.Current instance and fetched
        /// only when missing or in error. This copy is what the handlers pass to
        /// CheckCircuitBreaker.
        /// </summary>
        private async Task GetCircuitBreaker()
        {
            if (PrinoMex.Current.TVCCircuitBreakers == null || PrinoMex.Current.TVCCircuitBreakers.IsError())
            {
                PrinoMex.Current.TVCCircuitBreakers = await PrinoMex.Current.Connection.GetTVCCircuitBreaker();
            }

            _circuitBreakerList = PrinoMex.Current.TVCCircuitBreakers;
        }

        /// <summary>
        /// Hides the card number with an empty string or shows its masked form. The raw number in
        /// _cardNumber is not affected.
        /// </summary>
        public void IsCardNumberVisible(bool isVisible)
        {
            CardNumber = isVisible ? AccountUtils.GetTypeMaskAccount(_cardNumber) : string.Empty;
        }
    }
}
