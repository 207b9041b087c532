/*
 * Shows a registration pop-up where the user picks an account, chooses the mobile-number row or
 * the citizen-ID row, accepts terms and confirms. The constructor fills the account display values
 * from the given account and takes the mobile number and citizen ID from the current customer
 * profile. It then decides which ID rows show from the passed result's ResultValue. Checkbox
 * handlers keep IsConfirmButtonEnable in step with the terms row and the two ID rows, and
 * confirming is handed out through OnConfirmClicked. Two MessagingCenter messages drive later
 * updates: a language change reloads label text, and a ResultPage message refetches the result and
 * resets every choice.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.RegisterPromptPay
{
    public partial class RegisterPopUpFrame : CustomFrame
    {
        #region "xaml"
        /// <summary>
        /// Raised by the confirm button; the frame does no registration itself, so a handler works
        /// from the public MainAccount, IsMobileChecked and IsCitizenChecked members.
        /// </summary>
        public event EventHandler OnConfirmClicked;
        /// <summary>
        /// Re-raised from the terms row only when no language change is pending; see
        /// TermAgreementRow_WebNavigating.
        /// </summary>
        public event EventHandler WebNavigating;
        /// <summary>
        /// Raised once the account selection page has been pushed, not when an account is picked.
        /// </summary>
        public event EventHandler AccountSelected;

        private ImageSource _imageSource = null;
        /// <summary>
        /// Declared with new to hide the base member of the same name, so bindings to this frame's
        /// ImageSource get this value with change notification.
        /// </summary>
        public new ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        private string _accNo;
        public string AccNo
        {
            get { return _accNo; }
            set
            {
                _accNo = value;
                OnPropertyChanged("AccNo");
            }
        }

        private string _accName;
        public string AccName
        {
            get { return _accName; }
            set
            {
                _accName = value;
                OnPropertyChanged("AccName");
            }
        }

        private String mobileNo;
        public string MobileNo
        {
            get { return mobileNo; }
            set
            {
                mobileNo = value;
                OnPropertyChanged("MobileNo");
            }
        }

        private string _citizenId;
        public string CitizenId
        {
            get { return _citizenId; }
            set
            {
                _citizenId = value;
                OnPropertyChanged("CitizenId");
            }
        }

        private bool _isMobileVisible;
        public bool IsMobileVisible
        {
            get { return _isMobileVisible; }
            set
            {
                _isMobileVisible = value;
                OnPropertyChanged("IsMobileVisible");
            }
        }

        private bool _isCitizenVisible;
        public bool IsCitizenVisible
        {
            get { return _isCitizenVisible; }
            set
            {
                _isCitizenVisible = value;
                OnPropertyChanged("IsCitizenVisible");
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification; they mirror the MobileRow and
        /// CitizenRow checked state only when the radio handlers or RefreshPopupAnyId assign them.
        /// </summary>
        public bool IsMobileChecked { get; set; }

        public bool IsCitizenChecked { get; set; }

        private bool _isConfirmButtonEnable;
        public bool IsConfirmButtonEnable
        {
            get { return _isConfirmButtonEnable; }
            set
            {
                _isConfirmButtonEnable = value;
                OnPropertyChanged("IsConfirmButtonEnable");
            }
        }

        private string _header;
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        private string _subHeader;
        public string SubHeader
        {
            get { return _subHeader; }
            set
            {
                _subHeader = value;
                OnPropertyChanged("SubHeader");
            }
        }

        private string _mobileText;
        public string MobileText
        {
            get { return _mobileText; }
            set
            {
                _mobileText = value;
                OnPropertyChanged("MobileText");
            }
        }

        private string _citizenIdText;
        public string CitizenIdText
        {
            get { return _citizenIdText; }
            set
            {
                _citizenIdText = value;
                OnPropertyChanged("CitizenIdText");
            }
        }

        private string _cancel;
        public string Cancel
        {
            get { return _cancel; }
            set
            {
                _cancel = value;
                OnPropertyChanged("Cancel");
            }
        }

        private string _confirm;
        public string Confirm
        {
            get { return _confirm; }
            set
            {
                _confirm = value;
                OnPropertyChanged("Confirm");
            }
        }

        /// <summary>
        /// Holds the constructor's account until Page_AccountSelected replaces it with the user's
        /// pick.
        /// </summary>
        public AccountEntity MainAccount;
        public Page ParentPage;
        private ResultEntity _promptPayPopUpResult;

        /// <summary>
        /// Set by the language-change message and cleared by the next WebNavigating from the terms
        /// row, which it suppresses.
        /// </summary>
        public bool IsChangeLanguageEvent;

        public RegisterPopUpFrame(AccountEntity mainAccount, ResultEntity result, Page parentPage)
        {
            this.InitializeComponent();
            MainAccount = mainAccount;
            // The profile must already be loaded, because a null CustomerProfile throws on the
            // next line.
            CustInfoBusEntity customerProfile = PrinoMex.Current.CustomerProfile;
            CitizenId = customerProfile.CitizenID;
            MobileNo = customerProfile.MobileNoOTP;

            _promptPayPopUpResult = result;

            ImageSource = AccountUtils.GetBigAccountImage(MainAccount, true, false);
            AccNo = AccountUtils.GetTypeMaskAccount(MainAccount.AccNo);
            AccName = AccountUtils.GetDisplayAccountName(MainAccount);

            ParentPage = parentPage;
            TermAgreementRow.ParentPage = ParentPage;

            // Cases "1" and "3" keep the profile mobile number, while "2" and "4" blank it. Cases
            // "1" and "2" show both rows, and "3" and "4" show only the mobile row. Any other
            // value, null included, hides both. For example, "4" leaves the mobile row visible
            // with MobileNo empty. RefreshPopupAnyId repeats this switch, so both must change
            // together.
            switch (_promptPayPopUpResult.ResultValue)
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

            // Both subscriptions are keyed on this frame as subscriber, and each message can
            // arrive any number of times.
            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                IsChangeLanguageEvent = true;
                this.UpdateUILanguage();
            });

            MessagingCenter.Subscribe<ResultPage>(this, "result-register-promptpay", (sender) =>
            {
                RefreshPopupAnyId();
            });

            // Loads the initial label text; the same call reruns on every language-change message.
            UpdateUILanguage();
        }

        /// <summary>
        /// Fetches a fresh pop-up result off the UI thread, then resets the frame on the main
        /// thread: all three rows are unchecked, confirm is disabled, and visibility comes from the
        /// new result.
        /// </summary>
        private async void RefreshPopupAnyId()
        {
            await Task.Run(async () =>
            {
                Task<ResultEntity> task3 = null;

                task3 = PrinoMex.Current.Connection.CheckDisplayPopupAnyID();

                // Awaiting the task first means reading Result on the next line does not block.
                await Task.WhenAll(task3);

                // Written on a worker thread; it is read only after the Task.Run await completes,
                // inside the main-thread callback.
                _promptPayPopUpResult = task3.Result;

            });

            // Row checks and bound properties drive UI, so they must change on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                MobileRow.IsChecked = false;
                CitizenRow.IsChecked = false;
                TermAgreementRow.IsChecked = false;
                IsConfirmButtonEnable = false;
                IsMobileChecked = false;
                IsCitizenChecked = false;
                // The frame shows only when the call reported no error and Result is true; an
                // error or a false Result hides the whole frame.
                if (!_promptPayPopUpResult.IsError() && _promptPayPopUpResult.Result == true )
                {
                    IsVisible = true;
                }
                else
                {
                    IsVisible = false;
                }
                // This is the same mapping as in the constructor, but MobileNo is not reloaded
                // from the profile. After a refresh, "1" or "3" keeps whatever MobileNo held
                // before, which may be a blank left by an earlier "2" or "4".
                switch (_promptPayPopUpResult.ResultValue)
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
            });
        }

        /// <summary>
        /// Only hides the frame; no event is raised and the current choices stay as they are.
        /// </summary>
        private void CalcelButton_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
        }

        private void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            OnConfirmClicked?.Invoke(this, e);
        }

        /// <summary>
        /// A new selection page is wired on each click. AccountSelected fires after the push
        /// completes and carries the clicked row as sender; the user's actual pick arrives later
        /// through Page_AccountSelected.
        /// </summary>
        private async void OnAccountRowClicked(object sender, EventArgs e)
        {
            SelectAccountPage NextPage = new SelectAccountPage(null, null);
            NextPage.AccountSelected += Page_AccountSelected;
            await NavigationUtils.PushPageWithoutTabBar(this, NextPage);

            AccountSelected?.Invoke(sender, e);
        }

        private void Page_AccountSelected(object sender, EventArgs e)
        {
            // The sender must be an AccountSelectionRow, or this cast throws InvalidCastException.
            AccountSelectionRow tempModel = (AccountSelectionRow)sender;
            AccountEntity selectedAccount = tempModel.Account;
            MainAccount = selectedAccount;
            AccName = AccountUtils.GetDisplayAccountName(selectedAccount);
            AccNo = AccountUtils.GetTypeMaskAccount(selectedAccount.AccNo);
        }

        private void CheckConfirmButtonEnable()
        {
            // Terms checked with the mobile row checked gives true. Terms unchecked gives false
            // whatever the ID rows hold.
            IsConfirmButtonEnable = TermAgreementRow.IsChecked && (MobileRow.IsChecked || CitizenRow.IsChecked);
        }

        private void TermAgreementRow_Checked(object sender, EventArgs e)
        {
            CheckConfirmButtonEnable();
        }

        private void MobileRow_RadioButtonClicked(object sender, EventArgs e)
        {
            // The checked state is stored before recomputing, so a confirm handler sees the same
            // choice that enabled the button.
            IsMobileChecked = MobileRow.IsChecked;
            CheckConfirmButtonEnable();
        }

        private void CitizenRow_RadioButtonClicked(object sender, EventArgs e)
        {
            IsCitizenChecked = CitizenRow.IsChecked;
            CheckConfirmButtonEnable();
        }

        private void TermAgreementRow_WebNavigating(object sender, EventArgs e)
        {
            // After a language change, the first navigation from the terms row is swallowed and
            // the flag reset, so later navigations pass through again.
            if (!IsChangeLanguageEvent)
                WebNavigating?.Invoke(sender, e);   
                      
            IsChangeLanguageEvent = false;
        }

        /// <summary>
        /// Re-reading the resource properties on each call lets the labels follow the language now
        /// in effect.
        /// </summary>
        private void UpdateUILanguage()
        {
            Header = RegisterPromptPayResources.regpp_dalviro_prompt_pay;
            SubHeader = RegisterPromptPayResources.regpp_register_with;
            MobileText = RegisterPromptPayResources.regpp_mobile;
            CitizenIdText = RegisterPromptPayResources.regpp_citizen_id;
            Cancel = RegisterPromptPayResources.regpp_CANCEL;
            Confirm = RegisterPromptPayResources.regpp_CONFIRM;
        }
        #endregion
    }
}
