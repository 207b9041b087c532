using BrasaRex.DTO;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// The state, amounts and options of a transfer page. Amount, Currency, LocalAmount,
    /// LocalCurrencyCode, FlagImagePath and TxtEntryNumber raise PropertyChanged because the page
    /// binds its labels to them.
    /// </summary>
    public partial class TransferPage : ContentPage
    {
        private string _amount;
        private string _currency;
        private string _localAmount;
        private string _localCurrencyCode;
        private ImageSource _flagImagePath;
        private string _txtEntryNumber;
        private int _maximumFractionDigits;

        public string PageTitle { get; set; }
        public string BackButtonLabel { get; set; }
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

        public string Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                OnPropertyChanged("Currency");
            }
        }

        /// <summary>
        /// The amount in the QR code's own currency for a cross-border payment.
        /// </summary>
        public string LocalAmount
        {
            get { return _localAmount; }
            set
            {
                _localAmount = value;
                OnPropertyChanged("LocalAmount");
            }
        }

        public string LocalCurrencyCode
        {
            get { return _localCurrencyCode; }
            set
            {
                _localCurrencyCode = value;
                OnPropertyChanged("LocalCurrencyCode");
            }
        }

        public ImageSource FlagImagePath
        {
            get { return _flagImagePath; }
            set
            {
                _flagImagePath = value;
                OnPropertyChanged("FlagImagePath");
            }
        }

        /// <summary>
        /// The text of the amount entry used in the wealth flow (entAmount).
        /// </summary>
        public string TxtEntryNumber
        {
            get { return _txtEntryNumber; }
            set
            {
                _txtEntryNumber = value;
                OnPropertyChanged("TxtEntryNumber");
            }
        }

        public int MaximumFractionDigits
        {
            get { return _maximumFractionDigits; }
            set
            {
                _maximumFractionDigits = value;
                OnPropertyChanged("MaximumFractionDigits");
                // The setter also runs from the constructor before InitializeComponent, when the
                // page resources do not hold the converter yet; then the value is only stored.
                if (Resources != null && Resources.ContainsKey("TransferAmountConverter"))
                {
                    var converter = Resources["TransferAmountConverter"] as TransferAmountConverter;
                    if (converter != null)
                    {
                        converter.MaximumFractionDigits = value;
                    }
                }
                // Raised again so the amount label is formatted with the new number of decimals.
                OnPropertyChanged("Amount");
            }
        }

        public int MaximumQRXFractionDigits { get; set; }
        public int MaximumIntegerDigits { get; set; }
        public string Note { get; set; }
        public TransferScheduleModel Schedule { get; set; }

        public TransferPageState MinimumState
        {
            get { return _minimumState; }
        }

        public TransferPageState CurrentState
        {
            get { return _currentState; }
        }

        public bool FixedToAccount { get; set; }
        public bool FixedAmount { get; set; }
        public bool FixedFromAccount { get; set; }
        public int? MaxLengthNote { get; set; }

        public string[] AvailableAmounts
        {
            get { return _availableAmounts; }
            set { _availableAmounts = value; UpdateAmountSelectionView(); }
        }

        public bool ShowEnterAmountButton
        {
            get { return _showEnterAmountButton; }
            set { _showEnterAmountButton = value; UpdateAmountSelectionView(); }
        }

        /// <summary>
        /// Lets the source account be changed even when the page was opened with one.
        /// </summary>
        public bool ForceAllowChangeFromAccount { get; set; }
        public bool ErrorMessageShown { get; set; }
        public bool NextButtonEnabled { get; set; }

        public bool isNewConfirm { get; set; }
        public TransactionEntity tranEntity { get; set; }
        public TransactionEntity CrossBorder { get; set; }
        public bool IsQRXCrossBorder { get; set; }

        /// <summary>
        /// The amounts as entered, before they are formatted for the preview.
        /// </summary>
        private string SavedAmount;
        public string SavedLocalAmount { get; set; }

        public bool IsMutualFund { get; set; }
        public bool IsDentureFlow { get; set; }
        public bool IsBillpaymentFlow { get; set; }
        public bool IsRSPMutualFund { get; set; }
        public bool isEditRSPMutualFund { get; set; }
        public TransactionType transType { get; set; }

        public bool ScheduleNowEnabled { get; set; }
        public bool ScheduleOnceEnabled { get; set; }
        public bool ScheduleRecurringEnabled { get; set; }

        /// <summary>
        /// The earliest date the schedule pickers offer.
        /// </summary>
        public DateTime MinDate { get; set; }
        public int RecurringPickerIndex { get; set; }
        public int WeeklyPickerIndex { get; set; }
        public int MonthlyPickerIndex { get; set; }

        bool _isNoDaily = false;
        bool _isSubRecurring = false;
        public bool isScheduleEdit;
        public bool _scheduleNowEnabled = true;
        public bool _RSPOneTimeEnabled = true;

        internal TransferPageState _currentState;
        private TransferPageState _minimumState;
        private TransferPageState _lastState;

        private TransferPageCallback _callback;

        private View FromAccountSelectionView;
        private View ToAccountSelectionView;

        public EventHandler AmountHeaderLabelTapped;

        private string[] _availableAmounts;
        private bool _showEnterAmountButton;
        private bool _curtainRemoved;

        private AccountEntity accountEntity;
        private MutualFundInfoEntity fundInfoEntity;
        private RoboFundEntity _fundinfoSMA;

        /// <summary>
        /// Fixed formats such as "yyyyMMdd" and "hh:mm:ss" are parsed with the Gregorian calendar
        /// whatever language the app shows.
        /// </summary>
        private readonly CultureInfo theCultureInfo = CultureInfo.InvariantCulture;
    }
}
