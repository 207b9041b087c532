/*
 * Loads a travel card's transaction history page by page and groups it by month for display. The
 * constructor builds currency tabs and a default six-month FilterData. InitializeTask then starts
 * LoadData on a background task. LoadData calls GetTransaction, which fetches from the server or
 * extends the cached _container, and GroupingData, which advances _index by up to 15 rows and
 * rebuilds the month groups. FilterData, _container, _index, TransactionCount and Loaded are
 * shared paging state: changing currency or filter cancels the running load, resets that state and
 * starts again.
 */
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.TravelCard.History;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard
{
    /// <summary>
    /// Implements IHistoryFilter so HistoryFilterPage, which receives this instance, can report new
    /// filter choices back through OnFilterChanged.
    /// </summary>
    public class TransactionHistoryMainPageViewmodel : ViewModelBase, IHistoryFilter
    {
        const string DATE_FORMAT = "dd MMMM";
        private ObservableCollection<CurrencyTabbedBarEntity> _itemsSource;
        private string _ccyFilter;
        private string _dateFilter;
        private TransactionHistoryEntity _transaction;
        private TransactionGroupEntity _transactions;
        /// <summary>
        /// Backs ShownTransactions, the month groups currently displayed; it is null until the
        /// first page is grouped and after every reset.
        /// </summary>
        private List<TransactionGroupEntity> _firstLoad;
        private bool _isNoData;
        private bool _isIndicatorRunning;
        private bool _isReloaded;
        private string _cardNumber;
        private ObservableCollection<CurrencyEntity> _currency;
        /// <summary>
        /// Cached server response; its TransactionList grows as later pages are spliced in by
        /// GroupingData, and null forces a fresh first request.
        /// </summary>
        private TransactionDisplayResponseEntity _container;
        private FXRate _thb;
        /// <summary>
        /// Number of transactions in _container after the last grouping; _index counts how many of
        /// them are currently shown.
        /// </summary>
        public int TransactionCount = 0;
        private int _index;
        /// <summary>
        /// Chooses the "latest" label over the six-month label in UpdateFilter; true for the
        /// default view, false once a filter is applied.
        /// </summary>
        private bool _isShowRecentTransaction;
        /// <summary>
        /// Points at InitializeTask; invoking it with a currency code resets the query to that
        /// currency and reloads.
        /// </summary>
        public LoadTransaction Callback { get; set; }

        /// <summary>
        /// Source of the most recent load; each InitializeTask replaces it, and cancelling it makes
        /// the earlier LoadData discard its result.
        /// </summary>
        private System.Threading.CancellationTokenSource _source;
        private System.Threading.CancellationToken _token;
        /// <summary>
        /// Set when a further fetch adds nothing past the last shown transaction; LoadData then
        /// does nothing until a reset clears it.
        /// </summary>
        private bool Loaded;

        public ObservableCollection<CurrencyTabbedBarEntity> ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                _itemsSource = value;
                OnPropertyChanged();
            }
        }
        public string CcyFilter
        {
            get
            {
                return _ccyFilter;
            }
            set
            {
                _ccyFilter = value;
                OnPropertyChanged();
            }
        }
        public string DateFilter
        {
            get
            {
                return _dateFilter;
            }
            set
            {
                _dateFilter = value;
                OnPropertyChanged();
            }
        }
        public TransactionHistoryEntity Transaction
        {
            get
            {
                return _transaction;
            }
            set
            {
                _transaction = value;
                OnPropertyChanged();
            }
        }

        public TransactionGroupEntity Transactions
        {
            get
            {
                return _transactions;
            }
            set
            {
                _transactions = value;
                OnPropertyChanged();
            }
        }

        public List<TransactionGroupEntity> ShownTransactions
        {
            get
            {
                return _firstLoad;
            }
            set
            {
                _firstLoad = value;
                OnPropertyChanged();
            }
        }
        public bool IsNoData
        {
            get
            {
                return _isNoData;
            }
            set
            {
                _isNoData = value;
                OnPropertyChanged();
            }
        }
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged();
            }
        }
        public bool IsReloaded
        {
            get
            {
                return _isReloaded;
            }
            set
            {
                _isReloaded = value;
                OnPropertyChanged();
            }
        }

        public HistoryInquiryRequest FilterData { get; private set; }

        public ICommand ShowFilterPageCommand { get; private set; }

        /// <summary>
        /// _currency and _thb must be assigned before InitializeData, which reads them to build the
        /// tabs and the default filter.
        /// </summary>
        public TransactionHistoryMainPageViewmodel(string cardNumber, ObservableCollection<CurrencyEntity> currency, FXRate thb)
            : base(null)
        {
            Callback = InitializeTask;
            ShowFilterPageCommand = new Command(ShowFilterPage);
            _cardNumber = cardNumber;
            _currency = currency;
            _thb = thb;
            _isShowRecentTransaction = true;
            IsIndicatorRunning = false;
            InitializeData();
            UpdateFilter();
        }
        public void InitializeData()
        {
            // Any exception while building tabs or the filter is swallowed, leaving whatever was
            // built so far.
            try
            {
                // Only the first currency tab starts selected, matching the default TransactionCCY
                // chosen below.
                bool firstFlag = true;
                ItemsSource = new ObservableCollection<CurrencyTabbedBarEntity>();
                foreach (CurrencyEntity cur in _currency)
                {
                    ItemsSource.Add(new CurrencyTabbedBarEntity() { CcyFlagPath = cur.FlagPath.IsNullOrEmptyOrWhiteSpace() ? null : ImageSource.FromUri(new Uri(cur.FlagPath)), Ccy = cur.Ccy, IsSelected = firstFlag });
                    firstFlag = false;
                }
                // The tab built from _thb is appended last and never preselected; a null _thb adds
                // no tab.
                if (_thb != null)
                {
                    ItemsSource.Add(new CurrencyTabbedBarEntity() { CcyFlagPath = _thb.FlagPath.IsNullOrEmptyOrWhiteSpace() ? null : ImageSource.FromUri(new Uri(_thb.FlagPath)), Ccy = _thb.Ccy, IsSelected = false });
                }
                // Default query: first tab's currency, or empty with no tabs, from six months ago
                // to today 23:59:59.999 (today 00:00 plus one day minus 1 ms), both types, no
                // paging cursor.
                if (FilterData == null)
                {
                    FilterData = new HistoryInquiryRequest()
                    {
                        CardNumber = string.Empty,
                        TransactionCCY = ItemsSource != null && ItemsSource.Count > 0 ? ItemsSource[0].Ccy : "",
                        TranFromDate = DateTime.Today.AddMonths(-6),
                        TranToDate = DateTime.Today.AddDays(+1).AddMilliseconds(-1),
                        TranType = TransactionDisplayType.Both,
                        LastTranDate = null,
                        LastTranTime = null
                    };
                }
                InitializeTask();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Without a currency this only relabels and starts a load with the current FilterData.
        /// With one, it first cancels the running load and resets the filter and all paging state
        /// to the six-month view for that currency.
        /// </summary>
        public void InitializeTask(string ccy = null)
        {
            if (!ccy.IsNullOrEmpty())
            {
                if (_source != null)
                {
                    _source.Cancel();
                    // Clearing the flag lets the new LoadData pass its guard even though the
                    // cancelled request may still be pending.
                    IsIndicatorRunning = false;
                }
                FilterData.TransactionCCY = ccy;
                FilterData.TranFromDate = DateTime.Today.AddMonths(-6);
                FilterData.TranToDate = DateTime.Today.AddDays(1).AddMilliseconds(-1);
                FilterData.TranType = TransactionDisplayType.Both;
                FilterData.LastTranDate = null;
                FilterData.LastTranTime = null;
                ShownTransactions = null;
                _container = null;
                _isShowRecentTransaction = true;
                Loaded = false;
                IsReloaded = false;
                TransactionCount = 0;
                _index = 0;
            }
            UpdateFilter();
            // A new source for every load. The token only stops Task.Run from starting if it is
            // already cancelled, so LoadData checks the captured source itself after awaiting.
            _source = new System.Threading.CancellationTokenSource();
            _token = _source.Token;
            Task.Run(() => { return LoadData(); }, _token);
        }

        public async Task LoadData()
        {
            // One load at a time, and none once Loaded marks the end of the data.
            if (!IsIndicatorRunning && !Loaded)
            {
                try
                {
                    // Captures this load's source because a newer InitializeTask may replace
                    // _source while GetTransaction is awaited.
                    System.Threading.CancellationTokenSource isCancel = _source;
                    int oldIndex = _index;
                    IsIndicatorRunning = true;
                    List<TransactionGroupEntity> list = await this.GetTransaction(isCancel);
                    if (isCancel.IsCancellationRequested)
                    {
                        return;
                    }
                    // The display is replaced only when GroupingData advanced _index, that is,
                    // when new rows became visible.
                    if (oldIndex != _index)
                    {
                        ShownTransactions = list;
                    }
                    // IsNoData covers both a null and an empty result; IsReloaded signals there is
                    // data to show.
                    if (ShownTransactions == null || ShownTransactions.Count == 0)
                    {
                        IsNoData = true;
                        return;
                    }
                    else
                    {
                        IsNoData = false;
                        IsReloaded = true;
                        return;
                    }
                }
                catch (Exception) { return; }
                finally
                {
                    // Keeps the indicator flag set briefly after the load, so a second request
                    // arriving at once is rejected by the guard.
                    await Task.Delay(50);
                    IsIndicatorRunning = false;
                }
            }
        }

        /// <summary>
        /// Returns null when data has no transactions or on any exception. When data2 holds a
        /// further page, data's list is cut to transactions strictly after FilterData.LastTranDate
        /// and data2's list is appended, so the boundary day comes only from data2. The list is
        /// changed on data itself, so _container keeps it.
        /// </summary>
        public List<TransactionGroupEntity> GroupingData(ref TransactionDisplayResponseEntity data, TransactionDisplayResponseEntity data2 = null)
        {
            List<TransactionGroupEntity> list;
            try
            {
                if ((data != null ? data.TransactionList : null) == null || data.TransactionList.Count == 0)
                {
                    list = null;
                }
                else
                {
                    if (data2 != null && data2.TransactionList != null)
                    {
                        data.TransactionList = (from date in data.TransactionList where DateTime.Compare(date.TranDate, FilterData.LastTranDate.Value) > 0 select date).ToList<TransactionHistoryEntity>();
                        data.TransactionList.AddRange(data2.TransactionList);
                    }
                    TransactionCount = data.TransactionList != null ? data.TransactionList.Count : 0;
                    // Reveals up to 15 more transactions per call. With 40 in total, _index goes
                    // 15, 30, 40; once it equals the total, num is 0 and nothing advances.
                    var num = TransactionCount - _index;
                    _index += num > 15 ? 15 : num;
                    // Takes the first _index entries in server order, then sorts newest first by
                    // date, time and type, and groups them by calendar month. Groups keep the
                    // sorted order, so months run newest first; TransactionMonth is the first day
                    // of each month.
                    list = (from date in data.TransactionList.Take(_index)
                            orderby date.TranDate descending, date.TranTime descending, date.TranType
                            group date by new { date.TranDate.Month, date.TranDate.Year } into transaction
                            select new TransactionGroupEntity()
                            {
                                TransactionMonth = new DateTime(transaction.Key.Year, transaction.Key.Month, 1),
                                Transactions = transaction.ToList()
                            }).ToList<TransactionGroupEntity>();
                }
            }
            catch (Exception)
            {
                list = null;
            }
            return list;
        }
        /// <summary>
        /// Returns the last transaction of the last group, the oldest one shown. group must be
        /// non-empty, because LastOrDefault then yields null and reading Transactions throws.
        /// </summary>
        public TransactionHistoryEntity GetLastTransaction(List<TransactionGroupEntity> group)
        {
            return (from x in @group.LastOrDefault<TransactionGroupEntity>().Transactions
                    select x).LastOrDefault<TransactionHistoryEntity>();
        }

        /// <summary>
        /// Joins two month-group lists and merges the boundary month when the first list ends where
        /// the second starts. Both lists must be non-empty. The copies hold the same group objects,
        /// so the merged transactions land in the group that transactionGroup also holds.
        /// </summary>
        public List<TransactionGroupEntity> CombineList(List<TransactionGroupEntity> transactionGroup, List<TransactionGroupEntity> transactionGroup2)
        {
            if (transactionGroup == null || transactionGroup2 == null)
            {
                return null;
            }
            List<TransactionGroupEntity> list = new List<TransactionGroupEntity>(transactionGroup);
            List<TransactionGroupEntity> list2 = new List<TransactionGroupEntity>(transactionGroup2);
            if (list.LastOrDefault<TransactionGroupEntity>().TransactionMonth == list2[0].TransactionMonth)
            {
                list.LastOrDefault<TransactionGroupEntity>().Transactions.AddRange(list2[0].Transactions);
                list2.RemoveAt(0);
            }
            list.AddRange(list2);
            return list;
        }
        /// <summary>
        /// Returns the month groups to show, or null when cancelled, on a server error or on an
        /// exception. The first call fetches with FilterData; later calls fetch another page only
        /// when few unshown rows remain.
        /// </summary>
        public async Task<List<TransactionGroupEntity>> GetTransaction(System.Threading.CancellationTokenSource isCancel)
        {
            List<TransactionGroupEntity> result = null;
            TransactionDisplayResponseEntity newLoad = null;
            if (isCancel.IsCancellationRequested)
            {
                return null;
            }
            try
            {
                if (_container == null || _container.IsError())
                {
                    TransactionDisplayResponseEntity firstLoad = await BrasaRex.SAL.PrinoMex.Current.Connection.GetTransactionTVC(FilterData);
                    if (isCancel.IsCancellationRequested)
                    {
                        return null;
                    }
                    _container = firstLoad;
                }
                else if (_index >= 15 && _index + 15 > TransactionCount)
                {
                    // Runs once at least one page is shown and fewer than 15 unshown rows remain.
                    // With 30 cached and _index 15, 15 + 15 = 30 is not over 30, so nothing is
                    // fetched. With _index 30, 45 > 30 and the next page is requested, ending at
                    // LastTranDate.
                    newLoad = await BrasaRex.SAL.PrinoMex.Current.Connection.GetTransactionTVC(new HistoryInquiryRequest()
                    {
                        CardNumber = string.Empty,
                        TransactionCCY = FilterData.TransactionCCY,
                        TranFromDate = FilterData.TranFromDate,
                        TranToDate = (!FilterData.LastTranDate.HasValue ? FilterData.TranToDate : FilterData.LastTranDate.Value),
                        TranType = FilterData.TranType
                    });
                }

                // The error dialog is posted to the UI thread because this code runs on a
                // background task.
                if ((_container == null || _container.IsError()))
                {
                    if (isCancel.IsCancellationRequested)
                    {
                        return null;
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), _container);
                    });
                    return result;
                }
                // Passing newLoad lets GroupingData splice the new page into _container before
                // grouping.
                List<TransactionGroupEntity> list = _container.TransactionList != null ? this.GroupingData(ref _container, newLoad) : null;
                result = list;
                if (list != null && list.Count != 0)
                {
                    TransactionHistoryEntity lastTransaction = this.GetLastTransaction(list);
                    // If a new page was fetched but the oldest shown transaction still equals the
                    // previous cursor, nothing older was added, so Loaded stops further loading.
                    if ((newLoad != null ? newLoad.TransactionList : null) != null
                        && ((FilterData.LastTranDate == lastTransaction.TranDate && FilterData.LastTranTime == lastTransaction.TranTime)))
                    {
                        Loaded = true;
                        return result;
                    }
                    // Otherwise the oldest shown transaction becomes the cursor that ends the next
                    // page request.
                    FilterData.LastTranDate = lastTransaction.TranDate;
                    FilterData.LastTranTime = lastTransaction.TranTime;
                }
            }
            catch (Exception) { }
            return result;
        }
        /// <summary>
        /// dateTime is the start of the to-day when TranToDate is its last millisecond, so today
        /// 23:59:59.999 gives today 00:00. A from-date of that minus 1, 3 or 6 months selects a
        /// preset label, and six months shows "latest" while _isShowRecentTransaction holds. Any
        /// other range is shown as explicit dates.
        /// </summary>
        public void UpdateFilter()
        {
            CcyFilter = String.Format(TravelCardResources.transaction_history_currency, FilterData.TransactionCCY);
            DateTime dateTime;
            if (FilterData.TranFromDate == ((dateTime = FilterData.TranToDate.AddMilliseconds(1).AddDays(-1)).AddMonths(-1)))
            {
                DateFilter = TravelCardResources.transaction_history_period_1;
            }
            else if (FilterData.TranFromDate == dateTime.AddMonths(-3))
            {
                DateFilter = TravelCardResources.transaction_history_period_3;
            }
            else if (FilterData.TranFromDate == dateTime.AddMonths(-6) && _isShowRecentTransaction)
            {
                DateFilter = TravelCardResources.transaction_history_latest;
            }
            else if (FilterData.TranFromDate == dateTime.AddMonths(-6))
            {
                DateFilter = TravelCardResources.transaction_history_period_6;
            }
            else
            {
                DateFilter = String.Format(TravelCardResources.transaction_history_date, FilterData.TranFromDate.ToDateStringFormat(), FilterData.TranToDate.ToDateStringFormat());
            }
        }
        /// <summary>
        /// Opens the filter page with this instance as the callback target and the live FilterData
        /// object.
        /// </summary>
        public async void ShowFilterPage()
        {
            await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new HistoryFilterPage(this, FilterData), false);
        }
        /// <summary>
        /// Cancels the running load, clears the cache and paging, and applies the range with its
        /// end moved to the last millisecond of the to-day. The currency is kept.
        /// </summary>
        public void OnFilterChanged(bool isFxBuySaleCheck, bool isCardSpendingCheck, DateTime from, DateTime to)
        {
            if (_source != null)
            {
                _source.Cancel();
                IsIndicatorRunning = false;
            }
            _container = null;
            ShownTransactions = null;
            FilterData.TranFromDate = from;
            FilterData.TranToDate = to.AddDays(+1).AddMilliseconds(-1);
            FilterData.LastTranDate = null;
            FilterData.LastTranTime = null;
            ShownTransactions = null;
            // A six-month range chosen here is labelled as a six-month period, not as "latest".
            _isShowRecentTransaction = false;
            TransactionCount = 0;
            _index = 0;
            Loaded = false;
            // Both or neither checked means both types; otherwise exactly one of the branches
            // below applies.
            if (isFxBuySaleCheck == isCardSpendingCheck)
            {
                FilterData.TranType = TransactionDisplayType.Both;
            }
            else
            {
                if (isFxBuySaleCheck)
                {
                    FilterData.TranType = TransactionDisplayType.Buy_Sell;
                }
                if (isCardSpendingCheck)
                {
                    FilterData.TranType = TransactionDisplayType.Spending_Withdrawal;
                }
            }
            // Called without a currency so the reset state above is kept.
            InitializeTask();
        }
    }

}
