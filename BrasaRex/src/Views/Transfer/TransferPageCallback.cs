/*
 * Drives a TransferPage: builds the from and to account selectors, fills their display controls,
 * handles each selection and the amount, and receives the confirmed preview with recurrence type,
 * start and end dates and note.
 */
using BrasaRex.DTO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public interface TransferPageCallback
    {
        /// <summary>
        /// Optional parameter defaults in an interface are taken from the static type at the call
        /// site, so calls through TransferPageCallback pass null even if an implementation declares
        /// another default.
        /// </summary>
        View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null);
        View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null);

        /// <summary>
        /// The from display takes an extra availableLabelQRX label; the to display drops it and
        /// instead takes an optional urlImageView.
        /// </summary>
        void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView = null);
        void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView = null, Image urlImageView = null);

        Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount);
        Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount);

        bool IsValidAmount(string amount);
        Task<bool> OnAmountSubmitted(TransferPage page, string amount);

        void OnPreviewConfirmed(
            TransferPage page,
            object fromAccount, object toAccount, string amount,
            RecurringType recurringType, System.DateTime startDate, System.DateTime endDate, string note
        );
    }
}
