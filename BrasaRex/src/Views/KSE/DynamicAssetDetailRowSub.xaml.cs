/*
 * Fills one expandable row of an asset detail list. Bindable Account, Mutualfund and Securities
 * inputs each fire a change callback, and each callback fills a set of notifying display
 * properties: values, headers, dates and visibility flags. SetAccountData branches on the account
 * type, either filling balances and dates or hiding the row for securities, cards and loans.
 * SetMutualFundData fills the same fields from fund data, so whichever input is set last wins for
 * the fields they share. IsExpand drives a 250 ms height and opacity animation that needs
 * GetExpandedHeight to have recorded the full height first.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;

namespace BrasaRex.Views.KSE
{
    public partial class DynamicAssetDetailRowSub : Grid
    {
        /// <summary>
        /// Backing value for ExpOpacity, moved between 0 and 1 on each frame of the expand and
        /// collapse animations.
        /// </summary>
        private double _expOpacity;
        /// <summary>
        /// A two-way bindable toggle. Its change callback starts the animation, not the setter, and
        /// only when IsExpandable is true.
        /// </summary>
        public static readonly BindableProperty IsExpandProperty =
                BindableProperty.Create("IsExpand",
                typeof(bool), typeof(DynamicAssetDetailRowSub), false, BindingMode.TwoWay,
                propertyChanged: OnIsExpandChanged);
        /// <summary>
        /// A true value calls Collapse and a false one calls Expand. When IsExpandable is false
        /// neither runs, so rows that SetAccountData hides never animate.
        /// </summary>
        private static void OnIsExpandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var ddview = bindable as DynamicAssetDetailRowSub;
            // Writing back the value just stored leaves the bindable value unchanged, so this
            // callback is not raised again and does not recurse.
            ddview.IsExpand = (bool)newvalue;

            if (ddview.IsExpandable == true)
            {
                if (ddview.IsExpand)
                {
                    ddview.Collapse();
                }
                else
                {
                    ddview.Expand();
                }
            }
        }
        /// <summary>
        /// Setting this runs OnAccountChanged, which fills the row from the account only when the
        /// new value is not null.
        /// </summary>
        public static readonly BindableProperty AccountProperty =
               BindableProperty.Create("Account",
               typeof(AccountEntity), typeof(DynamicAssetDetailRowSub), null, BindingMode.TwoWay,
               propertyChanged: OnAccountChanged);
        public bool IsExpand
        {
            get { return (bool)GetValue(IsExpandProperty); }
            set
            {
                SetValue(IsExpandProperty, value);
            }
        }
        public AccountEntity Account
        {
            get { return (AccountEntity)GetValue(AccountProperty); }
            set
            {
                SetValue(AccountProperty, value);
            }
        }
        public static readonly BindableProperty IsAssetProperty =
               BindableProperty.Create("IsAsset",
               typeof(bool), typeof(DynamicAssetDetailRowSub), false, BindingMode.OneWay,
               propertyChanged: OnIsAssetChanged);
        /// <summary>
        /// A plain property with change notification rather than a bindable one. Collapse drives it
        /// from 1 to 0 and Expand drives it from 0 to 1.
        /// </summary>
        public double ExpOpacity
        {
            get
            {
                return _expOpacity;
            }
            set
            {
                _expOpacity = value;
                OnPropertyChanged(nameof(ExpOpacity));
            }
        }
        private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

            var ddview = bindable as DynamicAssetDetailRowSub;
            ddview.Account = (AccountEntity)newvalue;
            // A null account leaves every display property as it was; nothing is cleared.
            if (newvalue != null)
            {
                ddview.SetAccountData();
            }

        }
        public bool IsAsset
        {
            get { return (bool)GetValue(IsAssetProperty); }
            set { SetValue(IsAssetProperty, value); }
        }

        /// <summary>
        /// Only stores the value; it triggers no refill or animation.
        /// </summary>
        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

            var ddview = bindable as DynamicAssetDetailRowSub;
            ddview.IsAsset = (bool)newvalue;

        }
        /// <summary>
        /// Setting this changes only Accounttype, chosen from the securities sub type.
        /// </summary>
        public static readonly BindableProperty SecuritiesProperty =
              BindableProperty.Create("Securities",
              typeof(SecuritiesEntity), typeof(DynamicAssetDetailRowSub), null, BindingMode.TwoWay,
              propertyChanged: OnSecuritiesChanged);
        public SecuritiesEntity Securities
        {
            get { return (SecuritiesEntity)GetValue(SecuritiesProperty); }
            set
            {
                SetValue(SecuritiesProperty, value);
            }
        }
        private static void OnSecuritiesChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

            var ddview = bindable as DynamicAssetDetailRowSub;
            ddview.Securities = (SecuritiesEntity)newvalue;
            // An AccSubType of 1 gives the equity label. Any other value, including 0, gives the
            // derivatives label.
            if (ddview.Securities.AccSubType == 1)
            {
                ddview.Accounttype = OverviewResources.overview_accounttype_equity;
            }
            else
            {
                ddview.Accounttype = OverviewResources.overview_accounttype_derivatives;
            }
        }
        public static readonly BindableProperty MutualfundProperty =
               BindableProperty.Create("Mutualfund",
               typeof(MutualFundCutomerEntity), typeof(DynamicAssetDetailRowSub), null, BindingMode.TwoWay,
               propertyChanged: OnMutualFundChanged);
        public MutualFundCutomerEntity Mutualfund
        {
            get { return (MutualFundCutomerEntity)GetValue(MutualfundProperty); }
            set
            {
                SetValue(MutualfundProperty, value);
            }
        }
        /// <summary>
        /// Each new fund value repopulates the shared display fields through SetMutualFundData.
        /// </summary>
        private static void OnMutualFundChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

            var ddview = bindable as DynamicAssetDetailRowSub;
            ddview.Mutualfund = (MutualFundCutomerEntity)newvalue;
            ddview.SetMutualFundData();

        }
        /// <summary>
        /// Each display setter stores the value and raises PropertyChanged on every call, even when
        /// the value is the same.
        /// </summary>
        public bool IsHasAvailbalance { get => _isHasAvailbalance; set { _isHasAvailbalance = value; OnPropertyChanged(nameof(IsHasAvailbalance)); } }
        public string UpValue { get => _upValue; set { _upValue = value; OnPropertyChanged(nameof(UpValue)); } }
        public string UnderValue { get => _underValue; set { _underValue = value; OnPropertyChanged(nameof(UnderValue)); } }

        public string Under2Value { get => _under2Value; set { _under2Value = value; OnPropertyChanged(nameof(Under2Value)); } }

        public bool IsUpperValueAvailable { get => _isUpperValueAvailable; set { _isUpperValueAvailable = value; OnPropertyChanged(nameof(IsUpperValueAvailable)); } }
        public bool IsUnderValueAvailable { get => _isUnderValueAvailable; set { _isUnderValueAvailable = value; OnPropertyChanged(nameof(IsUnderValueAvailable)); } }
        public bool IsUnder2ValueAvailable { get => _isUnder2ValueAvailable; set { _isUnder2ValueAvailable = value; OnPropertyChanged(nameof(IsUnder2ValueAvailable)); } }

        public string BranchName { get => _branchName; set { _branchName = value; OnPropertyChanged(nameof(BranchName)); } }
        public string BranchNameMutual { get => _branchNameMutual; set { _branchNameMutual = value; OnPropertyChanged(nameof(BranchNameMutual)); } }
        public bool IsMutualFund { get => _isMutualFund; set { _isMutualFund = value; OnPropertyChanged(nameof(IsMutualFund)); } }

        public string TransDateTime { get => _transDateTime; set { _transDateTime = value; OnPropertyChanged(nameof(TransDateTime)); } }
        public string MaturityDate { get => _maturityDate; set { _maturityDate = value; OnPropertyChanged(nameof(MaturityDate)); } }
        public string Term { get => _term; set { _term = value; OnPropertyChanged(nameof(Term)); } }
        public bool IsFixed { get => _isFixed; set { _isFixed = value; OnPropertyChanged(nameof(IsFixed)); } }

        public bool IsShowLiabilityThirdRow { get => _isShowLiabilityThirdRow; set { _isShowLiabilityThirdRow = value; OnPropertyChanged(nameof(IsShowLiabilityThirdRow)); } }
        public string HeaderLiabilityThirdRow { get => _headerLiabilityThirdRow; set { _headerLiabilityThirdRow = value; OnPropertyChanged(nameof(HeaderLiabilityThirdRow)); } }


        public string HeaderBranchNameOrFundName { get => _headerBranchNameOrFundName; set { _headerBranchNameOrFundName = value; OnPropertyChanged(nameof(HeaderBranchNameOrFundName)); } }
        public string HeaderBranchNameMutual { get => _headerBranchNameMutual; set { _headerBranchNameMutual = value; OnPropertyChanged(nameof(HeaderBranchNameMutual)); } }

        public string UnderValueTHB { get => _underValueTHB; set { _underValueTHB = value; OnPropertyChanged(nameof(UnderValueTHB)); } }
        public string Under2ValueTHB { get => _under2ValueTHB; set { _under2ValueTHB = value; OnPropertyChanged(nameof(Under2ValueTHB)); } }

        /// <summary>
        /// Has no change notification, so a binding only sees the value present when it first reads
        /// it.
        /// </summary>
        public ImageSource AccountImage { get; set; }

        public string Accounttype { get => _accounttype; set { _accounttype = value; OnPropertyChanged(nameof(Accounttype)); } }
        public string AccountNo { get => _accountNo; set { _accountNo = value; OnPropertyChanged(nameof(AccountNo)); } }
        public string UnitBalance { get => _unitBalance; set { _unitBalance = value; OnPropertyChanged(nameof(UnitBalance)); } }
        public bool IsUnitBalanceMutualAvailable { get => _isUnitBalanceMutualAvailable; set { _isUnitBalanceMutualAvailable = value; OnPropertyChanged(nameof(IsUnitBalanceMutualAvailable)); } }

        private bool _isHasAvailbalance;
        private string _upValue;
        private string _underValue;
        private string _under2Value;
        private bool _isUpperValueAvailable;
        private bool _isUnderValueAvailable;
        private bool _isUnder2ValueAvailable;
        private string _branchName;
        private string _branchNameMutual;
        private bool _isMutualFund;

        private string _transDateTime;
        private string _maturityDate;
        private string _term;
        private bool _isFixed;


        private bool _isShowLiabilityThirdRow;
        private string _headerLiabilityThirdRow;

        private  string _headerBranchNameOrFundName;
        private string _headerBranchNameMutual;
        private string _underValueTHB;
        private string _under2ValueTHB;
        private string _accounttype;
        private string _accountNo;
        private string _unitBalance;
        private bool _isUnitBalanceMutualAvailable;

        /// <summary>
        /// Both arrow images are loaded from embedded resources when each row is constructed.
        /// </summary>
        private ImageSource _dropDownUpImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_up.png");
        private ImageSource _dropDownDownImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_down.png");
        private ImageSource _dropDownImage;
        public ImageSource DropDownImage { get => _dropDownImage; set { _dropDownImage = value; OnPropertyChanged(nameof(DropDownImage)); } }

        private bool _isExpandable;
        /// <summary>
        /// Gates OnIsExpandChanged. SetAccountData and SetMutualFundData set it according to the
        /// kind of account.
        /// </summary>
        public bool IsExpandable { get => _isExpandable; set { _isExpandable = value; OnPropertyChanged(nameof(IsExpandable)); } }


        //======= animation

        bool animating;
        /// <summary>
        /// The two targets for the height animation. GetExpandedHeight captures expandedHeight from
        /// the laid-out row.
        /// </summary>
        double collapsedHeight;
        double expandedHeight;

        public DynamicAssetDetailRowSub()
        {
            // Builds the XAML tree, which supplies the named elements such as term, termHead and
            // MutualFundUnitBalanceLabel that the fill methods change directly.
            InitializeComponent();
        }


        #region set component element


        /// <summary>
        /// Fills the row from Mutualfund. The fund code becomes the type label, and the row shows
        /// the formatted account number, unit balance, transaction and maturity dates and portfolio
        /// value, with the fund name as the header. The term cells are hidden and the branch fields
        /// blanked.
        /// </summary>
        private void SetMutualFundData()
        {

            IsFixed = true;

            term.IsVisible = false;
            termHead.IsVisible = false;

            IsExpandable = true;

            BranchName = "";
            // Cleared here, then replaced by the fund name a few lines below.
            HeaderBranchNameOrFundName = "";
            IsHasAvailbalance = false;

            IsMutualFund = true;

            Accounttype = Mutualfund.FundCode;
            AccountNo = GetDisplayMutualFundNo(Mutualfund);

            UnitBalance = ConvertNullorEmptyToNotAvailable(Mutualfund.UnitBAL);
            HeaderBranchNameOrFundName = GetFundNameOfMutualFund(Mutualfund);

            TransDateTime = ConvertNullorEmptyToDash(Mutualfund.TranDateTime);
            // The maturity date arrives as an eight-character ddMMyyyy string, unlike the nullable
            // DateTime used for the transaction date.
            MaturityDate = ConvertMarturityDate(Mutualfund.MaturityDate);

            UpValue = Mutualfund.PortfolioVal.ToDisplayAmount();

            // A missing unit balance shows the not-available text. Its label is then moved to
            // start at column 1 and span three columns.
            if (UnitBalance == OverviewResources.overview_not_available || UnitBalance == "")
            {
                UnitBalance = OverviewResources.overview_not_available;
                IsUnitBalanceMutualAvailable = false;
                Grid.SetColumn(MutualFundUnitBalanceLabel, 1);
                Grid.SetColumnSpan(MutualFundUnitBalanceLabel, 3);
            }

        }


        /// <summary>
        /// Fills the row from Account according to AccType. Deposit types show the available
        /// balance, and Fixed also shows its first statement's dates. MutualFund sets branch
        /// headers and placeholders, while Securities, CreditCard and the personal, home and auto
        /// loans hide the row. The remaining listed types add nothing.
        /// </summary>
        private void SetAccountData()
        {

            BranchName = ConvertNullorEmptyToDash(Account.BranchName); ;

            // Every account type starts with the branch label as its header, unless a case below
            // clears it.
            HeaderBranchNameOrFundName = KSEResources.kse_branch;


            // Home and auto loans get no THB suffix; every other type starts with it on both value
            // rows.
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
                case AccountType.Saving:
                case AccountType.eSaving:

                    IsExpandable = true;
                    IsHasAvailbalance = true;



                    // An account that reports an error shows the not-available text, even when
                    // AvailBal holds a value.
                    if (Account.IsError())
                    {
                        UnderValue = OverviewResources.overview_not_available;
                        IsUnderValueAvailable = false;
                    }
                    else
                    {

                        // A null AvailBal converts to the not-available text, so comparing against
                        // that text is how a missing balance is detected. For example, null gives
                        // the not-available text and IsUnderValueAvailable becomes false.
                        UnderValue = ConvertNullorEmptyToNotAvailable(Account.AvailBal);

                        if (UnderValue != OverviewResources.overview_not_available)
                        {
                            IsUnderValueAvailable = true;
                        }
                        else
                        {
                            IsUnderValueAvailable = false;
                        }
                    }

                    break;
                case AccountType.Current:

                    IsExpandable = true;
                    IsHasAvailbalance = true;



                    if (Account.IsError())
                    {
                        UnderValue = OverviewResources.overview_not_available;
                        IsUnderValueAvailable = false;
                    }
                    else
                    {

                        UnderValue = ConvertNullorEmptyToNotAvailable(Account.AvailBal);

                        if (UnderValue != OverviewResources.overview_not_available)
                        {
                            IsUnderValueAvailable = true;
                        }
                        else
                        {
                            IsUnderValueAvailable = false;
                        }
                    }


                    break;

                case AccountType.Fixed:

                    IsExpandable = true;
                    IsHasAvailbalance = true;

                    IsFixed = true;

                    if (!Account.IsError())
                    {
                        // The first statement supplies the transaction date. A null list, null
                        // statements or an empty list give a dash, which keeps First() from
                        // throwing.
                        if (Account.StatementList != null && Account.StatementList.Statement != null && Account.StatementList.Statement.Count != 0)
                        {
                            TransDateTime = ConvertNullorEmptyToDash(Account.StatementList.Statement.First().TranDateTime);
                        }
                        else
                        {
                            TransDateTime = "-";
                        }
                    }
                    else
                    {
                        TransDateTime = "-";
                    }

                    if (!Account.IsError())
                    {
                        // Uses the same guard as the transaction date, with the maturity date
                        // taken from the same first statement.
                        if (Account.StatementList != null && Account.StatementList.Statement != null && Account.StatementList.Statement.Count != 0)
                        {
                            MaturityDate = ConvertNullorEmptyToDash(Account.StatementList.Statement.First().MaturityDateTime); ;
                        }
                        else
                        {
                            MaturityDate = "-";
                        }
                    }
                    else
                    {
                        MaturityDate = "-";
                    }
                    // Term is a dash for every fixed account.
                    Term = "-";




                    if (Account.IsError())
                    {
                        UnderValue = OverviewResources.overview_not_available;
                        IsUnderValueAvailable = false;
                    }
                    else
                    {
                        UnderValue = ConvertNullorEmptyToNotAvailable(Account.AvailBal);
                        if (UnderValue != OverviewResources.overview_not_available)
                        {
                            IsUnderValueAvailable = true;
                        }
                        else
                        {
                            IsUnderValueAvailable = false;
                        }
                    }

                    break;
                case AccountType.MutualFund:

                    IsFixed = true;

                    IsExpandable = true;

                    BranchName = "";
                    HeaderBranchNameOrFundName = "";
                    IsHasAvailbalance = false;

                    IsMutualFund = true;
                    // The branch goes to the mutual-fund-specific fields, because the common
                    // branch fields were just blanked.
                    BranchNameMutual = ConvertNullorEmptyToDash(Account.BranchName);

                    HeaderBranchNameMutual = KSEResources.kse_branch;


                    // With no fund data yet, placeholders fill the fund fields; if Mutualfund is
                    // already set, its values stay. This case blanks HeaderBranchNameOrFundName,
                    // so an Account set after Mutualfund clears the fund name written by
                    // SetMutualFundData.
                    if (Mutualfund == null)
                    {
                        TransDateTime = "-";
                        MaturityDate = "-";
                        term.IsVisible = false;
                        termHead.IsVisible = false;
                        UnitBalance = "-";
                    }



                    break;

                case AccountType.Securities:

                    // IsExpandable is cleared before IsExpand. A true IsExpand therefore reaches
                    // the change callback on a row that is no longer expandable, and no animation
                    // starts. The row itself is then hidden.
                    IsExpandable = false;
                    IsExpand = false;
                    IsVisible = false;

                    HeaderBranchNameOrFundName = "";
                    BranchName = "";

                    // The type and balance are still filled even though the row is hidden.
                    Accounttype = AccountUtils.GetDisplayAccountType(Account);
                    UpValue = AccountUtils.GetDisplayBalance(Account).ToDisplayAmount();
                    // Either an error or an empty formatted balance shows the not-available text.
                    if (Account.IsError() || UpValue == "")
                    {
                        UpValue = OverviewResources.overview_not_available;
                    }


                    break;
                case AccountType.CreditCard:
                    IsExpandable = false;
                    IsExpand = false;
                    IsVisible = false;

                    Accounttype = Account.AccName;
                    // The available credit limit goes to the third-row value under its own header.
                    // A null limit shows the not-available text.
                    Under2Value = ConvertNullorEmptyToNotAvailable(Account.AvailCreditLimit);

                    Under2ValueTHB = "THB";

                    HeaderLiabilityThirdRow = KSEResources.kse_available_credit_limit;
                    IsShowLiabilityThirdRow = true;

                    break;
                case AccountType.PersonalLoan:
                case AccountType.SmileCashLine2:

                    IsExpandable = false;
                    IsExpand = false;
                    IsVisible = false;


                    break;
                case AccountType.HomeLoan:

                    IsExpandable = false;
                    IsExpand = false;
                    IsVisible = false;

                    break;
                case AccountType.AutoLoan:

                    IsExpandable = false;
                    IsExpand = false;
                    IsVisible = false;

                    break;
                // These types change nothing here. The row keeps its defaults plus the branch
                // name, the header and the THB suffixes set above.
                case AccountType.NoCASAHaveATM:
                case AccountType.NoCASANoATM:
                case AccountType.SMELoan:
                case AccountType.MRTALoan:
                case AccountType.PromissoryNote:
                case AccountType.LoanOther:
                case AccountType.CorpLoan:
                case AccountType.EWallet:
                case AccountType.iFinLoan:
                case AccountType.KPCLoan:
                    break;
                // Handled the same way as saving and current accounts: an expandable row with the
                // available balance or the not-available text.
                case AccountType.DSaving:
                    IsExpandable = true;
                    IsHasAvailbalance = true;



                    if (Account.IsError())
                    {
                        UnderValue = OverviewResources.overview_not_available;
                        IsUnderValueAvailable = false;
                    }
                    else
                    {

                        UnderValue = ConvertNullorEmptyToNotAvailable(Account.AvailBal);

                        if (UnderValue != OverviewResources.overview_not_available)
                        {
                            IsUnderValueAvailable = true;
                        }
                        else
                        {
                            IsUnderValueAvailable = false;
                        }
                    }


                    break;
            }


        }

        /// <summary>
        /// Returns the not-available text for null and otherwise formats the amount with
        /// ToDisplayAmount. Callers compare the result against that text to decide whether a value
        /// is available.
        /// </summary>
        private string ConvertNullorEmptyToNotAvailable(decimal? input)
        {
            if (input == null)
            {
                return OverviewResources.overview_not_available;
            }
            else
            {
                return input.ToDisplayAmount();
            }
        }

        /// <summary>
        /// A null date becomes a dash; any other date goes through ToDateStringFormat.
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
        /// Converts an eight-character ddMMyyyy string for display. Null, or a trimmed length other
        /// than 8, gives a dash. Example: " 25122030 " trims to 25122030, becomes 25/12/2030,
        /// parses as 25 December 2030 and is formatted by ToDateStringFormat. An eight-character
        /// value that is not a real date makes ParseExact throw FormatException, which propagates
        /// to the caller.
        /// </summary>
        private string ConvertMarturityDate(String input)
        {
            if (input == null)
            {
                return "-";
            }
            if (input.Trim().Length != 8)
            {
                return "-";
            }
            else
            {
                // input ddMMyyyy
                input = input.Trim();
                // Inserting the slashes makes the string match the dd/MM/yyyy pattern, and the
                // invariant culture keeps parsing independent of the device culture.
                var formated = input.Substring(0, 2) + "/" + input.Substring(2, 2) + "/" + input.Substring(4, 4);
                var convertedDate = DateTime
                    .ParseExact(formated, "dd/MM/yyyy", CultureInfo.InvariantCulture)
                    .ToDateStringFormat();
                return convertedDate;
            }
        }
        private string ConvertNullorEmptyToDash(String input)
        {
            // Whitespace-only strings count as empty and also become a dash.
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
        /// Picks the fund name in the current language, falls back to the other language, then to a
        /// dash, and trims trailing spaces. Example: under th, with FundNameTH empty and FundNameEN
        /// set to "Fund A  ", the result is "Fund A". Any exception, such as one from a null fund,
        /// also yields a dash.
        /// </summary>
        private string GetFundNameOfMutualFund(MutualFundCutomerEntity fund)
        {
            // Every language value other than th, including null, takes the English-first branch.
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
                    else
                    {
                        return "-";
                    }

                }
                catch (Exception e)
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
                    else
                    {
                        return "-";
                    }

                }
                catch (Exception e)
                {

                    return "-";
                }

            }
        }

        /// <summary>
        /// Ten-character numbers are split into groups of 3, 1, 5 and 1 characters, so 1234567890
        /// becomes 123-4-56789-0. Null gives an empty string, and any other length is shown
        /// unchanged.
        /// </summary>
        private string GetDisplayMutualFundNo(MutualFundCutomerEntity mutualfund)
        {
            if (mutualfund.MFAccountNo == null)
            {
                return "";
            }
            else if (mutualfund.MFAccountNo.Length==10)
            {
                return mutualfund.MFAccountNo.Substring(0, 3) + "-" + mutualfund.MFAccountNo.Substring(3, 1) + "-"
                     + mutualfund.MFAccountNo.Substring(4, 5) + "-" + mutualfund.MFAccountNo.Substring(9);
            }
            else
            {
                return mutualfund.MFAccountNo;
            }
        }


     

        #endregion
        #region Expand and Collapse animation

        /// <summary>
        /// Animates HeightRequest from the current Height to collapsedHeight while fading
        /// ExpOpacity from 1 to 0. It runs for 250 ms with 16 ms frames and linear easing.
        /// </summary>
        void Collapse()
        {
            // A request made while an animation runs is ignored. IsExpand still holds the new
            // value, but the height does not follow it.
            if (animating)
                return;

            animating = true;

            var rowheight = new Animation((d) => { this.HeightRequest = d; }, this.Height, collapsedHeight);
            var opacityAnimation = new Animation((d) => { this.ExpOpacity = 1 - d; }, 0, 1);

            var anim = new Animation();
            anim.Add(0, 1, rowheight);
            anim.Add(0, 1, opacityAnimation);

            // The finished callback clears the flag, so the next toggle can animate.
            anim.Commit(this, "collapse", 16, 250, Easing.Linear, (d, b) => animating = false);
        }

        /// <summary>
        /// Mirrors Collapse: grows to expandedHeight and fades ExpOpacity from 0 to 1. It reaches
        /// the full height only after GetExpandedHeight has recorded it.
        /// </summary>
        void Expand()
        {
            if (animating)
                return;


            animating = true;

            var rowheight = new Animation((d) => { this.HeightRequest = d; }, this.Height, expandedHeight);
            var opacityAnimation = new Animation((d) => { this.ExpOpacity = d; }, 0, 1);

            var anim = new Animation();
            anim.Add(0, 1, rowheight);
            anim.Add(0, 1, opacityAnimation);

            // Runs under the same animation name, "collapse", that Collapse uses on this element.
            anim.Commit(this, "collapse", 16, 250, Easing.Linear, (d, b) => animating = false);

        }

        /// <summary>
        /// Records the laid-out Height as the expand target, then sets HeightRequest to 0 so the
        /// row starts closed. Calling it before layout, while Height is still -1, or after the row
        /// has already been squeezed records the wrong target.
        /// </summary>
        public void GetExpandedHeight()
        {
            expandedHeight = this.Height;
            this.HeightRequest = 0;
        }


        #endregion

    }
}
