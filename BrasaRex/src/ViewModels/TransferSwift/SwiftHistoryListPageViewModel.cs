/*
 * Backs a paged list of international transfer history plus the lookup of one transfer's details.
 * LoadData requests the page at currentPageIndex, decorates each returned item with display date,
 * icon, message and colour, and appends it to the items already held. It also keeps totalPageIndex
 * one page ahead while pages come back full. CheckForLoadingData is the trigger for later pages:
 * when the last shown item is passed in and more pages are expected, it advances the index and
 * calls LoadData. LoadDetail fetches a single transfer and maps the response into Info. Both
 * methods report failures by returning false and leaving the response in Error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class SwiftHistoryListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced with a new collection on every successful load instead of being added to, so
        /// the view is told about the change through OnPropertyChanged.
        /// </summary>
        public ObservableCollection<InterTransferHistoryEntity> HistoryContents { get; set; }
        /// <summary>
        /// Starts true, so the indicator shows during the first load until LoadData's finally block
        /// clears it.
        /// </summary>
        public bool IsIndicatorRunning { get { return _isIndicatorRunning; } set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); } }
        public bool IsHistoryNoData { get { return _isHistoryNoData; } set { _isHistoryNoData = value; OnPropertyChanged(nameof(IsHistoryNoData)); } }
        public bool IsHistoryHasData { get { return _isHistoryHasData; } set { _isHistoryHasData = value; OnPropertyChanged(nameof(IsHistoryHasData)); } }
        public BaseEntity Error { get; set; }
        public TransferSwiftInfoEntity Info { get; private set; }

        private bool _isIndicatorRunning = true;
        private bool _isHistoryHasData = true;
        private bool _isHistoryNoData;
        /// <summary>
        /// Paging state shared by LoadData and CheckForLoadingData: both indexes start at 0, and a
        /// page counts as full at 15 items.
        /// </summary>
        private int currentPageIndex;
        private int totalPageIndex;
        private int currentPageSize = 15;
        /// <summary>
        /// Hex colour strings written to StatusColor: green for approved, red for denied, failed or
        /// rejected, and yellow for the three pending statuses.
        /// </summary>
        private string greenColor = "#15dcab";
        private string redColor = "#f62529";
        private string yellowColor = "#ffd300";

        public SwiftHistoryListPageViewModel() : base() { }

        public async Task<bool> LoadData()
        {
            // The page index and total are copied into locals so that the request and the page
            // arithmetic use the values from when the call started. The total is written back only
            // in finally.
            int tempCurrentPageIndex = currentPageIndex, pageSize = currentPageSize;
            int tempTotalPageIndex = totalPageIndex;
            try
            {
                if (HistoryContents == null)
                {
                    HistoryContents = new ObservableCollection<InterTransferHistoryEntity>();
                }

                Error = null;

                var result = await connection.ListTransactionHistorySwift(tempCurrentPageIndex, pageSize);

                List<InterTransferHistoryEntity> historyTemp = new List<InterTransferHistoryEntity>();
                // Items already shown are copied first so the new page is appended after them in
                // the rebuilt collection.
                if (HistoryContents != null && HistoryContents.Count > 0)
                    historyTemp.AddRange(HistoryContents.ToList());

                int defaultPageSize = pageSize;
                if (!result.IsError())
                {
                    if (result != null && result.History != null && result.History.Count > 0)
                    {
                        foreach (var history in result.History)
                        {
                            // Statuses without a case keep whatever icon, message and colour the
                            // service returned.
                            history.DisplayDateTime = history.TransactionDate.ToDateTimeStringFormat();
                            switch (history.TransactionStatus)
                            {
                                case TransactionSwiftStatus.Approved:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_success_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_approved;
                                    history.StatusColor = greenColor;
                                    break;
                                case TransactionSwiftStatus.Denied:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_fail_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_denied;
                                    history.StatusColor = redColor;
                                    break;
                                case TransactionSwiftStatus.Failed:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_fail_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_failed;
                                    history.StatusColor = redColor;
                                    break;
                                case TransactionSwiftStatus.OnProcess:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_waiting_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_on_process;
                                    history.StatusColor = yellowColor;
                                    break;
                                case TransactionSwiftStatus.Rejected:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_fail_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_rejected;
                                    history.StatusColor = redColor;
                                    break;
                                case TransactionSwiftStatus.WaitingForApprove:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_waiting_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_waiting_for_approve;
                                    history.StatusColor = yellowColor;
                                    break;
                                case TransactionSwiftStatus.WaitingForProcess:
                                    history.StatusIcon = ImageSource.FromResource(TransferSwiftResources.swift_waiting_icon);
                                    history.StatusMessage = TransferSwiftResources.swift_transaction_status_waiting_for_process;
                                    history.StatusColor = yellowColor;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // The total page count is updated on every successful page: a full page means
                        // another page may follow, so the count stays one ahead of the loaded index.
                        if (tempTotalPageIndex <= tempCurrentPageIndex)
                        {
                            // Worked example: page 0 returns 15 items, so the total becomes 0 + 1
                            // = 1 and a later CheckForLoadingData fetches page 1. If page 1
                            // returns 8 items, the total becomes 1 + 0 = 1; since 1 is not greater
                            // than 1, paging stops.
                            tempTotalPageIndex = tempCurrentPageIndex + (result.History.Count >= defaultPageSize ? 1 : 0);
                        }

                        historyTemp.AddRange(result.History);

                        // A new ObservableCollection is assigned and announced because the
                        // property is an auto-property whose setter raises no notification.
                        HistoryContents = new ObservableCollection<InterTransferHistoryEntity>(historyTemp);
                        OnPropertyChanged(nameof(HistoryContents));

                    }
                    else if (historyTemp != null && historyTemp.Count != 0)  // if count = 0 add nothing
                    {
                        historyTemp.AddRange(result.History);

                        HistoryContents = new ObservableCollection<InterTransferHistoryEntity>(historyTemp);
                        OnPropertyChanged(nameof(HistoryContents));
                    }
                    else
                    {
                        // Nothing has ever loaded, so the empty-state flags flip; the view
                        // switches from the list to its no-data state.
                        if (currentPageIndex < 0)
                        {
                            currentPageIndex = 0;
                        }
                        if (HistoryContents == null || HistoryContents.Count <= 0)
                        {
                            IsHistoryHasData = false;
                            IsHistoryNoData = true;
                        }

                        if (result.IsError())
                        {
                            Error = result;
                            return false;
                        }
                    }
                }
                else
                {
                    // On a service error the index steps back, never below 0, and the total is
                    // unchanged. Example: CheckForLoadingData moved the index from 0 to 1 and page
                    // 1 failed, so the index returns to 0 and reaching the last item again retries
                    // page 1.
                    currentPageIndex--;
                    if (currentPageIndex < 0)
                    {
                        currentPageIndex = 0;
                    }

                    Error = result;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception only returns false: Error stays null, and the page index is not
                // stepped back.
                return false;
            }
            finally
            {
                // Runs on every exit path, so the total computed from this page is saved and the
                // indicator is hidden even after an error or exception.
                totalPageIndex = tempTotalPageIndex;
                IsIndicatorRunning = false;
                if (currentPageSize < 0)
                {
                    currentPageIndex = 0;
                }
            }
        }

        /// <summary>
        /// Usually given each item the list is about to show. Only the last held item can start a
        /// load, and only while totalPageIndex is ahead of currentPageIndex; in every other case it
        /// returns true without doing anything.
        /// </summary>
        public async Task<bool> CheckForLoadingData(object item)
        {
            // The == between object-typed operands compares references, so the argument must be
            // the very instance held in HistoryContents.
            if (HistoryContents != null && HistoryContents.Count > 0 && item == HistoryContents[HistoryContents.Count - 1])
            {
                if (totalPageIndex > currentPageIndex)
                {
                    IsIndicatorRunning = true;
                    currentPageIndex++;
                    return await LoadData();
                }
                return true;
            }

            return true;
        }

        public async Task<bool> LoadDetail(InterTransferHistoryEntity item)
        {
            Error = null;
            // The transfer is identified by its code together with its status as an integer.
            var data = await connection.GetTransactionHistorySwiftDetail(item.TransactionCode, (int)item.TransactionStatus);

            if (data == null || data.IsError())
            {
                Error = data;
                return false;
            }

            // If ExchangeRate is missing or does not parse under the current culture, the rate
            // stays 0 and loading continues.
            decimal.TryParse(data.ExchangeRate, out decimal rate);

            // Most nullable amounts from the response fall back to 0. BahtnetFee is copied as
            // nullable, so a missing fee stays distinguishable from a zero fee for the detail
            // screen's fee lines. ChargeType becomes the bank charge type ID that decides whether
            // foreign charges are listed.
            Info = new TransferSwiftInfoEntity
            {             
                SenderAccNo = data.FrAccNo,
                SenderName = data.FrAccName,
                SenderEmail = data.SenderEmail,
                SenderAddress = data.SenderAddress,
                SenderPurpose = data.ObjectiveEN,
                SenderPurposeID = data.TransferObjective ?? 0,
                SenderPurposeOther = data.TransferObjectiveOther,
                BeneficiaryAccNo = data.ToAccNo,
                BeneficiaryName = data.ToAccName,
                BeneficiaryAddress = data.BeneficiaryAddress,
                BeneficiaryCity = data.BeneficiaryCity,
                BeneficiaryCountry = data.BeneficiaryCountryName,
                CountryCode = data.BeneficiaryCountry,
                ToBankName = data.ToBankName,
                ToBankCode = data.ToBankBranchCode,
                IBAN = data.ToIBANCode,
                ToBankAddress = data.ToBankAddress,
                BankCountryCode = data.BankCountry,
                ToBankCountry = data.BankCountryName,
                SpecifyOtherToBankName = data.OtherBank,
                CCY = data.ToCurrencyCode,
                ForeignBankCharges = data.ForeignChargeFee ?? 0,
                Commission = data.TransactionFee ?? 0,
                CommissionInLieuOfExchange = data.CommissionCharge ?? 0,
                BahtnetFee = data.BahtnetFee,
                SpecialAccTransferFee = data.WithdrawFee ?? 0,
                TotalAmountWithoutFeeCCY = data.AmountByCurrency ?? 0,
                TotalAmountWithoutFee = data.Amount ?? 0,
                TotalAmount = data.NetAmount ?? 0,
                TotalTransactionFee = data.TransferFee ?? 0,
                Rate = rate,
                TransferRefNo = data.TranCode,
                TransactionDateTime = data.TranDateTime,
                TransferMemo = data.Memo,
                ChannelDisplay = data.Channel.ToString(),
                Status = data.Status,
                BankChargeType = new BankChargeTypeSwiftEntity
                {
                    ID = data.ChargeType
                }
            };

            // Info is replaced only on success, so after a false result it still holds the
            // previously loaded details, if any.
            return true;
        }
    }
}
