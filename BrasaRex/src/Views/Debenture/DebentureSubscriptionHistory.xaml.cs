/*
 * A paginated transaction-history page that binds to itself and fills an ObservableCollection from
 * the server, page by page, as the user scrolls. LoadData maps the current history mode to a
 * numeric flag and fetches one page. For RSP fund modes on the first page, it also merges failed
 * and successful fund orders from the last two months. The results are published on the main
 * thread, and the total page count is worked out once from the server's record count. OnAppearing
 * starts the first load, Hisory_OnItemAppearing requests the next page when the last row shows,
 * and IsIndicatorRunning keeps loads from overlapping.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.DTO.RSPMutualFund;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureSubscriptionHistory : ContentPage
    {
        /// <summary>
        /// Selects both the server flag and the RSP transaction code that LoadData filters on, so
        /// it has to be set before the first load runs.
        /// </summary>
        private HistoryFlow currentMode;
        private bool IsGotoTxn;
        private bool _isIndicatorRunning;
        private bool _isHistoryNoData;
        /// <summary>
        /// Page requested most recently; scrolling increments it and a failed load decrements it
        /// again, with a floor of zero.
        /// </summary>
        private int currentPageIndex;
        /// <summary>
        /// Stays zero until the first non-empty page arrives, then holds the page count computed
        /// from TotalRecord; infinite scroll stops once currentPageIndex reaches it.
        /// </summary>
        private int totalPageIndex;
        /// <summary>
        /// The colours are read from the application resource dictionary when the page is
        /// constructed, so the keys must already exist at that time.
        /// </summary>
        private Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
        private Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
        private Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];
        private string _pageHeader = "";
        private bool _isHistoryTransfer;
        private bool _isHistoryBillpay;
        IFormatProvider theCultureInfo;
        /// <summary>
        /// When set, its AccNo is sent with every history request and is the value the RSP
        /// responses' MFAccountReturn must match; when null, a null account number is sent.
        /// </summary>
        private BrasaRex.DTO.AccountEntity Account;
        /// <summary>
        /// Turns on the extra fund-order merge that LoadData performs for page zero only.
        /// </summary>
        public bool isRSP;

        public DebentureSubscriptionHistory()
        {
            // AfterInitialForms sets the binding context and the initial visibility flags, so it
            // runs after the XAML elements exist.
            InitializeComponent();
            AfterInitialForms();
        }

        /// <summary>
        /// The setter raises no change notification, so LoadData calls OnPropertyChanged itself
        /// each time it swaps in a new collection.
        /// </summary>
        public ObservableCollection<TransactionHisEntity> Hisory_Contents { get; set; }
        public Color ColorSeparatorLine { get; set; }
        /// <summary>
        /// Doubles as the busy lock for paging: Hisory_OnItemAppearing starts a load only while
        /// this is false, and LoadData's finally block clears it.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning; set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        public bool IsHistoryNoData { get => _isHistoryNoData; set
            {
                _isHistoryNoData = value;
                OnPropertyChanged(nameof(IsHistoryNoData));
            }
        }

        /// <summary>
        /// Starts true so that the list is visible before the first load; LoadData sets it to false
        /// only when the first page comes back empty.
        /// </summary>
        private bool _isHistoryHasData = true;
        public bool IsHistoryHasData
        {
            get => _isHistoryHasData; set
            {
                _isHistoryHasData = value;
                OnPropertyChanged(nameof(IsHistoryHasData));
            }
        }

        /// <summary>
        /// The setters below raise PropertyChanged because the page is its own BindingContext, so
        /// XAML bindings refresh when the values change.
        /// </summary>
        public bool IsHistoryTransfer { get => _isHistoryTransfer;set
            {
                _isHistoryTransfer = value;
                OnPropertyChanged(nameof(IsHistoryTransfer));
            }
        }

        public bool IsHistoryBillpay { get => _isHistoryBillpay; set
            {
                _isHistoryBillpay = value;
                OnPropertyChanged(nameof(IsHistoryBillpay));
            }
        }

        /// <summary>
        /// Despite its name, it only pops this page off the navigation stack.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        /// <summary>
        /// Leaves back-button handling to the base page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Captured once when the page is constructed; the RSP calls use this field, while the main
        /// history call reads PrinoMex.Current.Connection directly.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// Every page requested holds 15 records, and the same value divides TotalRecord when the
        /// page count is worked out.
        /// </summary>
        int currentPageSize = 15;
        /// <summary>
        /// Runs on a background thread (it is started through Task.Run), so every UI-bound change
        /// is sent back to the main thread. Any exception is swallowed by the catch, and the
        /// finally block still clears the busy indicator.
        /// </summary>
        private async Task LoadData(int pageIndex, int pageSize)
        {
            try
            {
                var cal_width = DeviceInfo.Current.ScreenWidth;
                // The server selects the history category by this flag; any mode not listed falls
                // back to 1, the same value Transfer uses.
                int flag = 1;
                switch (currentMode)
                {
                    case HistoryFlow.Transfer:
                        flag = 1;
                        break;
                    case HistoryFlow.Loan:
                        flag = 3;
                        break;
                    case HistoryFlow.MobileATM:
                        flag = 4;
                        break;
                    case HistoryFlow.Billpay:
                        flag = 2;
                        break;
                    case HistoryFlow.TopupEWallet:
                        flag = 5;
                        break;
                    case HistoryFlow.ScanToPay:
                        flag = 6;
                        break;
                    case HistoryFlow.eDonation:
                        flag = 10;
                        break;
                    case HistoryFlow.BuyFund:
                        flag = 7;
                        break;
                    case HistoryFlow.SellFund:
                        flag = 8;
                        break;
                    case HistoryFlow.SwitchFund:
                        flag = 9;
                        break;
                    case HistoryFlow.TravelInsurance:
                        flag = 12;
                        break;
                    case HistoryFlow.Marketplace:
                        flag = 11;
                        break;
                    default:
                        flag = 1;
                        break;
                }

                // Selects which layout flag the view uses: bill-payment-style modes get
                // IsHistoryBillpay, TravelInsurance gets neither, and all other modes get
                // IsHistoryTransfer.
                if (currentMode == HistoryFlow.Billpay
                    || currentMode == HistoryFlow.TopupEWallet
                    || currentMode == HistoryFlow.ScanToPay
                    || currentMode == HistoryFlow.Marketplace)
                {
                    Device.BeginInvokeOnMainThread(() =>
                   {
                       IsHistoryBillpay = true;
                   });
                }
                else if (currentMode == HistoryFlow.TravelInsurance)
                {

                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                  {
                      IsHistoryTransfer = true;
                  });
                }

                // Guarantees a collection exists so the count checks further down never see null.
                if (Hisory_Contents == null)
                {
                    Hisory_Contents = new ObservableCollection<TransactionHisEntity>();
                }

                string accno = null;

                if (Account != null)
                {
                    accno = Account.AccNo;
                }

                // The regular history page is always fetched; the RSP entries below are appended
                // to this same response object.
                BrasaRex.DTO.TransactionHisList historyList = await PrinoMex.Current.Connection.ListTransactionHistory(flag, pageIndex, pageSize, accno);

                // Fund orders are merged only once, on the first page, so later pages do not add
                // them again.
                if (isRSP && pageIndex == 0)
                {
                    RSPMutualFundHisList = new RSPMutualFundList();
                    RSPMutualFundHisList.RSPMutualFund = new List<RSPMutualFundEntity>();
                    var emptyList = new RSPMutualFundList();
                    var buySellList = new RSPMutualFundList();

                    // Both queries cover the last two months up to today, formatted yyyyMMdd. "F"
                    // asks for failed orders and "S" for successful ones. They are started
                    // together and awaited as a pair so the two requests overlap.
                    var failedTask = connection.ListRSPTransactionHistory(accno, "F", DateTime.Now.AddMonths(-2).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));
                    var successTask = connection.ListRSPTransactionHistory(accno, "S", DateTime.Now.AddMonths(-2).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));

                    await Task.WhenAll(failedTask, successTask);

                    emptyList = await failedTask;
                    buySellList = await successTask;

                    // Both responses must report the same account as the one requested; if either
                    // does not, nothing is merged, and an invalid-data alert is shown while the
                    // regular history is still published.
                    if (emptyList.MFAccountReturn != accno || buySellList.MFAccountReturn != accno)
                    {
                        Device.BeginInvokeOnMainThread(async () => 
                        {
                            IsIndicatorRunning = false;
                            await DisplayAlert(null, TransferResources.transaction_history_invalid_data, StringResources.button_ok);
                        });
                    }
                    else
                    {
                        // Each fund mode keeps a single transaction code. Failed entries are added
                        // first and flagged IsFailed, then successful ones; the sort at the end
                        // puts them in order.
                        if (currentMode == HistoryFlow.BuyFund)
                        {
                            foreach (var listRSPMutualFund in emptyList.RSPMutualFund)
                            {
                                if (listRSPMutualFund.TranCode == RSPTranCode.SubsTR)
                                {
                                    listRSPMutualFund.IsFailed = true;
                                    RSPMutualFundHisList.RSPMutualFund.Add(listRSPMutualFund);
                                }
                            }
                            foreach (var listRSPMutualFund in buySellList.RSPMutualFund)
                            {
                                if (listRSPMutualFund.TranCode == RSPTranCode.SubsTR)
                                {
                                    RSPMutualFundHisList.RSPMutualFund.Add(listRSPMutualFund);
                                }
                            }
                        }
                        else if (currentMode == HistoryFlow.SellFund)
                        {
                            foreach (var listRSPMutualFund in emptyList.RSPMutualFund)
                            {
                                if (listRSPMutualFund.TranCode == RSPTranCode.Redeem)
                                {
                                    listRSPMutualFund.IsFailed = true;
                                    RSPMutualFundHisList.RSPMutualFund.Add(listRSPMutualFund);
                                }
                            }
                            foreach (var listRSPMutualFund in buySellList.RSPMutualFund)
                            {
                                if (listRSPMutualFund.TranCode == RSPTranCode.Redeem)
                                {
                                    RSPMutualFundHisList.RSPMutualFund.Add(listRSPMutualFund);
                                }
                            }
                        }
                        else if (currentMode == HistoryFlow.SwitchFund)
                        {
                            foreach (var listRSPMutualFund in emptyList.RSPMutualFund)
                            {
                                if (listRSPMutualFund.TranCode == RSPTranCode.Switch)
                                {
                                    listRSPMutualFund.IsFailed = true;
                                    RSPMutualFundHisList.RSPMutualFund.Add(listRSPMutualFund);
                                }
                            }
                            foreach (var listRSPMutualFund in buySellList.RSPMutualFund)
                            {
                                if (listRSPMutualFund.TranCode == RSPTranCode.Switch)
                                {
                                    RSPMutualFundHisList.RSPMutualFund.Add(listRSPMutualFund);
                                }
                            }
                        }

                        // Declared outside the loop, so a record whose TranCode matches none of
                        // the three branches inherits the type of the previous record, or None if
                        // it is the first.
                        var transactionType = TransactionType.None;
                        if (RSPMutualFundHisList.RSPMutualFund.Count != 0)
                        {
                            foreach (var RSPMutualFund in RSPMutualFundHisList.RSPMutualFund)
                            {
                                var ToAccountNo = "";
                                var ToAccountNickNameDisplay = "";
                                var FromAccountNoFormatMask = "";
                                var FromAccountNickNameDisplay = "";
                                var ErrDesc = "";
                                decimal? Amount = null;
                                decimal? UnitAmount = null;
                                var CurrencyCodeDisplay = "";
                                DateTime? EffectiveDate = null;
                                DateTime? DebitDate = null;

                                // Subscription maps the withdrawal account to the From side and
                                // the fund to the To side.
                                if (RSPMutualFund.TranCode == RSPTranCode.SubsTR)
                                {
                                    transactionType = TransactionType.BuyFund;
                                    // The withdrawal account is trimmed and zero-padded to 16
                                    // digits when PaymentType is "C" and to 10 digits otherwise.
                                    // For example, " 12345 " becomes 0000000000012345 in the first
                                    // case and 0000012345 in the second.
                                    if (RSPMutualFund.PaymentType.GetValueOrDefault("").ToUpperInvariant() == "C")
                                    {
                                        FromAccountNoFormatMask = AccountUtils.GetTypeMaskAccountNoHyphen(RSPMutualFund.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(16, '0'), TransactionType.None);
                                        FromAccountNickNameDisplay = AccountUtils.GetDisplayAccountType(RSPMutualFund.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(16, '0'));
                                    }
                                    else
                                    {
                                        FromAccountNoFormatMask = AccountUtils.GetTypeMaskAccountNoHyphen(RSPMutualFund.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'), TransactionType.None);
                                        FromAccountNickNameDisplay = AccountUtils.GetDisplayAccountType(RSPMutualFund.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'));
                                    }
                                    ToAccountNo = RSPMutualFund.FundCode;
                                    ToAccountNickNameDisplay = PrinoMex.Current.Language == "en" ? RSPMutualFund.FundNameEN.GetValueOrDefault("").Trim() : RSPMutualFund.FundNameTH.GetValueOrDefault("").Trim();

                                    // decimal.Parse throws on a missing or malformed amount; the
                                    // outer catch then abandons the whole load, leaving the list
                                    // unchanged.
                                    Amount = decimal.Parse(RSPMutualFund.Amount);
                                    CurrencyCodeDisplay = TransferResources.history_list_default_currency_thb;

                                    // For a subscription, a missing or "0" date becomes
                                    // DateTime.MinValue, whereas redeem and switch use null. A
                                    // date that does not parse as yyyyMMdd leaves EffectiveDate
                                    // null.
                                    if (RSPMutualFund.EffectiveDate != null && RSPMutualFund.EffectiveDate != "0")
                                    {
                                        DateTime effectiveDate = DateTime.MinValue;
                                        if (DateTime.TryParseExact(RSPMutualFund.EffectiveDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out effectiveDate))
                                        {
                                            EffectiveDate = effectiveDate;
                                        }
                                    }
                                    else
                                    {
                                        EffectiveDate = DateTime.MinValue;
                                    }

                                }
                                else if (RSPMutualFund.TranCode == RSPTranCode.Redeem)
                                {
                                    // Redemption reverses the direction: money flows from the fund
                                    // to the 10-digit padded bank account.
                                    transactionType = TransactionType.SellFund;
                                    ToAccountNo = AccountUtils.GetTypeMaskAccountNoHyphen(RSPMutualFund.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'), TransactionType.None);
                                    ToAccountNickNameDisplay = AccountUtils.GetDisplayAccountType(RSPMutualFund.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'));
                                    FromAccountNoFormatMask = RSPMutualFund.FundCode;
                                    FromAccountNickNameDisplay = PrinoMex.Current.Language == "en" ? RSPMutualFund.FundNameEN.GetValueOrDefault("").Trim() : RSPMutualFund.FundNameTH.GetValueOrDefault("").Trim();

                                    // "B" records a baht amount and "U" a unit count; any other
                                    // value leaves both amounts null and the currency label empty.
                                    if (RSPMutualFund.RedeemSwitchType == "B")
                                    {
                                        Amount = decimal.Parse(RSPMutualFund.Amount);
                                        CurrencyCodeDisplay = TransferResources.history_list_default_currency_thb;
                                    }
                                    else if (RSPMutualFund.RedeemSwitchType == "U")
                                    {
                                        UnitAmount = decimal.Parse(RSPMutualFund.Unit);
                                        CurrencyCodeDisplay = TransferResources.history_detail_unit;
                                    }
                                    // For a redemption, the settlement date is shown as
                                    // EffectiveDate, and the order's own effective date becomes
                                    // DebitDate.
                                    if (RSPMutualFund.DateSattlement != null && RSPMutualFund.DateSattlement != "0")
                                    {
                                        DateTime effectiveDate = DateTime.MinValue;
                                        if (DateTime.TryParseExact(RSPMutualFund.DateSattlement, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out effectiveDate))
                                        {
                                            EffectiveDate = effectiveDate;
                                        }
                                    }
                                    else
                                    {
                                        EffectiveDate = null;
                                    }

                                    if (RSPMutualFund.EffectiveDate != null && RSPMutualFund.EffectiveDate != "0")
                                    {
                                        DateTime effectiveDate = DateTime.MinValue;
                                        if (DateTime.TryParseExact(RSPMutualFund.EffectiveDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out effectiveDate))
                                        {
                                            DebitDate = effectiveDate;
                                        }
                                    }
                                    else
                                    {
                                        DebitDate = null;
                                    }
                                }

                                // Switch moves from FundCode to ToFundCode. Inbound allotment
                                // fills EffectiveDate, outbound allotment fills DebitDate, and the
                                // amount is chosen by the same B/U rule as redemption.
                                if (RSPMutualFund.TranCode == RSPTranCode.Switch)
                                {
                                    transactionType = TransactionType.SwitchFund;
                                    FromAccountNoFormatMask = RSPMutualFund.FundCode;
                                    // Unlike the other branches, the source fund name is taken as
                                    // is, without the null fallback and trim.
                                    FromAccountNickNameDisplay = PrinoMex.Current.Language == "en" ? RSPMutualFund.FundNameEN : RSPMutualFund.FundNameTH;
                                    ToAccountNo = RSPMutualFund.ToFundCode;
                                    ToAccountNickNameDisplay = PrinoMex.Current.Language == "en" ? RSPMutualFund.ToFundNameEN.GetValueOrDefault("").Trim() : RSPMutualFund.ToFundNameTH.GetValueOrDefault("").Trim();
                                    if (RSPMutualFund.RedeemSwitchType == "B")
                                    {
                                        Amount = decimal.Parse(RSPMutualFund.Amount);
                                        CurrencyCodeDisplay = TransferResources.history_list_default_currency_thb;
                                    }
                                    else if (RSPMutualFund.RedeemSwitchType == "U")
                                    {
                                        UnitAmount = decimal.Parse(RSPMutualFund.Unit);
                                        CurrencyCodeDisplay = TransferResources.history_detail_unit;
                                    }

                                    if (RSPMutualFund.AllotmentDateIn != null && RSPMutualFund.AllotmentDateIn != "0")
                                    {
                                        DateTime effectiveDate = DateTime.MinValue;
                                        if (DateTime.TryParseExact(RSPMutualFund.AllotmentDateIn, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out effectiveDate))
                                        {
                                            EffectiveDate = effectiveDate;
                                        }
                                    }
                                    else
                                    {
                                        EffectiveDate = null;
                                    }

                                    if (RSPMutualFund.AllotmentDateOut != null && RSPMutualFund.AllotmentDateOut != "0")
                                    {
                                        DateTime effectiveDate = DateTime.MinValue;
                                        if (DateTime.TryParseExact(RSPMutualFund.AllotmentDateOut, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out effectiveDate))
                                        {
                                            DebitDate = effectiveDate;
                                        }
                                    }
                                    else
                                    {
                                        DebitDate = null;
                                    }
                                }

                                // Replaces the channel on the source record with "1" when it
                                // equals "SYROREL" and "2" otherwise; the entity built below reads
                                // the replaced value.
                                if (RSPMutualFund.AddChannel == "SYROREL")
                                {
                                    RSPMutualFund.AddChannel = "1";
                                }
                                else
                                {
                                    RSPMutualFund.AddChannel = "2";
                                }

                                // Failed orders carry their error text here; successful ones
                                // normally get an empty string.
                                ErrDesc = RSPMutualFund.errDescTrans.GetValueOrDefault("");
                                // TranStatus is the hash code of TranFinish for a successful order
                                // and of PreTran for a failed one. Wrapping the single entity in a
                                // collection and calling ToList only yields a one-item list for
                                // AddRange.
                                var data = new ObservableCollection<TransactionHisEntity>
                                        {
                                            new TransactionHisEntity()
                                            {
                                                ToAccNo = ToAccountNo,
                                                ToAccName = ToAccountNickNameDisplay,
                                                FundHolderAccNo = AccountUtils.GetTypeMaskAccountNoHyphen(RSPMutualFund.MFAccountNo.GetValueOrDefault("").Trim().PadLeft(10,'0'), TransactionType.None),
                                                FrAccNo = FromAccountNoFormatMask,
                                                FrAccName = FromAccountNickNameDisplay,
                                                Amount = Amount,
                                                UnitAmount = UnitAmount,
                                                TransactionType = transactionType,
                                                TranStatus = !RSPMutualFund.IsFailed.GetValueOrDefault(false) ? TransactionState.TranFinish.GetHashCode() : TransactionState.PreTran.GetHashCode(),
                                                EffectiveDate = EffectiveDate,
                                                TranDateTime = RSPMutualFund.TransactionDate,
                                                ErrDesc = ErrDesc,
                                                Channel = RSPMutualFund.AddChannel,
                                                CurrencyCode = CurrencyCodeDisplay,
                                                DebitDate = DebitDate
                                            }
                                        };
                                // This appends to the server's page list, so an RSP record appears
                                // among the regular records for page zero.
                                historyList.TransactionLog.AddRange(data.ToList());
                            }

                            // Newest first by TranDateTime across both sources; only runs when at
                            // least one fund order was merged.
                            historyList.TransactionLog = historyList.TransactionLog.OrderByDescending(x => x.TranDateTime).ToList();
                        }
                    }
                }

                // Copies the rows already shown; the new page is appended to this copy and
                // published as a fresh collection, so the list is replaced instead of changed in
                // place.
                List<TransactionHisEntity> __tempHistory = new List<TransactionHisEntity>();
                if (Hisory_Contents != null && Hisory_Contents.Count > 0)
                {
                    __tempHistory.AddRange(Hisory_Contents.ToList());
                }

                var _tempPageSize = pageSize;

                // The main-thread block hands the page count back through this source; the wait on
                // Task.Result below makes the background thread pause until that block has
                // finished, including any dialog it awaits.
                var __valueTemp = new TaskCompletionSource<int>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Works on a local copy so totalPageIndex is assigned only once, after the
                    // main-thread block completes.
                    var _tempTotalPageIndex = totalPageIndex;

                    if (!historyList.IsError())
                    {
                        if (historyList != null && historyList.TransactionLog != null && historyList.TransactionLog.Count > 0)
                        {
                            // The page count is derived once, from the first non-empty page. For
                            // example, TotalRecord 31 with page size 15 gives 31 / 15 = 2 plus 1
                            // for the remainder 1, so 3 pages; TotalRecord 30 gives exactly 2.
                            if (_tempTotalPageIndex == 0)
                            {
                                var sub = (int)(historyList.TotalRecord % _tempPageSize);
                                _tempTotalPageIndex = (int)(historyList.TotalRecord / _tempPageSize) + (sub == 0 ? 0 : 1);
                            }

                            // Raising the notification by hand is what makes the ListView rebind
                            // to the new collection.
                            __tempHistory.AddRange(historyList.TransactionLog);
                            Hisory_Contents = new ObservableCollection<TransactionHisEntity>(__tempHistory);
                            OnPropertyChanged(nameof(Hisory_Contents));
                        }
                        else
                        {
                            // An empty later page keeps the rows already loaded and republishes
                            // them instead of showing the no-data state.
                            if (__tempHistory != null && __tempHistory.Count != 0)
                            {
                                if (historyList.TransactionLog != null)
                                {
                                    __tempHistory.AddRange(historyList.TransactionLog);
                                }
                                Hisory_Contents = new ObservableCollection<TransactionHisEntity>(__tempHistory);
                                OnPropertyChanged(nameof(Hisory_Contents));
                            }
                            else
                            {
                                if (currentPageIndex < 0)
                                {
                                    currentPageIndex = 0;
                                }

                                // The no-data view appears only when nothing at all has been
                                // loaded, that is when the first page is empty.
                                if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                                {
                                    IsHistoryHasData = false;
                                    IsHistoryNoData = true;
                                }

                                if (historyList.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, historyList);
                                }
                            }
                        }

                    }
                    else
                    {
                        // Undoes the increment made by Hisory_OnItemAppearing, so the next scroll
                        // retries the same page instead of skipping it.
                        currentPageIndex--;
                        if (currentPageIndex < 0)
                        {
                            currentPageIndex = 0;
                        }

                        await ErrorUtils.ShowErrorDialog(this, historyList);
                    }
                    // Must be reached on every path through the block; otherwise the Task.Result
                    // wait below would never return.
                    __valueTemp.SetResult(_tempTotalPageIndex);
                });
                // Blocks the calling thread rather than awaiting, which is acceptable only because
                // LoadData is started through Task.Run.
                totalPageIndex = __valueTemp.Task.Result;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on success, failure and swallowed exceptions alike, which releases the
                // paging lock checked in Hisory_OnItemAppearing.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });

                if (currentPageSize < 0)
                {
                    currentPageIndex = 0;
                }
            }
        }

        /// <summary>
        /// Starts loading without blocking the appearance of the page; AfterInitialForms has
        /// already turned the indicator on for this first load.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(async () =>
            {
                try
                {
                    // Loads only when nothing is shown yet, so returning to this page from another
                    // page does not fetch page zero again or duplicate the rows.
                    if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                    {
                        await LoadData(currentPageIndex, currentPageSize);
                    }

                }
                catch (Exception)
                {

                }
            });
        }

        #region Event
        /// <summary>
        /// Wired from XAML; simply pops the page.
        /// </summary>
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }

        /// <summary>
        /// The null check matters because clearing the selection after handling fires this event
        /// again with a null item.
        /// </summary>
        private async void Hisory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                await NextStateFlow_SelectHistory(sender, e);
            }
        }

        /// <summary>
        /// Infinite scroll: a load starts when the row that appears is the current last item
        /// (compared by reference), more pages remain, and no load is running. For example, with
        /// totalPageIndex 3 the requests go on while currentPageIndex is below 3.
        /// </summary>
        private void Hisory_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null
                && Hisory_Contents != null
                && Hisory_Contents.Count > 0
                && e.Item == Hisory_Contents[Hisory_Contents.Count - 1]
                && totalPageIndex > currentPageIndex
                && !IsIndicatorRunning)
            {
                // Set synchronously before the background task starts, so a second appearing event
                // cannot start a parallel load of the same page.
                IsIndicatorRunning = true;

                // Incremented before the load; LoadData decrements it again if the server reports
                // an error.
                currentPageIndex++;
                Task.Run(async () =>
                {
                    await LoadData(currentPageIndex, currentPageSize);
                });
            }
        }
        #endregion

        /// <summary>
        /// Rebuilt from scratch on each first-page RSP load; holds the filtered failed and
        /// successful fund orders before they are turned into history rows.
        /// </summary>
        public RSPMutualFundList RSPMutualFundHisList { get; set; }
        #region Functions        
        /// <summary>
        /// Stores the history mode and the navigation flag; since OnAppearing triggers the first
        /// LoadData, it has to run before the page is shown.
        /// </summary>
        private void BeforeInitialForms(HistoryFlow mode, bool isGotoTxn)
        {
            try
            {
                currentMode = mode;
                IsGotoTxn = isGotoTxn;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Functions are executed after app layout screen have completed.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // The page is its own BindingContext, which is why the flag properties raise
                // PropertyChanged.
                BindingContext = this;
                
                IsIndicatorRunning = true;
                IsHistoryNoData = false;
                IsHistoryHasData = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Reacts only to TransactionHisEntity items; other selected objects are ignored apart from
        /// the selection being cleared.
        /// </summary>
        private async Task NextStateFlow_SelectHistory(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    TransactionHisEntity item = null;

                    if (e.SelectedItem is TransactionHisEntity)
                    {
                        item = e.SelectedItem as TransactionHisEntity;
                    }

                    var _theEntity = item as TransactionHisEntity;
                    if (_theEntity != null)
                    {
                        // The waiting sign is shown and removed straight away with no work in
                        // between.
                        FullWaitingSign.ShowWaitingSign(this);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    (sender as ListView).SelectedItem = null;
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
