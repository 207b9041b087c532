/*
 * Loads pages of mutual fund transaction history for the current mode and account and publishes
 * them through mutualfundHistory for the list view. LoadData fetches one page from the history
 * service. On the first page it also fetches two plan-history lists covering the last two months
 * in parallel, keeps the records whose plan code matches the mode, converts each into a
 * TransactionHisEntity and sorts the combined log newest first. The merged list and the total page
 * count are then applied on the main thread. Hisory_OnItemAppearing drives paging by advancing
 * currentPageIndex when the last row shows, and selecting a row opens a page chosen by the row's
 * transaction type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.MutualFund;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using ContentPage = Xamarin.Forms.ContentPage;
using Device = Xamarin.Forms.Device;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    public partial class MutualFundHistoryList : ContentPage
    {
        /// <summary>
        /// Raises a property change on every set, even when the value is unchanged, so bound views
        /// always refresh; BeforeInitialForms sets it to false.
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
        /// <summary>
        /// Same notifying pattern as MaskFromApp; BeforeInitialForms sets it to true, so the two
        /// flags start out opposite.
        /// </summary>
        public bool MaskFromService
        {
            get => _maskFromService;
            set
            {
                _maskFromService = value;
                OnPropertyChanged(nameof(MaskFromService));
            }
        }

        /// <summary>
        /// Replaced with a fresh, empty list only when LoadData loads page 0, so it holds the
        /// filtered plan records of the most recent first-page load.
        /// </summary>
        public RSPMutualFundList RSPMutualFundHisList { get; set; }

        /// <summary>
        /// Set by Hisory_OnItemAppearing before a background page load starts and cleared on the
        /// main thread after LoadData returns, so at most one next-page load is in flight at a
        /// time.
        /// </summary>
        private bool _isLoadingPage;

        /// <summary>
        /// Picks the header from currentMode, using the fund transfer header for any mode other
        /// than buy, sell or switch, then sets the two mask flags. An exception here is swallowed,
        /// leaving whatever was already assigned.
        /// </summary>
        private void BeforeInitialForms(bool isGotoTxn)
        {
            try
            {
                IsGotoTxn = isGotoTxn;
                switch (currentMode)
                {
                    case HistoryFlow.BuyFund: Page_Header = TransferResources.history_page_header_buyfund; break;
                    case HistoryFlow.SellFund: Page_Header = TransferResources.history_page_header_sellfund; break;
                    case HistoryFlow.SwitchFund: Page_Header = TransferResources.history_page_header_switchfund; break;
                    default: Page_Header = TransferResources.history_page_header_fundtransfer; break;
                }

                MaskFromApp = false;
                MaskFromService = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the pop task unawaited so the caller decides whether to wait for the navigation
        /// to finish.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        /// <summary>
        /// Defers entirely to the base handling; no extra back-navigation logic runs here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        #region pagination
        /// <summary>
        /// Requests page pageIndex of size pageSize and appends it to mutualfundHistory. Page 0
        /// resets the list and merges plan records; later pages only append service entries.
        /// Failures step currentPageIndex back so the same page is requested again when the last
        /// row next appears.
        /// </summary>
        private async Task LoadData(int pageIndex, int pageSize)
        {
            try
            {
                // Service transaction type chosen by mode: buy 7, sell 8, switch 9, anything else
                // 1.
                var transType = 1;
                switch (currentMode)
                {
                    case HistoryFlow.BuyFund: transType = 7; break;
                    case HistoryFlow.SellFund: transType = 8; break;
                    case HistoryFlow.SwitchFund: transType = 9; break;
                    default: transType = 1; break;
                }

                // Bound properties are changed through the main thread because this method runs on
                // a background task when paging.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsHistoryTransfer = true;
                });

                    // Created lazily so the Clear and ToList calls below never see null.
                    if (mutualfundHistory == null)
                    {
                        mutualfundHistory = new ObservableCollection<TransactionHisEntity>();
                    }

                    // A selected unit holder overrides the default mutual fund account for both
                    // the history and the plan requests.
                    var accno = SelectedUnitHolder == null ? MFAccount.AccNo : SelectedUnitHolder.AccNo;
                    var historyList = new TransactionHisList();

                // The first page starts from an empty list and cache and hides a previous "no
                // data" label before reloading.
                if (pageIndex == 0)
                {
                    mutualfundHistory.Clear();
                    MutualFundUtils.ClearCache();

                    LblNoDataTabBuy.IsVisible = false;
                    listDataHistory.IsVisible = true;
                }

                // Shown before the request; it is removed in the UI callback, again right after it
                // is scheduled, and in the catch block.
                FullWaitingSign.ShowWaitingSign(this);

                    historyList = await PrinoMex.Current.Connection.ListTransactionHistoryV2(transType, pageIndex, pageSize, accno);

                    // Plan records are merged only into page 0; later pages contain only what the
                    // history service returns.
                    if (pageIndex == 0)
                    {
                        RSPMutualFundHisList = new RSPMutualFundList();
                        RSPMutualFundHisList.RSPMutualFund = new List<RSPMutualFundEntity>();
                        var rspTransHisRunning = new RSPMutualFundList();
                        var rspTransHisSuccess = new RSPMutualFundList();

                        // Both plan requests use the same window, two months back to now, each
                        // bound formatted as yyyyMMdd.
                        var fromdate = DateTime.Now;
                        fromdate = fromdate.AddMonths(-2);
                        var getRSPRunningTask = connection.ListRSPTransactionHistory(accno, "F", fromdate.ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));
                        var getRSPSuccesTask = connection.ListRSPTransactionHistory(accno, "S", fromdate.ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));

                        // Both requests run concurrently; awaiting each task again after WhenAll
                        // only reads results that are already complete.
                        await Task.WhenAll(getRSPRunningTask, getRSPSuccesTask);

                        rspTransHisRunning = await getRSPRunningTask;
                        rspTransHisSuccess = await getRSPSuccesTask;

                        // If either response names a different account than the one requested, an
                        // alert is shown and no plan records are merged, but the service page in
                        // historyList is still published below.
                        if (rspTransHisRunning.MFAccountReturn != accno || rspTransHisSuccess.MFAccountReturn != accno)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsIndicatorRunning = false;
                                await DisplayAlert(null, TransferResources.transaction_history_invalid_data, StringResources.button_ok);
                            });
                        }
                        else
                        {
                            #region get RSP History

                            // Each mode keeps only its own plan code from both lists. Records from
                            // the "F" list are marked IsFailed, which later becomes the PreTran
                            // status. For any other mode nothing is added and the merge below is
                            // skipped.
                            if (currentMode == HistoryFlow.BuyFund)
                            {
                                foreach (RSPMutualFundEntity data in rspTransHisRunning.RSPMutualFund)
                                {
                                    if (data.TranCode == RSPTranCode.SubsTR)
                                    {
                                        data.IsFailed = true;
                                        RSPMutualFundHisList.RSPMutualFund.Add(data);
                                    }
                                }

                                foreach (RSPMutualFundEntity data in rspTransHisSuccess.RSPMutualFund)
                                {
                                    if (data.TranCode == RSPTranCode.SubsTR)
                                    {
                                        RSPMutualFundHisList.RSPMutualFund.Add(data);
                                    }
                                }
                            }
                            else if (currentMode == HistoryFlow.SellFund)
                            {
                                foreach (RSPMutualFundEntity data in rspTransHisRunning.RSPMutualFund)
                                {
                                    if (data.TranCode == RSPTranCode.Redeem)
                                    {
                                        data.IsFailed = true;
                                        RSPMutualFundHisList.RSPMutualFund.Add(data);
                                    }
                                }

                                foreach (RSPMutualFundEntity data in rspTransHisSuccess.RSPMutualFund)
                                {
                                    if (data.TranCode == RSPTranCode.Redeem)
                                    {
                                        RSPMutualFundHisList.RSPMutualFund.Add(data);
                                    }
                                }

                            }
                            else if (currentMode == HistoryFlow.SwitchFund)
                            {
                                foreach (RSPMutualFundEntity data in rspTransHisRunning.RSPMutualFund)
                                {
                                    if (data.TranCode == RSPTranCode.Switch)
                                    {
                                        data.IsFailed = true;
                                        RSPMutualFundHisList.RSPMutualFund.Add(data);
                                    }
                                }

                                foreach (RSPMutualFundEntity data in rspTransHisSuccess.RSPMutualFund)
                                {
                                    if (data.TranCode == RSPTranCode.Switch)
                                    {
                                        RSPMutualFundHisList.RSPMutualFund.Add(data);
                                    }
                                }

                            }

                            #endregion

                            #region assign RSP record to TransactionLog 
                            // Every record left after filtering carries one of the three codes
                            // handled below, so each one sets this type before it is used.
                            var transactionType = TransactionType.None;

                            if (RSPMutualFundHisList.RSPMutualFund.Count != 0)
                            {
                                foreach (RSPMutualFundEntity data in RSPMutualFundHisList.RSPMutualFund)
                                {
                                    var frAccNo = "";
                                    var frAccName = "";

                                    var toAccNo = "";
                                    var toAccName = "";

                                    decimal? amount = null;
                                    decimal? unitAmount = null;
                                    var currencyCode = "";
                                    DateTime? effectiveDate = null;
                                    DateTime? debitDate = null;

                                    if (data.TranCode == RSPTranCode.SubsTR) //Buy
                                    {
                                        transactionType = TransactionType.BuyFund;

                                        // With the "C" payment type, the withdrawal account is
                                        // zero-padded to 16 digits before masking, so "12345"
                                        // becomes eleven zeros followed by "12345". Otherwise the
                                        // raw account is shown, and a 10-digit padding is used
                                        // only for the account type lookup.
                                        if (data.PaymentType.GetValueOrDefault("").ToUpperInvariant() == "C") //C = Cash
                                        {
                                            frAccNo = AccountUtils.GetTypeMaskAccountNoHyphen(data.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(16, '0'));
                                            frAccName = AccountUtils.GetDisplayAccountType(data.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(16, '0'));
                                        }
                                        else
                                        {
                                            frAccNo = data.WithdrawAcct;
                                            frAccName = AccountUtils.GetDisplayAccountType(data.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'));
                                        }

                                        toAccNo = data.FundCode;
                                        // The English fund name is used only when the app language
                                        // is exactly "en"; every other language gets the Thai
                                        // name.
                                        toAccName = PrinoMex.Current.Language == "en" ? data.FundNameEN.GetValueOrDefault("").Trim() : data.FundNameTH.GetValueOrDefault("").Trim();
                                        // decimal.Parse throws on text that is not a number; that
                                        // exception reaches the outer catch, which shows the
                                        // invalid data alert and publishes nothing from this load.
                                        amount = decimal.Parse(data.Amount);
                                        currencyCode = TransferResources.history_list_default_currency_thb;
                                        // A missing or "0" effective date becomes
                                        // DateTime.MinValue for buys. Text that does not parse as
                                        // yyyyMMdd leaves the date null.
                                        if (data.EffectiveDate != null && data.EffectiveDate != "0")
                                        {
                                            if (DateTime.TryParseExact(data.EffectiveDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out var effective))
                                            {
                                                effectiveDate = effective;
                                            }
                                        }
                                        else
                                        {
                                            effectiveDate = DateTime.MinValue;
                                        }


                                    }
                                    else if (data.TranCode == RSPTranCode.Redeem) //Sell
                                    {
                                        transactionType = TransactionType.SellFund;

                                        // For a sale, money flows from the fund to the withdrawal
                                        // account, so the from and to sides are the reverse of a
                                        // buy.
                                        toAccNo = data.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0');
                                        toAccName = AccountUtils.GetDisplayAccountType(data.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'));
                                        frAccNo = data.FundCode;
                                        frAccName = PrinoMex.Current.Language == "en" ? data.FundNameEN.GetValueOrDefault("").Trim() : data.FundNameTH.GetValueOrDefault("").Trim();

                                        // "B" carries a money amount in the default currency and
                                        // "U" a unit count shown with the unit label. Any other
                                        // value leaves both amounts null and the currency empty.
                                        if (data.RedeemSwitchType == "B")
                                        {
                                            amount = decimal.Parse(data.Amount);
                                            currencyCode = TransferResources.history_list_default_currency_thb;
                                        }
                                        else if (data.RedeemSwitchType == "U")
                                        {
                                            unitAmount = decimal.Parse(data.Unit);
                                            currencyCode = TransferResources.history_detail_unit;
                                        }
                                        // For a sale, the settlement date fills EffectiveDate and
                                        // the plan's effective date fills DebitDate. A missing or
                                        // "0" value, or text that does not parse, leaves the date
                                        // null.
                                        if (data.DateSattlement != null && data.DateSattlement != "0")
                                        {
                                            if (DateTime.TryParseExact(data.DateSattlement, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out var effective))
                                            {
                                                effectiveDate = effective;
                                            }
                                        }
                                        else
                                        {
                                            effectiveDate = null;
                                        }
                                        if (data.EffectiveDate != null && data.EffectiveDate != "0")
                                        {
                                            if (DateTime.TryParseExact(data.EffectiveDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out var debit))
                                            {
                                                debitDate = debit;
                                            }
                                        }
                                        else
                                        {
                                            debitDate = null;
                                        }
                                    }

                                    // This is a separate if rather than else-if. Because a record
                                    // has a single TranCode, at most one of the three blocks still
                                    // runs per record.
                                    if (data.TranCode == RSPTranCode.Switch) //Switch
                                    {
                                        transactionType = TransactionType.SwitchFund;

                                        //fromFundCode
                                        frAccNo = data.FundCode;
                                        // Unlike the destination name below, the source fund name
                                        // is taken without trimming.
                                        frAccName = PrinoMex.Current.Language == "en" ? data.FundNameEN : data.FundNameTH;

                                        //toFundCode
                                        toAccNo = data.ToFundCode;
                                        toAccName = PrinoMex.Current.Language == "en" ? data.ToFundNameEN.GetValueOrDefault("").Trim() : data.ToFundNameTH.GetValueOrDefault("").Trim();

                                        // Same amount rule as for sales: "B" gives a money amount,
                                        // "U" gives units, and anything else gives neither.
                                        if (data.RedeemSwitchType == "B")
                                        {
                                            amount = decimal.Parse(data.Amount);
                                            currencyCode = TransferResources.history_list_default_currency_thb;
                                        }
                                        else if (data.RedeemSwitchType == "U")
                                        {
                                            unitAmount = decimal.Parse(data.Unit);
                                            currencyCode = TransferResources.history_detail_unit;
                                        }

                                        // For a switch, the allotment-in date becomes
                                        // EffectiveDate and the allotment-out date becomes
                                        // DebitDate, with the same null rule for missing, "0" or
                                        // unparseable values.
                                        if (data.AllotmentDateIn != null && data.AllotmentDateIn != "0")
                                        {
                                            if (DateTime.TryParseExact(data.AllotmentDateIn, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out var effective))
                                            {
                                                effectiveDate = effective;
                                            }
                                        }
                                        else
                                        {
                                            effectiveDate = null;
                                        }
                                        if (data.AllotmentDateOut != null && data.AllotmentDateOut != "0")
                                        {
                                            if (DateTime.TryParseExact(data.AllotmentDateOut, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out var debit))
                                            {
                                                debitDate = debit;
                                            }
                                        }
                                        else
                                        {
                                            debitDate = null;
                                        }
                                    }

                                    #region convert data
                                    // The channel is rewritten on the plan entity itself to "1"
                                    // for SYROREL and "2" for every other value. Running this
                                    // again on the same entity would turn an existing "1" into
                                    // "2".
                                    if (data.AddChannel == "SYROREL")
                                    {
                                        data.AddChannel = "1";
                                    }
                                    else
                                    {
                                        data.AddChannel = "2";
                                    }

                                    // The error description is copied as-is onto the entry so the
                                    // detail pages can show it.
                                    var cErrorDesc = "";
                                    cErrorDesc = data.errDescTrans.GetValueOrDefault("");
                                    // Each plan record becomes a one-element collection whose
                                    // contents are appended to the service log below.
                                    var Selecte_TransactionHistory = new ObservableCollection<TransactionHisEntity>();
                                    #endregion

                                    // TranStatus is PreTran when IsFailed is true and TranFinish
                                    // when it is false or null. The fund holder account is padded
                                    // to 10 digits before masking.
                                    Selecte_TransactionHistory.Add(new TransactionHisEntity
                                    {
                                        ToAccNo = toAccNo,
                                        ToAccName = toAccName,
                                        FundHolderAccNo = AccountUtils.GetTypeMaskAccountNoHyphen(data.MFAccountNo.GetValueOrDefault("").Trim().PadLeft(10, '0')),
                                        FrAccNo = frAccNo,
                                        FrAccName = frAccName,
                                        Amount = amount,
                                        UnitAmount = unitAmount,
                                        TransactionType = transactionType,
                                        EffectiveDate = effectiveDate,
                                        TranDateTime = data.TransactionDate,
                                        Channel = data.AddChannel,
                                        TranStatus = data.IsFailed ?? false ? TransactionState.PreTran.GetHashCode() : TransactionState.TranFinish.GetHashCode(),
                                        ErrDesc = cErrorDesc,
                                        CurrencyCode = currencyCode,
                                        DebitDate = debitDate,
                                        Ref2 = data.AMCCode,
                                    });

                                    var tempH = Selecte_TransactionHistory;
                                    historyList.TransactionLog.AddRange(tempH.ToList());
                                }

                                // Sorting by TranDateTime, newest first, interleaves the plan
                                // records with the service entries of page 0 instead of leaving
                                // them at the end.
                                historyList.TransactionLog = historyList.TransactionLog.OrderByDescending(x => x.TranDateTime).ToList();
                            }
                            #endregion
                        }
                    }

                    // The current items are copied on this thread. The UI callback appends to the
                    // copy and replaces the collection rather than mutating the bound one.
                    var __tempHistory = new List<TransactionHisEntity>();
                    if (mutualfundHistory != null && mutualfundHistory.Count > 0)
                    {
                        __tempHistory.AddRange(mutualfundHistory.ToList());
                    }


                    // Carries the page count out of the UI callback. LoadData does not await it,
                    // so the method can return before the callback has run.
                    var __valueTemp = new TaskCompletionSource<int>();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var pageSizeNew = pageSize;
                        var _tempTotalPageIndex = totalPageIndex;
                        // The error check is made on historyList before the null checks inside.
                        if (!historyList.IsError())
                        {
                            if (!(historyList == null || historyList.TransactionLog == null || historyList.TransactionLog.Count <= 0))
                            {
                                // The total page count is computed only while it is still zero.
                                // For example, TotalRecord 45 with page size 20 gives 45 / 20 = 2
                                // with remainder 5, so 3 pages; TotalRecord 40 gives exactly 2.
                                if (_tempTotalPageIndex == 0)
                                {
                                    int totalPageMod = (int)(historyList.TotalRecord % pageSizeNew);
                                    _tempTotalPageIndex = ((int)(historyList.TotalRecord / pageSizeNew)) + (totalPageMod == 0 ? 0 : 1);
                                }


                                __tempHistory.AddRange(historyList.TransactionLog);
                                mutualfundHistory = new ObservableCollection<TransactionHisEntity>(__tempHistory);
                                OnPropertyChanged(nameof(mutualfundHistory));
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else if (__tempHistory != null && __tempHistory.Count != 0 && historyList.TransactionLog != null && historyList.TransactionLog.Count > 0)
                            {
                                __tempHistory.AddRange(historyList.TransactionLog);
                                mutualfundHistory = new ObservableCollection<TransactionHisEntity>(__tempHistory);
                                OnPropertyChanged(nameof(mutualfundHistory));
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                // Reached when the page came back empty without an error. The
                                // index is clamped at zero, and the "no data" label replaces the
                                // list only if nothing has been loaded at all.
                                if (currentPageIndex < 0)
                                {
                                    currentPageIndex = 0;
                                }

                                if (mutualfundHistory == null || mutualfundHistory.Count <= 0)
                                {
                                    LblNoDataTabBuy.IsVisible = true;
                                    listDataHistory.IsVisible = false;
                                }

                                if (historyList.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, historyList);
                                }
                            }
                        }
                        else
                        {
                            // On a service error the page index steps back by one, not below zero,
                            // so the same page is requested again when the last row reappears.
                            currentPageIndex--;
                            if (currentPageIndex < 0)
                            {
                                currentPageIndex = 0;
                            }

                            await ErrorUtils.ShowErrorDialog(this, historyList);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        // The value set on the source is read back at once through Result, which
                        // does not block because the task is already complete.
                        __valueTemp.SetResult(_tempTotalPageIndex);
                        totalPageIndex = __valueTemp.Task.Result;
                    });

                // Removes the sign right after the callback is scheduled, so it can disappear
                // before the new rows are applied.
                FullWaitingSign.RemoveWaitingSign(this);
                return;
            }
            catch (Exception)
            {
                // Any exception in the load, including parse failures, ends here. A later page
                // steps the index back so it can be retried, while a failed first page shows the
                // "no data" label if the list is empty.
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (pageIndex > 0)
                    {
                        currentPageIndex--;
                        if (currentPageIndex < 0)
                        {
                            currentPageIndex = 0;
                        }
                    }
                    else if (mutualfundHistory == null || mutualfundHistory.Count <= 0)
                    {
                        LblNoDataTabBuy.IsVisible = true;
                        listDataHistory.IsVisible = false;
                    }

                    await DisplayAlert(null, TransferResources.transaction_history_invalid_data, StringResources.button_ok);
                });
            }
            finally
            {
                // Clears the indicator that Hisory_OnItemAppearing turned on, after both success
                // and failure.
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
        #endregion

        /// <summary>
        /// Loads the next page when the row that appears is the last item of the current list, more
        /// pages remain, and no load is running.
        /// </summary>
        private void Hisory_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if(e.Item != null && mutualfundHistory != null && mutualfundHistory.Count > 0 && e.Item == mutualfundHistory[mutualfundHistory.Count - 1])
            {
                if(totalPageIndex > currentPageIndex && !_isLoadingPage)
                {
                    _isLoadingPage = true;
                    IsIndicatorRunning = true;

                    // The index advances before the load, and the values are copied into locals so
                    // the background task uses the values from this moment even if the fields
                    // change.
                    currentPageIndex += 1;
                    var nextPageIndex = currentPageIndex;
                    var nextPageSize = currentPageSize;
                    // LoadData runs off the UI thread. Because it catches its own exceptions, the
                    // flag reset after it always runs and paging is not left blocked.
                    Task.Run(async () =>
                    {
                        await LoadData(nextPageIndex, nextPageSize);
                        Device.BeginInvokeOnMainThread(() => _isLoadingPage = false);
                    });
                }
            }
        }

        /// <summary>
        /// An async void event handler; it forwards only non-null selections.
        /// </summary>
        private async void Hisory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the list's selection after navigation raises this event again with null,
            // which this check ignores, and it lets the same row be tapped again.
            if(e.SelectedItem != null)
            {
                await NextStateFlow_SelectHistory(sender, e);
            }
        }

        /// <summary>
        /// Opens the page for the selected entry and then clears the list selection. Any exception
        /// during navigation is swallowed.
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

                    if (item != null)
                    {
                        // Buy, sell and switch entries open a page bound to a
                        // MutualFundHistoryViewModel built from the entry. Any other type opens
                        // the detail page with the current mode and header.
                        if (item.TransactionType == TransactionType.BuyFund
                            || item.TransactionType == TransactionType.SellFund
                            || item.TransactionType == TransactionType.SwitchFund)
                        {
                            FullWaitingSign.ShowWaitingSign(this);

                            var viewModel = new MutualFundHistoryViewModel(item);
                            var page = new MutualFundHistoryPage();
                            page.BindingContext = viewModel;
                            await Navigation.PushAsync(page);

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            await Navigation.PushAsync(new MutualFundHistoryDetail(currentMode, item, Page_Header));
                        }
                    }

                    ((ListView)sender).SelectedItem = null;
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
