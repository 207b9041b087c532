/*
 * Shows a paged transaction history list for one HistoryFlow, with the page bound to its own
 * properties. The constructor sets the header and masking flags from the flow. OnAppearing then
 * starts LoadData on a background task. LoadData maps the flow to a service channel id and fetches
 * one page. When isRSP is set and the page is 0, it also merges two recent mutual-fund history
 * lists into the same result. New rows are appended to Hisory_Contents on the main thread,
 * scrolling to the last row requests the next page, and IsIndicatorRunning keeps loads from
 * overlapping.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.bizSYROREL;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.DTO.RSPMutualFund.RSPMutualFundList;
using BrasaRex.Resources;
using BrasaRex.DTO.RSPMutualFund;
using System.Threading.Tasks;
using BrasaRex.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BrasaRex.Views.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryListPage : ContentPage
    {
        /// <summary>
        /// Flow chosen at construction; it drives the header text, the service channel id, the
        /// layout flags and the detail page opened for a tapped row.
        /// </summary>
        private HistoryFlow currentMode;
        /// <summary>
        /// Stored at construction from the constructor argument.
        /// </summary>
        private bool IsGotoTxn;
        /// <summary>
        /// These colours are read from the application resource dictionary when the page is built,
        /// so the keys must exist in Application.Current.Resources before the page is created.
        /// </summary>
        private Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
        private Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
        private Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];


        private string _pageHeader = "";
        private bool _isHistoryHasData = true;

        private bool _isIndicatorRunning;
        private bool _isHistoryNoData;
        /// <summary>
        /// Zero-based page cursor, fixed page size of 15, and the total page count; a
        /// totalPageIndex of 0 means the count has not been computed yet, and LoadData only
        /// computes it in that state.
        /// </summary>
        private int currentPageIndex = 0, currentPageSize = 15, totalPageIndex;

        private bool _isHistoryTransfer;
        private bool _isHistoryBillpay;
        /// <summary>
        /// Optional account whose AccNo filters every history request; when null, a null account
        /// number is passed to the service calls.
        /// </summary>
        private AccountEntity Account = null;
        /// <summary>
        /// Not assigned in this class, so the TryParseExact calls receive a null provider, which
        /// makes .NET use the current culture.
        /// </summary>
        private IFormatProvider theCultureInfo;

        /// <summary>
        /// Convenience overload for flows that are not tied to one account; it forwards with a null
        /// account and isRSP left false.
        /// </summary>
        public HistoryListPage(HistoryFlow mode, bool isGotoTxn = false) : this(mode, null, isGotoTxn)
        {

        }

        /// <summary>
        /// Order matters here: mode and header are set before InitializeComponent, and Account and
        /// isRSP are stored before any load can start, because LoadData reads all of them.
        /// </summary>
        public HistoryListPage(HistoryFlow mode, AccountEntity account, bool isGotoTxn = false,bool _isRSP = false)
        {
            BeforeInitialForms(mode, isGotoTxn);
            Account = account;
            this.isRSP = _isRSP;
            InitializeComponent();
            AfterInitialForms();
        }

        /// <summary>
        /// The setter raises no change notification, so LoadData replaces the whole collection and
        /// then calls OnPropertyChanged itself to make the list rebind.
        /// </summary>
        public ObservableCollection<TransactionHisEntity> Hisory_Contents
        {
            get;
            set;
        }

        public Color ColorSeparatorLine
        {
            get;
            set;
        }

        /// <summary>
        /// Doubles as a busy guard: Hisory_OnItemAppearing will not start another page load while
        /// this is true, and LoadData clears it only in its finally block.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Paired with IsHistoryHasData; they are flipped together only when a load returns no rows
        /// and the list is still empty.
        /// </summary>
        public bool IsHistoryNoData
        {
            get => _isHistoryNoData;
            set
            {
                _isHistoryNoData = value;
                OnPropertyChanged(nameof(IsHistoryNoData));
            }
        }

        public bool IsHistoryHasData
        {
            get => _isHistoryHasData;
            set
            {
                _isHistoryHasData = value;
                OnPropertyChanged(nameof(IsHistoryHasData));
            }
        }

        public string Page_Header
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(Page_Header));
            }
        }

        /// <summary>
        /// IsHistoryTransfer and IsHistoryBillpay are set from currentMode inside LoadData, not
        /// here; TravelInsurance sets neither, and neither flag is ever reset to false.
        /// </summary>
        public bool IsHistoryTransfer
        {
            get => _isHistoryTransfer;
            set
            {
                _isHistoryTransfer = value;
                OnPropertyChanged(nameof(IsHistoryTransfer));
            }
        }

        public bool IsHistoryBillpay
        {
            get => _isHistoryBillpay;
            set
            {
                _isHistoryBillpay = value;
                OnPropertyChanged(nameof(IsHistoryBillpay));
            }
        }

        /// <summary>
        /// Runs before InitializeComponent, so these values already exist when the XAML is loaded.
        /// Any exception is swallowed, which can leave the header empty.
        /// </summary>
        private void BeforeInitialForms(HistoryFlow mode, bool isGotoTxn)
        {

            try
            {
                currentMode = mode;
                this.IsGotoTxn = isGotoTxn;

                // Unknown flows share the Transfer header through the default label. Covid, AIS
                // and PAInsurance are not handled here; they are only passed on to
                // HistoryDetailPage.
                switch (mode)
                {
                    case HistoryFlow.Transfer:
                    default:
                        Page_Header = TransferResources.history_page_header_fundtransfer;
                        break;

                    case HistoryFlow.Billpay:
                        Page_Header = TransferResources.history_page_header_billpay;
                        break;

                    case HistoryFlow.Loan:
                        Page_Header = NewLoanResources.loan_loan_payment;
                        break;

                    case HistoryFlow.MobileATM:
                        Page_Header = TransferResources.mobileatatm_header;
                        break;

                    case HistoryFlow.TopupEWallet:
                        Page_Header = TransferResources.hisory_back_page_eWallet_hisory;
                        break;

                    case HistoryFlow.ScanToPay:
                        Page_Header = TransferResources.scan_transaction_history;
                        break;

                    case HistoryFlow.eDonation:
                        Page_Header = TransferResources.eDonation_Histry_2;
                        break;

                    case HistoryFlow.BuyFund:
                        Page_Header = TransferResources.history_page_header_buyfund;
                        break;
                    case HistoryFlow.SellFund:
                        Page_Header = TransferResources.history_page_header_sellfund;
                        break;
                    case HistoryFlow.SwitchFund:
                        Page_Header = TransferResources.history_page_header_switchfund;
                        break;
                    case HistoryFlow.TravelInsurance:
                        Page_Header = TransferResources.history_page_header_TA;
                        break;
                    case HistoryFlow.Marketplace:
                        Page_Header = TransferResources.hisory_page_marketplace_hisory;
                        break;
                }

                // Marketplace is the only flow that masks in the app; every other flow takes
                // masking from the service.
                if (mode == HistoryFlow.Marketplace)
                {
                    MaskFromApp = true;
                    MaskFromService = false;
                }
                else
                {
                    MaskFromApp = false;
                    MaskFromService = true;
                }
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Setting BindingContext to the page itself is what lets the XAML bind to Page_Header, the
        /// visibility flags and Hisory_Contents. The indicator starts on because OnAppearing begins
        /// loading at once.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;

                IsIndicatorRunning = true;
                IsHistoryNoData = false;
                IsHistoryHasData = true;
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// Despite its name, it only pops this page off the navigation stack.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Fetches one page of history and appends it to Hisory_Contents. It always runs on a
        /// background task, so every UI property change is marshalled through
        /// Device.BeginInvokeOnMainThread. Exceptions are swallowed, but the finally block still
        /// turns the indicator off, which lets scrolling trigger another load later.
        /// </summary>
        private async Task LoadData(int pageIndex, int pageSize)
        {
            // Defaults to 1, so a flow missing from the switch below queries the same channel as
            // Transfer.
            int serviceChannelId = 1;
            try
            {
                int width = (int)DeviceInfo.Current.ScreenWidth;

                // Maps each flow to the numeric channel id the history service expects. The
                // numbers are not in flow order: eDonation is 10, Marketplace 11 and
                // TravelInsurance 12.
                switch (currentMode)
                {
                    case HistoryFlow.Transfer:
                        serviceChannelId = 1;
                        break;

                    case HistoryFlow.Billpay:
                        serviceChannelId = 2;
                        break;

                    case HistoryFlow.Loan:
                        serviceChannelId = 3;
                        break;

                    case HistoryFlow.MobileATM:
                        serviceChannelId = 4;
                        break;

                    case HistoryFlow.TopupEWallet:
                        serviceChannelId = 5;
                        break;

                    case HistoryFlow.ScanToPay:
                        serviceChannelId = 6;
                        break;

                    case HistoryFlow.eDonation:
                        serviceChannelId = 10;
                        break;

                    case HistoryFlow.BuyFund:
                        serviceChannelId = 7;
                        break;
                    case HistoryFlow.SellFund:
                        serviceChannelId = 8;
                        break;
                    case HistoryFlow.SwitchFund:
                        serviceChannelId = 9;
                        break;

                    case HistoryFlow.TravelInsurance:
                        serviceChannelId = 12;
                        break;

                    case HistoryFlow.Marketplace:
                        serviceChannelId = 11;
                        break;
                }

                // Chooses which list layout flag to raise. Billpay, TopupEWallet, ScanToPay and
                // Marketplace share the bill-pay layout, and Transfer, the fund flows and any
                // other flow take the transfer layout.
                Device.BeginInvokeOnMainThread(() =>
                {
                    switch (currentMode)
                    {
                        case HistoryFlow.TravelInsurance:
                            break;
                        case HistoryFlow.Billpay:
                        case HistoryFlow.TopupEWallet:
                        case HistoryFlow.ScanToPay:
                        case HistoryFlow.Marketplace:
                            IsHistoryBillpay = true;
                            break;
                        case HistoryFlow.Transfer:
                        default:
                            IsHistoryTransfer = true;
                            break;
                    }
                });

                // On the first load there is no collection yet, so an empty one is created here;
                // later pages keep the rows already loaded.
                if (Hisory_Contents == null)
                {
                    Hisory_Contents = new ObservableCollection<TransactionHisEntity>();
                }

                string accno = null;
                if (Account != null)
                {
                    accno = Account.AccNo;
                }
                TransactionHisList historyList = new TransactionHisList();
                // For an enum, GetHashCode returns its underlying integer, so this compares the
                // channel id with Marketplace's enum value. A match uses the older
                // ListTransactionHistory call, and anything else uses ListTransactionHistoryV2.
                if (serviceChannelId == HistoryFlow.Marketplace.GetHashCode())
                {
                    historyList = await PrinoMex.Current.Connection.ListTransactionHistory(serviceChannelId, pageIndex, pageSize, accno);
                }
                else
                {
                    historyList = await PrinoMex.Current.Connection.ListTransactionHistoryV2(serviceChannelId, pageIndex, pageSize, accno);
                }

                var isWriteLog = PrinoMex.Current.IsWriteLog;

                // Fund history is merged only on the first page. Scrolling loads later pages from
                // the main service alone, so the fund rows are added once and are not duplicated.
                if (isRSP && pageIndex == 0)
                {
                    RSPMutualFundHisList = new RSPMutualFundList();
                    RSPMutualFundHisList.RSPMutualFund = new List<RSPMutualFundEntity>();
                    var rspHisList = new RSPMutualFundList();
                    var rspHisLists = new RSPMutualFundList();

                    // Two requests for the same account, one with "F" and one with "S", each
                    // covering the last two months as yyyyMMdd strings, for example 20240115 to
                    // 20240315. They run concurrently, and WhenAll waits for both before either
                    // result is read.
                    var rspHisTask = connection.ListRSPTransactionHistory(accno, "F", DateTime.Now.AddMonths(-2).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));
                    var rspHisTasks = connection.ListRSPTransactionHistory(accno, "S", DateTime.Now.AddMonths(-2).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));
                    await Task.WhenAll(rspHisTask, rspHisTasks);
                    rspHisList = await rspHisTask;
                    rspHisLists = await rspHisTasks;

                    // Both responses must echo the requested account number. If either does not
                    // match, no fund rows are merged and an alert is shown, but the main-service
                    // rows are still processed below.
                    if (rspHisList.MFAccountReturn != accno || rspHisLists.MFAccountReturn != accno)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsIndicatorRunning = false;
                            await DisplayAlert(null, TransferResources.transaction_history_invalid_data, StringResources.button_ok);
                        });
                    }
                    else
                    {
                        // Keeps only the transaction code that matches the current flow. Rows from
                        // the "F" list are marked IsFailed and later shown with PreTran status,
                        // while rows from the "S" list keep their own IsFailed value. All matching
                        // "F" rows come before all "S" rows until the sort further down.
                        if (currentMode == HistoryFlow.BuyFund)
                        {
                            foreach (var item in rspHisList.RSPMutualFund)
                            {
                                if (item.TranCode == RSPTranCode.SubsTR)
                                {
                                    item.IsFailed = true;
                                    RSPMutualFundHisList.RSPMutualFund.Add(item);
                                }
                            }
                            foreach (var item in rspHisLists.RSPMutualFund)
                            {
                                if (item.TranCode == RSPTranCode.SubsTR)
                                {
                                    RSPMutualFundHisList.RSPMutualFund.Add(item);
                                }
                            }
                        }
                        else if (currentMode == HistoryFlow.SellFund)
                        {
                            foreach (var item in rspHisList.RSPMutualFund)
                            {
                                if (item.TranCode == RSPTranCode.Redeem)
                                {
                                    item.IsFailed = true;
                                    RSPMutualFundHisList.RSPMutualFund.Add(item);
                                }

                            }

                            foreach (var item in rspHisLists.RSPMutualFund)
                            {
                                if (item.TranCode == RSPTranCode.Redeem)
                                {
                                    RSPMutualFundHisList.RSPMutualFund.Add(item);
                                }
                            }
                        }

                        else if (currentMode == HistoryFlow.SwitchFund)
                        {
                            foreach (var item in rspHisList.RSPMutualFund)
                            {
                                if (item.TranCode == RSPTranCode.Switch)
                                {
                                    item.IsFailed = true;
                                    RSPMutualFundHisList.RSPMutualFund.Add(item);
                                }
                            }

                            foreach (var item in rspHisLists.RSPMutualFund)
                            {
                                if (item.TranCode == RSPTranCode.Switch)
                                {
                                    RSPMutualFundHisList.RSPMutualFund.Add(item);
                                }
                            }
                        }

                        // Declared outside the loop but reassigned by whichever TranCode branch
                        // matches each row; the filtering above ensures every row matches one of
                        // the three branches.
                        var convertType = TransactionType.None;

                        if (RSPMutualFundHisList.RSPMutualFund.Count != 0)
                        {
                            foreach (var rsp in RSPMutualFundHisList.RSPMutualFund)
                            {
                                #region BuyFund
                                // Reset for every row, so a value that fails to parse stays null
                                // rather than carrying over from the previous row.
                                string fromAccno = "";
                                string fromAccNameTH = "";
                                string toAccno = "";
                                decimal? amount = null;
                                decimal? unitamount = null;
                                string transactionType = "";

                                string fromAccNameEN = "";
                                string currencyCodeDisplay = "";
                                DateTime? dateTimeDisplay = null;
                                DateTime? effectiveDateMisc = null;
                                string desc = "";

                                if (rsp.TranCode == RSPTranCode.SubsTR)
                                {
                                    convertType = TransactionType.BuyFund;

                                    #region Buy

                                    // Buy rows: a PaymentType of "C" (any case) pads the
                                    // withdrawal account to 16 digits before masking, and any
                                    // other type pads it to 10. For example, "12345" becomes
                                    // "0000012345" at width 10. The fund code becomes the
                                    // destination.
                                    if (rsp.PaymentType.GetValueOrDefault("").ToUpperInvariant() == "C")
                                    {
                                        fromAccno =
                                            AccountUtils.GetTypeMaskAccountNoHyphen(rsp.WithdrawAcct.GetValueOrDefault("")
                                                .Trim().PadLeft(16, '0'));
                                        fromAccNameTH = AccountUtils.GetDisplayAccountType(rsp.WithdrawAcct
                                            .GetValueOrDefault("")
                                            .Trim().PadLeft(16, '0'));
                                    }
                                    else
                                    {
                                        fromAccno =
                                            AccountUtils.GetTypeMaskAccountNoHyphen(rsp.WithdrawAcct.GetValueOrDefault("")
                                                .Trim().PadLeft(10, '0'));
                                        fromAccNameTH = AccountUtils.GetDisplayAccountType(rsp.WithdrawAcct
                                            .GetValueOrDefault("").Trim()
                                            .PadLeft(10, '0'));
                                    }

                                    toAccno = rsp.FundCode;
                                    // The fund name is stored in fromAccNameEN, which later fills
                                    // ToAccName. It uses the English name when the app language is
                                    // "en" and the Thai name otherwise.
                                    fromAccNameEN = PrinoMex.Current.Language == "en"
                                        ? rsp.FundNameEN.GetValueOrDefault("").Trim()
                                        : rsp.FundNameTH.GetValueOrDefault("").Trim();
                                    // decimal.Parse throws on a missing or badly formed Amount;
                                    // the outer catch then drops the whole load, not just this
                                    // row.
                                    amount = decimal.Parse(rsp.Amount);
                                    currencyCodeDisplay = TransferResources.history_list_default_currency_thb;

                                    // Dates arrive as yyyyMMdd strings, with null or "0" meaning
                                    // none. In Buy rows a missing date becomes DateTime.MinValue,
                                    // while the Sell and Switch branches use null instead.
                                    if (rsp.EffectiveDate != null && rsp.EffectiveDate != "0")
                                    {
                                        if (DateTime.TryParseExact(rsp.EffectiveDate, "yyyyMMdd", theCultureInfo,
                                            System.Globalization.DateTimeStyles.None, out DateTime dt))
                                        {
                                            effectiveDateMisc = dt;
                                        }
                                    }
                                    else
                                    {
                                        effectiveDateMisc = DateTime.MinValue;
                                    }
                                    #endregion
                                }
                                else if (rsp.TranCode == RSPTranCode.Redeem)
                                {
                                    convertType = TransactionType.SellFund;
                                    #region Sell
                                    // Sell rows reverse the direction: the fund is the source, and
                                    // the withdrawal account, padded to 10 digits and masked, is
                                    // the destination. The display type of that account goes into
                                    // fromAccNameEN, which fills ToAccName.
                                    toAccno =
                                        AccountUtils.GetTypeMaskAccountNoHyphen(rsp.WithdrawAcct.GetValueOrDefault("")
                                            .Trim().PadLeft(10, '0'));
                                    fromAccNameEN = AccountUtils.GetDisplayAccountType(rsp.WithdrawAcct.GetValueOrDefault("")
                                        .Trim()
                                        .PadLeft(10, '0'));
                                    fromAccno = rsp.FundCode;
                                    fromAccNameTH = PrinoMex.Current.Language == "en"
                                        ? rsp.FundNameEN.GetValueOrDefault("").Trim()
                                        : rsp.FundNameTH.GetValueOrDefault("").Trim();

                                    // RedeemSwitchType "B" fills the amount with the baht currency
                                    // label. "U" fills the unit amount with the unit label. Any
                                    // other value leaves both amounts null and the currency label
                                    // empty.
                                    if (rsp.RedeemSwitchType == "B")
                                    {
                                        amount = decimal.Parse(rsp.Amount);
                                        currencyCodeDisplay = TransferResources.history_list_default_currency_thb;
                                    }
                                    else if (rsp.RedeemSwitchType == "U")
                                    {
                                        unitamount = decimal.Parse(rsp.Unit);
                                        currencyCodeDisplay = TransferResources.history_detail_unit;
                                    }

                                    // For Sell rows the settlement date feeds EffectiveDate, and
                                    // the effective date feeds DebitDate.
                                    if (rsp.DateSattlement != null && rsp.DateSattlement != "0")
                                    {
                                        if (DateTime.TryParseExact(rsp.DateSattlement, "yyyyMMdd", theCultureInfo,
                                            System.Globalization.DateTimeStyles.None, out DateTime dt))
                                        {
                                            effectiveDateMisc = dt;
                                        }
                                    }
                                    else
                                    {
                                        effectiveDateMisc = null;
                                    }

                                    if (rsp.EffectiveDate != null && rsp.EffectiveDate != "0")
                                    {
                                        if (DateTime.TryParseExact(rsp.EffectiveDate, "yyyyMMdd", theCultureInfo,
                                            System.Globalization.DateTimeStyles.None, out DateTime dt))
                                        {
                                            dateTimeDisplay = dt;
                                        }
                                    }
                                    else
                                    {
                                        dateTimeDisplay = null;
                                    }
                                    #endregion
                                }
                                #endregion

                                // Switch rows go from FundCode to ToFundCode. The source fund name
                                // is used here without trimming or a default, unlike the
                                // destination name. AllotmentDateIn feeds EffectiveDate, and
                                // AllotmentDateOut feeds DebitDate.
                                if (rsp.TranCode == RSPTranCode.Switch)
                                {
                                    convertType = TransactionType.SwitchFund;
                                    #region Switch
                                    fromAccno = rsp.FundCode;
                                    fromAccNameTH = PrinoMex.Current.Language == "en"
                                        ? rsp.FundNameEN
                                        : rsp.FundNameTH;
                                    toAccno = rsp.ToFundCode;
                                    fromAccNameEN = PrinoMex.Current.Language == "en"
                                        ? rsp.ToFundNameEN.GetValueOrDefault("").Trim()
                                        : rsp.ToFundNameTH.GetValueOrDefault("").Trim();

                                    if (rsp.RedeemSwitchType == "B")
                                    {
                                        amount = decimal.Parse(rsp.Amount);
                                        currencyCodeDisplay = TransferResources.history_list_default_currency_thb;
                                    }
                                    else if (rsp.RedeemSwitchType == "U")
                                    {
                                        unitamount = decimal.Parse(rsp.Unit);
                                        currencyCodeDisplay = TransferResources.history_detail_unit;
                                    }

                                    if (rsp.AllotmentDateIn != null && rsp.AllotmentDateIn != "0")
                                    {
                                        if (DateTime.TryParseExact(rsp.AllotmentDateIn, "yyyyMMdd", theCultureInfo,
                                            System.Globalization.DateTimeStyles.None, out DateTime dt))
                                        {
                                            effectiveDateMisc = dt;
                                        }
                                    }
                                    else
                                    {
                                        effectiveDateMisc = null;
                                    }

                                    if (rsp.AllotmentDateOut != null && rsp.AllotmentDateOut != "0")
                                    {
                                        if (DateTime.TryParseExact(rsp.AllotmentDateOut, "yyyyMMdd", theCultureInfo,
                                            System.Globalization.DateTimeStyles.None, out DateTime dt))
                                        {
                                            dateTimeDisplay = dt;
                                        }
                                    }
                                    else
                                    {
                                        dateTimeDisplay = null;
                                    }
                                    #endregion
                                }

                                // This overwrites AddChannel on the response object itself:
                                // "SYROREL" becomes "1" and anything else becomes "2". Running it
                                // again on the same object would turn "1" into "2".
                                if (rsp.AddChannel == "SYROREL")
                                {
                                    rsp.AddChannel = "1";
                                }
                                else
                                {
                                    rsp.AddChannel = "2";
                                }
                                // Error text for the row, with an empty-string default passed to
                                // GetValueOrDefault.
                                desc = rsp.errDescTrans.GetValueOrDefault("");

                                var rspTH = new ObservableCollection<TransactionHisEntity>();
                                // Builds a single display entry. FundHolderAccNo is the fund
                                // account padded to 10 digits and masked, and TranStatus comes
                                // from the enum's underlying integer: PreTran for rows marked
                                // failed, TranFinish otherwise.
                                rspTH.Add(new TransactionHisEntity()
                                {
                                    ToAccNo = toAccno,
                                    ToAccName = fromAccNameEN,

                                    FundHolderAccNo = AccountUtils.GetTypeMaskAccountNoHyphen(rsp.MFAccountNo.GetValueOrDefault("").Trim().PadLeft(10, '0')),
                                    FrAccNo = fromAccno,
                                    FrAccName = fromAccNameTH,

                                    Amount = amount,
                                    UnitAmount = unitamount,
                                    TransactionType = convertType,
                                    EffectiveDate = effectiveDateMisc,
                                    TranDateTime = rsp.TransactionDate,
                                    Channel = rsp.AddChannel,
                                    TranStatus = rsp.IsFailed.GetValueOrDefault() ? TransactionState.PreTran.GetHashCode() : TransactionState.TranFinish.GetHashCode(),
                                    ErrDesc = desc,
                                    CurrencyCode = currencyCodeDisplay,
                                    DebitDate = dateTimeDisplay
                                });


                                // The main service may return no log at all, so the list is
                                // created on demand before the fund rows are appended.
                                if (historyList.TransactionLog == null)
                                {
                                    historyList.TransactionLog = new List<TransactionHisEntity>();
                                }
                                historyList.TransactionLog.AddRange(rspTH.ToList());

                            }
                            // After merging, the whole page is sorted newest first by
                            // TranDateTime, so fund rows mix in with any service rows by time.
                            historyList.TransactionLog = historyList.TransactionLog.OrderByDescending(x => x.TranDateTime).ToList();
                        }
                    }
                }

                // Snapshot of the rows already shown, taken before the hop to the main thread; the
                // new page is appended to this copy.
                var __tempHistory = new List<TransactionHisEntity>();
                if (Hisory_Contents != null && Hisory_Contents.Count > 0)
                {
                    __tempHistory.AddRange(Hisory_Contents.ToList());
                }
                // Carries the page count computed on the main thread back to this background
                // method. Task.Result blocks this worker thread until the main-thread block calls
                // SetResult.
                var __valueTemp = new TaskCompletionSource<int>();
                Device.BeginInvokeOnMainThread(async () =>
                {

                    var _tempTotalPageIndex = totalPageIndex;
                    if (!historyList.IsError())
                    {
                        if (historyList != null && historyList.TransactionLog != null &&
                            historyList.TransactionLog.Count > 0)
                        {
                            // The page count is computed once, from the first successful non-empty
                            // response. For example, with TotalRecord 37 and pageSize 15, the
                            // remainder is 7, so the count is 37 / 15 = 2 plus 1, giving 3.
                            if (_tempTotalPageIndex == 0)
                            {
                                int balancePage = (int) (historyList.TotalRecord % pageSize);

                                _tempTotalPageIndex = (int) (historyList.TotalRecord / pageSize) +
                                                      (balancePage == 0 ? 0 : 1);
                            }

                            // The list is rebuilt as a new ObservableCollection instead of adding
                            // to the old one. Because the Hisory_Contents setter does not notify,
                            // the explicit OnPropertyChanged call is what makes the view pick up
                            // the new rows.
                            __tempHistory.AddRange(historyList.TransactionLog);

                            Hisory_Contents = new ObservableCollection<TransactionHisEntity>(__tempHistory);
                            OnPropertyChanged(nameof(Hisory_Contents));
                        }
                        else if (__tempHistory != null && __tempHistory.Count != 0)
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
                            if (currentPageIndex < 0) currentPageIndex = 0;

                            if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                            {
                                IsHistoryHasData = false;
                                IsHistoryNoData = true;
                            }

                            if (historyList.IsError())
                                await ErrorUtils.ShowErrorDialog(this, historyList);
                        }
                    }
                    else
                    {
                        // Undoes the increment made in Hisory_OnItemAppearing, so scrolling to the
                        // last row again retries the same page; the value is clamped at 0.
                        currentPageIndex--;
                        if (currentPageIndex < 0) currentPageIndex = 0;

                        await ErrorUtils.ShowErrorDialog(this, historyList);
                    }
                    __valueTemp.SetResult(_tempTotalPageIndex);
                });
                totalPageIndex = __valueTemp.Task.Result;
            }
            catch (Exception ex)
            {
                // ignored
            }
            finally
            {
                // Always turns the indicator off on the main thread, including after a swallowed
                // exception, which re-enables the scroll-triggered load.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });

                if (currentPageSize < 0) currentPageIndex = 0;
            }
        }

        /// <summary>
        /// Loads only when nothing is shown yet, so returning from a detail page keeps the current
        /// rows and scroll position. The load runs on a background task so the page can appear
        /// without waiting.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            _ = Task.Run(async () =>
            {
                try
                {
                    if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                    {
                        await LoadData(currentPageIndex, currentPageSize);
                    }
                }
                catch (Exception ex)
                {
                    // ignored
                }
            });
        }

        /// <summary>
        /// Clears the app-wide IsMaskV2 flag before leaving the page.
        /// </summary>
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsMaskV2 = false;
            await LogOutAndClose();
        }

        /// <summary>
        /// Setting SelectedItem back to null raises this event again with a null item, which the
        /// check below ignores.
        /// </summary>
        private async void Hisory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem;

            if (item != null)
            {
                await NextStateFlow_SelectHistory(sender, e);
            }
        }

        /// <summary>
        /// Loads the next page only when the row appearing is the last one currently shown, more
        /// pages remain according to totalPageIndex, and no load is running. Raising
        /// IsIndicatorRunning right away, before the background load starts, keeps rapid scroll
        /// events from starting a second load.
        /// </summary>
        private void Hisory_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && Hisory_Contents != null && Hisory_Contents.Count > 0 && e.Item == Hisory_Contents[Hisory_Contents.Count - 1] && totalPageIndex > currentPageIndex && !IsIndicatorRunning)
            {
                IsIndicatorRunning = true;
                currentPageIndex++;
                _ = Task.Run(async () =>
                {
                    await LoadData(currentPageIndex, currentPageSize);
                });
            }
        }

        /// <summary>
        /// Opens a detail page based on the tapped row's transaction type rather than only on the
        /// page's flow. Buy, Sell and Switch fund rows open CommonHistoryPage with a view model and
        /// a waiting sign. Covid, AIS marketplace and PAPlus insurance rows open HistoryDetailPage
        /// with their own flow. Any other row uses currentMode.
        /// </summary>
        private async Task NextStateFlow_SelectHistory(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    TransactionHisEntity item = null;

                    if (e.SelectedItem is TransactionHisEntity entity)
                    {
                        item = entity;
                    }

                    if (item != null)
                    {
                            // The waiting sign is removed only after PushAsync completes; if the
                            // push throws, the catch below swallows the exception.
                            if (item.TransactionType == TransactionType.BuyFund ||
                                item.TransactionType == TransactionType.SellFund ||
                                item.TransactionType == TransactionType.SwitchFund)
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                var cmt = new CommonHistoryViewModel(item);
                                await Navigation.PushAsync(new Views.Common.CommonHistoryPage(){BindingContext = cmt});
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else if (item.TransactionType == TransactionType.CovidInsurance)
                            {
                                await Navigation.PushAsync(new HistoryDetailPage(HistoryFlow.Covid, item, Page_Header));
                            }
                            else if (item.TransactionType == TransactionType.MKP && item.IsAIS)
                            {
                                // Unlike the other branches, this push is scheduled on the main
                                // thread and not awaited, so selection is cleared before the AIS
                                // page opens.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(new HistoryDetailPage(HistoryFlow.AIS, item));
                                });
                            }
                            else if (item.TransactionType == TransactionType.PAPlusInsurance)
                            {
                                await Navigation.PushAsync(new HistoryDetailPage(HistoryFlow.PAInsurance, item, Page_Header));
                            }
                            else
                            {
                                await Navigation.PushAsync(new HistoryDetailPage(currentMode, item, Page_Header));
                            }
                    }

                    ((ListView) sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        /// <summary>
        /// MaskFromApp and MaskFromService are set as a pair in BeforeInitialForms, so exactly one
        /// of them is true for every flow.
        /// </summary>
        public bool MaskFromApp
        {
            get => _maskFromApp;
            set
            {
                _maskFromApp = value;
                OnPropertyChanged(nameof(MaskFromApp));
            }
        }

        public bool MaskFromService
        {
            get => _maskFromService;
            set
            {
                _maskFromService = value;
                OnPropertyChanged(nameof(MaskFromService));
            }
        }
        private bool  _maskFromApp = false;
        private bool _maskFromService = false;
        /// <summary>
        /// Captured from PrinoMex.Current when the page is created; only the fund-history requests
        /// use this field, while the main history calls read PrinoMex.Current.Connection directly.
        /// </summary>
        private BrasaRex.SAL.SyrorelConnection connection = BrasaRex.SAL.PrinoMex.Current.Connection;

        /// <summary>
        /// Rebuilt on every first-page load when isRSP is set, and holds only the fund rows that
        /// match the current flow.
        /// </summary>
        public RSPMutualFundList RSPMutualFundHisList { get; set; }
        /// <summary>
        /// Set by the constructor; when true, the first page also merges fund-transaction history.
        /// </summary>
        public bool isRSP;
    }
}
