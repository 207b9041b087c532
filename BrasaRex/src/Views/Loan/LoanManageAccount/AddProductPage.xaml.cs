/*
 * Lets the user pick a product type and then shows the entry fields, button state and insurance
 * details for that type. Every public property raises OnPropertyChanged, and the page binds to
 * itself, so the XAML updates when code assigns these properties. The constructors chain from the
 * page-and-type overload down to the parameterless one, which builds the UI and registers
 * MessagingCenter handlers. Those handlers return choices made on other pages to SelectedAccount
 * and SelectedInsuranceCompany. The static fields hold one value shared by every instance.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Common;
using BrasaRex.DataBase;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Resources.Helpers;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanSupports;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public partial class AddProductPage : ContentPage
    {
        /// <summary>
        /// Card number bounds give an accepted length range of 14 to 16 characters; the other
        /// constants are single maximum lengths.
        /// </summary>
        private const int maxLengthCardNo = 16;
        private const int minLengthCardNo = 14;
        private const int maxLengthPIN = 6;
        private const int maxLengthCitizen = 13;
        private const int maxLengthAccountNo = 10;
        /// <summary>
        /// Static, so one value is shared by every AddProductPage instance and lasts beyond any
        /// single page.
        /// </summary>
        public static bool addCreditCard;
        private const int maxLengthCvv = 3;
        private const int maxLengthExpiryDate = 5;

        private string _accountTypeDetail;
        private string _txtCitizenIdOnly;
        private bool _isAutoLoanVisible;
        private DateTime? _autoLoanBirthDay;
        private string _accountNo;
        private string _passbookNo;
        private string _odLimit;
        private string _cvv;
        private string _expiryDate;
        private ImageSource _imgyes;
        private ImageSource _imgno;
        private string _txtcardno;
        private bool _isShowHaveAccount;
        private bool _isSelectHasCASA;
        private bool _isFirstCasa;
        private string _txtATMPIN;
        private string _txtAccountCASA;
        private string _txtCitizen;
        private string _txtPassOD;
        private DateTime? _dateBDay;
        private string _txtEWalletCitizen;
        private bool _isEWalletEntryVisible;
        private bool _isInsuranceInfoVisible;
        private bool _isInsuranceGridDetailVisible;
        private string _buttonText;
        private bool _isFullWaitingSignRunning;
        private bool _isFirstCasaCheckVisible;
        private bool _isVerifyAccountVisible;
        private bool _isAccountNoEntryVisible;
        private bool _isPassbookNoEntryVisible;
        private bool _isOdLimitEntryVisible;
        private bool _isCvvEntryVisible;
        private bool _isExpiryDateEntryVisible;
        private bool _isAccountDetailVisible;
        private string _headerTitle;
        private string _backButtonTitle;
        private bool _isPassbookImageVisible;
        /// <summary>
        /// A plain field rather than a notifying property, so the bound UI never hears when it
        /// changes.
        /// </summary>
        private bool IsVerified;
        private string _selectedProductString;
        private string _selectedCompanyInsuranceString;
        /// <summary>
        /// Backing field for InsuranceCompany, whose setter raises no change notification.
        /// </summary>
        private InsuranceCompanyList insuranceCompany;
        private InsuranceCompanyEntity _selectCompany;
        private string _txtPolicyNo;
        private string _txtConfirmPolicyNo;
        private string _txtConfirmCatInsurance;
        private string _txtConfirmNameInsurance;
        private AccountEntity _accountDisPlayDetail;

        #region Property

        public string AccountTypeDetail
        {
            get => _accountTypeDetail;
            set
            {
                _accountTypeDetail = value;
                OnPropertyChanged(nameof(AccountTypeDetail));
            }
        }

        public string txtCitizenIdOnly
        {
            get => _txtCitizenIdOnly;
            set
            {
                _txtCitizenIdOnly = value;
                OnPropertyChanged(nameof(txtCitizenIdOnly));
            }
        }

        /// <summary>
        /// The notification uses nameof, so the binding path in XAML must match this property name
        /// exactly; renaming it means updating the XAML too.
        /// </summary>
        public bool IsAutoLoanVisbible
        {
            get { return _isAutoLoanVisible; }
            set
            {
                _isAutoLoanVisible = value;
                OnPropertyChanged(nameof(IsAutoLoanVisbible));
            }
        }
        /// <summary>
        /// Starts as true and is a private auto-property, so nothing bound to it gets notified when
        /// it changes.
        /// </summary>
        private bool IsSelectType { get; set; } = true;
        public DateTime? AutoLoanBirthDay
        {
            get => _autoLoanBirthDay;
            set
            {
                _autoLoanBirthDay = value;
                OnPropertyChanged(nameof(AutoLoanBirthDay));
            }
        }
        public string AccountNo
        {
            get => _accountNo;
            set
            {
                _accountNo = value;
                OnPropertyChanged(nameof(AccountNo));
            }
        }
        public string PassbookNo
        {
            get => _passbookNo;
            set
            {
                _passbookNo = value;
                OnPropertyChanged(nameof(PassbookNo));
            }
        }
        public string OdLimit
        {
            get => _odLimit;
            set
            {
                _odLimit = value;
                OnPropertyChanged(nameof(OdLimit));
            }
        }
        public string Cvv
        {
            get => _cvv;
            set
            {
                _cvv = value;
                OnPropertyChanged(nameof(Cvv));
            }
        }
        public string ExpiryDate
        {
            get => _expiryDate;
            set
            {
                _expiryDate = value;
                OnPropertyChanged(nameof(ExpiryDate));
            }
        }
        /// <summary>
        /// These one-line properties pass the property name as a string literal, so a rename must
        /// also change the string, or bindings stop updating while the code still compiles.
        /// </summary>
        public ImageSource imgYes { get => _imgyes; set { _imgyes = value; OnPropertyChanged("imgYes"); } }
        public ImageSource imgNo { get => _imgno; set { _imgno = value; OnPropertyChanged("imgNo"); } }
        public string txtCardNo { get => _txtcardno; set { _txtcardno = value; OnPropertyChanged("txtCardNo"); } }
        public bool IsShowHaveAccount { get => _isShowHaveAccount; set { _isShowHaveAccount = value; OnPropertyChanged("IsShowHaveAccount"); } }
        public bool IsSelectHasCASA { get => _isSelectHasCASA; set { _isSelectHasCASA = value; OnPropertyChanged("IsSelectHasCASA"); } }
        public bool IsFirstCasa { get => _isFirstCasa; set { _isFirstCasa = value; OnPropertyChanged("IsFirstCasa"); } }
        public string txtATMPIN { get => _txtATMPIN; set { _txtATMPIN = value; OnPropertyChanged("txtATMPIN"); } }
        public string txtAccountCASA { get => _txtAccountCASA; set { _txtAccountCASA = value; OnPropertyChanged("txtAccountCASA"); } }
        public string txtCitizen { get => _txtCitizen; set { _txtCitizen = value; OnPropertyChanged("txtCitizen"); } }
        public string txtPassOD { get => _txtPassOD; set { _txtPassOD = value; OnPropertyChanged("txtPassOD"); } }
        public DateTime? DateBDay { get => _dateBDay; set { _dateBDay = value; OnPropertyChanged("DateBDay"); } }
        public string txtEWalletCitizen
        {
            get => _txtEWalletCitizen;
            set
            {
                _txtEWalletCitizen = value;
                OnPropertyChanged(nameof(txtEWalletCitizen));
            }
        }

        public bool IsEWalletEntryVisible
        {
            get => _isEWalletEntryVisible;
            set
            {
                _isEWalletEntryVisible = value;
                OnPropertyChanged(nameof(IsEWalletEntryVisible));
            }
        }

        public bool IsInsuranceInfoVisible
        {
            get => _isInsuranceInfoVisible;
            set
            {
                _isInsuranceInfoVisible = value;
                OnPropertyChanged(nameof(IsInsuranceInfoVisible));
            }
        }
        public bool IsInsuranceGridDetailVisible
        {
            get => _isInsuranceGridDetailVisible;
            set
            {
                _isInsuranceGridDetailVisible = value;
                OnPropertyChanged(nameof(IsInsuranceGridDetailVisible));
            }
        }

        /// <summary>
        /// Private with no notification; only code in this class can read or set it.
        /// </summary>
        private bool IsRobo { get; set; }

        public string ButtonText { get => _buttonText; set { _buttonText = value; OnPropertyChanged("ButtonText"); } }
        public bool IsFullWaitingSignRunning { get => _isFullWaitingSignRunning; set { _isFullWaitingSignRunning = value; OnPropertyChanged("IsFullWaitingSignRunning"); } }
        public bool IsFirstCasaCheckVisible { get => _isFirstCasaCheckVisible; set { _isFirstCasaCheckVisible = value; OnPropertyChanged("IsFirstCasaCheckVisible"); } }
        public bool IsVerifyAccountVisible { get => _isVerifyAccountVisible; set { _isVerifyAccountVisible = value; OnPropertyChanged("IsVerifyAccountVisible"); } }
        public bool IsAccountNoEntryVisible
        {
            get => _isAccountNoEntryVisible;
            set
            {
                _isAccountNoEntryVisible = value;
                OnPropertyChanged(nameof(IsAccountNoEntryVisible));
            }
        }
        public bool IsPassbookNoEntryVisible
        {
            get => _isPassbookNoEntryVisible;
            set
            {
                _isPassbookNoEntryVisible = value;
                OnPropertyChanged(nameof(IsPassbookNoEntryVisible));
            }
        }
        public bool IsOdLimitEntryVisible
        {
            get => _isOdLimitEntryVisible;
            set
            {
                _isOdLimitEntryVisible = value;
                OnPropertyChanged(nameof(IsOdLimitEntryVisible));
            }
        }
        public bool IsCvvEntryVisible
        {
            get => _isCvvEntryVisible;
            set
            {
                _isCvvEntryVisible = value;
                OnPropertyChanged(nameof(IsCvvEntryVisible));
            }
        }
        public bool IsExpiryDateEntryVisible
        {
            get => _isExpiryDateEntryVisible;
            set
            {
                _isExpiryDateEntryVisible = value;
                OnPropertyChanged(nameof(IsExpiryDateEntryVisible));
            }
        }

        public bool IsAccountDetailVisible { get => _isAccountDetailVisible; set { _isAccountDetailVisible = value; OnPropertyChanged("IsAccountDetailVisible"); } }
        /// <summary>
        /// The parameterless constructor assigns this before BindingContext is set, and bindings
        /// read the current value once the context is attached.
        /// </summary>
        public string HeaderTitle
        {
            set
            {
                _headerTitle = value;
                OnPropertyChanged(nameof(HeaderTitle));
            }
            get { return _headerTitle; }
        }
        public string BackButtonTitle
        {
            set
            {
                _backButtonTitle = value;
                OnPropertyChanged(nameof(BackButtonTitle));
            }
            get { return _backButtonTitle; }
        }
        public bool IsPassbookImageVisible { get => _isPassbookImageVisible; set { _isPassbookImageVisible = value; OnPropertyChanged(nameof(IsPassbookImageVisible)); } }

        #region Insurance

        /// <summary>
        /// Manifest resource names in the dotted form that ImageSource.FromResource takes, the same
        /// form used for the passbook image in the constructor.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";

        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";

        public string SelectedProductString
        {
            set
            {
                _selectedProductString = value;
                OnPropertyChanged(nameof(SelectedProductString));
            }
            get { return _selectedProductString; }
        }

        public string SelectedCompanyInsuranceString
        {
            set
            {
                _selectedCompanyInsuranceString = value;
                OnPropertyChanged(nameof(SelectedCompanyInsuranceString));
            }
            get { return _selectedCompanyInsuranceString; }
        }

        /// <summary>
        /// The setter stores the value without OnPropertyChanged, so bindings keep showing the old
        /// list if it is replaced after binding.
        /// </summary>
        public InsuranceCompanyList InsuranceCompany
        {
            set { insuranceCompany = value; }
            get { return insuranceCompany; }
        }

        public InsuranceCompanyEntity SelectCompany
        {
            set
            {
                _selectCompany = value;
                OnPropertyChanged(nameof(SelectCompany));
            }
            get { return _selectCompany; }
        }

        public string TxtPolicyNo
        {
            get => _txtPolicyNo;
            set
            {
                _txtPolicyNo = value;
                OnPropertyChanged(nameof(TxtPolicyNo));
            }
        }

        /// <summary>
        /// Static, so a policy number or company code written by one page instance is visible to
        /// every other instance.
        /// </summary>
        public static string CompanyCode;
        public static string PolicyNo;
        public string TxtConfirmPolicyNo
        {
            get => _txtConfirmPolicyNo;
            set
            {
                _txtConfirmPolicyNo = value;
                OnPropertyChanged(nameof(TxtConfirmPolicyNo));
            }
        }

        public string TxtConfirmCatInsurance
        {
            get => _txtConfirmCatInsurance;
            set
            {
                _txtConfirmCatInsurance = value;
                OnPropertyChanged(nameof(TxtConfirmCatInsurance));
            }
        }

        public string TxtConfirmNameInsurance
        {
            get => _txtConfirmNameInsurance;
            set
            {
                _txtConfirmNameInsurance = value;
                OnPropertyChanged(nameof(TxtConfirmNameInsurance));
            }
        }

        /// <summary>
        /// Set only by the three-argument constructor, and stays null when the page is built
        /// through either other constructor.
        /// </summary>
        private Page Page
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at CHECK, and the parameterless constructor calls ButtonTextChangeAction with
        /// this value. Choosing a credit card switches it to CONFIRM and calls
        /// ButtonTextChangeAction again.
        /// </summary>
        BUTTONCLICK_STATE CurrentbuttonClickState = BUTTONCLICK_STATE.CHECK;

        #endregion

        #endregion



        #region Property
        public AccountEntity AccountDisPlayDetail
        {
            get { return _accountDisPlayDetail; }
            set
            {
                _accountDisPlayDetail = value;
                OnPropertyChanged(nameof(AccountDisPlayDetail));
            }
        }
        /// <summary>
        /// Shares its name with the enum type, so a member access such as AccountType.Saving in
        /// this class reads the enum member and not this property.
        /// </summary>
        private AccountType AccountType { get; set; }
        private InsuranceGroup PolicyType { get; set; }
        #endregion
        /// <summary>
        /// Read once when the page is created. A later change to PrinoMex.Current.Connection is
        /// not picked up by this page.
        /// </summary>
        private SyrorelConnection connection = BrasaRex.SAL.PrinoMex.Current.Connection;
        /// <summary>
        /// Starts false, so the first "ProductZENVARO" message can push a page until a product
        /// choice or that push sets it.
        /// </summary>
        private bool isPushingZENVARO;

        /// <summary>
        /// Stored only by the two-parameter constructor; nothing else in this class reads or
        /// changes it.
        /// </summary>
        private bool _disableComboBox;
        /// <summary>
        /// Anchored at both ends with a one-or-more quantifier, so a whole value made only of ASCII
        /// letters, digits, '-' and '/' matches. For example "AB-12/3" passes, while "AB 12" (it
        /// has a space) and an empty string fail.
        /// </summary>
        private string regexPolicyNo = "^[0-9A-Za-z-/]+$";

        #region Constructor
        /// <summary>
        /// The chained constructors run first, so Page is still null while SelectedAccount runs for
        /// a credit card default.
        /// </summary>
        public AddProductPage(Page page, AccountType defaultAccount,
        bool disableComboBox = false) :
            this(defaultAccount, disableComboBox)
        {
            Page = page;
        }


        /// <summary>
        /// Chains to this() first so that InitializeComponent has created productComboBox and the
        /// other named controls before they are touched here. For a credit card default, the
        /// product picker is hidden and a credit card Account built here is selected at once. Other
        /// default types only store the flag.
        /// </summary>
        public AddProductPage(AccountType defaultAccount,
            bool disableComboBox = false) :
            this()
        {
            _disableComboBox = disableComboBox;
            if (defaultAccount == AccountType.CreditCard)
            {
                productComboBox.IsVisible = false;
                // The account carries only a display string and a type. Its policyType keeps its
                // default value, which SelectedAccount copies into PolicyType.
                Account account = new Account
                {
                    AccountTypeSting = NewLoanResources.loan_credit_card,
                    AccountType = AccountType.CreditCard
                };
                SelectedAccount(account);
            }
        }


        /// <summary>
        /// Order matters here. Titles and button text are set before InitializeComponent, the
        /// control tree is built, and only then is BindingContext set to this page, so the first
        /// binding pass reads values already filled in.
        /// </summary>
        public AddProductPage()
        {
            BackButtonTitle = NewLoanResources.loan_manage_accounts;
            HeaderTitle = NewLoanResources.loan_add_product;
            SelectedProductString = NewLoanResources.loan_select_a_product;

            ButtonTextChangeAction();

            NavigationPage.SetHasNavigationBar(this, false);
            // Named XAML elements such as AccountNoEntry and PassbookImage are null until this
            // call returns, so every line below that touches them must come after it.
            InitializeComponent();

            BindingContext = this;

            AccountNoEntry.ModeLineColor = ColorLineEntry.Gray;

            // When a ResultPage sends the ADD_ACCOUNT message, this page removes itself from the
            // navigation stack and then unsubscribes, so the handler runs at most once.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), sender =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            }, null);

            // Swaps the passbook image for a different embedded resource when the current PrinoMex
            // context reports IsKSE.
            if (PrinoMex.Current.IsKSE)
                PassbookImage.Source = ImageSource.FromResource("BrasaRex.Images.More.passbook_serial_kse.png");

            MessagingCenter.Subscribe<object, Account>(this, "Product", (sender, account) =>
            {
                // Raised before SelectedAccount so that a "ProductZENVARO" message arriving
                // afterwards no longer opens the credit card selection page.
                isPushingZENVARO = true;
                SelectedAccount(account);
            }, null);

            // Called when SelectInsuranceCompanyPage sends the chosen company; the entity goes
            // straight into SelectedInsuranceCompany.
            MessagingCenter.Subscribe<SelectInsuranceCompanyPage, InsuranceCompanyEntity>(this, "insuranceCompanyEntity", (SelectInsuranceCompanyPage sender, InsuranceCompanyEntity insuranceCompanyEntity) =>
            {
                SelectedInsuranceCompany(insuranceCompanyEntity);
            });

            // This message pushes AddCreditCardSelectPage only while isPushingZENVARO is false.
            // The flag is raised before the push, so repeated messages push at most one page.
            // Choosing a product from SelectProductListPage also raises it, which stops this push
            // for the rest of the page's life, because nothing shown resets it.
            MessagingCenter.Subscribe<object, AccountList>(this, "ProductZENVARO", (sender, account) =>
            {
                if (!isPushingZENVARO)
                {
                    isPushingZENVARO = true;
                    // Navigation is done on the main thread because the message may arrive on
                    // another thread, and Xamarin.Forms navigation must run on the UI thread.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.PushPageWithoutTabBar(new AddCreditCardSelectPage(account));
                    });
                }
            }, null);
        }
        #endregion

        #region Selected function

        /// <summary>
        /// The placeholder is reset first so each selection starts from the account-number text,
        /// and the prepaid card branch then replaces it. The chosen type, display string and policy
        /// group are stored before branching, so later steps see the new selection.
        /// </summary>
        void SelectedAccount(Account account)
        {
            AccountNoEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_account_no;

            AccountType selectedProduct = account.AccountType;
            AccountType = selectedProduct;
            SelectedProductString = account.AccountTypeSting;
            InsuranceGroup policyType = account.policyType;
            PolicyType = policyType;

            #region Handle UI
            if (selectedProduct == AccountType.Saving || selectedProduct == AccountType.Fixed)
            {
                IsShowHaveAccount = false;
                IsSelectHasCASA = false;
                AddButton.IsEnabled = false;
                // Task.Run is not awaited, so SelectedAccount returns and the UI is shown with
                // AddButton disabled while BindData is still running on a pool thread.
                Task.Run(async () =>
                {
                    await BindData(selectedProduct);
                });
            }
            else if (selectedProduct == AccountType.Current)
            {
                IsShowHaveAccount = false;
                IsSelectHasCASA = false;
                AddButton.IsEnabled = false;
                Task.Run(async () =>
                {
                    await BindData(selectedProduct);
                });
            }
            else if (selectedProduct == AccountType.MutualFund)
            {
                // CheckEntryVisible takes ten flags. This branch sets the first and sixth, the
                // same pattern as the final else branch.
                CheckEntryVisible(true, false, false, false, false, true, false, false, false, false);

            }
            else if (selectedProduct == AccountType.CreditCard)
            {
                // The only branch that changes the button state. It does not call
                // CheckEntryVisible, so the visible entries stay as they were before the
                // selection.
                CurrentbuttonClickState = BUTTONCLICK_STATE.CONFIRM;
                ButtonTextChangeAction();

            }
            else if (selectedProduct == AccountType.AutoLoan)
            {
                // Only the seventh flag is set, so just the auto loan section is shown.
                CheckEntryVisible(false, false, false, false, false, false, true, false, false, false);

            }
            else if (selectedProduct == AccountType.EWallet)
            {
                // Sets only the eighth flag, then calls InitializeState after the visibility
                // change.
                CheckEntryVisible(false, false, false, false, false, false, false, true, false, false);
                InitializeState();
            }
            else if (selectedProduct == AccountType.InsuranceInfo)
            {
                // LifeInsurance and NonLifeInsurance pass through unchanged, and any other policy
                // group falls to UnitLink. An Account built without a policyType, such as the
                // credit card one in the constructor, would therefore map to UnitLink if it
                // reached this branch.
                InsuranceGroup insuranceGroup;
                if (policyType == InsuranceGroup.LifeInsurance)
                {
                    insuranceGroup = InsuranceGroup.LifeInsurance;
                }
                else if (policyType == InsuranceGroup.NonLifeInsurance)
                {
                    insuranceGroup = InsuranceGroup.NonLifeInsurance;
                }
                else
                {
                    insuranceGroup = InsuranceGroup.UnitLink;
                }

                // GetInsuranceData is called before the insurance section is made visible (tenth
                // flag only).
                GetInsuranceData(insuranceGroup);
                CheckEntryVisible(false, false, false, false, false, false, false, false, false, true);

            }
            else if (selectedProduct == AccountType.PrepaidCard)
            {
                // Both placeholders are replaced before the entries are shown. The flags match the
                // mutual fund pattern with the ninth flag also set.
                AccountNoEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_credit_card_no;
                ExpiryDateEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_expiry_date;
                CheckEntryVisible(true, false, false, false, false, true, false, false, true, false);
                InitializeState();
            }
            else
            {
                // Any type not matched above gets the first and sixth flags, the same as the
                // mutual fund branch.
                CheckEntryVisible(true, false, false, false, false, true, false, false, false, false);
            }
            #endregion
        }

        /// <summary>
        /// Reads companyName straight from the argument, so a null entity throws a
        /// NullReferenceException here. SelectCompany and the display string are both set before
        /// InsurancePicker_SelectedItemChanged runs, so that method sees the new company.
        /// </summary>
        void SelectedInsuranceCompany(InsuranceCompanyEntity insuranceCompany)
        {
            SelectCompany = insuranceCompany;
            SelectedCompanyInsuranceString = insuranceCompany.companyName;
            InsurancePicker_SelectedItemChanged();
        }
        #endregion
    }
}
