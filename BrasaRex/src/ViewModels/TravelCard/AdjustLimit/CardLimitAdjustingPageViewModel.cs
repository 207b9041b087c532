/*
 * Backs the screen that changes a travel card's withdrawal and spending limits. Two request
 * objects start from the limits in the supplied settings, and the NewWithdrawalLimit and
 * NewSpendingLimit setters parse the typed text into them. Either save command sends its request
 * as a pre-adjustment call. On success the shared settings take both new limits and an OTP
 * confirmation page is pushed with an AdjustLimitOTPCallback; otherwise the error dialog is shown.
 * A waiting sign covers the page while this runs.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Common;
using BrasaRex.Views.TravelCard.AdjustLimit;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;

namespace BrasaRex.ViewModels.TravelCard.AdjustLimit
{ 
    public class CardLimitAdjustingPageViewModel : ViewModelBase
    {
        #region PROPERTIES
        /// <summary>
        /// Both requests carry an empty CardNo and the limit currently entered. They are created in
        /// the constructor before any limit setter runs.
        /// </summary>
        private AdjustLimitRequestEntity _withdrawalRequest;
        private AdjustLimitRequestEntity _spendingRequest;
        private CardLimitSettings _settings;

        private decimal _maximumWithdrawalLimit;
        public decimal MaximumWithdrawalLimit
        {
            get
            {
                return _maximumWithdrawalLimit;
            }
            set
            {
                _maximumWithdrawalLimit = value;
                OnPropertyChanged(nameof(MaximumWithdrawalLimit));
            }
        }

        private string _newWithdrawalLimit;
        public string NewWithdrawalLimit
        {
            get
            {
                return _newWithdrawalLimit;
            }
            set
            {
                _newWithdrawalLimit = value;
                // Text that fails to parse keeps the last good value. Example: with a start limit
                // of 5000, "{0:n0}" yields "5,000" under a culture that uses commas, and that
                // parses back to 5000; "abc" leaves 5000 unchanged.
                _withdrawalRequest.AdjustLimit = decimal.TryParse(value, out decimal newVal) ? newVal : _withdrawalRequest.AdjustLimit;
                OnPropertyChanged(nameof(NewWithdrawalLimit));
            }
        }

        private string _currentWithdrawalLimit;
        public string CurrentWithdrawalLimit
        {
            get
            {
                return _currentWithdrawalLimit;
            }
            set
            {
                _currentWithdrawalLimit = value;
                OnPropertyChanged(nameof(CurrentWithdrawalLimit));
            }
        }

        private decimal _maximumSpendingLimit;
        public decimal MaximumSpendingLimit
        {
            get
            {
                return _maximumSpendingLimit;
            }
            set
            {
                _maximumSpendingLimit = value;
                OnPropertyChanged(nameof(MaximumSpendingLimit));
            }
        }

        private string _newSpendingLimit;
        public string NewSpendingLimit
        {
            get
            {
                return _newSpendingLimit;
            }
            set
            {
                _newSpendingLimit = value;
                _spendingRequest.AdjustLimit = decimal.TryParse(value, out decimal newVal) ? newVal : _spendingRequest.AdjustLimit;
                OnPropertyChanged(nameof(NewSpendingLimit));
            }
        }

        private string _currentSpendingLimit;
        public string CurrentSpendingLimit
        {
            get
            {
                return _currentSpendingLimit;
            }
            set
            {
                _currentSpendingLimit = value;
                OnPropertyChanged(nameof(CurrentSpendingLimit));
            }
        }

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
        #endregion PROPERTIES

        /// <summary>
        /// The order matters: the request objects must exist before NewWithdrawalLimit and
        /// NewSpendingLimit are set, because those setters write into them.
        /// </summary>
        public CardLimitAdjustingPageViewModel(CardLimitSettings settings) : base(null)
        {
            WithdrawalSave = new Command(OnWithdrawalSaveClicked);
            SpendingSave = new Command(OnSpendingSaveClicked);
            BackClicked = new Command(OnBackButtonClicked);

            _settings = settings;
            _withdrawalRequest = new AdjustLimitRequestEntity
            {
                CardNo = string.Empty,
                AdjustLimit = settings.Withdrawal
            };
            _spendingRequest = new AdjustLimitRequestEntity
            {
                CardNo = string.Empty,
                AdjustLimit = settings.Spending
            };

            MaximumWithdrawalLimit = settings.MaxWithdrawal;
            MaximumSpendingLimit = settings.MaxSpending;
            NewWithdrawalLimit = string.Format("{0:n0}", _withdrawalRequest.AdjustLimit);
            NewSpendingLimit = string.Format("{0:n0}", _spendingRequest.AdjustLimit);
            // The current-limit labels copy the formatted start values, so they keep showing the
            // limits from settings while the new-limit fields change.
            CurrentWithdrawalLimit = NewWithdrawalLimit;
            CurrentSpendingLimit = NewSpendingLimit;
            LimitChangePerClick = settings.LimitChange;
        }

        #region HELPER
        /// <summary>
        /// This command handler is async void. The waiting sign is removed only after GetOTPPage
        /// completes, which is after the OTP page is pushed or the awaited error dialog call
        /// returns.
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

        private async void OnBackButtonClicked()
        {
            // Leaves through NavigationUtils.GoToMainPage, and nothing entered on this screen is
            // written to the settings.
            NavigationUtils.GoToMainPage();
        }

        /// <summary>
        /// isWithdrawal picks which request is sent and is passed on to the OTP callback. A null
        /// result also takes the error branch and is handed to the dialog as it is.
        /// </summary>
        private async Task GetOTPPage(Page currentPage, bool isWithdrawal)
        {
            ResultEntity result;
            if (isWithdrawal)
            {
                result = await connection.PreAdjustWithdrawalLimit(_withdrawalRequest);
            }
            else
            {
                result = await connection.PreAdjustSpendingLimit(_spendingRequest);
            }

            if (result != null && !result.IsError())
            {
                // Both limits are copied into the shared settings even though only one request was
                // sent. This happens before OTP confirmation, so the callback receives the new
                // values; result.ResultValue goes to the OTP page.
                _settings.Withdrawal = _withdrawalRequest.AdjustLimit;
                _settings.Spending = _spendingRequest.AdjustLimit;

                AdjustLimitOTPCallback callback = new AdjustLimitOTPCallback(_settings, isWithdrawal);
                ConfirmOTPNewPage _confirmOTPNewPage = new ConfirmOTPNewPage(
                    StringResources.button_back,
                    StringResources.OTPPage_header_page,
                    result.ResultValue,
                    callback,
                    SyrorelOTPBox.OTPFlow.Normal,
                    null,
                    null,
                    false,
                    false,
                    false
                    );
                await NavigationUtils.PushPageWithTabBar(currentPage, _confirmOTPNewPage);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(currentPage, result);
            }
        }
        #endregion HELPER
    }
}
