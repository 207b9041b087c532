/*
 * Builds the card's transaction history list, which is fetched in server batches and shown in
 * pages of 20 rows, with a currency tab bar and a date and type filter. InitializeTask drives each
 * load. It first runs CheckNextLoadAllTransactions, which fetches another batch once the shown
 * rows near the end of the cache, and then LoadDisplayTransaction, which grows the shown prefix by
 * one page and regroups it by month. FilterData is shared state, and its LastTranDate and
 * LastTranTime act as the cursor for the next fetch. ResetFilter, reached through InitializeTask
 * with a currency, and OnFilterChanged both cancel the running load through _source, clear the
 * cache and the cursor, and start over.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.TravelCard;
using System.Threading;
using System.Windows.Input;
using BrasaRex.Views.TravelCard.History;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard
{
    public class NewTransactionHistoryMainPageViewModel : ViewModelBase, IHistoryFilter
    {
        /// <summary>
        /// Rows added to the display per page. Combined with _pageIndex, it decides when to fetch
        /// and which row counts as the last one shown.
        /// </summary>
        private int _pageSize = 20;

        /// <summary>
        /// Points at InitializeTask. Invoking it with null loads the next page; invoking it with a
        /// currency code first resets the filter to that currency.
        /// </summary>
        public LoadTransaction Callback { get; set; }
        private ObservableCollection<CurrencyTabbedBarEntity> _itemsSource;
        public ObservableCollection<CurrencyTabbedBarEntity> ItemsSource
        {
            get => _itemsSource;
            set
            {
                _itemsSource = value;
                OnPropertyChanged("ItemsSource");
            }
        }

        private string _ccyFilter;
        public string CcyFilter
        {
            get => _ccyFilter;
            set
            {
                _ccyFilter = value;
                OnPropertyChanged("CcyFilter");
            }
        }
        private string _dateFilter;
        public string DateFilter
        {
            get => _dateFilter;
            set
            {
                _dateFilter = value;
                OnPropertyChanged("DateFilter");
            }
        }
        private TransactionHistoryEntity _transaction;
        public TransactionHistoryEntity Transaction
        {
            get => _transaction;
            set
            {
                _transaction = value;
                OnPropertyChanged("Transaction");
            }
        }

        private ObservableCollection<TransactionHistoryEntity> _displayTransaction;
        public ObservableCollection<TransactionHistoryEntity> DisplayTransactions
        {
            get => _displayTransaction;
            set
            {
                _displayTransaction = value;
                OnPropertyChanged("DisplayTransactions");
            }
        }
        /// <summary>
        /// Grouped form of the shown rows, one group per month, filled only on iOS. Other platforms
        /// fill the flat DisplayTransactions, which has header rows mixed in.
        /// </summary>
        public List<TransactionGroupEntity> DisplayTransactionsiOS
        {
            get => _displayTransactioniOS;
            set
            {
                _displayTransactioniOS = value;
                OnPropertyChanged("DisplayTransactionsiOS");
            }
        }

        private bool _isNoData;
        public bool IsNoData
        {
            get => _isNoData;
            set
            {
                _isNoData = value;
                OnPropertyChanged("IsNoData");
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        private bool _isReloaded;
        public bool IsReloaded
        {
            get => _isReloaded;
            set
            {
                _isReloaded = value;
                OnPropertyChanged("IsReloaded");
            }
        }

        private bool _isUpdating;
        public bool IsUpdating
        {
            get => _isUpdating;
            set
            {
                _isUpdating = value;
                OnPropertyChanged("IsUpdating");
            }
        }

        private Func<TransactionHistoryEntity, bool> _setExpandedRow;
        public Func<TransactionHistoryEntity, bool> SetExpandedRow
        {
            get => _setExpandedRow;
            set
            {
                _setExpandedRow = value;
                OnPropertyChanged("SetExpandedRow");
            }
        }

        /// <summary>
        /// Shared with the filter page. Its LastTranDate and LastTranTime are the paging cursor,
        /// and both are cleared whenever the filter or the currency changes.
        /// </summary>
        public HistoryInquiryRequest FilterData { get; private set; }
        public ICommand ShowFilterPageCommand { get; private set; }

        /// <summary>
        /// Transactions fetched so far for the current filter. It is null after a reset and is
        /// re-created empty by the next load.
        /// </summary>
        private TransactionDisplayResponseEntity _allTransaction;
        private ObservableCollection<CurrencyEntity> _currency;
        private List<TransactionGroupEntity> _displayTransactioniOS;
        private FXRate _thb;
        private bool _isShowRecentTransaction;
        /// <summary>
        /// Token source of the most recent load. ResetFilter and OnFilterChanged cancel it, so a
        /// late result for the old filter is dropped.
        /// </summary>
        private CancellationTokenSource _source;


        /// <summary>
        /// Any exception from InitializeData is swallowed. A null currency list is treated as an
        /// empty one, so the default filter is still built.
        /// </summary>
        public NewTransactionHistoryMainPageViewModel(ObservableCollection<CurrencyEntity> currency, FXRate thb) : base()
        {
            Callback = new LoadTransaction(InitializeTask);
            ShowFilterPageCommand = new Command(ShowFilterPage);

            _currency = currency;
            _thb = thb;
            _isShowRecentTransaction = true;
            IsIndicatorRunning = false;

            // IsIndicatorRunning is cleared above so the InitializeTask(null) call inside
            // InitializeData is not skipped. Nothing in InitializeData awaits before FilterData is
            // set, so FilterData exists by the time UpdateFilterLabel reads it.
            InitializeData();
            UpdateFilterLabel();

            SetExpandedRow = SetAndCheckExpandedRow;
        }

        public async void InitializeData()
        {
            try
            {
                // Tabs are built first because the default currency is taken from the first tab.
                SetCurrencyTabbedBar();

                if (FilterData == null)
                {
                    // Built only once. The default covers six months back from today through
                    // 23:59:59.999 today, for the first tab's currency. With no currencies, that
                    // is the _thb entry if there is one, otherwise an empty code.
                    FilterData = new HistoryInquiryRequest
                    {
                        CardNumber = string.Empty,
                        TransactionCCY = ItemsSource != null && ItemsSource.Count > 0 ? ItemsSource[0].Ccy : "",
                        TranFromDate = DateTime.Today.AddMonths(-6),
                        TranToDate = DateTime.Today.AddDays(1).AddMilliseconds(-1),
                        TranType = TransactionDisplayType.Both,
                        LastTranDate = null,
                        LastTranTime = null
                    };
                }

                // Null loads the first page without resetting the filter.
                InitializeTask(null);

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds the tab list from scratch: one tab per currency in list order, with only the
        /// first selected, then the _thb entry appended last and never selected. A blank flag path
        /// gives a null image; any other path goes to new Uri, which needs an absolute URI.
        /// </summary>
        private void SetCurrencyTabbedBar()
        {
            bool isFirst = true;
            ItemsSource = new ObservableCollection<CurrencyTabbedBarEntity>();
            foreach (var syrorelCurrency in _currency ?? Enumerable.Empty<CurrencyEntity>())
            {
                ItemsSource.Add(new CurrencyTabbedBarEntity
                {
                    CcyFlagPath = syrorelCurrency.FlagPath.IsNullOrEmptyOrWhiteSpace()
                                ? null
                                : ImageSource.FromUri(new Uri(syrorelCurrency.FlagPath)),
                    Ccy = syrorelCurrency.Ccy,
                    IsSelected = isFirst
                });
                isFirst = false;
            }
            if (_thb != null)
            {
                ItemsSource.Add(new CurrencyTabbedBarEntity
                {
                    CcyFlagPath = _thb.FlagPath.IsNullOrEmptyOrWhiteSpace()
                                ? null
                                : ImageSource.FromUri(new Uri(_thb.FlagPath)),
                    Ccy = _thb.Ccy,
                    IsSelected = false
                });
            }
        }

        /// <summary>
        /// True when a row index is at or past the last row of the pages shown so far. With
        /// _pageIndex 2, index 39 gives 40 &gt;= 40 and returns true, while index 38 returns false.
        /// </summary>
        public bool CheckIndex(int index)
        {
            return index + 1 >= _pageIndex * _pageSize;
        }

        /// <summary>
        /// A currency code resets everything for that currency and always proceeds, because
        /// ResetFilter cancels the old load and clears IsIndicatorRunning. A null call is ignored
        /// while a load is running, so repeated page requests do not overlap.
        /// </summary>
        public async void InitializeTask(string ccy = null)
        {
            if (!ExtentionStaticClass.IsNullOrEmpty(ccy))
            {
                ResetFilter(ccy);
            }
            else if (IsIndicatorRunning)
            {
                return;
            }

            UpdateFilterLabel();
            // A fresh token for each load, so a cancel in ResetFilter or OnFilterChanged reaches
            // only the load started before it.
            _source = new CancellationTokenSource();
            var token = _source.Token;
            IsIndicatorRunning = true;

            // Fetching comes before paging so the new page can use the batch that was just
            // fetched.
            await Task.Run(async () =>
            {
                await CheckNextLoadAllTransactions(token);
                await LoadDisplayTransaction(token);
            }, token);

            // A cancelled load leaves the flags as the reset set them, so the newer load's state
            // is not overwritten.
            if (token.IsCancellationRequested)
            {
                return;
            }
            IsUpdating = true;
            IsIndicatorRunning = false;
        }

        /// <summary>
        /// Fetches when the next page's start reaches 80% of the cache. With 200 cached rows,
        /// _pageIndex 8 gives 160 &gt;= 160 and fetches, while _pageIndex 7 gives 140 and does not.
        /// An empty cache at page 0 gives 0 &gt;= 0, so the first load after a reset asks for a
        /// batch.
        /// </summary>
        private async Task CheckNextLoadAllTransactions(CancellationToken token)
        {
            if (_allTransaction == null)
            {
                _allTransaction = new TransactionDisplayResponseEntity();
            }

            var startIndex = _pageIndex * _pageSize;
            double limitIndex = _allTransaction.TransactionList.Count * 0.8;
            if (startIndex >= limitIndex)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                await LoadAllTransactions(token);
            }
        }

        /// <summary>
        /// Set once the server has no more rows for the current filter, and cleared by both resets.
        /// </summary>
        bool isLoadedAll = false;
        /// <summary>
        /// Fetches one batch for the current filter and cursor and appends it to the cache. It does
        /// nothing once isLoadedAll is set.
        /// </summary>
        public async Task LoadAllTransactions(CancellationToken token)
        {
            if (!isLoadedAll)
            {
                // After the first batch, the request ends at the cursor date instead of
                // TranToDate, so each fetch continues from the last row received.
                var request = new HistoryInquiryRequest
                {
                    TransactionCCY = FilterData.TransactionCCY,
                    TranFromDate = FilterData.TranFromDate,
                    TranToDate = FilterData.LastTranDate ?? FilterData.TranToDate,
                    TranType = FilterData.TranType,
                    LastTranDate = FilterData.LastTranDate,
                    LastTranTime = FilterData.LastTranTime
                };

                var newTransactions = await PrinoMex.Current.Connection.GetTransactionTVC(request);

                if (token.IsCancellationRequested)
                {
                    return;
                }
                if (newTransactions != null && !newTransactions.IsError() && newTransactions.TransactionList != null)
                {
                    // Cached rows dated on or before the cursor date are dropped before the batch
                    // is appended, because the new request's range again covers that date.
                    if (FilterData.LastTranDate != null)
                    {
                        _allTransaction.TransactionList = _allTransaction.TransactionList.Where(date => DateTime.Compare(date.TranDate, FilterData.LastTranDate.Value) > 0).ToList();
                    }
                    // IsNoData reflects only the latest batch.
                    IsNoData = newTransactions.TransactionList.Count == 0;
                    var lastTransaction = newTransactions.TransactionList.LastOrDefault();
                    // If the batch ends on the same row as the previous one, compared by ref code
                    // and type, nothing new arrived, so the batch is discarded and loading stops.
                    // Two nulls also match, so an empty batch with no earlier cursor ends loading
                    // here as well.
                    if (_lastTransaction?.SyrorelRefCode == lastTransaction?.SyrorelRefCode && _lastTransaction?.TranType == lastTransaction?.TranType)
                    {
                        isLoadedAll = true;
                        return;
                    }
                    // A batch of fewer than 200 rows is taken as the final one, but it is still
                    // appended below.
                    if (newTransactions.TransactionList.Count < 200)
                    {
                        isLoadedAll = true;
                    }

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    _allTransaction.TransactionList.AddRange(newTransactions.TransactionList);
                    // The batch's last row becomes the cursor for the next request.
                    _lastTransaction = newTransactions.TransactionList.LastOrDefault();
                    FilterData.LastTranDate = _lastTransaction?.TranDate;
                    FilterData.LastTranTime = _lastTransaction?.TranTime;
                }
            }
        }

        /// <summary>
        /// Number of pages shown so far; it goes back to 0 on a reset or a cancelled load.
        /// </summary>
        int _pageIndex = 0;
        TransactionHistoryEntity _lastTransaction = null;

        /// <summary>
        /// Adds a page while the shown rows have not passed the cache size, then rebuilds the whole
        /// shown list from the cached prefix. With 45 cached rows and _pageIndex 2, 40 &lt;= 45
        /// holds, so _pageIndex becomes 3 and the 60-row request is clamped to 45. A null cache
        /// makes the lifted comparison false, so nothing changes.
        /// </summary>
        public async Task LoadDisplayTransaction(CancellationToken token)
        {
            if (_pageIndex * _pageSize <= _allTransaction?.TransactionList?.Count)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                _pageIndex++;
                var transList = GetTransactionList(_pageIndex * _pageSize);
                if (Device.RuntimePlatform != Device.iOS)
                {
                    var unflattened = GroupingData(transList);
                    var newList = SetIndex(unflattened);
                    if (token.IsCancellationRequested)
                    {
                        // On cancel the page count goes back to 0 so the next load starts from the
                        // first page.
                        _pageIndex = 0;
                        return;
                    }
                    DisplayTransactions = newList;
                }
                else
                {
                    var unflattened = GroupingDataiOS(transList);
                    if (token.IsCancellationRequested)
                    {
                        _pageIndex = 0;
                        return;
                    }
                    DisplayTransactionsiOS = unflattened;
                }
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// Returns the first size cached rows, clamped to the cache size, as a new list.
        /// </summary>
        private List<TransactionHistoryEntity> GetTransactionList(int size)
        {
            if (_allTransaction.TransactionList.Count - size < 0)
            {
                size = _allTransaction.TransactionList.Count;
            }
            var range = _allTransaction.TransactionList.GetRange(0, size);
            return range;
        }
        /// <summary>
        /// Groups rows by calendar month in order of first appearance, so the month groups follow
        /// the cache order. Each key is the first day of the month as a formatted string.
        /// </summary>
        public List<NewTransactionGroupEntity<string, TransactionHistoryEntity>> GroupingData(List<TransactionHistoryEntity> list)
        {
            return new List<NewTransactionGroupEntity<string, TransactionHistoryEntity>>(list.GroupBy(date => new { date.TranDate.Month, date.TranDate.Year })
                .Select(transaction =>
                {
                    return new NewTransactionGroupEntity<string, TransactionHistoryEntity>(new DateTime(transaction.Key.Year, transaction.Key.Month, 1).ToDateStringGroupStatementFormat(), transaction);
                }));
        }

        /// <summary>
        /// Flattens the groups into one list with a header row before each month. The remembered
        /// expanded row is looked up again by ref code and type among the new rows; the first match
        /// is marked expanded and remembered. Any exception is swallowed, and the rows built so far
        /// are returned.
        /// </summary>
        public ObservableCollection<TransactionHistoryEntity> SetIndex(List<NewTransactionGroupEntity<string, TransactionHistoryEntity>> data)
        {
            var flattenData = new List<TransactionHistoryEntity>();
            try
            {
                TransactionHistoryEntity newExpandedRow = null;
                foreach (var subject in data)
                {
                    if (expandedRow != null && newExpandedRow == null)
                    {
                        newExpandedRow = subject.Where(transaction => transaction.SyrorelRefCode == expandedRow.SyrorelRefCode && transaction.TranType == expandedRow.TranType).FirstOrDefault();
                    }
                    flattenData.Add(new TransactionHistoryEntity { IsHeader = true, IsRow = false, TransactionMonth = subject.TransactionMonth });
                    flattenData.AddRange(subject);
                }
                if (newExpandedRow != null)
                {
                    expandedRow = newExpandedRow;
                    expandedRow.IsExpanded = true;
                }
            }
            catch (Exception)
            {
            }
            return new ObservableCollection<TransactionHistoryEntity>(flattenData);
        }

        /// <summary>
        /// Same month grouping as GroupingData, but each month keeps its rows in a group object
        /// keyed by the first of the month as a DateTime.
        /// </summary>
        public List<TransactionGroupEntity> GroupingDataiOS(List<TransactionHistoryEntity> list)
        {
            return list.GroupBy(date => new { date.TranDate.Month, date.TranDate.Year })
                  .Select(transaction => new TransactionGroupEntity
                  {
                      TransactionMonth = new DateTime(transaction.Key.Year, transaction.Key.Month, 1),
                      Transactions = transaction.ToList()
                  }).ToList();
        }

        /// <summary>
        /// The single row currently expanded, if any. Both resets clear it.
        /// </summary>
        private TransactionHistoryEntity expandedRow = null;

        /// <summary>
        /// True only when more rows may exist on the server and every cached row is already shown.
        /// With 40 cached rows, _pageIndex 2 and isLoadedAll false it returns true; with 45 cached
        /// rows it returns false.
        /// </summary>
        public bool CheckIsLoaded()
        {
            return !(isLoadedAll || _allTransaction.TransactionList.Count > (_pageIndex * _pageSize));
        }

        public void ResetFilter(string ccy)
        {
            // The running load is cancelled before the shared filter and cache are cleared under
            // it.
            _source?.Cancel();

            FilterData.TransactionCCY = ccy;
            // Same default window as InitializeData: six months back through the end of today.
            FilterData.TranFromDate = DateTime.Today.AddMonths(-6);
            FilterData.TranToDate = DateTime.Today.AddDays(1).AddMilliseconds(-1);
            FilterData.TranType = TransactionDisplayType.Both;
            FilterData.LastTranDate = null;
            FilterData.LastTranTime = null;
            _lastTransaction = null;
            expandedRow = null;

            DisplayTransactions = null;
            DisplayTransactionsiOS = null;
            isLoadedAll = false;
            _allTransaction = null;
            _isShowRecentTransaction = true;
            _pageIndex = 0;
            IsUpdating = false;
            // Clearing IsIndicatorRunning lets the calling InitializeTask go ahead.
            IsIndicatorRunning = false;
            IsNoData = false;
        }

        /// <summary>
        /// The value now is the start of TranToDate's day: 23:59:59.999 plus 1 ms is the next
        /// midnight, and minus one day gives that day's midnight. A From date exactly 1, 3 or 6
        /// months before it picks a preset label. Six months shows the latest label only while
        /// _isShowRecentTransaction is set, so after a filter change it shows the six-month label
        /// instead. Any other range shows both dates.
        /// </summary>
        public void UpdateFilterLabel()
        {
            CcyFilter = string.Format(TravelCardResources.transaction_history_currency, FilterData.TransactionCCY);

            DateTime now = FilterData.TranToDate.AddMilliseconds(1).AddDays(-1);

            if (FilterData.TranFromDate == now.AddMonths(-1))
            {
                DateFilter = TravelCardResources.transaction_history_period_1;
            }
            else if (FilterData.TranFromDate == now.AddMonths(-3))
            {
                DateFilter = TravelCardResources.transaction_history_period_3;
            }
            else if (FilterData.TranFromDate == now.AddMonths(-6) && _isShowRecentTransaction)
            {
                DateFilter = TravelCardResources.transaction_history_latest;
            }
            else if (FilterData.TranFromDate == now.AddMonths(-6))
            {
                DateFilter = TravelCardResources.transaction_history_period_6;
            }
            else
            {
                DateFilter = string.Format(TravelCardResources.transaction_history_date,
                    FilterData.TranFromDate.ToDateStringFormat(), FilterData.TranToDate.ToDateStringFormat());
            }
        }

        /// <summary>
        /// Hands this view model, as the IHistoryFilter, and the live FilterData object to the
        /// filter page, so the page works on the same filter instance.
        /// </summary>
        public async void ShowFilterPage()
        {
            IHistoryFilter _history = this;
            await NavigationUtils.PushPageWithoutTabBar(
                NavigationUtils.GetCurrentPage(), new HistoryFilterPage(_history, FilterData)
                );
        }

        public void OnFilterChanged(bool isFxBuySaleCheck, bool isCardSpendingCheck, DateTime from, DateTime to)
        {
            _source?.Cancel();

            isLoadedAll = false;
            _allTransaction = null;
            FilterData.TranFromDate = from;
            // The To date is stretched to 23:59:59.999 of that day so the whole day is included.
            FilterData.TranToDate = to.AddDays(1).AddMilliseconds(-1);
            FilterData.LastTranDate = null;
            FilterData.LastTranTime = null;
            DisplayTransactions = null;
            DisplayTransactionsiOS = null;
            _isShowRecentTransaction = false;
            _pageIndex = 0;
            _lastTransaction = null;
            IsUpdating = false;
            IsIndicatorRunning = false;
            IsNoData = false;
            expandedRow = null;

            // Exactly one box checked picks that type; both or neither checked means Both.
            if (isFxBuySaleCheck ^ isCardSpendingCheck)
            {
                FilterData.TranType = isFxBuySaleCheck
                                    ? TransactionDisplayType.Buy_Sell
                                    : TransactionDisplayType.Spending_Withdrawal;
            }
            else FilterData.TranType = TransactionDisplayType.Both;

            // IsIndicatorRunning was cleared above, so this null call is not skipped.
            InitializeTask();
        }

        /// <summary>
        /// Collapses the previously expanded row when a different row comes in, then records the
        /// new row. It returns false on every path.
        /// </summary>
        public bool SetAndCheckExpandedRow(TransactionHistoryEntity transaction)
        {
            bool value = false;
            if (expandedRow != null && expandedRow != transaction)
            {
                expandedRow.IsExpanded = false;
                value = false;
            }

            expandedRow = transaction;
            return value;
        }
    }
}
