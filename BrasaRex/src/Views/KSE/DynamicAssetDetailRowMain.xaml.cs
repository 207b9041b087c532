/*
 * Code-behind for a Grid row that shows one account's summary in an asset list, exposing its
 * display values as properties that raise PropertyChanged. Assigning the Account, Securities or
 * Mutualfund bindable properties runs change handlers that derive the text: account type, masked
 * number, branch or fund name, formatted balance and a currency suffix. They also hide or move
 * labels when a value is not available. SetAccountData switches on the account type to decide
 * whether the row can expand and whether a third row with an available balance or credit limit
 * appears. SetMutualFundData then overwrites the type, number, fund name and balance, so the order
 * in which Account and Mutualfund are assigned matters. Taps toggle the expanded state only for
 * expandable rows, and every tap is re-raised through ItemTapped.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    public partial class DynamicAssetDetailRowMain : Grid
    {
        /// <summary>
        /// Backing value for ExpOpacity. OnIsExpandChanged sets it to 1 when the row collapses and
        /// 0 when it expands.
        /// </summary>
        double _expOpacity;

        /// <summary>
        /// Raised on every tap of the row, after any expand toggle, whether or not the row is
        /// expandable.
        /// </summary>
        public event EventHandler<EventArgs> ItemTapped;

        /// <summary>
        /// Expanded state, stored in the IsExpandProperty bindable property rather than a field.
        /// The constructor shows the down arrow, and a collapse in OnIsExpandChanged switches it to
        /// the up arrow.
        /// </summary>
        public bool IsExpand
        {
            get { return (bool)GetValue(IsExpandProperty); }
            set { SetValue(IsExpandProperty, value); }
        }

        /// <summary>
        /// Account shown by the row. A non-null value triggers SetAccountData through
        /// OnAccountChanged.
        /// </summary>
        public AccountEntity Account
        {
            get { return (AccountEntity)GetValue(AccountProperty); }
            set { SetValue(AccountProperty, value); }
        }

        /// <summary>
        /// Plain property, not bindable. The setter raises PropertyChanged by name so that anything
        /// bound to it refreshes when OnIsExpandChanged changes it.
        /// </summary>
        public double ExpOpacity
        {
            get { return _expOpacity; }
            set
            {
                _expOpacity = value;
                OnPropertyChanged("ExpOpacity");
            }
        }

        public bool IsAsset
        {
            get { return (bool)GetValue(IsAssetProperty); }
            set { SetValue(IsAssetProperty, value); }
        }

        /// <summary>
        /// Securities data, used only to pick the equity or derivatives type label in
        /// OnSecuritiesChanged.
        /// </summary>
        public SecuritiesEntity Securities
        {
            get { return (SecuritiesEntity)GetValue(SecuritiesProperty); }
            set { SetValue(SecuritiesProperty, value); }
        }

        /// <summary>
        /// Fund holding shown by the row. SetAccountData's MutualFund branch reads it to choose the
        /// fund-name header.
        /// </summary>
        public MutualFundCutomerEntity Mutualfund
        {
            get { return (MutualFundCutomerEntity)GetValue(MutualFundProperty); }
            set { SetValue(MutualFundProperty, value); }
        }

        /// <summary>
        /// Has the bindable-property change-callback signature. Collapsing shows the up arrow with
        /// full opacity; expanding shows the down arrow and drops ExpOpacity to 0.
        /// </summary>
        private static void OnIsExpandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var item = bindable as DynamicAssetDetailRowMain;
            item.IsExpand = (bool)newvalue;          
            // The branch tests the value just copied from newvalue, so it follows the new state
            // rather than the old one.
            if (!item.IsExpand)
            {
                item.DropDownImage = item._dropDownUpImage;
                item.ExpOpacity = 1;
            }
            else
            {
                item.DropDownImage = item._dropDownDownImage;
                item.ExpOpacity = 0;
            }
        }

        /// <summary>
        /// A null account is stored but nothing is derived from it, so the display properties keep
        /// whatever they held before.
        /// </summary>
        private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var item = bindable as DynamicAssetDetailRowMain;
            item.Account = (AccountEntity)newvalue;
            if (newvalue != null)
            {
                item.SetAccountData();
            }
        }

        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var item = bindable as DynamicAssetDetailRowMain;
            item.IsAsset = (bool)newvalue;
        }

        /// <summary>
        /// The new value must be non-null, because AccSubType is read from it directly.
        /// </summary>
        private static void OnSecuritiesChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var item = bindable as DynamicAssetDetailRowMain;
            item.Securities = (SecuritiesEntity)newvalue;
            // AccSubType 1 gives the equity label; every other value, including 0, gives the
            // derivatives label.
            if (item.Securities.AccSubType == 1)
            {
                item.Accounttype = OverviewResources.overview_accounttype_equity;
            }
            else
            {
               item.Accounttype = OverviewResources.overview_accounttype_derivatives;
            }
        }

        /// <summary>
        /// Runs SetMutualFundData on every change with no null check, so the new value must be
        /// non-null. Because it overwrites Accounttype, AccountNo, the fund-name header and
        /// UpValue, assigning Mutualfund after Account makes the fund's values win.
        /// </summary>
        private static void OnMutualFundChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var item = bindable as DynamicAssetDetailRowMain;
            item.Mutualfund = (MutualFundCutomerEntity)newvalue;
            item.SetMutualFundData();
        }


        /// <summary>
        /// Main balance text, shown as the row's top value. It holds the not-available text when
        /// the balance is missing, empty or in error.
        /// </summary>
        string _upValue;
        public string UpValue
        {
            get => _upValue;
            set
            {
                _upValue = value;
                OnPropertyChanged("UpValue");
            }
        }

        string _underValue;
        public string UnderValue
        {
            get => _underValue;
            set
            {
                _underValue = value;
                OnPropertyChanged("UnderValue");
            }
        }

        /// <summary>
        /// Third-row value, such as an available balance or credit limit, filled only for account
        /// types that show the liability third row.
        /// </summary>
        string _under2Value;
        public string Under2Value
        {
            get => _under2Value;
            set
            {
                _under2Value = value;
                OnPropertyChanged("Under2Value");
            }
        }
        /// <summary>
        /// False whenever UpValue ends up as the not-available text; in that case UpLabel's margin
        /// is also cleared.
        /// </summary>
        bool _isUpperValueAvailable;
        public bool IsUpperValueAvailable
        {
            get => _isUpperValueAvailable;
            set
            {
                _isUpperValueAvailable = value;
                OnPropertyChanged("IsUpperValueAvailable");
            }
        }

        bool _isUnderValueAvailable;
        public bool IsUnderValueAvailable
        {
            get => _isUnderValueAvailable;
            set
            {
                _isUnderValueAvailable = value;
                OnPropertyChanged("IsUnderValueAvailable");
            }
        }

        /// <summary>
        /// Set only by the card, loan and wallet branches of SetAccountData. It stays false unless
        /// one of them finds a real value.
        /// </summary>
        bool _isUnder2ValueAvailable;
        public bool IsUnder2ValueAvailable
        {
            get => _isUnder2ValueAvailable;
            set
            {
                _isUnder2ValueAvailable = value;
                OnPropertyChanged("IsUnder2ValueAvailable");
            }
        }

        string _branchName;
        public string BranchName
        {
            get => _branchName;
            set
            {
                _branchName = value;
                OnPropertyChanged("BranchName");
            }
        }

        /// <summary>
        /// Branch text used only by mutual fund accounts. The MutualFund branch moves the branch
        /// there and blanks BranchName.
        /// </summary>
        string _branchNameMutual;
        public string BranchNameMutual
        {
            get => _branchNameMutual;
            set
            {
                _branchNameMutual = value;
                OnPropertyChanged("BranchNameMutual");
            }
        }

        bool _isMutualFund;
        public bool IsMutualFund
        {
            get => _isMutualFund;
            set
            {
                _isMutualFund = value;
                OnPropertyChanged("IsMutualFund");
            }
        }

        string _transDateTime;
        public string TransDateTime
        {
            get => _transDateTime;
            set
            {
                _transDateTime = value;
                OnPropertyChanged("TransDateTime");
            }
        }

        string _maturityDate;
        public string MaturityDate
        {
            get => _maturityDate;
            set
            {
                _maturityDate = value;
                OnPropertyChanged("MaturityDate");
            }
        }

        string _term;
        public string Term
        {
            get => _term;
            set
            {
                _term = value;
                OnPropertyChanged("Term");
            }
        }

        bool _isFixed;
        public bool IsFixed
        {
            get => _isFixed;
            set
            {
                _isFixed = value;
                OnPropertyChanged("IsFixed");
            }
        }


        /// <summary>
        /// True only for credit cards, the personal-style loans and e-wallets, which show a third
        /// row headed by HeaderLiabilityThirdRow.
        /// </summary>
        bool _isShowLiabilityThirdRow;
        public bool IsShowLiabilityThirdRow
        {
            get => _isShowLiabilityThirdRow;
            set
            {
                _isShowLiabilityThirdRow = value;
                OnPropertyChanged("IsShowLiabilityThirdRow");
            }
        }

        string _headerLiabilityThirdRow;
        public string HeaderLiabilityThirdRow
        {
            get => _headerLiabilityThirdRow;
            set
            {
                _headerLiabilityThirdRow = value;
                OnPropertyChanged("HeaderLiabilityThirdRow");
            }
        }

        /// <summary>
        /// Usually the branch header, but SetMutualFundData replaces it with the fund's display
        /// name, and for securities it is blanked.
        /// </summary>
        string _headerBranchNameOrFundName;
        public string HeaderBranchNameOrFundName
        {
            get => _headerBranchNameOrFundName;
            set
            {
                _headerBranchNameOrFundName = value;
                OnPropertyChanged("HeaderBranchNameOrFundName");
            }
        }


        string _headerBranchNameMutual;
        public string HeaderBranchNameMutual
        {
            get => _headerBranchNameMutual;
            set
            {
                _headerBranchNameMutual = value;
                OnPropertyChanged("HeaderBranchNameMutual");
            }
        }

        /// <summary>
        /// Currency suffix for the under value. It is set to "THB" except for home and auto loans,
        /// where it is empty.
        /// </summary>
        string _underValueTHB;
        public string UnderValueTHB
        {
            get => _underValueTHB;
            set
            {
                _underValueTHB = value;
                OnPropertyChanged("UnderValueTHB");
            }
        }

        string _under2ValueTHB;
        public string Under2ValueTHB
        {
            get => _under2ValueTHB;
            set
            {
                _under2ValueTHB = value;
                OnPropertyChanged("Under2ValueTHB");
            }
        }

        /// <summary>
        /// Auto-property with no change notification. SetAccountData raises PropertyChanged for it
        /// by name after assigning it.
        /// </summary>
        public ImageSource AccountImage { get; set; }

        string _accounttype;
        public string Accounttype
        {
            get => _accounttype;
            set
            {
                _accounttype = value;
                OnPropertyChanged("Accounttype");
            }
        }

        string _accountNo;
        public string AccountNo
        {
            get => _accountNo;
            set
            {
                _accountNo = value;
                OnPropertyChanged("AccountNo");
            }
        }

        #region Mutual Fund
        /// <summary>
        /// Formatted fund unit balance. It falls back to the not-available text when the source
        /// value is null or formats to empty.
        /// </summary>
        string _unitBalance;
        public string UnitBalance
        {
            get => _unitBalance;
            set
            {
                _unitBalance = value;
                OnPropertyChanged("UnitBalance");
            }
        }

        bool _isUnitBalanceMutualAvailable;
        public bool IsUnitBalanceMutualAvailable
        {
            get => _isUnitBalanceMutualAvailable;
            set
            {
                _isUnitBalanceMutualAvailable = value;
                OnPropertyChanged("IsUnitBalanceMutualAvailable");
            }
        }

        ImageSource _dropDownImage;
        public ImageSource DropDownImage
        {
            get => _dropDownImage;
            set
            {
                _dropDownImage = value;
                OnPropertyChanged("DropDownImage");
            }
        }

        bool _isExpandable;
        public bool IsExpandable
        {
            get => _isExpandable;
            set
            {
                _isExpandable = value;
                OnPropertyChanged("IsExpandable");
            }
        }
        #endregion

        /// <summary>
        /// Both arrow images are loaded once per row from embedded resources. Field initializers
        /// run before the constructor body, so the constructor can rely on them.
        /// </summary>
        ImageSource _dropDownUpImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_up.png");
        ImageSource _dropDownDownImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_down.png");
        public DynamicAssetDetailRowMain()
        {
            InitializeComponent();
            // A new row starts with the down arrow, even though IsExpand defaults to false here.
            DropDownImage = _dropDownDownImage;
        }

        /// <summary>
        /// Derives every account-level display property from Account, which must be non-null.
        /// Common values are set first, and the switch then adjusts them per account type. Types
        /// not listed in the switch keep their earlier expandable and third-row settings.
        /// </summary>
        private void SetAccountData()
        {
            AccountImage = AccountUtils.GetSmallAccountImage(Account, true);
            Accounttype = AccountUtils.GetDisplayAccountType(Account);
            // The account number goes through AccountUtils' masking helper before display.
            AccountNo = AccountUtils.GetTypeMaskAccount(Account.AccNo);
            BranchName = ConvertNullorEmptyToDash(Account.BranchName);
            HeaderBranchNameOrFundName = KSEResources.kse_branch;
            

            // An error on the account overrides any balance; a balance that formats to empty is
            // also shown as not available.
            if (Account.IsError())
            {
                UpValue = OverviewResources.overview_not_available;
            }
            else
            {
                UpValue = AccountUtils.GetDisplayBalance(Account).ToDisplayAmount();
                if (UpValue == "")
                {
                    UpValue = OverviewResources.overview_not_available;
                }
            }

            // Hiding the top value and zeroing UpLabel's margin keeps the not-available case from
            // leaving a gap beside the label.
            if (UpValue == OverviewResources.overview_not_available || UpValue == "")
            {
             
                IsUpperValueAvailable = false;
                UpLabel.Margin = new Thickness(0);
            }
            else
            {
                IsUpperValueAvailable = true;
            }
         
            // Home and auto loans show no currency suffix on either under value. All other types
            // get "THB", which the card, loan and wallet branches set again for the third row.
            if (Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.AutoLoan)
            {
                UnderValueTHB = "";
                Under2ValueTHB = "";
            }
            else
            {
                UnderValueTHB = "THB";
                Under2ValueTHB = "THB";
            }

            switch (Account.AccType)
            {
                #region deposit
                case AccountType.Saving:
                case AccountType.eSaving:
                case AccountType.DSaving:
                    IsShowLiabilityThirdRow = false;
                    IsExpandable = true;
                    break;
                case AccountType.Current:

                    IsShowLiabilityThirdRow = false;
                    IsExpandable = true;
                    break;

                case AccountType.Fixed:

                    IsShowLiabilityThirdRow = false;
                    IsExpandable = true;
                    break;

                // For mutual fund accounts the branch moves to the mutual-specific fields. If no
                // fund is attached yet, the fund-name header becomes "-" until SetMutualFundData
                // supplies a name.
                case AccountType.MutualFund:
                   
                    IsShowLiabilityThirdRow = false;
                    IsExpandable = true;
                    BranchName = "";
                    BranchNameMutual = ConvertNullorEmptyToDash(Account.BranchName);
                    HeaderBranchNameMutual = KSEResources.kse_branch;
                    if (Mutualfund == null)
                    {
                        HeaderBranchNameOrFundName = "-";
                    }
                    break;

                // Securities rows never expand and hide both branch labels directly on the named
                // XAML elements. The balance is recomputed here with the error and empty check
                // folded into one condition.
                case AccountType.Securities:
                 
                    IsShowLiabilityThirdRow = false;
                    IsExpandable = false;
                    branchnamelabel.IsVisible = false;
                    headbranchnamelabel.IsVisible = false;
                    HeaderBranchNameOrFundName = "";
                    BranchName = "";
                    Accounttype = AccountUtils.GetDisplayAccountType(Account);

                    UpValue = AccountUtils.GetDisplayBalance(Account).ToDisplayAmount();
                    if (Account.IsError() || UpValue == "")
                    {
                        UpValue = OverviewResources.overview_not_available;
                    }
                    break;

                // Credit cards show the card's name as the type. The third row holds the available
                // credit limit, or the not-available text when the limit is null or formats to
                // empty.
                case AccountType.CreditCard:

                    IsExpandable = false;
                    Accounttype = Account.AccName;
                    Under2Value = ConvertNullorEmptyToNotAvailable(Account.AvailCreditLimit);
                    Under2ValueTHB = "THB";
                    HeaderLiabilityThirdRow = KSEResources.kse_available_credit_limit;
                    IsShowLiabilityThirdRow = true;
                    if (Under2Value == OverviewResources.overview_not_available || Under2Value == "")
                    {
                        IsUnder2ValueAvailable = false;
                        Under2Value = OverviewResources.overview_not_available;
                        // When the value is missing, Under2Label is moved to column 1 and spans 3
                        // columns, so the longer not-available text gets the width of several
                        // columns. Nothing here moves it back if a later value is available.
                        Grid.SetColumn(Under2Label, 1);
                        Grid.SetColumnSpan(Under2Label, 3);
                    }
                    else
                    {
                        IsUnder2ValueAvailable = true;
                    }
                    break;

                // These four loan types share the card layout but show the available balance
                // (AvailBal) in the third row instead of a credit limit.
                case AccountType.PersonalLoan:
                case AccountType.iFinLoan:
                case AccountType.KPCLoan:
                case AccountType.SmileCashLine2:

                    IsExpandable = false;
                    Under2Value = ConvertNullorEmptyToNotAvailable(Account.AvailBal);
                    Under2ValueTHB = "THB";
                    HeaderLiabilityThirdRow = KSEResources.kse_available_balance;
                    IsShowLiabilityThirdRow = true;
                    if (Under2Value == OverviewResources.overview_not_available || Under2Value == "")
                    {
                        IsUnder2ValueAvailable = false;
                        Under2Value = OverviewResources.overview_not_available;
                        Grid.SetColumn(Under2Label, 1);
                        Grid.SetColumnSpan(Under2Label, 3);
                    }
                    else
                    {
                        IsUnder2ValueAvailable = true;
                    }
                    break;

                case AccountType.HomeLoan:
                case AccountType.AutoLoan:

                    IsExpandable = false;
                    IsShowLiabilityThirdRow = false;
                    break;

                // E-wallets hide the branch labels like securities and show the available balance
                // in a third row like the loan types.
                case AccountType.EWallet:

                    IsExpandable = false;
                    branchnamelabel.IsVisible = false;
                    headbranchnamelabel.IsVisible = false;
                    Under2Value = ConvertNullorEmptyToNotAvailable(Account.AvailBal);
                    Under2ValueTHB = "THB";
                    HeaderLiabilityThirdRow = KSEResources.kse_available_balance;
                    IsShowLiabilityThirdRow = true;
                    if (Under2Value == OverviewResources.overview_not_available || Under2Value == "")
                    {
                        IsUnder2ValueAvailable = false;
                        Under2Value = OverviewResources.overview_not_available;
                        Grid.SetColumn(Under2Label, 1);
                        Grid.SetColumnSpan(Under2Label, 3);
                    }
                    else
                    {
                        IsUnder2ValueAvailable = true;
                    }
                    break;
                #endregion deposit
                default:
                    break;
            }

            // Raised last because AccountImage has no notifying setter of its own.
            OnPropertyChanged("AccountImage");
        }
        /// <summary>
        /// Fills the fund-specific properties from Mutualfund, which must be non-null. FundCode
        /// becomes the type text, and the formatted account number, unit balance, fund name,
        /// transaction time and maturity date follow. The portfolio value replaces UpValue, and its
        /// availability flag is recomputed.
        /// </summary>
        private void SetMutualFundData()
        {
            Accounttype = Mutualfund.FundCode;
            AccountNo = GetDisplayMutualFundNo(Mutualfund);

            UnitBalance = ConvertNullorEmptyToNotAvailable(Mutualfund.UnitBAL);
            HeaderBranchNameOrFundName = GetFundNameOfMutualFund(Mutualfund);

            TransDateTime = ConvertNullorEmptyToDash(Mutualfund.TranDateTime);
            MaturityDate = ConvertMarturityDate(Mutualfund.MaturityDate);

            // Unlike SetAccountData, no error check applies here; only an empty or not-available
            // formatted value hides the top value.
            UpValue = Mutualfund.PortfolioVal.ToDisplayAmount();
            if (UpValue == OverviewResources.overview_not_available || UpValue == "")
            {
                IsUpperValueAvailable = false;
                UpValue = OverviewResources.overview_not_available;
                UpLabel.Margin = new Thickness(0);
            }
            else
            {
                IsUpperValueAvailable = true;
            }
           
            // IsUnitBalanceMutualAvailable is only ever cleared here and never set to true.
            if (UnitBalance == OverviewResources.overview_not_available || UnitBalance == "")
            {
                UnitBalance = OverviewResources.overview_not_available;
                IsUnitBalanceMutualAvailable = false;
            }
        }

        /// <summary>
        /// For each listed type, returns the not-available text when the account is in error and an
        /// empty string otherwise. Types not listed, such as iFinLoan, KPCLoan and EWallet's loan
        /// counterparts, always get an empty string, even on error.
        /// </summary>
        private string GetDisplaySecondaryBalance(AccountEntity account)
        {
            switch (account.AccType)
            {
                #region deposit
                case AccountType.Saving:
                case AccountType.EWallet:
                case AccountType.eSaving:
                case AccountType.DSaving:
                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.Current:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.Fixed:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.MutualFund:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.Securities:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";
                #endregion deposit



                #region Loan Account
                case AccountType.CreditCard:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.PersonalLoan:
                case AccountType.SmileCashLine2:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.HomeLoan:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";

                case AccountType.AutoLoan:

                    if (account.IsError())
                    {
                        return OverviewResources.overview_not_available;
                    }
                    return "";
                    #endregion Loan Account
            }
            return "";
        }

        /// <summary>
        /// A null amount becomes the not-available text; otherwise the amount goes through
        /// ToDisplayAmount, and callers still check for an empty result.
        /// </summary>
        private string ConvertNullorEmptyToNotAvailable(decimal? input)
        {
            if (input != null)
            {
                return input.ToDisplayAmount();
            }
            return OverviewResources.overview_not_available;
        }
        /// <summary>
        /// A null timestamp becomes "-"; otherwise it is formatted with the shared
        /// ToDateStringFormat extension.
        /// </summary>
        private string ConvertNullorEmptyToDash(DateTime? input)
        {
            if (input == null)
            {
                return "-";
            }
            else
            {
                return input.Value.ToDateStringFormat();
            }
        }
        /// <summary>
        /// Expects an eight-character ddMMyyyy string after trimming. Slashes are inserted after
        /// the second and fourth characters, and the result is parsed exactly with the invariant
        /// culture. A null input, any other length, or a string ParseExact rejects (non-digits or
        /// an impossible day or month) yields "-".
        /// </summary>
        private string ConvertMarturityDate(string input)
        {
            if (input == null)
            {
                return "-";
            }
            else
            {
                if (input.Trim().Length == 8)
                {
                    try
                    {
                        input = input.Trim();
                        var formatinput = (input.Substring(0, 2) + "/" + input.Substring(2, 2) + "/" + input.Substring(4, 4)); //ddmmyyyy
                        var date = DateTime.ParseExact(formatinput, "dd/MM/yyyy", CultureInfo.InvariantCulture);

                        return date.ToDateStringFormat();
                    }
                    catch
                    {
                        return "-";
                    }

                }
                else
                {
                    return "-";
                }
            }
        }
        /// <summary>
        /// A null, empty or whitespace-only string becomes "-"; any other string is returned
        /// untouched, including its surrounding spaces.
        /// </summary>
        private string ConvertNullorEmptyToDash(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return "-";
            }
            else
            {
                return input;
            }
        }

        /// <summary>
        /// A null fund gives "-". When the language is "th", the Thai name is preferred with the
        /// English name as fallback; any other language reverses the preference. The chosen name
        /// has trailing whitespace removed, and "-" is returned when both names are empty or an
        /// exception occurs.
        /// </summary>
        private string GetFundNameOfMutualFund(MutualFundCutomerEntity fund)
        {
            if (fund == null)
            {
                return "-";
            }
            if (PrinoMex.Current.Language == "th")
            {
                try
                {
                    if (!string.IsNullOrEmpty(fund.FundNameTH))
                    {
                        return fund.FundNameTH.TrimEnd();
                    }
                    else if (!string.IsNullOrEmpty(fund.FundNameEN))
                    {
                        return fund.FundNameEN.TrimEnd();
                    }
                    return "-";

                }
                catch (Exception)
                {
                    return "-";
                }
            }
            else
            {
                try
                {
                    if (!string.IsNullOrEmpty(fund.FundNameEN))
                    {
                        return fund.FundNameEN.TrimEnd();
                    }
                    else if (!string.IsNullOrEmpty(fund.FundNameTH))
                    {
                        return fund.FundNameTH.TrimEnd();
                    }

                    return "-";
                }
                catch (Exception)
                {
                    return "-";
                }
            }
           
        }

        /// <summary>
        /// A ten-character number is split into groups of 3, 1, 5 and 1, so "1234567890" becomes
        /// "123-4-56789-0". Any other length is returned unchanged, and null becomes an empty
        /// string.
        /// </summary>
        private string GetDisplayMutualFundNo(MutualFundCutomerEntity mutualfund)
        {
            if (mutualfund.MFAccountNo == null)
            {
                return "";
            }
            else
            {
                if (mutualfund.MFAccountNo.Length == 10)
                {
                    var accNo = mutualfund.MFAccountNo;
                    return accNo.Substring(0, 3) + "-" + accNo.Substring(3, 1) + "-" + accNo.Substring(4, 5) + "-" + accNo.Substring(9);
                }
                else
                {
                    return mutualfund.MFAccountNo;
                }
            }
        }

        /// <summary>
        /// Handles a tap on the row. Non-expandable rows skip the toggle but still raise ItemTapped
        /// with the original event arguments.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (IsExpandable)
            {
                // Flips the state through the IsExpandProperty bindable property, so the arrow and
                // ExpOpacity update along with it.
                IsExpand = !IsExpand;
            }

            ItemTapped?.Invoke(this, e);
        }

        /// <summary>
        /// Delegates to the subRow element's method of the same name and returns nothing itself.
        /// </summary>
        public void GetExpandedHeight()
        {
            subRow.GetExpandedHeight();
        }

    }



}
