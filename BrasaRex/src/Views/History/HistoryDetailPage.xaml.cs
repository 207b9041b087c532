/*
 * Shows the detail of one past transaction and lets the user save its receipt image or start the
 * same transaction again. The constructor stores the entry and sets the header and back-link text
 * from the flow mode before the XAML is loaded. It then builds the detail once the controls exist.
 * Header, back text, status image, error text and busy flag raise change notifications when set.
 * Saving captures the receipt view to the photo album and reports the slip to the connection.
 * Repeating loads accounts and any biller or fixed-deposit types in parallel, checks circuit
 * breakers and pushes a prefilled transfer page.
 */
using BrasaRex.Controls;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.More;
using BrasaRex.Views.PAInsurance;
using BrasaRex.Views.Profile;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryDetailPage : ContentPage
    {
        /// <summary>
        /// Set in BeforeInitialForms; the repeat button reads it to stop Billpay entries that have
        /// no biller.
        /// </summary>
        private HistoryFlow currentMode;
        public TransactionHisEntity HistoryData { get; set; }
        /// <summary>
        /// Copied from the entry at construction and sent to UpdateESlipCount after each successful
        /// receipt save.
        /// </summary>
        string _tranCode = "";
        private string _pageHeader = "";
        /// <summary>
        /// Set by the mode switch in BeforeInitialForms; the setter raises a change notification
        /// under this name so bindings refresh.
        /// </summary>
        public string Page_Header
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }
        private string _text_BackNavigation = "";
        public string Text_BackNavigation
        {
            get
            {
                return _text_BackNavigation;
            }
            set
            {
                _text_BackNavigation = value;
                OnPropertyChanged("Text_BackNavigation");
            }
        }

        private ImageSource _tranStatusImage;
        public ImageSource TranStatusImage
        {
            get => _tranStatusImage;
            set
            {
                _tranStatusImage = value;
                OnPropertyChanged("TranStatusImage");
            }
        }

        private string _errorMessage = "";
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// A field initializer, so it is read from the shared PrinoMex instance before the
        /// constructor body runs; the repeat flow's lookups all go through it.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        private Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
        private Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
        private Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];
        /// <summary>
        /// Set true at the start of the repeat flow and set back to false on each exit path of that
        /// flow.
        /// </summary>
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
        /// <summary>
        /// Holds the last circuit-breaker result in the bill and top-up branch. Every type that
        /// enters that branch overwrites it before it is read, so the initial true value only
        /// matters before the first check.
        /// </summary>
        private bool _isCircuitBreaker = true;
        /// <summary>
        /// Cached across repeats: once a biller is fetched, later repeats reuse it, and its Ref1 to
        /// Ref3 are overwritten from the entry each time.
        /// </summary>
        BillerEntity billerTo;
        /// <summary>
        /// Cached like billerTo; filled only for own-account and Fenlarex 3rd-party repeats.
        /// </summary>
        ListOfValueList fixedDepTypeList;

        /// <summary>
        /// Guards against a second capture while one is running. manualSaved blocks any further
        /// save after a user-started success, saved reports whether any save succeeded, and
        /// savedPath keeps the album path.
        /// </summary>
        bool saving;
        public bool saved;
        bool manualSaved;
        string savedPath;
        /// <summary>
        /// Header text is chosen before InitializeComponent, and the detail is built after it.
        /// backText replaces the mode's back text, but eDonation is checked last and wins:
        /// eDonation with backText "X" ends with the transaction-history text.
        /// </summary>
        public HistoryDetailPage(HistoryFlow mode, TransactionHisEntity item, string backText = null)
        {
            // A null item throws here, before any other setup runs.
            _tranCode = item.TranCode;

            this.BeforeInitialForms(mode, item);

            InitializeComponent();

            // These flags live on the shared PrinoMex instance, so they stay in effect after this
            // page closes.
            PrinoMex.Current.IsEntryNo = false;
            PrinoMex.Current.IsHistory = true;

            this.AfterInitialForms();

            if (backText != null)
            {
                Text_BackNavigation = backText;
            }

            if (mode == HistoryFlow.eDonation)
            {
                Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
            }
        }

        /// <summary>
        /// Stores the mode and entry, then picks the error text and header. Any exception is
        /// swallowed, so properties not yet assigned keep their empty defaults.
        /// </summary>
        private void BeforeInitialForms(HistoryFlow mode, TransactionHisEntity item)
        {
            try
            {
                currentMode = mode;
                this.HistoryData = item;


                // The error text is cleared for status 4 and for the two TransactionState values,
                // compared by hash code. A null status counts as 0 and so shows ErrDesc.
                if (item.TranStatus.GetValueOrDefault(0) == 4 ||
                    item.TranStatus.GetValueOrDefault(0) == TransactionState.RequestMobileAtATMSuccess.GetHashCode() ||
                    item.TranStatus.GetValueOrDefault(0) == TransactionState.ATMTransactionFail.GetHashCode())
                {
                    ErrorMessage = "";
                }
                else
                {
                    ErrorMessage = HistoryData.ErrDesc;
                }

                // Billpay and AIS share text, and Covid reuses the travel-insurance text.
                // PAInsurance sets only the header, so its back text stays empty unless backText
                // was passed.
                switch (mode)
                {
                    case HistoryFlow.Loan:
                        Text_BackNavigation = TransferResources.hisory_back_page_loan_hisory;
                        if (item.TransactionType == TransactionType.LoanWithDraw)
                        {
                            Page_Header = NewLoanResources.loan_payment_detail22;
                        }
                        else
                        {
                            Page_Header = NewLoanResources.loan_payment_detail;
                        }
                        break;
                    case HistoryFlow.Billpay:
                    case HistoryFlow.AIS:
                        Text_BackNavigation = TransferResources.hisory_back_page_billpayment_hisory;
                        Page_Header = TransferResources.history_detail_page_billpayment;
                        break;
                    case HistoryFlow.TopupEWallet:
                        Text_BackNavigation = TransferResources.hisory_back_page_eWallet_hisory;
                        Page_Header = TransferResources.TopupeWallet_History_detail;
                        break;
                    case HistoryFlow.Promotpay:
                        Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                        Page_Header = TransferResources.history_detail_page_promptpay;
                        break;
                    case HistoryFlow.ScanToPay:
                        Text_BackNavigation = TransferResources.scantopay_tag30;
                        Page_Header = TransferResources.scantopay_tag30_Detail;
                        break;
                    case HistoryFlow.eDonation:
                        Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                        Page_Header = TransferResources.eDonation_Histry_2;
                        break;
                    case HistoryFlow.BuyFund:
                        Text_BackNavigation = TransferResources.history_back_page_subscription_fund;
                        Page_Header = TransferResources.history_page_header_buyfund;
                        break;
                    case HistoryFlow.SellFund:
                        Text_BackNavigation = TransferResources.history_back_page_redeem_fund;
                        Page_Header = TransferResources.history_page_header_sellfund;
                        break;
                    case HistoryFlow.SwitchFund:
                        Text_BackNavigation = TransferResources.history_back_page_switch_fund;
                        Page_Header = TransferResources.history_page_header_switchfund;
                        break;
                    case HistoryFlow.TravelInsurance:
                        Text_BackNavigation = TransferResources.hisory_back_page_TA;
                        Page_Header = TransferResources.history_page_header_TA;
                        break;

                    case HistoryFlow.Marketplace:
                        Text_BackNavigation = TransferResources.history_back_page_market_place;
                        Page_Header = TransferResources.history_page_header_market_place;
                        break;

                    case HistoryFlow.Covid:
                        Text_BackNavigation = TransferResources.hisory_back_page_TA;
                        Page_Header = TransferResources.history_page_header_TA;
                        break;
                    case HistoryFlow.PAInsurance:
                        // Any language code other than "en" gets the second literal.
                        Page_Header = PrinoMex.Current.Language == "en" ? "Insurance" : "ประกันอุบัติเหตุและสุขภาพ";
                        break;
                    // Transfer and any unlisted mode refine the header by transaction type:
                    // MobileAtATM and PromptPay types get their own header, and every other type
                    // gets the fund-transfer header.
                    case HistoryFlow.Transfer: //default
                    default:
                        Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                        Page_Header = TransferResources.history_detail_page_fundtransfer;

                        if (item != null && item.TransactionType == TransactionType.MobileAtATM)
                        {
                            Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                            Page_Header = TransferResources.mobileatatm_header_detail;
                        }
                        else if (item != null && AccountUtils.CheckIsPromptpay(item.TransactionType))
                        {
                            Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                            Page_Header = TransferResources.history_detail_page_promptpay;
                        }
                        else
                        {
                            if (item != null)
                            {
                                if (item.TransactionType == TransactionType.ScanToEWallet || item.TransactionType == TransactionType.ScanToTransfer)
                                {
                                    Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                                    Page_Header = TransferResources.history_detail_page_fundtransfer;
                                    // This break leaves the switch and skips the assignments
                                    // below, which set the same two values.
                                    break;
                                }
                            }
                            Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                            Page_Header = TransferResources.history_detail_page_fundtransfer;
                        }
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The constructor calls it after InitializeComponent: the detail is built once the XAML
        /// controls exist.
        /// </summary>
        private async void AfterInitialForms()
        {
            // Nothing is awaited in this method, so it runs to completion synchronously inside the
            // constructor.
            InitHistoryDetail();
        }

        /// <summary>
        /// Only pops this page off the navigation stack; the task completes with the popped page.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        private void LoadData(int TransactionID)
        {

        }

        /// <summary>
        /// async void, so the pop runs after the handler returns to the event source.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }


        /// <summary>
        /// Clears IsEntryNo before either branch. Only Billpay mode checks NoBiller; AIS and other
        /// modes go straight to the repeat flow.
        /// </summary>
        public async void RepleatTransaction_OnClicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsEntryNo = false;

            if (currentMode == HistoryFlow.Billpay && this.HistoryData.NoBiller)
            {
                await DisplayAlert(null, TransferResources.history_detail_msg_nobiller, StringResources.button_ok);
            }
            else
            {
                await NextStateFlow_RepleatTransaction();

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async void SaveReceiptButton_OnClicked(object sender, EventArgs e)
        {
            await SaveReceipt(false, false);
        }

        /// <summary>
        /// quietMode suppresses the failure alerts. An autoSave success leaves manualSaved false,
        /// so a later manual save is still allowed. The result is the saved field, so once any save
        /// succeeds, a later call that skips the body still returns true.
        /// </summary>
        async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving && !manualSaved)
            {
                saving = true;
                // Dimmed while the capture runs and restored to full opacity afterward, whatever
                // the outcome.
                SaveReceiptButton.Opacity = 0.6;
                try
                {
                    // A null path is treated as a failed save.
                    var path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(this.ReceiptView, "Dalviro");
                    if (path != null)
                    {
                        savedPath = path;
                        saved = true;

                        // An exception from this call is caught below like a capture failure, so
                        // saved is already true while the failure alert shows instead of the
                        // notice.
                        await BrasaRex.SAL.PrinoMex.Current.Connection.UpdateESlipCount(_tranCode); 

                        if (!autoSave)
                        {
                            manualSaved = true;
                        }

                        // The notice hides itself after 5000 ms.
                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                    else
                    {
                        if (!quietMode) await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                catch (Exception ex)
                {
                    if (!quietMode) await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                }
                SaveReceiptButton.Opacity = 1;
                saving = false;

                // Runs after every attempt the guard lets through, whether it succeeded or failed.
                SaveReceiptButton.IsEnabled = false;
            }
            return saved;
        }

        /// <summary>
        /// Fetches accounts and, where needed, the biller or fixed-deposit types in parallel. It
        /// then builds source and destination accounts from the entry and routes by transaction
        /// type to a TransferPage. Circuit-breaker failures, a missing biller or a cancelled
        /// fixed-type choice end the flow without navigating.
        /// </summary>
        private async Task NextStateFlow_RepleatTransaction()
        {
            IsIndicatorRunning = true;

            AccountList accDataList = null;

            List<Task> multiTask = new List<Task>();

            // StartNew with an async lambda yields a Task<Task>; awaiting it returns the inner
            // task, so the list holds the lookup itself and WhenAll below waits for its
            // completion.
            multiTask.Add(await Task.Factory.StartNew(async () =>
            {
                accDataList = await connection.ListAccountInquiryByAccTypeV2(20, true);
            }));

            // Skipped when billerTo is already cached from an earlier repeat.
            if (this.HistoryData.TransactionType == TransactionType.BillPayment ||
                this.HistoryData.TransactionType == TransactionType.BillPaymentQUAVARIA ||
                this.HistoryData.TransactionType == TransactionType.MobileTopup)
            {
                if (this.billerTo == null)
                {
                    // The biller is fetched up front only for bill payment, QUAVARIA bill payment and
                    // mobile top-up; package top-up and e-wallet top-up fall through to the lookup
                    // made later, after the circuit-breaker checks.
                    multiTask.Add(await Task.Factory.StartNew(async () =>
                    {
                        // A missing BRABEDEXBillerID is sent as an empty biller code rather than
                        // skipped.
                        var tmp = await connection.GetBillerByBillerCode(this.HistoryData.BRABEDEXBillerID.HasValue ? this.HistoryData.BRABEDEXBillerID.Value.ToString() : "");
                        this.billerTo = tmp;
                    }));
                }
            }

            if (this.HistoryData.TransactionType == TransactionType.TransferOwner ||
                this.HistoryData.TransactionType == TransactionType.TransferFenlarex3rd)
            {
                //account to be fixed type
                if (this.fixedDepTypeList == null)
                {
                    // The fixed-deposit type list is needed only when repeating an own-account or
                    // Fenlarex 3rd-party transfer; it is cached on the page, so a second repeat reuses
                    // it.
                    multiTask.Add(await Task.Factory.StartNew(async () =>
                    {
                        var tmp = await connection.ListFixedDepType();
                        fixedDepTypeList = tmp;
                    }));
                }
            }

            try
            {
                // Waits without blocking the calling thread until the account inquiry and any biller or fixed-deposit
                // lookup finish; accDataList, billerTo and fixedDepTypeList are read below only after
                // this point.
                await Task.WhenAll(multiTask);

                //re-check valid accounts
                AccountEntity accData = null;
                // Removes in place every account that is not Saving, eSaving, DSaving or Current,
                // so only these can supply balances below.
                if (accDataList != null && accDataList.Account != null && accDataList.Account.Count > 0)
                {
                    accDataList.Account.RemoveAll(item => item.AccType != AccountType.Saving &&
                                                item.AccType != AccountType.eSaving &&
                                                item.AccType != AccountType.DSaving &&
                                                item.AccType != AccountType.Current);
                }

                // Prefers the account whose number matches the entry's source and otherwise takes
                // the first eligible one. Only balances and name come from it: if the entry's
                // account is absent, AccNo stays the entry's while the balances are the first
                // account's.
                if (accDataList != null && accDataList.Account != null && accDataList.Account.Count > 0)
                {
                    accData = accDataList.Account.Find(item => item.AccNo == this.HistoryData.FrAccNo);
                    if (accData == null)
                    {
                        accData = accDataList.Account.First();
                    }
                }

                var fromAccount = new AccountEntity()
                {
                    AccNo = HistoryData.FrAccNo,
                    BankCode = HistoryData.FrBankCode.GetValueOrDefault("025"),
                    AccType = HistoryData.FrAccType,
                    AccNickName = HistoryData.FrAccNickName,
                    AccID = HistoryData.FrAccID,
                };
                if (accData != null)
                {
                    fromAccount.AvailBal = accData.AvailBal;
                    fromAccount.LedgerBal = accData.LedgerBal;
                    fromAccount.AccName = accData.AccName;
                }

                var toAccount = new AccountEntity()
                {
                    AccNo = HistoryData.ToAccNo,
                    BankCode = HistoryData.ToBankCode.GetValueOrDefault("025"),
                    AccType = HistoryData.ToAccType,
                    AccNickName = HistoryData.ToAccNickName,
                    AccName = HistoryData.ToAccName,
                    AccID = HistoryData.ToAccID
                };

                // Set only when the fixed-type sheet is cancelled; it stops only the two transfer
                // branches.
                bool isUserCancel = false;
                ListOfValueEntity selectedFixedDepType = null;
                //check fixed deposit type
                if (this.HistoryData.TransactionType == TransactionType.TransferOwner ||
                    this.HistoryData.TransactionType == TransactionType.TransferFenlarex3rd)
                {
                    // Only fixed-type destinations prompt. With an empty list, the alert is posted
                    // to the main thread without waiting, and the flow continues with no type
                    // selected.
                    if (AccountUtils.IsFixedAccount(toAccount))
                    {
                        if (fixedDepTypeList.Count == 0)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                            });
                        }
                        else
                        {
                            List<string> buttonList = new List<string>();
                            foreach (ListOfValueEntity item in fixedDepTypeList)
                            {
                                if (PrinoMex.Current.Language == "th")
                                    buttonList.Add(item.ListOfValueNameTH);
                                else
                                    buttonList.Add(item.ListOfValueName);
                            }

                            // Bridges the main-thread action sheet back to this method: the await
                            // below resumes only when the sheet reports a choice. Labels use the
                            // Thai name when the language is "th".
                            var taskSelectedButton = new TaskCompletionSource<string>();
                            string action = "";
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var result = await this.DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());
                                taskSelectedButton.SetResult(result);
                            });
                            action = await taskSelectedButton.Task;

                            // Cancel and a dismissed sheet (null or empty) both count as cancel. A
                            // label maps back to its list entry by index, so with duplicate labels
                            // the first entry is used.
                            if (!string.IsNullOrEmpty(action) && action != StringResources.button_Cancel)
                            {
                                int selectedIndex = buttonList.IndexOf(action);
                                if (selectedIndex >= 0)
                                {
                                    selectedFixedDepType = fixedDepTypeList[selectedIndex];
                                }
                            }
                            else
                            {
                                //user cancel selection
                                isUserCancel = true;
                            }
                        }
                    }
                }

                // The amount is formatted with two decimals: 1500 becomes "1500.00", and a null
                // amount becomes "0.00". ForceAllowChangeFromAccount lets the user choose another
                // source account on the pushed page.
                if (this.HistoryData.TransactionType == TransactionType.TransferOwner && !isUserCancel)
                {
                    TransferPage transPage = new TransferPage(
                        TransferResources.transfer_transfer_to_own_account, StringResources.button_back,
                        fromAccount, toAccount,
                        HistoryData.Amount.GetValueOrDefault().ToString("0.00"),
                        new OwnAccountTransferPageCallback() { SelectedFixedDepType = selectedFixedDepType },
                        TransferPage.TransferPageState.EnterAmount,
                        TransferPage.TransferPageState.EnterAmount);
                    transPage.ForceAllowChangeFromAccount = true;
                    await Navigation.PushAsync(transPage);
                }
                else if (this.HistoryData.TransactionType == TransactionType.TransferFenlarex3rd ||
                         this.HistoryData.TransactionType == TransactionType.TransferORFT3rd)
                {
                    if (!isUserCancel)
                    {
                        // ORFT transfers reach here too but never prompt for a fixed type, so
                        // their callback gets a null SelectedFixedDepType.
                        if (PrinoMex.Current.isCircuitBreaker(this.HistoryData.ToBankCode, this, true, "ORFT") == false) { this.IsIndicatorRunning = false; return; } 

                        TransferPage transPage = new TransferPage(
                            TransferResources.transfer_transfer_to_other_account, StringResources.button_back,
                            fromAccount, toAccount,
                            HistoryData.Amount.GetValueOrDefault().ToString("0.00"),
                            new OtherAccountTransferPageCallback() { SelectedFixedDepType = selectedFixedDepType },
                            TransferPage.TransferPageState.EnterAmount,
                            TransferPage.TransferPageState.EnterAmount);
                        transPage.ForceAllowChangeFromAccount = true;
                        await Navigation.PushAsync(transPage);
                    }
                }
                else if (AccountUtils.CheckIsPromptpay(this.HistoryData.TransactionType))
                {
                    // A failed check clears the indicator and returns; the finally block still
                    // removes the waiting sign.
                    if (PrinoMex.Current.isCircuitBreaker("3", this, true, "MENU") == false) { this.IsIndicatorRunning = false; return; }

                    // Marks the destination with the Favorite mode value, taken by hash code.
                    toAccount.mode = ModeTransferPromptpay.Favorite.GetHashCode();

                    TransferPage transPage = new TransferPage(
                        TransferResources.transfer_promptpay, StringResources.button_back,
                        fromAccount, toAccount,
                        HistoryData.Amount.GetValueOrDefault().ToString("0.00"),
                        new TransferPromptPay(),
                        TransferPage.TransferPageState.EnterAmount,
                        TransferPage.TransferPageState.EnterAmount);
                    transPage.ForceAllowChangeFromAccount = true;
                    await Navigation.PushAsync(transPage);
                }
                else if (this.HistoryData.TransactionType == TransactionType.BillPayment ||
                    this.HistoryData.TransactionType == TransactionType.BillPaymentQUAVARIA ||
                    this.HistoryData.TransactionType == TransactionType.MobileTopup ||
                    this.HistoryData.TransactionType == TransactionType.MobileTopupPackage ||
                    this.HistoryData.TransactionType == TransactionType.TopupeWallet)
                {
                    // With &&, the biller check runs only when the menu check passes.
                    if (this.HistoryData.TransactionType == TransactionType.MobileTopup ||
                        this.HistoryData.TransactionType == TransactionType.MobileTopupPackage ||
                        this.HistoryData.TransactionType == TransactionType.TopupeWallet)
                    {
                        // Top-ups need both the top-up menu (key "4") and the specific biller to
                        // be open; the biller key is the BRABEDEXBillerID text.
                        _isCircuitBreaker = 
                            PrinoMex.Current.isCircuitBreaker("4", this, true, "MENU") &&
                            PrinoMex.Current.isCircuitBreaker(this.HistoryData.BRABEDEXBillerID.ToString(), this, true, "BILLPAY");
                    }
                    if (this.HistoryData.TransactionType == TransactionType.BillPayment ||
                        this.HistoryData.TransactionType == TransactionType.BillPaymentQUAVARIA)
                    { 
                        _isCircuitBreaker = 
                            PrinoMex.Current.isCircuitBreaker("5", this, true, "MENU") &&
                            PrinoMex.Current.isCircuitBreaker(this.HistoryData.BRABEDEXBillerID.ToString(), this, true, "BILLPAY");
                    }

                    if (_isCircuitBreaker)
                    {
                        // Reached for package and e-wallet top-ups, which skip the prefetch, and
                        // whenever the prefetch returned null.
                        if (this.billerTo == null)
                        {
                            var tmp = await connection.GetBillerByBillerCode(this.HistoryData.BRABEDEXBillerID.HasValue ? this.HistoryData.BRABEDEXBillerID.Value.ToString() : "");
                            this.billerTo = tmp;
                        }
                        if (this.billerTo == null)
                        {
                            await this.DisplayAlert(null, TransferResources.transfer_message_invalid_biller, StringResources.button_ok);
                            this.IsIndicatorRunning = false;
                            return;
                        }
                        if (this.billerTo.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, this.billerTo);
                            this.IsIndicatorRunning = false;
                            return;
                        }

                        // Overwrites the references on the cached biller with the entry's values
                        // before it is handed to the page.
                        this.billerTo.Ref1 = this.HistoryData.Ref1;
                        this.billerTo.Ref2 = this.HistoryData.Ref2;
                        this.billerTo.Ref3 = this.HistoryData.Ref3;

                        var billerPageCallback = new BillPaymentTransferPageCallback();
                        billerPageCallback.ListV2Mode = true;

                        var initialState = TransferPage.TransferPageState.EnterAmount;
                        var amountInitlalReset = TransferPage.TransferPageState.EnterAmount;
                        // For templates 2 to 5 with a non-editable amount, where null counts as
                        // not editable, the page opens on Preview. For example, template 3 with
                        // AmtEditTable null starts and resets to Preview.
                        if (this.billerTo.PaymentTemplate == 2 ||
                            this.billerTo.PaymentTemplate == 3 ||
                            this.billerTo.PaymentTemplate == 4 ||
                            this.billerTo.PaymentTemplate == 5)
                        {
                            if (!this.billerTo.AmtEditTable.GetValueOrDefault())
                            {
                                initialState = TransferPage.TransferPageState.Preview;
                                amountInitlalReset = TransferPage.TransferPageState.Preview;
                            }
                        }

                        TransferPage transPage = new TransferPage(
                            TransferResources.transfer_pay_a_bill, StringResources.button_back,
                            fromAccount, this.billerTo,
                            HistoryData.Amount.GetValueOrDefault().ToString("0.00"),
                            billerPageCallback,
                            initialState,
                            amountInitlalReset);
                        transPage.ForceAllowChangeFromAccount = true;

                        // Not awaited: the callback runs on the thread pool alongside the page
                        // push below.
                        Task.Run(() =>
                        {
                            billerPageCallback.OnToAccountSelected(transPage, this.billerTo);
                        });
                        await Navigation.PushAsync(transPage);
                    }

                }

                // Also reached when a circuit breaker failed in the bill branch, or when the type
                // matched no branch, in which case nothing is pushed.
                this.IsIndicatorRunning = false;
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or branches ends the flow with an error dialog.
                this.IsIndicatorRunning = false;
                await ErrorUtils.ShowErrorDialog(this, ex);
                return;
            }
            finally {
                // Runs on every exit, including the early returns inside the try.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
