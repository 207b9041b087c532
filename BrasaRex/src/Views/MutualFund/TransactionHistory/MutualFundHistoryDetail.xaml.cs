/*
 * Shows the detail of one history transaction and lets the user save its receipt or repeat the
 * transaction. The constructor stores the mode and item and picks the header and back-link texts
 * from them before the XAML is built. Saving captures ReceiptView to the photo album, updates the
 * slip count for the transaction code and shows a notification. Repeating fetches the accounts
 * and, depending on the type, the biller or the fixed-deposit types in parallel. It then builds
 * from and to accounts out of the history item and pushes a TransferPage prefilled with the old
 * amount.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System.Linq;
using ZXing;
using ZXing.Common;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    public partial class MutualFundHistoryDetail : ContentPage
    {
        /// <summary>
        /// Copied from the item's TranCode in the constructor and passed to UpdateESlipCount after
        /// a successful save.
        /// </summary>
        private string _tranCode = "";
        /// <summary>
        /// The flow the page was opened with; RepleatTransaction_OnClicked checks it for the
        /// Billpay case where the item has no biller.
        /// </summary>
        HistoryFlow currentMode;
        /// <summary>
        /// Captured once when the page is created, and used by the parallel fetches in
        /// NextStateFlow_RepleatTransaction.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// These are read from the application resource dictionary during construction, so the keys
        /// must exist and hold Color values by then.
        /// </summary>
        private Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
        private Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
        private Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];
        private ImageSource _tranStatusImage;

        private string _pageHeader = "";
        /// <summary>
        /// Raises OnPropertyChanged on every set, so bound views refresh; BeforeInitialForms sets
        /// it from the mode and transaction type.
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
                // The string passed here must match the property name exactly, or bindings to
                // Page_Header are not notified.
                OnPropertyChanged("Page_Header");
            }
        }

        private string _text_BackNavigation = "";
        /// <summary>
        /// First set from the mode in BeforeInitialForms, then replaced by the constructor's
        /// backText when one is given.
        /// </summary>
        public string Text_BackNavigation
        {
            get {
                return _text_BackNavigation;
            }
            set {
                _text_BackNavigation = value;
                OnPropertyChanged("Text_BackNavigation");
            }
        }

        public ImageSource TranStatusImage
        {
            get
            {
                return _tranStatusImage;
            }
            set
            {
                _tranStatusImage = value;
                OnPropertyChanged("TranStatusImage");
            }
        }

        private string _errorMessage = "";
        /// <summary>
        /// Empty for the three statuses that BeforeInitialForms treats as not needing an error,
        /// otherwise the item's ErrDesc.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Holds the combined result of the menu and biller availability checks in the bill and
        /// top-up repeat branch, and that branch continues only when it is true.
        /// </summary>
        private bool _isCircuitBreaker = true;
        private bool _isIndicatorRunning;
        /// <summary>
        /// Set to true when a repeat starts; every exit of NextStateFlow_RepleatTransaction,
        /// including the early returns and the catch, sets it back to false.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// The transaction this page shows; every prefilled value used when repeating is read from
        /// it.
        /// </summary>
        public TransactionHisEntity HistoryData { get; set; }

        /// <summary>
        /// Cache of the biller for bill and top-up repeats: it is filled by the parallel prefetch
        /// or by the later fallback fetch, and it is kept for later taps on this page.
        /// </summary>
        private BillerEntity billerTo = null;
        /// <summary>
        /// Cache of the fixed-deposit types, fetched only for own and Fenlarex third-party
        /// transfers, and kept for later repeats on this page.
        /// </summary>
        private ListOfValueList fixedDepTypeList = null;
        /// <summary>
        /// item must not be null, because TranCode is read before any check. The texts are set
        /// before InitializeComponent, the app is flagged as in history, Appearing is subscribed,
        /// and a non-null backText, even an empty one, replaces the back label chosen from the
        /// mode.
        /// </summary>
        public MutualFundHistoryDetail(HistoryFlow mode, TransactionHisEntity item, string backText = null)
        {
            _tranCode = item.TranCode;
            BeforeInitialForms(mode, item);
            InitializeComponent();
            PrinoMex.Current.IsEntryNo = false;
            PrinoMex.Current.IsHistory = true;
            AfterInitialForms();
            if (backText != null)
                Text_BackNavigation = backText;
        }

        /// <summary>
        /// The receipt is built on every appearance (MutualFundHistoryDetail_Appearing).
        /// </summary>
        private void AfterInitialForms()
        {
            this.Appearing += MutualFundHistoryDetail_Appearing;
        }

        /// <summary>
        /// Any exception thrown here is caught and dropped, so the page still builds with whatever
        /// texts were set before the failure.
        /// </summary>
        private void BeforeInitialForms(HistoryFlow mode, TransactionHisEntity item)
        {
            try
            {
                currentMode = mode;
                HistoryData = item;

                // A null status counts as 0, and enum GetHashCode yields the member's underlying
                // value. For example, a null TranStatus compares as 0, is not 4, and gives
                // ErrorMessage = ErrDesc unless one of the two enum members has the value 0.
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

                // BuyFund, SellFund and SwitchFund get fund-specific texts. Every other mode,
                // Billpay included, goes to the default block.
                switch (mode)
                {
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
                    case HistoryFlow.Transfer:
                    default:
                        {
                            Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                            Page_Header = TransferResources.history_detail_page_fundtransfer;
                            // In the default block the back text is the same in every branch; only
                            // MobileAtATM and PromptPay types get their own header, while scan
                            // types and all others keep the fund transfer header.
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
                            else if (item != null && (item.TransactionType == TransactionType.ScanToEWallet ||
                                        item.TransactionType == TransactionType.ScanToTransfer))
                            {
                                Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                                Page_Header = TransferResources.history_detail_page_fundtransfer;
                            }
                            else
                            {
                                Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
                                Page_Header = TransferResources.history_detail_page_fundtransfer;
                            }
                        }
                        break;
                }
            }
            catch (Exception err)
            {
            }
        }
        /// <summary>
        /// Despite its name, it only pops this page off the navigation stack; the task completes
        /// with the popped page.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return this.Navigation.PopAsync();
        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }

        private void LoadData(int TransactionID)
        {
        }

        /// <summary>
        /// Clears IsEntryNo first. In Billpay mode, an item flagged NoBiller gets an alert instead
        /// of a repeat.
        /// </summary>
        public async void RepleatTransaction_OnClicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsEntryNo = false;
            if (currentMode == HistoryFlow.Billpay && HistoryData.NoBiller)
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
        #region SaveReceipt
        /// <summary>
        /// Set only while a save is in progress, so a second tap during the capture does nothing.
        /// </summary>
        bool saving = false;
        /// <summary>
        /// True after any successful save, manual or automatic, and never reset; SaveReceipt
        /// returns it.
        /// </summary>
        public bool saved = false;
        /// <summary>
        /// Set after a successful save that was not an auto save; from then on SaveReceipt skips
        /// all work.
        /// </summary>
        bool manualSaved = false;
        string savedPath = "";
        public async void SaveReceiptButton_OnClicked(object sender, EventArgs e)
        {
            // A manual save shows alerts on failure and, when it succeeds, blocks all further
            // saves.
            await SaveReceipt(false, false);
        }
        /// <summary>
        /// quietMode suppresses the failure alerts, and autoSave leaves later saves allowed. The
        /// return value is the saved field, not the outcome of this call, so a skipped or failed
        /// call after an earlier success still returns true.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            // Only one save can run at a time:
            if (!saving && !manualSaved)
            {

                saving = true;
                // The button is dimmed during the capture and restored afterwards, whatever the
                // outcome.
                SaveReceiptButton.Opacity = 0.6;
                try
                {
                    // A null path means the capture was not saved; "Dalviro" is passed to the
                    // capture service as the album argument.
                    var path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if (path == null)
                    {
                        if (!quietMode)
                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                    else
                    {
                        savedPath = path;
                        saved = true;
                        // Awaited before the notification; if it throws, the catch shows the
                        // cannot-save alert even though saved and savedPath are already set.
                        await PrinoMex.Current.Connection.UpdateESlipCount(_tranCode);
                        if (!autoSave)
                        {
                            manualSaved = true;
                        }

                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                }
                catch (Exception ex)
                {
                    _ = ex;
                    if (!quietMode)
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                }

                SaveReceiptButton.Opacity = 1;
                this.saving = false;
                // The button is disabled after every attempt, successful or not, so the manual
                // save button works once per page.
                this.SaveReceiptButton.IsEnabled = false;
            }

            return saved;
        }

        #endregion SaveReceipt

        #region Repeat Functions
        /// <summary>
        /// Queues the data fetches, waits for all of them, then picks a branch by transaction type
        /// and pushes the matching TransferPage. The loading indicator is on for the whole run, and
        /// the waiting sign is removed in finally.
        /// </summary>
        private async Task NextStateFlow_RepleatTransaction()
        {
            IsIndicatorRunning = true;

            AccountList accDataList = null;
            List<Task> multiTask = new List<Task>();
            // Task.Factory.StartNew with an async lambda yields a Task<Task>; awaiting it only
            // returns the inner task once the lambda has reached its first await, so multiTask
            // holds the inner tasks that Task.WhenAll later awaits.
            multiTask.Add(await Task.Factory.StartNew(async () =>
            {
                // Every repeat fetches the account list, whatever the transaction type.
                accDataList = await connection.ListAccountInquiryByAccTypeV2(20, true);
            }));

            // Only these three types prefetch the biller; TopupeWallet relies on the fallback
            // fetch in the bill branch below.
            if (HistoryData.TransactionType == TransactionType.BillPayment ||
                        HistoryData.TransactionType == TransactionType.BillPaymentQUAVARIA ||
                        HistoryData.TransactionType == TransactionType.MobileTopup)
            {
                if (billerTo == null)
                {
                    multiTask.Add(await Task.Factory.StartNew(async () =>
                    {
                        // When the history item has no biller ID, an empty code is sent.
                        var billerData = await connection.GetBillerByBillerCode(HistoryData.BRABEDEXBillerID.HasValue == true ? HistoryData.BRABEDEXBillerID.Value.ToString() : "", null, null);
                        billerTo = billerData;
                    }));
                }
            }

            // Fixed-deposit types are needed only for these two types, and only when the
            // destination turns out to be a fixed account.
            if (HistoryData.TransactionType == TransactionType.TransferOwner ||
                        HistoryData.TransactionType == TransactionType.TransferFenlarex3rd)
            {
                if (fixedDepTypeList == null)
                {
                    multiTask.Add(await Task.Factory.StartNew(async () =>
                    {
                        var fixedType = await connection.ListFixedDepType();
                        fixedDepTypeList = fixedType;
                    }));
                }
            }

            try
            {
                // Waits without blocking the calling thread until every queued fetch finishes, so
                // accDataList, billerTo and fixedDepTypeList are only read after this point.
                await Task.WhenAll(multiTask);

                #region declare variable
                AccountEntity accountEntity = null;
                if (accDataList != null && accDataList.Account != null && accDataList.Account.Count > 0)
                {
                    // RemoveAll changes the fetched list in place, keeping only Saving, eSaving,
                    // DSaving and Current accounts.
                    accDataList.Account.RemoveAll(item => item.AccType != AccountType.Saving && item.AccType != AccountType.eSaving && item.AccType != AccountType.DSaving && item.AccType != AccountType.Current);
                }
                // Checked again because the filter can leave the list empty.
                if (accDataList != null && accDataList.Account != null && accDataList.Account.Count > 0)
                {
                    // Prefers the account with the history's source number, else the first
                    // remaining one. For example, if FrAccNo is not in the filtered list [A, B],
                    // the balances and name of A are copied while fromAccount keeps FrAccNo.
                    accountEntity = accDataList.Account.Find(item => item.AccNo == HistoryData.FrAccNo);
                    if (accountEntity == null)
                    {
                        accountEntity = accDataList.Account.First();
                    }
                }

                // Identity fields come from the history item; only the balances and the name come
                // from the fetched account.
                var fromAccount = new AccountEntity();
                fromAccount.AccNo = HistoryData.FrAccNo;
                fromAccount.BankCode = HistoryData.FrBankCode.GetValueOrDefault("025");
                fromAccount.AccType = HistoryData.FrAccType;
                fromAccount.AccNickName = HistoryData.FrAccNickName;
                fromAccount.AccID = HistoryData.FrAccID;

                if (accountEntity != null)
                {
                    fromAccount.AvailBal = accountEntity.AvailBal;
                    fromAccount.LedgerBal = accountEntity.LedgerBal;
                    fromAccount.AccName = accountEntity.AccName;
                }
                var toAccount = new AccountEntity();
                toAccount.AccNo = HistoryData.ToAccNo;
                toAccount.BankCode = HistoryData.ToBankCode.GetValueOrDefault("025");
                toAccount.AccType = HistoryData.ToAccType;
                toAccount.AccNickName = HistoryData.ToAccNickName;
                toAccount.AccName = HistoryData.ToAccName;
                toAccount.AccID = HistoryData.ToAccID;
                #endregion declare variable
                // Becomes true only when the user dismisses the fixed-type sheet, and it stops the
                // own-account and Fenlarex transfer pages from opening.
                bool isTransactionCancel = false;
                #region Transfer Own And Other
                if (HistoryData.TransactionType == TransactionType.TransferOwner ||
                    HistoryData.TransactionType == TransactionType.TransferFenlarex3rd)
                {
                    // Only a fixed-deposit destination needs a deposit type chosen.
                    if (AccountUtils.IsFixedAccount(toAccount))
                    {
                        if (fixedDepTypeList.Count == 0)
                        {
                            // The alert is posted without being awaited, and isTransactionCancel
                            // stays false, so the flow continues to the transfer page.
                            Device.BeginInvokeOnMainThread(
                                async () => {
                                    await DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                                });
                        }
                        else
                        {
                            List<string> buttonList = new List<string>();

                            foreach (var item in fixedDepTypeList)
                            {
                                // Names follow the app language, and buttonList keeps the order of
                                // fixedDepTypeList, so a button's index maps back to its list
                                // entry.
                                var ListOfValueName = PrinoMex.Current.Language == "th" ? item.ListOfValueNameTH : item.ListOfValueName;
                                buttonList.Add(ListOfValueName);
                            }
                            // The action sheet must run on the main thread, and the
                            // TaskCompletionSource hands the chosen button back to this method.
                            var __taskSelectedButton = new TaskCompletionSource<string>();
                            string selectedButton = "";
                            Device.BeginInvokeOnMainThread(async () => {
                                var btn = await DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());
                                __taskSelectedButton.SetResult(btn);
                            });
                            selectedButton = await __taskSelectedButton.Task;
                            // A null or empty result from dismissing the sheet, or the Cancel
                            // button, marks the repeat as cancelled.
                            if (!String.IsNullOrEmpty(selectedButton) && selectedButton != StringResources.button_Cancel)
                            {
                                // If two entries share a name, IndexOf returns the first of them.
                                var fixedType = buttonList.IndexOf(selectedButton);
                                if (fixedType >= 0)
                                {
                                    var item = fixedDepTypeList[fixedType];
                                }
                            }
                            else
                            {
                                isTransactionCancel = true;
                            }
                        }
                    }
                }
                #endregion Transfer Own And Other

                // An own-account repeat opens directly at amount entry with the old amount
                // formatted to two decimals, for example 1500 becomes "1500.00".
                if (HistoryData.TransactionType == TransactionType.TransferOwner && isTransactionCancel == false)
                {
                    var transPage = new Transfer.TransferPage(
                    TransferResources.transfer_transfer_to_own_account,
                    StringResources.button_back,
                   (AccountEntity)fromAccount,
                   (AccountEntity)toAccount,
                   HistoryData.Amount.GetValueOrDefault(0).ToString("0.00"),
                   new Transfer.OwnAccountTransferPageCallback(true, true),
                   Transfer.TransferPage.TransferPageState.EnterAmount,
                   Transfer.TransferPage.TransferPageState.EnterAmount);
                    transPage.ForceAllowChangeFromAccount = true;
                    await Navigation.PushAsync(transPage);

                }
                else if (HistoryData.TransactionType == TransactionType.TransferFenlarex3rd ||
                        HistoryData.TransactionType == TransactionType.TransferORFT3rd)
                {
                    if (isTransactionCancel == false)
                    {
                        // The transfer page opens only when this availability check for the
                        // destination bank passes. TransferORFT3rd never shows the fixed-type
                        // prompt, so its cancel flag is always false here.
                        if (PrinoMex.Current.isCircuitBreaker(HistoryData.ToBankCode, this, true, "ORFT"))
                        {
                            var transPage = new Transfer.TransferPage(
                            TransferResources.transfer_transfer_to_other_account,
                            StringResources.button_back,
                           (AccountEntity)fromAccount,
                           (AccountEntity)toAccount,
                           HistoryData.Amount.GetValueOrDefault(0).ToString("0.00"),
                           new Transfer.OtherAccountTransferPageCallback(),
                           Transfer.TransferPage.TransferPageState.EnterAmount,
                           Transfer.TransferPage.TransferPageState.EnterAmount);
                            transPage.ForceAllowChangeFromAccount = true;
                            await Navigation.PushAsync(transPage);
                        }
                    }
                }
                else if (AccountUtils.CheckIsPromptpay(HistoryData.TransactionType))
                {
                    if (PrinoMex.Current.isCircuitBreaker("3", this, true, "MENU")) //Promptpay
                    {
                        // Marks the destination as a favourite PromptPay target before the page is
                        // built.
                        toAccount.mode = ModeTransferPromptpay.Favorite.GetHashCode();

                        var transPage = new Transfer.TransferPage(
                        TransferResources.transfer_promptpay,
                        StringResources.button_back,
                       (AccountEntity)fromAccount,
                       (AccountEntity)toAccount,
                       HistoryData.Amount.GetValueOrDefault(0).ToString("0.00"),
                       new Transfer.TransferPromptPay(),
                       Transfer.TransferPage.TransferPageState.EnterAmount,
                       Transfer.TransferPage.TransferPageState.EnterAmount);
                        transPage.ForceAllowChangeFromAccount = true;
                        await Navigation.PushAsync(transPage);
                    }
                }
                else if (HistoryData.TransactionType == TransactionType.BillPayment ||
                        HistoryData.TransactionType == TransactionType.BillPaymentQUAVARIA ||
                        HistoryData.TransactionType == TransactionType.MobileTopup ||
                        HistoryData.TransactionType == TransactionType.TopupeWallet)
                {

                    if (HistoryData.TransactionType == TransactionType.MobileTopup ||
                            HistoryData.TransactionType == TransactionType.TopupeWallet)
                    {
                        // Both the menu check and the biller check must pass; && skips the biller
                        // check when the menu check fails.
                        _isCircuitBreaker = PrinoMex.Current.isCircuitBreaker("4", this, true, "MENU") && PrinoMex.Current.isCircuitBreaker(HistoryData.BRABEDEXBillerID.ToString(), this, true, "BILLPAY");
                    }
                    if (HistoryData.TransactionType == TransactionType.BillPayment ||
                        HistoryData.TransactionType == TransactionType.BillPaymentQUAVARIA)
                    {
                        _isCircuitBreaker = PrinoMex.Current.isCircuitBreaker("5", this, true, "MENU") && PrinoMex.Current.isCircuitBreaker(HistoryData.BRABEDEXBillerID.ToString(), this, true, "BILLPAY");
                    }

                    if (_isCircuitBreaker)
                    {
                        // The fallback fetch covers TopupeWallet, which has no prefetch, and any
                        // prefetch that returned null.
                        if (billerTo == null)
                        {
                            var billerData = await PrinoMex.Current.Connection.GetBillerByBillerCode(HistoryData.BRABEDEXBillerID.HasValue == true ? HistoryData.BRABEDEXBillerID.Value.ToString() : "", null, null);
                            billerTo = billerData;

                        }
                        if (billerTo == null)
                        {
                            await DisplayAlert(null, TransferResources.transfer_message_invalid_biller, StringResources.button_ok);
                            IsIndicatorRunning = false;
                            return;
                        }

                        // A biller returned with an error stops the repeat after showing its error
                        // dialog.
                        if (billerTo.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, billerTo);
                            IsIndicatorRunning = false;
                            return;
                        }

                        // The references are written onto the cached biller object, so each repeat
                        // overwrites the values left by the previous one.
                        billerTo.Ref1 = HistoryData.Ref1;
                        billerTo.Ref2 = HistoryData.Ref2;
                        billerTo.Ref3 = HistoryData.Ref3;
                        BillPaymentTransferPageCallback callback = new BillPaymentTransferPageCallback { ListV2Mode = true };
                        TransferPage.TransferPageState fixQrPage = TransferPage.TransferPageState.EnterAmount;
                        TransferPage.TransferPageState fixQrPreview = TransferPage.TransferPageState.EnterAmount;
                        // Payment templates 2 to 5 whose amount is not editable go straight to
                        // Preview. For example, template 3 with AmtEditTable null is read as false
                        // and opens at Preview.
                        if (billerTo.PaymentTemplate == 2 || billerTo.PaymentTemplate == 3 || billerTo.PaymentTemplate == 4 || billerTo.PaymentTemplate == 5)
                        {
                            if (!billerTo.AmtEditTable.GetValueOrDefault(false))
                            {
                                fixQrPage = TransferPage.TransferPageState.Preview;
                                fixQrPreview = TransferPage.TransferPageState.Preview;
                            }
                        }
                        var trans = new TransferPage(TransferResources.transfer_pay_a_bill,
                        StringResources.button_back,
                        fromAccount,
                        billerTo,
                        HistoryData.Amount.GetValueOrDefault(0).ToString("0.00"),
                        callback,
                        fixQrPage,
                        fixQrPreview); ;

                        trans.ForceAllowChangeFromAccount = true;

                        // This runs on the thread pool and is not awaited, so OnToAccountSelected
                        // runs alongside PushAsync rather than before it.
                        Task.Run(() => {
                            callback.OnToAccountSelected(trans, billerTo);
                        });
                        await Navigation.PushAsync(trans);
                    }
                }

                IsIndicatorRunning = false;
            }
            catch (Exception ex)
            {
                // Catches failures from the awaited fetches and from any branch, turns off the
                // indicator and shows the error.
                IsIndicatorRunning = false;
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Runs on every exit, including the early returns in the bill branch.
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        #endregion Repeat Functions
    }
}
