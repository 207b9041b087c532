using BrasaRex.DTO;

namespace BrasaRex.ViewModels.Factory
{
    /// <summary>
    /// Interface to differentiate between transfer submission flows.
    /// Child view model may implement this interface to be called in TransferSubmitConfirmViewModel,
    /// TransferSubmitCompleteViewModel, and TransferSwiftSubmitCompleteViewModel
    /// </summary>
    public interface ITransferSummaryDataSource
    {
        /// <summary>
        /// Shared by the confirm and complete screens so that each transfer flow supplies its own
        /// accounts and result rows.
        /// </summary>
        TransactionEntity TransactionEntity { get; set; }
        AccountEntity FromAccount { get; set; }
        AccountEntity ToAccount { get; set; }
        System.Collections.Generic.List<ResultRowItem> GetResultRowItems();
    }
}
