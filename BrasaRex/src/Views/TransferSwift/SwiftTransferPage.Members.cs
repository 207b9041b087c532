using System;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    /// <summary>
    /// The SWIFT transfer page: the customer picks the source account, then reviews the amounts,
    /// the beneficiary's bank, the beneficiary and the sender before confirming. TransferData holds
    /// the transfer worked out on the earlier pages; the callback does the account display and the
    /// server calls.
    /// </summary>
    public partial class SwiftTransferPage : ContentPage
    {
        private string _amount;

        public object FromAccount { get; set; }
        public object ToAccount { get; set; }

        public string Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        public string Note { get; set; }
        public TransferSwiftInfoEntity TransferData { get; set; }

        public EventHandler AmountHeaderLabelTapped;

        private SwiftTransferPageCallback _callback;
        private SwiftTransferPageState _currentState;
        private View FromAccountSelectionView;
        private bool _curtainRemoved;

        private bool isToBankExpanded;
        private bool isBeneficiaryExpanded;
        private bool isSenderExpanded;

        public SwiftTransferPage(SwiftTransferPageCallback callback, TransferSwiftInfoEntity transferData)
        {
            _callback = callback;
            TransferData = transferData;
            _currentState = SwiftTransferPageState.SelectFromAccount;
            Amount = "";

            // The controls below exist only after InitializeComponent.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            PageTitleLabel.Text = TransferSwiftResources.swift_transfer_header;
            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();

            // Queued so the first layout is drawn before the account list is built.
            Device.BeginInvokeOnMainThread(UpdateDisplay);
        }

        /// <summary>
        /// The transfer can be confirmed only from the preview; while the source account is being
        /// chosen the button is hidden.
        /// </summary>
        private void UpdateNextButton()
        {
            NextButton.IsVisible = _currentState == SwiftTransferPageState.Preview;
            NextButton.IsEnabled = _currentState == SwiftTransferPageState.Preview && FromAccount != null;
            NextButton.Text = StringResources.button_CONFIRM;
        }

        private void UpdateBackNavigationBar()
        {
            BackNavigationBar.Text = StringResources.button_back;
        }

        private void UpdateFromAccountDisplay()
        {
            _callback?.UpdateFromAccountDisplay(FromAccountImage, FromAccountLabel, FromAccountSmallLabel, AvailableLabel, FromAccount, FromAccountDefaultImage);
        }

        private void UpdateToAccountDisplay()
        {
            _callback?.UpdateToAccountDisplay(ToAccountImage, ToAccountLabel, ToAccountSmallLabel, TransferData, ToAccountDefaultImage, ToAccountImageUri);
        }
    }
}
