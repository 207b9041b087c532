/*
 * Lets the user choose which identifiers to register for an account (mobile number, citizen ID, or
 * both) and sends a pre-registration request. The constructor keeps the earlier check result, the
 * account and the terms version. OnAppearing fills the fields from the cached customer profile and
 * sets which entries are visible from the check result. Next_Clicked checks the length of each
 * checked field, sends only the checked values, then opens ConfirmationPage or shows an error
 * dialog. The entry button handlers keep Next enabled while at least one entry is checked.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterWithPage : ContentPage
    {
        /// <summary>
        /// These flags make each setup block in OnAppearing run at most once, so coming back to
        /// this page does not overwrite what the user typed.
        /// </summary>
        private bool _isLoaded;
        private bool _isProfileAccountLoaded;

        public bool IsMobileVisible
        {
            get => _isMobileVisible;
            set
            {
                _isMobileVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsCitizenVisible
        {
            get => _isCitizenVisible;
            set
            {
                _isCitizenVisible = value;
                OnPropertyChanged();
            }
        }

        public string MobileNo
        {
            get => _mobileNo;
            set
            {
                _mobileNo = value;
                OnPropertyChanged();
            }
        }

        public string CitizenId
        {
            get => _citizenId;
            set
            {
                _citizenId = value;
                OnPropertyChanged();
            }
        }

        public bool IsButtonEnable
        {
            get => _isButtonEnable;
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only while the PreRegistAnyID request is awaited in Next_Clicked.
        /// </summary>
        public bool IsRunFullWaitingSign
        {
            get => _isRunFullWaitingSign;
            set
            {
                _isRunFullWaitingSign = value;
                OnPropertyChanged();
            }
        }

        private bool _isMobileVisible;
        private bool _isCitizenVisible;
        private string _mobileNo;
        private string _citizenId;
        private bool _isButtonEnable;
        private bool _isRunFullWaitingSign;

        private ResultEntity _checkAnyIdResult;
        private AccountEntity _account;
        private string _tcversion;

        public RegisterWithPage(ResultEntity checkAnyIdResult, AccountEntity account, string tcVersion)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _checkAnyIdResult = checkAnyIdResult;
            _account = account;
            _tcversion = tcVersion;
            // The page is its own binding context, so the XAML binds to the properties above, and
            // each setter raises OnPropertyChanged to refresh the view.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_isProfileAccountLoaded)
            {
                var profileCustomer = PrinoMex.Current.CustomerProfile;
                // The profile is copied only when it has no error, and a null field leaves the
                // current value alone. The flag is set only on success, so a failed profile load
                // is tried again on the next appearance.
                if (!profileCustomer.IsError())
                {
                    if (profileCustomer.MobileNoOTP != null) MobileNo = profileCustomer.MobileNoOTP;
                    if (profileCustomer.CitizenID != null) CitizenId = profileCustomer.CitizenID;
                    _isProfileAccountLoaded = true;
                }
            }

            if (!_isLoaded)
            {
                // Values "1" and "2" show both entries, and "3" and "4" show only the mobile
                // entry. Values "2" and "4" also blank MobileNo, so the profile number is not
                // prefilled. Any other value hides both entries.
                switch (_checkAnyIdResult.ResultValue)
                {
                    case "1":
                        IsMobileVisible = true;
                        IsCitizenVisible = true;
                        break;
                    case "2":
                        IsMobileVisible = true;
                        IsCitizenVisible = true;
                        MobileNo = "";
                        break;
                    case "3":
                        IsMobileVisible = true;
                        IsCitizenVisible = false;
                        break;
                    case "4":
                        IsMobileVisible = true;
                        IsCitizenVisible = false;
                        MobileNo = "";
                        break;
                    default:
                        IsMobileVisible = false;
                        IsCitizenVisible = false;
                        break;
                }

                _isLoaded = true;
            }
        }

        private async void Next_Clicked(object sender, EventArgs e)
        {
            // A value is sent only when its entry is both visible and checked; otherwise it stays
            // null.
            string citizenid = null;
            string mobileno = null;
            // Both error marks are cleared first, so only failures from this click are shown.
            CitizenNoEntry.IsBadInput = false;
            MobileNoEntry.IsBadInput = false;
            if (IsCitizenVisible && CitizenNoEntry.IsChecked)
            {
                // A null ID counts as empty. For example, a 12-character ID is marked bad and
                // stops the click, while 13 or more passes.
                if ((CitizenId ?? string.Empty).Length < 13)
                {
                    CitizenNoEntry.IsBadInput = true;
                    return;
                }

                CitizenNoEntry.IsBadInput = false;
                citizenid = CitizenId;
            }
            if (IsMobileVisible && MobileNoEntry.IsChecked)
            {
                if ((MobileNo ?? string.Empty).Length < 10)
                {
                    MobileNoEntry.IsBadInput = true;
                    return;
                }

                MobileNoEntry.IsBadInput = false;
                mobileno = MobileNo;
            }

            // With nothing checked, each visible entry is marked bad and no request is sent.
            if (!CitizenNoEntry.IsChecked && !MobileNoEntry.IsChecked)
            {
                if (IsCitizenVisible)
                {
                    CitizenNoEntry.IsBadInput = true;
                }

                if (IsMobileVisible)
                {
                    MobileNoEntry.IsBadInput = true;
                }
                return;
            }

            //run request
            IsRunFullWaitingSign = true;
            var result = await PrinoMex.Current.Connection.PreRegistAnyID(_account.AccNo, citizenid, mobileno, _tcversion);
            IsRunFullWaitingSign = false;

            if (!result.IsError())
            {
                // The check states are passed along with the values, which are null for unchecked
                // entries.
                await NavigationUtils.PushPageWithoutTabBar(this, new ConfirmationPage(_account, result, mobileno, citizenid, MobileNoEntry.IsChecked, CitizenNoEntry.IsChecked));
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }
        }

        private void MobileNoEntry_OnButtonClicked(object sender, EventArgs e)
        {
            // This only clears the mark, and only once the length meets the minimum used in
            // Next_Clicked. Toggling the entry never sets the mark.
            if ((MobileNo ?? string.Empty).Length >= 10)
                MobileNoEntry.IsBadInput = false;
            CheckNextButtonEnable();
        }

        private void CitizenNoEntry_OnButtonClicked(object sender, EventArgs e)
        {
            if ((CitizenId ?? string.Empty).Length >= 13)
                CitizenNoEntry.IsBadInput = false;
            CheckNextButtonEnable();
        }

        private void CheckNextButtonEnable()
        {
            // Next is enabled when either entry is checked, whether or not that entry is visible.
            IsButtonEnable = MobileNoEntry.IsChecked || CitizenNoEntry.IsChecked;
        }
    }
}
