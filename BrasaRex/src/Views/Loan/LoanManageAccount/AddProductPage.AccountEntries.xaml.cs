/*
 * Sets up a page for adding one product or account and checks its fields before the add button can
 * be used. The constructor picks the product type in one of two ways: from a "Product" message
 * when the user is allowed to choose, or from the account type it is given. For most types it then
 * chooses which entry fields to show and resets the form through InitializeState. For Saving,
 * Fixed and Current it starts BindData in the background instead. Each text-changed handler strips
 * unwanted characters from its bound property and trims it to a length limit. It then uses the
 * entry's check icon to record whether that field is valid. UpdateAddButtonState counts the
 * visible fields and their valid checks to decide whether AddButton is enabled.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public partial class AddProductPage : ContentPage
    {
        /// <summary>
        /// isSelectType chooses between waiting for a "Product" message and setting up at once from
        /// acctype. isrobo is only stored in IsRobo.
        /// </summary>
        public AddProductPage(DTO.AccountType acctype, bool isSelectType = true, bool isrobo = false)
        {
            // These properties are set before InitializeComponent, and the BindingContext is
            // assigned afterwards. The bindings therefore read these values when the context is
            // attached.
            SelectedProductString = NewLoanResources.loan_select_a_product;
            ButtonTextChangeAction();
            NavigationPage.SetHasNavigationBar(this, false);
            HeaderTitle = NewLoanResources.loan_add_product;
            IsSelectType = isSelectType; 
            IsRobo = isrobo;
            BackButtonTitle = StringResources.button_back;
            InitializeComponent();
            this.BindingContext = this;
            // Named controls such as AccountNoEntry exist only after InitializeComponent, so any
            // setup of those controls has to come after it.
            AccountNoEntry.ModeLineColor = ColorLineEntry.Gray;
            // When a ResultPage sends ADD_ACCOUNT, this page removes itself from the navigation
            // stack. It then unsubscribes, so the handler runs only once.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            });

            // When PrinoMex.Current.IsKSE is true, the passbook image is replaced by a different
            // embedded resource.
            if (PrinoMex.Current.IsKSE)
            {
                PassbookImage.Source = ImageSource.FromResource("BrasaRex.Images.More.passbook_serial_renvilia.png");
            }

            if (IsSelectType)
            {
                // Runs each time a "Product" message arrives. The placeholder is reset first, so a
                // credit card placeholder from an earlier choice does not carry over to the next
                // product.
                MessagingCenter.Subscribe<object, Account>(this, "Product", (object sender, Account account) =>
                {
                    AccountNoEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_account_no;
                    var selectedProduct = account.AccountType;
                    AccountType = selectedProduct;
                    SelectedProductString = account.AccountTypeSting;

                    // Saving, eSaving and Fixed skip CheckEntryVisible and InitializeState. Fields
                    // and verification are left to BindData, which runs on a thread-pool task
                    // while the add button stays disabled.
                    if (selectedProduct == DTO.AccountType.Saving || selectedProduct == DTO.AccountType.eSaving || selectedProduct == DTO.AccountType.Fixed)
                    {
                        IsShowHaveAccount = false;
                        IsSelectHasCASA = false;
                        AddButton.IsEnabled = false;
                        Task.Run(async () => { await BindData(selectedProduct); });
                        return;
                    }
                    else if (selectedProduct == DTO.AccountType.Current)
                    {
                        IsShowHaveAccount = false;
                        IsSelectHasCASA = false;
                        AddButton.IsEnabled = false;
                        Task.Run(async () => { await BindData(selectedProduct); });
                        return;
                    }
                    else if (selectedProduct == DTO.AccountType.MutualFund)
                    {
                        // CheckEntryVisible takes ten flags in a fixed order. The MutualFund
                        // pattern here is the same as the one the final else uses.
                        CheckEntryVisible(true, false, false, false, false, true, false, false, false, false);
                    }
                    else if (selectedProduct == DTO.AccountType.CreditCard)
                    {
                        // A credit card hides the passbook image and changes the placeholders so
                        // the fields read as card number and credit limit.
                        IsPassbookImageVisible = false;
                        AccountNoEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_credit_card_no;
                        OdLimitEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_credit_limit;

                        CheckEntryVisible(true, false, true, false, false, true, false, false, false, false);
                    }
                    else if (selectedProduct == DTO.AccountType.AutoLoan)
                    {
                        CheckEntryVisible(false, false, false, false, false, false, true, false, false, false);
                    }
                    else if (selectedProduct == DTO.AccountType.EWallet)
                    {
                        CheckEntryVisible(false, false, false, false, false, false, false, true, false, false);
                    }
                    else
                    {
                        CheckEntryVisible(true, false, false, false, false, true, false, false, false, false);
                    }
                    // Clears any values and check icons left over from a previous selection, so a
                    // new product always starts out unverified.
                    InitializeState();
                });
                // This return means the InitializeState call at the end of the constructor runs
                // only on the path where the type is fixed.
                return;
            }
            else
            {
                AccountNoEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_account_no;
                // GetAccountData turns the given type into an Account, which supplies both the
                // type and its display string.
                var account = GetAccountData(acctype);
                var selectedProduct = account.AccountType;
                AccountType = selectedProduct;
                SelectedProductString = account.AccountTypeSting;

                // Unlike the message handler, this check does not include eSaving. eSaving
                // therefore reaches the final else and gets the default field layout.
                if (selectedProduct == DTO.AccountType.Saving || selectedProduct == DTO.AccountType.Fixed)
                {
                    IsShowHaveAccount = false;
                    IsSelectHasCASA = false;
                    AddButton.IsEnabled = false;
                    // This early return skips InitializeState, just as the message path does for
                    // these types.
                    Task.Run(async () => { await BindData(selectedProduct); });
                    return;
                }
                else if (selectedProduct == DTO.AccountType.Current)
                {
                    IsShowHaveAccount = false;
                    IsSelectHasCASA = false;
                    AddButton.IsEnabled = false;
                    Task.Run(async () => { await BindData(selectedProduct); });
                    return;
                }
                else if (selectedProduct == DTO.AccountType.MutualFund)
                {
                    CheckEntryVisible(true, false, false, false, false, true, false, false, false, false);
                }
                else if (selectedProduct == DTO.AccountType.CreditCard)
                {
                    IsPassbookImageVisible = false;
                    AccountNoEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_credit_card_no;
                    OdLimitEntry.PlaceHolder = UserProfileResources.AddAccount_placeholder_credit_limit;

                    CheckEntryVisible(true, false, true, false, false, true, false, false, false, false);
                }
                else if (selectedProduct == DTO.AccountType.AutoLoan)
                {
                    CheckEntryVisible(false, false, false, false, false, false, true, false, false, false);
                }
                else if (selectedProduct == DTO.AccountType.EWallet)
                {
                    CheckEntryVisible(false, false, false, false, false, false, false, true, false, false);
                }
                else
                {
                    CheckEntryVisible(true, false, false, false, false, true, false, false, false, false);
                }
            }
            InitializeState();
        }

        /// <summary>
        /// Puts the form back into its unverified ADD state. It hides every check icon, clears the
        /// entered values, disables the add button and resets the auto-loan fields.
        /// </summary>
        private void InitializeState()
        {
            AccountNoEntry.ModeLineColor = ColorLineEntry.Gray;
            CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
            IsVerified = false;
            AccountNoEntry.IsVisibleIcon = false;
            PassbookNoEntry.IsVisibleIcon = false;
            OdLimitEntry.IsVisibleIcon = false;
            IsAccountDetailVisible = false;
            IsInsuranceGridDetailVisible = false;
            // Values are cleared after the icons are hidden; the text-changed handlers return
            // early on null text, so they do not re-validate here.
            AccountNo = null;
            PassbookNo = null;
            OdLimit = null;
            Cvv = null;
            ExpiryDate = null;
            ButtonTextChangeAction();
            AddButton.IsEnabled = false;
            ResetAutoLoan();
        }

        /// <summary>
        /// The finalizer removes the page's "ProductZENVARO" subscription for AccountList messages.
        /// </summary>
        ~AddProductPage()
        {
            MessagingCenter.Unsubscribe<Object, AccountList>(this, "ProductZENVARO");
        }

        private void AccountNoEntry_TextChanged(object sender, EventArgs args)
        {
            // Only null text (the reset in InitializeState) skips validation; a cleared field is
            // validated, which hides the check icon and turns the add button off.
            if (AccountNo == null)
            {
                return;
            }
            // Keeps only the digits 0 to 9, plus '-' for PrepaidCard. For example, "12a3" becomes
            // "123". The property is written back only when a character was removed.
            var sb = new StringBuilder();
            foreach (var ch in AccountNo)
            {
                if (ch >= '0' && ch <= '9')
                {
                    sb.Append(ch);
                }
                else if (AccountType == DTO.AccountType.PrepaidCard && ch == '-')
                {
                    sb.Append(ch);
                }
            }
            var phoneText = sb.ToString();
            if (AccountNo.Length != phoneText.Length)
                AccountNo = phoneText;

            // The limit depends on the product type. CreditCard uses maxLengthCardNo, Securities
            // 7, AutoLoan maxLengthCitizen and PrepaidCard 19. Every other type uses
            // maxLengthAccountNo.
            int lengthLimit = maxLengthAccountNo;

            if (AccountType == DTO.AccountType.CreditCard)
            {
                lengthLimit = maxLengthCardNo;
            }
            else if (AccountType == DTO.AccountType.Securities)
            {
                lengthLimit = 7;
            }
            else if (AccountType == DTO.AccountType.AutoLoan)
            {
                lengthLimit = maxLengthCitizen;
            }
            else if (AccountType == DTO.AccountType.PrepaidCard)
            {
                lengthLimit = 19;
            }

            if (AccountNo != null)
            {
                var lengthInput1 = AccountType != DTO.AccountType.PrepaidCard;

                // For types other than PrepaidCard, longer input is cut to the limit. The field
                // counts as valid only at the exact length. For example, a Securities entry of
                // "12345678" becomes "1234567" and passes.
                if (AccountType != DTO.AccountType.PrepaidCard)
                {
                    if (AccountNo.Length > lengthLimit)
                        AccountNo = AccountNo.Remove(lengthLimit);

                    lengthInput1 = AccountNo.Length == lengthLimit;
                }
                else
                {
                    // For a prepaid card, the digits of the new text are regrouped into blocks of
                    // four joined by dashes.
                    var newValue = args as Xamarin.Forms.TextChangedEventArgs;

                    var stringFormat = string.Empty;
                    var newtext = string.Join("", newValue.NewTextValue.ToCharArray().Where(Char.IsDigit));
                    var newlength = newtext != null ? newtext.Length : 0;
                    // Builds a custom numeric format with one zero placeholder per digit and a
                    // dash after every fourth digit except the last. Nine digits give
                    // "0000-0000-0", so 123456789 formats as "1234-5678-9". The zero placeholders
                    // also keep leading zeros.
                    for (int i = 1; i <= newlength; i++)
                    {
                        stringFormat += "0";

                        if (i % 4 == 0 && i < newlength)
                        {
                            stringFormat += "-";
                        }
                    }
                    // Regrouping only happens while the digit count is within maxLengthCardNo.
                    // Beyond that, the dash-filtered text is left as it is and only cut to 19
                    // characters.
                    if (!(newtext).IsNullOrWhiteSpace() && newlength <= maxLengthCardNo)
                    {
                        AccountNo = string.Format("{0:" + stringFormat + "}", decimal.Parse(newtext));
                    }
                    if (AccountNo.Length > lengthLimit)
                        AccountNo = AccountNo.Remove(lengthLimit);

                    // txtCardNo keeps the card number without dashes. Validity depends on the
                    // digit count matching maxLengthCardNo, not on the formatted length.
                    txtCardNo = string.Join("", AccountNo.ToCharArray().Where(Char.IsDigit));
                    lengthInput1 = newtext.Length == maxLengthCardNo;
                }

                // The check icon doubles as this field's validity flag, which UpdateAddButtonState
                // reads.
                AccountNoEntry.IsVisibleIcon = lengthInput1;

                // Any edit hides the account details shown before and puts the button back to its
                // ADD state and label. The enabled state is then worked out again.
                IsAccountDetailVisible = false;

                CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
                ButtonTextChangeAction();
                UpdateAddButtonState();
            }
        }

        private void PassbookNoEntry_TextChanged(object sender, EventArgs args)
        {
            // As with the account number, only null text skips validation.
            if (PassbookNo == null)
            {
                return;
            }
            // Passbook numbers keep digits only and share maxLengthAccountNo as their limit. They
            // are valid only at exactly that length.
            var sb = new StringBuilder();
            foreach (var ch in PassbookNo)
            {
                if (ch >= '0' && ch <= '9')
                {
                    sb.Append(ch);
                }
            }
            var phoneText = sb.ToString();
            if (PassbookNo.Length != phoneText.Length)
                PassbookNo = phoneText;

            int lengthLimit = maxLengthAccountNo;

            if (PassbookNo != null)
            {
                if (PassbookNo.Length > lengthLimit)
                    PassbookNo = PassbookNo.Remove(lengthLimit);

                var lengthInput1 = PassbookNo.Length == lengthLimit;

                PassbookNoEntry.IsVisibleIcon = lengthInput1;

                IsAccountDetailVisible = false;

                CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
                ButtonTextChangeAction();
                UpdateAddButtonState();
            }
        }

        private void OdLimitEntry_TextChanged(object sender, EventArgs args)
        {
            // An OD or credit limit is not filtered. Any non-empty text marks it valid, and an
            // empty string marks it invalid.
            if (OdLimit != null)
            {
                var lengthInput1 = OdLimit.Length > 0;

                OdLimitEntry.IsVisibleIcon = lengthInput1;

                IsAccountDetailVisible = false;

                CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
                ButtonTextChangeAction();
                UpdateAddButtonState();
            }
        }

        /// <summary>
        /// Every visible field adds one to sum, and adds one to sumValidate when its own check
        /// passes. Most fields use their check icon. The birth date passes when DateBDay has a
        /// value and the e-wallet field when txtEWalletCitizen is maxLengthCitizen long. The policy
        /// number must match regexPolicyNo, the CVV must have maxLengthCvv characters, and the
        /// expiry date needs the right length and must pass IsExpiryDate.
        /// </summary>
        private void UpdateAddButtonState()
        {
            int sum = 0;
            int sumValidate = 0;
            if (AccountNoEntry.IsVisible)
            {
                sum++;
                if (AccountNoEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (PassbookNoEntry.IsVisible)
            {
                sum++;
                if (PassbookNoEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (OdLimitEntry.IsVisible)
            {
                sum++;
                if (OdLimitEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (CardNoEntry.IsVisible)
            {
                sum++;
                if (CardNoEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (ATMPINEntry.IsVisible)
            {
                sum++;
                if (ATMPINEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (AccountCASAEntry.IsVisible)
            {
                sum++;
                if (AccountCASAEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (CitizenEntry.IsVisible)
            {
                sum++;
                if (CitizenEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (bdatePicker.IsVisible)
            {
                sum++;
                if (DateBDay.HasValue)
                {
                    sumValidate++;
                }
            }
            if (PassODEntry.IsVisible)
            {
                sum++;
                if (PassODEntry.IsVisibleIcon)
                {
                    sumValidate++;
                }
            }
            if (EWalletEntry.IsVisible)
            {
                sum++;
                if (txtEWalletCitizen.Length == maxLengthCitizen)
                    sumValidate++;
            }

            if (policyNoEntry.IsVisible)
            {
                sum++;
                if (!string.IsNullOrEmpty(TxtPolicyNo) &&  Regex.IsMatch(TxtPolicyNo, regexPolicyNo))
                {
                    sumValidate++;
                }
            }
            if (CvvEntry.IsVisible)
            {
                sum++;
                if (Cvv?.Length == maxLengthCvv)
                {
                    sumValidate++;
                }
            }
            if (ExpiryDateEntry.IsVisible)
            {
                sum++;
                if (ExpiryDate?.Length == maxLengthExpiryDate && IsExpiryDate(ExpiryDateEntry.Text))
                {
                    sumValidate++;
                }
            }
            // The button is enabled only when every visible field passes. For example, with the
            // account and limit fields visible and only the account valid, 1 is not equal to 2, so
            // the button stays off.
            IsVerified = (sumValidate == sum);
            // With no visible fields, both counts are 0 and would compare equal. This case is
            // forced to false so that an empty form cannot be submitted.
            if (sumValidate == 0 && sum == 0)
            {
                IsVerified = false;
            }
            AddButton.IsEnabled = IsVerified;
        }

        public void OnSelectProductTapped(object sender, EventArgs args)
        {
            // The product list opens only when _disableComboBox is false and the page was created
            // with isSelectType. isPushingZENVARO is cleared before the modal page is pushed on
            // the main thread.
            if (!_disableComboBox)
            {
                if (IsSelectType)
                {
                    isPushingZENVARO = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushModalAsync(new SelectProductListPage());
                    });
                }
            } 
        }

        public void OnSelectInsuranceCompanyTapped(object sender, EventArgs args)
        {
            // Opens the insurance company picker as a modal page on the main thread, passing it
            // the list in InsuranceCompany.insuranceCompanyList.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PushModalAsync(new SelectInsuranceCompanyPage(InsuranceCompany.insuranceCompanyList));
            });
        }

        /// <summary>
        /// Returns true only for 1 to 100 ASCII digits. Null, empty text, any other character, or
        /// 101 or more digits return false.
        /// </summary>
        private bool IsNumber(string Text)
        {
            if (Text == null) return false;
            string pattern = "^[0-9]{1,100}$";
            return Regex.IsMatch(Text, pattern);
        }
    }
}
