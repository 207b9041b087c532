/*
 * Backs a screen for changing a debit card's withdrawal and spending limits. The constructor
 * copies the card number and stored limits from the settings into two request objects, and the
 * text setters parse user input back into those requests. Each save command shows a waiting sign
 * and sends only its own request for a pre-check. On success it writes that one limit into the
 * settings and pushes an OTP confirmation page carrying the returned reference; otherwise it shows
 * an error dialog.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SYROREL;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SQLite;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using BrasaRex.Views.OpenAccount;
using BrasaRex.Views.OpenAccOnline.AdjustLimit;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.OpenAccOnline.AdjustLimit
{
    public class DebitcardLimitAdjustingPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Upper bound shown for the withdrawal limit, set once from settings.MaxWithdrawal in the
        /// constructor.
        /// </summary>
        private decimal _maximumWithdrawalLimit;

        public decimal MaximumWithdrawalLimit
        {
            get { return _maximumWithdrawalLimit; }
            set
            {
                _maximumWithdrawalLimit = value;
                OnPropertyChanged(nameof(MaximumWithdrawalLimit));
            }
        }

        private string _newWithdrawalLimit;
        public string NewWithdrawalLimit
        {
            get { return _newWithdrawalLimit; }
            set
            {
                _newWithdrawalLimit = value;
                // Text that does not parse leaves the request's previous amount in place, so an
                // empty or partial entry keeps the last valid number. Under comma grouping,
                // "15,000" parses to 15000 because the default number style allows thousands
                // separators.
                _withdrawalRequest.AdjustLimit = decimal.TryParse(value, out decimal number) ? number : _withdrawalRequest.AdjustLimit;
                OnPropertyChanged(nameof(NewWithdrawalLimit));
            }
        }

        /// <summary>
        /// Formatted limit as it was when the page opened; the constructor copies it from
        /// NewWithdrawalLimit and nothing here updates it later.
        /// </summary>
        private string _currentWithdrawalLimit;

        public string CurrentWithdrawalLimit
        {
            get { return _currentWithdrawalLimit; }
            set
            {
                _currentWithdrawalLimit = value;
                OnPropertyChanged(nameof(CurrentWithdrawalLimit));
            }
        }

        private decimal _maximumSpendingLimit;
        public decimal MaximumSpendingLimit
        {
            get { return _maximumSpendingLimit; }
            set
            {
                _maximumSpendingLimit = value;
                OnPropertyChanged(nameof(MaximumSpendingLimit));
            }
        }

        private string _newSpendingLimit;
        public string NewSpendingLimit
        {
            get { return _newSpendingLimit; }
            set
            {
                _newSpendingLimit = value;
                // Same parse-or-keep rule as the withdrawal setter: unparsable text leaves
                // _spendingRequest.AdjustLimit unchanged.
                _spendingRequest.AdjustLimit = decimal.TryParse(value, out decimal number) ? number : _spendingRequest.AdjustLimit;
                OnPropertyChanged(nameof(NewSpendingLimit));
            }
        }

        private string _currentSpendingLimit;

        public string CurrentSpendingLimit
        {
            get { return _currentSpendingLimit; }
            set
            {
                _currentSpendingLimit = value;
                OnPropertyChanged(nameof(CurrentSpendingLimit));
            }
        }

        /// <summary>
        /// Step size copied from settings.LimitChange.
        /// </summary>
        private decimal _limitChangePerClick;

        public decimal LimitChangePerClick
        {
            get { return _limitChangePerClick; }
            set
            {
                _limitChangePerClick = value;
                OnPropertyChanged(nameof(LimitChangePerClick));
            }
        }

        public ICommand WithdrawalSave { get; private set; }
        public ICommand SpendingSave { get; private set; }
        public ICommand BackClicked { get; private set; }

        /// <summary>
        /// One pending request per limit, holding the card number and amount; the text setters keep
        /// the amount in step and GetOTPPage sends it.
        /// </summary>
        private DebitAdjustLimitRequestEntity _withdrawalRequest;
        private DebitAdjustLimitRequestEntity _spendingRequest;
        /// <summary>
        /// Settings passed to the constructor; GetOTPPage overwrites one limit in it before handing
        /// it to the OTP callback.
        /// </summary>
        private DebitCardLimitSettings _settings;

        /// <summary>
        /// The waiting sign stays on the current page for the whole pre-check and any navigation,
        /// and is removed once GetOTPPage completes.
        /// </summary>
        private async void OnWithdrawalSaveClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            await GetOTPPage(currentPage, true);

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void OnSpendingSaveClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            await GetOTPPage(currentPage, false);

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        /// <summary>
        /// Only one limit is sent for pre-check, and only that limit's settings value is
        /// overwritten on success, so the other limit keeps its stored value.
        /// </summary>
        private async Task GetOTPPage(Page currentPage, bool isWithdrawal)
        {
            ResultEntity result;
            if (isWithdrawal)
            {
                result = await connection.PreDebitAdjustWithdrawalLimit(_withdrawalRequest);
            }
            else
            {
                result = await connection.PreDebitAdjustSpendingLimit(_spendingRequest);
            }

            // A null result takes the else branch and is passed to the error dialog like an error
            // result.
            if (result != null && !result.IsError())
            {
                // The settings value changes before the OTP is confirmed, so the callback gets the
                // new amount plus the isWithdrawal flag saying which limit changed.
                if (isWithdrawal)
                    _settings.Withdrawal = _withdrawalRequest.AdjustLimit;
                else
                    _settings.Spending = _spendingRequest.AdjustLimit;

                DebitcardAdjustLimitOTPCallback OTPCallback = new DebitcardAdjustLimitOTPCallback(_settings, isWithdrawal);

                // result.ResultValue, returned by the pre-check, is passed as the OTP reference
                // for this request.
                ConfirmOTPNewPage page = new ConfirmOTPNewPage(
                   backButtonLabel: StringResources.button_back,
                   titlePageHeader: StringResources.OTPPage_header_page,
                   otpReference: result.ResultValue,
                   callback: OTPCallback,
                   mode: OTPFlow.Normal
                   );
                await NavigationUtils.PushPageWithTabBar(currentPage, page);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(currentPage, result);
            }
        }

        private async void OnBackButtonClicked()
        {
            // Returns to the main page rather than popping just this page.
            NavigationUtils.GoToMainPage();
        }

        public DebitcardLimitAdjustingPageViewModel(DebitCardLimitSettings settings)
            : base(null)
        {
            WithdrawalSave = new Command(OnWithdrawalSaveClicked);
            SpendingSave = new Command(OnSpendingSaveClicked);

            BackClicked = new Command(OnBackButtonClicked);

            _settings = settings;

            // The requests must exist before NewWithdrawalLimit and NewSpendingLimit are assigned
            // below, because those setters write into them.
            _withdrawalRequest = new DebitAdjustLimitRequestEntity
            {
                CardNo = settings.CardNumber,
                AdjustLimit = settings.Withdrawal
            };

            _spendingRequest = new DebitAdjustLimitRequestEntity
            {
                CardNo = settings.CardNumber,
                AdjustLimit = settings.Spending
            };

            MaximumWithdrawalLimit = settings.MaxWithdrawal;
            MaximumSpendingLimit = settings.MaxSpending;

            // The formatted text round-trips through the setter: a stored 20000 becomes "20,000"
            // under comma grouping and parses back to 20000, while a fractional amount is rounded
            // by the n0 format and that whole number replaces AdjustLimit.
            NewWithdrawalLimit = string.Format("{0:n0}", _withdrawalRequest.AdjustLimit); 
            NewSpendingLimit = string.Format("{0:n0}", _spendingRequest.AdjustLimit);

            // Both display pairs start identical; only the New values change as the user edits.
            CurrentWithdrawalLimit = NewWithdrawalLimit;
            CurrentSpendingLimit = NewSpendingLimit;

            LimitChangePerClick = settings.LimitChange;
        }
    }
}
