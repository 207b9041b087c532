using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// The result page's state: what it shows, and the guards that keep saving the receipt,
    /// adding the favourite and leaving the page to one run each.
    /// </summary>
    public partial class TransferResultPage : ContentPage
    {
        internal object _sourceData;
        internal TransactionEntity _transaction;
        private BillerEntity _biller;
        private bool _isFavorite;
        private ITransferResultPage callBack;

        private bool _isPromptpay;
        private bool _isCheckKYCReview;
        private bool _isGenMiniQR;
        private bool _isClicked;
        private bool isLoadAppearing;

        private bool saving;
        internal bool saved;
        private bool manualSaved;
        private string savedPath;

        private bool adding;
        private bool added;
    }
}
