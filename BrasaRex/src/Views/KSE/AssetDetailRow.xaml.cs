/*
 * A Grid-based row shows one account, securities holding or mutual fund holding, with a collapsed
 * summary and an expandable detail area. When a bindable property changes, its callback fills a
 * set of notifying display properties: amounts, labels, header texts, THB suffixes, availability
 * flags and row heights. OnAccountChanged does most of the work: it first resets shared flags,
 * then branches on IsAsset and on the account type. A tap toggles expansion through Collapse or
 * Expand only when IsExpandable is set, then raises ItemTapped. The height fields are shared:
 * OnAccountChanged writes them and the constructor and Collapse read them. OnAccountChanged reads
 * IsAsset and IsEnlarge at the moment Account changes, so those two must already hold their final
 * values.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Generic;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.ViewModel;

namespace BrasaRex.Views.KSE
{
    public partial class AssetDetailRow : Grid
    {
        /// <summary>
        /// Arrow images are loaded from embedded resources once per row; the constructor and
        /// OnIsExpandChanged choose the up image for an expanded row and the down image for a
        /// collapsed one.
        /// </summary>
        private ImageSource _dropDownUpImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_up.png");
        private ImageSource _dropDownDownImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_down.png");

        /// <summary>
        /// Raised at the end of every tap, after any collapse or expand animation has been started,
        /// so subscribers see the tap even on rows that cannot expand.
        /// </summary>
        public event EventHandler<EventArgs> ItemTapped;

        /// <summary>
        /// Stored in IsExpandProperty. Collapse sets it to false only in its finished callback, so
        /// it reads true for the whole collapse animation.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return (bool)GetValue(IsExpandProperty);
            }
            set
            {
                SetValue(IsExpandProperty, value);
            }
        }

        /// <summary>
        /// Stored in AccountProperty; OnAccountChanged writes the new value back here and then
        /// reads every account field through this property.
        /// </summary>
        public AccountEntity Account
        {
            get
            {
                return (AccountEntity)GetValue(AccountProperty);
            }
            set
            {
                SetValue(AccountProperty, value);
            }
        }

        /// <summary>
        /// Starts at 0, the collapsed state; OnIsExpandChanged sets it to 1 or 0, and Collapse
        /// fades it from 1 down to 0.
        /// </summary>
        private double _expOpacity = 0;
        public double ExpOpacity
        {
            get
            {
                return _expOpacity;
            }
            set
            {
                _expOpacity = value;
                OnPropertyChanged("ExpOpacity");
            }
        }

        /// <summary>
        /// Set by OnAccountChanged from AccountUtils.GetSmallAccountImage; unlike the other display
        /// properties it raises no OnPropertyChanged when assigned.
        /// </summary>
        public ImageSource AccountImage { get; set; }

        /// <summary>
        /// OnAccountChanged reads this flag to choose between the asset and liability branches.
        /// OnIsAssetChanged only stores the new value, so changing it after Account is set does not
        /// repopulate the row.
        /// </summary>
        public bool IsAsset
        {
            get
            {
                return (bool)GetValue(IsAssetProperty);
            }
            set
            {
                SetValue(IsAssetProperty, value);
            }
        }

        /// <summary>
        /// The constructor seeds this from PrinoMex.Current.EnlargeFont. The account branches use
        /// it to pick larger heights, for example 85 instead of 78 collapsed for assets.
        /// </summary>
        public bool IsEnlarge
        {
            get
            {
                return (bool)GetValue(IsEnlargeProperty);
            }
            set
            {
                SetValue(IsEnlargeProperty, value);
            }
        }

        /// <summary>
        /// OnSecuritiesChanged reads AccSubType from the new value with no null check, so a value
        /// assigned here is expected to be non-null.
        /// </summary>
        public SecuritiesEntity Securities
        {
            get
            {
                return (SecuritiesEntity)GetValue(SecuritiesProperty);
            }
            set
            {
                SetValue(SecuritiesProperty, value);
            }
        }

        /// <summary>
        /// OnMutualFundChanged dereferences the new value for several fields with no null check, so
        /// a value assigned here is expected to be non-null.
        /// </summary>
        public MutualFundCutomerEntity Mutualfund
        {
            get
            {
                return (MutualFundCutomerEntity)GetValue(MutualFundProperty);
            }
            set
            {
                SetValue(MutualFundProperty, value);
            }
        }

        /// <summary>
        /// Heights in layout units. The constructor applies one of them as the initial
        /// HeightRequest. OnAccountChanged overwrites them by font size and account type: 85
        /// collapsed when enlarged, and 115, 125, 170 or 190 expanded. Collapse animates down to
        /// collapsedHeight.
        /// </summary>
        private double collapsedHeight = 78;
        private double expandedHeight = 170;

        /// <summary>
        /// Holds either _dropDownUpImage or _dropDownDownImage; it is only ever assigned one of the
        /// two cached images.
        /// </summary>
        private ImageSource _dropDownImage;
        public ImageSource DropDownImage
        {
            get
            {
                return _dropDownImage;
            }
            set
            {
                _dropDownImage = value;
                OnPropertyChanged("DropDownImage");
            }
        }

        /// <summary>
        /// The gap above the detail area: 20 when expanded, 0 when collapsed. Collapse animates it
        /// from 20 to 0.
        /// </summary>
        private double _spacingHeight;
        public double SpacingHeight
        {
            get
            {
                return _spacingHeight;
            }
            set
            {
                _spacingHeight = value;
                OnPropertyChanged("SpacingHeight");
            }
        }

        /// <summary>
        /// First amount line. It holds a formatted balance or the localised not-available text.
        /// Comparisons against OverviewResources.overview_not_available decide
        /// IsUpperValueAvailable.
        /// </summary>
        private string _upValue;
        public string UpValue
        {
            get
            {
                return _upValue;
            }
            set
            {
                _upValue = value;
                OnPropertyChanged("UpValue");
            }
        }

        /// <summary>
        /// Second amount line. For assets it holds the available balance; home and auto loans blank
        /// it.
        /// </summary>
        private string _underValue;
        public string UnderValue
        {
            get
            {
                return _underValue;
            }
            set
            {
                _underValue = value;
                OnPropertyChanged("UnderValue");
            }
        }

        /// <summary>
        /// Third amount line. Liability branches fill it with the available balance or the
        /// available credit limit, and the shared liability check then replaces an empty value with
        /// the not-available text.
        /// </summary>
        private string _under2Value;
        public string Under2Value
        {
            get
            {
                return _under2Value;
            }
            set
            {
                _under2Value = value;
                OnPropertyChanged("Under2Value");
            }
        }

        /// <summary>
        /// Set to false alongside the not-available text and the removal of UpLabel's margin; set
        /// to true when a real amount is shown.
        /// </summary>
        private bool _isUpperValueAvailable;
        public bool IsUpperValueAvailable
        {
            get
            {
                return _isUpperValueAvailable;
            }
            set
            {
                _isUpperValueAvailable = value;
                OnPropertyChanged("IsUpperValueAvailable");
            }
        }

        /// <summary>
        /// For assets it follows UnderValue's not-available check. Mutual funds, home loans and
        /// auto loans force it to false whatever the value is.
        /// </summary>
        private bool _isUnderValueAvailable;
        public bool IsUnderValueAvailable
        {
            get
            {
                return _isUnderValueAvailable;
            }
            set
            {
                _isUnderValueAvailable = value;
                OnPropertyChanged("IsUnderValueAvailable");
            }
        }

        /// <summary>
        /// For liabilities the shared check after the type branches sets this from Under2Value.
        /// </summary>
        private bool _isUnder2ValueAvailable;
        public bool IsUnder2ValueAvailable
        {
            get
            {
                return _isUnder2ValueAvailable;
            }
            set
            {
                _isUnder2ValueAvailable = value;
                OnPropertyChanged("IsUnder2ValueAvailable");
            }
        }
        /// <summary>
        /// For assets it holds the account's branch name, with a dash when missing. Mutual-fund and
        /// securities branches set it to an empty string.
        /// </summary>
        private String _branchName;

        public String BranchName
        {
            get
            {
                return _branchName;
            }
            set
            {
                _branchName = value;
                OnPropertyChanged("BranchName");
            }
        }

        /// <summary>
        /// Used only for mutual-fund accounts in OnAccountChanged, where the branch name moves out
        /// of BranchName.
        /// </summary>
        String _branchNameMutual;

        public String BranchNameMutual
        {
            get
            {
                return _branchNameMutual;
            }
            set
            {
                _branchNameMutual = value;
                OnPropertyChanged("BranchNameMutual");
            }
        }

        /// <summary>
        /// OnAccountChanged resets this to false on every account change and sets it to true only
        /// in the mutual-fund branch.
        /// </summary>
        bool _isMutualFund;
        public bool IsMutualFund
        {
            get
            {
                return _isMutualFund;
            }
            set
            {
                _isMutualFund = value;
                OnPropertyChanged("IsMutualFund");
            }
        }

        /// <summary>
        /// Defaults to "-" for assets. It is filled from the first statement entry for fixed
        /// deposits and from TranDateTime in OnMutualFundChanged.
        /// </summary>
        private String _transDateTime;

        public String TransDateTime
        {
            get
            {
                return _transDateTime;
            }
            set
            {
                _transDateTime = value;
                OnPropertyChanged("TransDateTime");
            }
        }

        /// <summary>
        /// Defaults to "-" for assets. Fixed deposits take it from the first statement entry;
        /// OnMutualFundChanged parses it from an eight-character string.
        /// </summary>
        private String _maturityDate;

        public String MaturityDate
        {
            get
            {
                return _maturityDate;
            }
            set
            {
                _maturityDate = value;
                OnPropertyChanged("MaturityDate");
            }
        }

        /// <summary>
        /// Each assignment in this class sets it to "-".
        /// </summary>
        private String _term;

        public String Term
        {
            get
            {
                return _term;
            }
            set
            {
                _term = value;
                OnPropertyChanged("Term");
            }
        }

        /// <summary>
        /// Cleared in the constructor and at the start of OnAccountChanged; set to true for
        /// fixed-deposit and mutual-fund accounts so they share the date-row layout.
        /// </summary>
        private Boolean _isFixed;

        public Boolean IsFixed
        {
            get
            {
                return _isFixed;
            }
            set
            {
                _isFixed = value;
                OnPropertyChanged("IsFixed");
            }
        }

        /// <summary>
        /// Turned on for every liability, then turned off again for auto loans.
        /// </summary>
        bool _isShowLiabilityThirdRow;

        public bool IsShowLiabilityThirdRow
        {
            get
            {
                return _isShowLiabilityThirdRow;
            }
            set
            {
                _isShowLiabilityThirdRow = value;
                OnPropertyChanged("IsShowLiabilityThirdRow");
            }
        }
        /// <summary>
        /// Starts as the outstanding-principal text for liabilities. It is relabelled to available
        /// balance for the personal-style loans, to available credit limit for cards, and to empty
        /// for home loans.
        /// </summary>
        String _headerLiabilityThirdRow;

        public String HeaderLiabilityThirdRow
        {
            get
            {
                return _headerLiabilityThirdRow;
            }
            set
            {
                _headerLiabilityThirdRow = value;
                OnPropertyChanged("HeaderLiabilityThirdRow");
            }
        }
        /// <summary>
        /// The kse_branch text by default; empty for securities accounts. OnMutualFundChanged sets
        /// it to the fund name.
        /// </summary>
        String _headerBranchNameOrFundName;

        public String HeaderBranchNameOrFundName
        {
            get
            {
                return _headerBranchNameOrFundName;
            }
            set
            {
                _headerBranchNameOrFundName = value;
                OnPropertyChanged("HeaderBranchNameOrFundName");
            }
        }
        /// <summary>
        /// Set to the kse_branch text only in the mutual-fund account branch.
        /// </summary>
        String _headerBranchNameMutual;

        public String HeaderBranchNameMutual
        {
            get
            {
                return _headerBranchNameMutual;
            }
            set
            {
                _headerBranchNameMutual = value;
                OnPropertyChanged("HeaderBranchNameMutual");
            }
        }

        /// <summary>
        /// "THB" for most types. Home and auto loans use an empty string, and the home-loan branch
        /// clears it again explicitly.
        /// </summary>
        String _underValueTHB;

        public String UnderValueTHB
        {
            get
            {
                return _underValueTHB;
            }
            set
            {
                _underValueTHB = value;
                OnPropertyChanged("UnderValueTHB");
            }
        }
        /// <summary>
        /// Mirrors UnderValueTHB for the third row, under the same type rules.
        /// </summary>
        String _under2ValueTHB;

        public String Under2ValueTHB
        {
            get
            {
                return _under2ValueTHB;
            }
            set
            {
                _under2ValueTHB = value;
                OnPropertyChanged("Under2ValueTHB");
            }
        }

        /// <summary>
        /// The display account type in most cases. It becomes the card's account name for credit
        /// cards, the fund code in OnMutualFundChanged, and the equity or derivatives text in
        /// OnSecuritiesChanged.
        /// </summary>
        String _accounttype;

        public String Accounttype
        {
            get
            {
                return _accounttype;
            }
            set
            {
                _accounttype = value;
                OnPropertyChanged("Accounttype");
            }
        }

        /// <summary>
        /// For accounts, it is the masked form returned by AccountUtils.GetTypeMaskAccount, or null
        /// when Account is null. For mutual funds, it comes from GetDisplayMutualFundNo.
        /// </summary>
        String _accountNo;

        public String AccountNo
        {
            get
            {
                return _accountNo;
            }
            set
            {
                _accountNo = value;
                OnPropertyChanged("AccountNo");
            }
        }

        /// <summary>
        /// Assigned only in OnMutualFundChanged, where a null UnitBAL becomes the not-available
        /// text.
        /// </summary>
        String _unitBalance;

        public String UnitBalance
        {
            get
            {
                return _unitBalance;
            }
            set
            {
                _unitBalance = value;
                OnPropertyChanged("UnitBalance");
            }
        }

        String _portfolioValue;

        public String PortfolioValue
        {
            get
            {
                return _portfolioValue;
            }
            set
            {
                _portfolioValue = value;
                OnPropertyChanged("PortfolioValue");
            }
        }

        /// <summary>
        /// OnAccountChanged resets this to true on every change; only the mutual-fund branch sets
        /// it to false, hiding the available-balance row for funds.
        /// </summary>
        Boolean _isHasAvailbalance;
        public Boolean IsHasAvailbalance
        {
            get
            {
                return _isHasAvailbalance;
            }
            set
            {
                _isHasAvailbalance = value;
                OnPropertyChanged("IsHasAvailbalance");
            }
        }

        /// <summary>
        /// Set to true in the mutual-fund account branch. OnMutualFundChanged sets it to false only
        /// when the unit balance is missing and never sets it back to true.
        /// </summary>
        Boolean _isUnitBalanceMutualAvailable;
        public Boolean IsUnitBalanceMutualAvailable
        {
            get
            {
                return _isUnitBalanceMutualAvailable;
            }
            set
            {
                _isUnitBalanceMutualAvailable = value;
                OnPropertyChanged("IsUnitBalanceMutualAvailable");
            }
        }

        /// <summary>
        /// The tap handler reads this before it toggles. Non-securities assets set it to true,
        /// while liabilities and OnSecuritiesChanged set it to false.
        /// </summary>
        bool _isExpandable;
        public bool IsExpandable
        {
            get
            {
                return _isExpandable;
            }
            set
            {
                _isExpandable = value;
                OnPropertyChanged("IsExpandable");
            }
        }

        /// <summary>
        /// Keeps the arrow image, detail opacity and 20-unit spacing in step with IsExpand whenever
        /// the bindable property changes.
        /// </summary>
        private static void OnIsExpandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as AssetDetailRow;
            control.IsExpand = (bool)newvalue;

            // For example, expanding gives the up arrow, opacity 1 and spacing 20, and collapsing
            // gives the down arrow, opacity 0 and spacing 0. Height is not touched here.
            if (control.IsExpand)
            {
                control.DropDownImage = control._dropDownUpImage;
                control.ExpOpacity = 1;
                control.SpacingHeight = 20;
            }
            else
            {
                control.DropDownImage = control._dropDownDownImage;
                control.ExpOpacity = 0;
                control.SpacingHeight = 0;
            }
        }

        /// <summary>
        /// Rebuilds every display field from the new account. Shared flags are reset first. IsAsset
        /// then selects assets or liabilities, and the account type selects heights, labels,
        /// suffixes and amounts. Finally the amount lines are normalised to the not-available text.
        /// Any exception inside the try is caught and ignored, so the row keeps whatever fields had
        /// already been set.
        /// </summary>
        private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as AssetDetailRow;
            control.Account = (AccountEntity)newvalue;
            // A null Account clears the displayed account number.
            control.AccountNo = control.Account != null ? AccountUtils.GetTypeMaskAccount(control.Account.AccNo) : null;

            // Header and type flags are reset before the null check, so even a null Account clears
            // them.
            control.HeaderBranchNameOrFundName = BrasaRex.Resources.KSEResources.kse_branch;
            control.IsFixed = false;
            control.IsMutualFund = false;
            // Resets the per-type flags before the branches below, because the same row can be
            // rebound to a different account type.
            control.IsHasAvailbalance = true;
            #region control binding
            // With a null Account, only the resets above apply, and every other display field
            // keeps its previous value.
            if (control.Account != null)
            {
                try
                {
                    control.AccountImage = AccountUtils.GetSmallAccountImage(control.Account, true, false);
                    control.Accounttype = AccountUtils.GetDisplayAccountType(control.Account);
                    // Writes the masked number back onto the AccountEntity object, so the entity
                    // itself carries DisplayAccountNo after binding.
                    control.Account.DisplayAccountNo = AccountUtils.GetTypeMaskAccount(control.Account.AccNo);

                    // Home and auto loans show no currency suffix on the second and third rows;
                    // every other type shows THB.
                    if(control.Account.AccType == AccountType.HomeLoan || control.Account.AccType == AccountType.AutoLoan)
                    {
                        control.UnderValueTHB = "";
                        control.Under2ValueTHB = "";
                    }
                    else
                    {
                        control.UnderValueTHB = "THB";
                        control.Under2ValueTHB = "THB";
                    }

                    if (control.IsAsset)
                    {
                        // For non-error accounts, the balance from AccountUtils.GetDisplayBalance
                        // is formatted with ToDisplayAmount; the IsError check below may replace
                        // it.
                        control.UpValue = AccountUtils.GetDisplayBalance(control.Account).ToDisplayAmount();
                        // For example, a null AvailBal becomes the not-available text. The check
                        // below then sets IsUnderValueAvailable to false and widens UnderLabel
                        // across columns 1 to 3.
                        control.UnderValue = control.ConvertNullorEmptyToNotAvailable(control.Account.AvailBal);
                        control.BranchName = control.ConvertNullorEmptyToDash(control.Account.BranchName);
                        // Assets are expandable by default; the securities branch turns this off
                        // again.
                        control.IsExpandable = true;

                        // An account in error shows not-available on both lines, whatever the
                        // formatting above produced.
                        if (control.Account.IsError())
                        {
                            control.UpValue = OverviewResources.overview_not_available;
                            control.UnderValue = OverviewResources.overview_not_available;
                        }

                        // An empty balance string is turned into the not-available text so the
                        // check below treats it the same as an error.
                        if (control.UpValue == "")
                        {
                            control.UpValue = OverviewResources.overview_not_available;
                        }

                        // When the upper value is missing, its label margin is cleared so the
                        // not-available text sits flush.
                        if (control.UpValue == OverviewResources.overview_not_available)
                        {
                            control.IsUpperValueAvailable = false;
                            control.UpLabel.Margin = new Thickness(0, 0, 0, 0);
                        }
                        else
                        {
                            control.IsUpperValueAvailable = true;
                        }
                        if (control.UnderValue == OverviewResources.overview_not_available)
                        {
                            control.IsUnderValueAvailable = false;
                            // The not-available text spans columns 1 to 3 so the longer message is
                            // not clipped to the amount column.
                            Grid.SetColumn(control.UnderLabel, 1);
                            Grid.SetColumnSpan(control.UnderLabel, 3);
                        }
                        else
                        {
                            control.IsUnderValueAvailable = true;
                        }
                        if (control.Under2Value == OverviewResources.overview_not_available)
                        {
                            control.IsUnder2ValueAvailable = false;
                        }
                        else
                        {
                            control.IsUnder2ValueAvailable = false;
                        }

                        // Enlarged fonts need taller rows; the fixed-deposit and mutual-fund
                        // branches below override expandedHeight again for their extra lines.
                        if (control.IsEnlarge)
                        {
                            // Only the enlarged case changes collapsedHeight, and it applies
                            // HeightRequest directly. The normal case keeps the constructor's 78
                            // collapsed height.
                            control.expandedHeight = 125;
                            control.HeightRequest = 85;
                            control.collapsedHeight = 85;
                        }
                        else
                        {
                            control.expandedHeight = 115;
                        }


                        // Defaults for the date and term fields so every non-fixed asset shows a
                        // dash instead of a stale value.
                        control.TransDateTime = "-";
                        control.MaturityDate = "-";
                        control.Term = "-";

                        // Fixed deposits need the tallest expanded height, 170 or 190, for the
                        // extra date rows.
                        if (control.Account.AccType == AccountType.Fixed)
                        {
                            if (control.IsEnlarge)
                            {
                                control.expandedHeight = 190;
                            }
                            else
                            {
                                control.expandedHeight = 170;
                            }


                            control.IsFixed = true;
                            // Fixed deposits take the transaction and maturity dates from the
                            // first statement entry; First() throws on an empty list, and the
                            // surrounding catch then swallows the exception, leaving the remaining
                            // fields with whatever values were already set.
                            control.TransDateTime = control.ConvertNullorEmptyToDash(control.Account.StatementList.Statement.First().TranDateTime);
                            control.MaturityDate = control.ConvertNullorEmptyToDash(control.Account.StatementList.Statement.First().MaturityDateTime);
                            control.Term = "-";

                            // For fixed deposits, only the upper value is replaced on error;
                            // UnderValue keeps whatever the earlier checks set.
                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                            }
                        }
                        else if (control.Account.AccType == AccountType.MutualFund)
                        {
                            // Enlarged funds repeat the 85 collapsed height that the enlarge
                            // branch above has already set.
                            if (control.IsEnlarge)
                            {
                                control.expandedHeight = 190;
                                control.collapsedHeight = 85;
                            }
                            else
                            {
                                control.expandedHeight = 170;
                            }

                            // Reuses the fixed-deposit layout for the date rows while IsMutualFund
                            // switches the branch and unit-balance fields.
                            control.IsFixed = true; // its display only
                            control.IsMutualFund = true;
                            // This overrides the result of the UnderValue check above, so funds
                            // hide the available-balance line even when an amount is present.
                            control.IsUnderValueAvailable = false;
                            control.IsHasAvailbalance = false;
                            control.IsUnitBalanceMutualAvailable = true;
                            control.BranchNameMutual = control.ConvertNullorEmptyToDash(control.Account.BranchName);
                            control.HeaderBranchNameMutual = BrasaRex.Resources.KSEResources.kse_branch;
                            // The branch moves to BranchNameMutual for funds, so the regular
                            // branch field is blanked to avoid showing it twice.
                            control.BranchName = "";

                            // Only UpValue is replaced here; IsUpperValueAvailable was computed
                            // earlier and is not recomputed for this branch.
                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                            }
                        }
                        else if (control.Account.AccType == AccountType.Securities)
                        {
                            // Securities rows cannot expand and drop the branch header, so they
                            // use a shorter fixed HeightRequest instead of collapsedHeight.
                            control.IsExpandable = false;
                            control.BranchName = "";
                            control.HeaderBranchNameOrFundName = "";

                            if (control.IsEnlarge)
                            {
                                control.HeightRequest = 70;
                            }
                            else
                            {
                                control.HeightRequest = 60;
                            }

                            // Type and balance are recomputed after the availability checks above,
                            // so IsUpperValueAvailable keeps the result computed from the earlier
                            // UpValue.
                            control.Accounttype = AccountUtils.GetDisplayAccountType(control.Account);
                            control.UpValue = AccountUtils.GetDisplayBalance(control.Account).ToDisplayAmount();

                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                            }
                        }
                    }
                    else
                    {
                        // Liabilities never expand; the third row holds outstanding principal by
                        // default and is relabelled per loan or card type.
                        control.IsExpandable = false;
                        control.IsShowLiabilityThirdRow = true;
                        control.HeaderLiabilityThirdRow = BrasaRex.Resources.KSEResources.kse_outstanding_principle;
                        // These loan types show the available balance in the third row, in THB.
                        if (control.Account.AccType == AccountType.PersonalLoan || control.Account.AccType == AccountType.iFinLoan || control.Account.AccType == AccountType.KPCLoan || control.Account.AccType == AccountType.SmileCashLine2)
                        {
                            control.UnderValueTHB = "THB";
                            control.Under2ValueTHB = "THB";

                            // Only the enlarged case sets a height here, 90; otherwise
                            // HeightRequest stays at the value the constructor applied.
                            if (control.IsEnlarge) { control.HeightRequest = 90; }

                            control.UpValue = AccountUtils.GetDisplayBalance(control.Account).ToDisplayAmount();
                            // A null AvailBal becomes the not-available text, which the shared
                            // check below turns into a widened, unstyled third row.
                            control.Under2Value = control.ConvertNullorEmptyToNotAvailable(control.Account.AvailBal);
                            control.HeaderLiabilityThirdRow = BrasaRex.Resources.KSEResources.kse_available_balance;

                            // fix display error
                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                                control.Under2Value = OverviewResources.overview_not_available;
                            }
                        }
                        else if (control.Account.AccType == AccountType.HomeLoan)
                        {
                            // Home loans show only the balance line: the third-row header, second
                            // row and THB suffix are all blanked.
                            control.UpValue = AccountUtils.GetDisplayBalance(control.Account).ToDisplayAmount();
                            control.HeaderLiabilityThirdRow = "";
                            control.IsUnderValueAvailable = false;
                            control.IsUnder2ValueAvailable = false;
                            control.UnderValueTHB = "";

                            // A blank second line is combined with a shorter fixed height, 60 or
                            // 70, in place of collapsedHeight.
                            control.UnderValue = "";
                            if (control.IsEnlarge)
                            {
                                control.HeightRequest = 70;
                            }
                            else
                            {
                                control.HeightRequest = 60;
                            }


                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                                control.Under2Value = OverviewResources.overview_not_available;
                            }
                        }
                        else if (control.Account.AccType == AccountType.AutoLoan)
                        {
                            // Auto loans hide the third row completely and use the same short 60
                            // or 70 height as home loans.
                            control.UpValue = AccountUtils.GetDisplayBalance(control.Account).ToDisplayAmount();
                            control.IsUnderValueAvailable = false;
                            control.UnderValue = "";
                            control.IsShowLiabilityThirdRow = false;
                            control.IsUnder2ValueAvailable = false;


                            if (control.IsEnlarge)
                            {
                                control.HeightRequest = 70;
                            }
                            else
                            {
                                control.HeightRequest = 60;
                            }

                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                            }
                        }
                        else if (control.Account.AccType == AccountType.CreditCard)
                        {
                            // Cards read OutstandingBalance and AvailCreditLimit rather than the
                            // generic balance, and each null becomes the not-available text.
                            control.UpValue = control.ConvertNullorEmptyToNotAvailable(control.Account.OutstandingBalance);
                            control.Under2Value = control.ConvertNullorEmptyToNotAvailable(control.Account.AvailCreditLimit);

                            if (control.IsEnlarge) { control.HeightRequest = 90; }

                            // Cards show the account name in place of the generic account-type
                            // text.
                            control.Accounttype = control.Account.AccName;
                            control.UnderValueTHB = "THB";
                            control.Under2ValueTHB = "THB";
                            control.HeaderLiabilityThirdRow = BrasaRex.Resources.KSEResources.kse_available_credit_limit;

                            // fix display error
                            if (control.Account.IsError())
                            {
                                control.UpValue = OverviewResources.overview_not_available;
                                control.Under2Value = OverviewResources.overview_not_available;
                            }
                        }

                        // Shared check for all liability types: an empty or not-available upper
                        // value hides the amount styling and removes the label margin.
                        if (control.UpValue == OverviewResources.overview_not_available || control.UpValue == "")
                        {
                            control.IsUpperValueAvailable = false;
                            control.UpValue = OverviewResources.overview_not_available;
                            control.UpLabel.Margin = new Thickness(0, 0, 0, 0);
                        }
                        else
                        {
                            control.IsUpperValueAvailable = true;
                        }

                        // Same treatment for the third row; the not-available text is widened
                        // across columns 1 to 3.
                        if (control.Under2Value == OverviewResources.overview_not_available || control.Under2Value == "")
                        {
                            control.IsUnder2ValueAvailable = false;
                            control.Under2Value = OverviewResources.overview_not_available;
                            Grid.SetColumn(control.Under2Label, 1);
                            Grid.SetColumnSpan(control.Under2Label, 3);
                        }
                        else
                        {
                            control.IsUnder2ValueAvailable = true;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
            #endregion
        }

        /// <summary>
        /// Only stores the new value; the asset or liability layout is chosen once, when Account
        /// changes.
        /// </summary>
        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as AssetDetailRow;
            control.IsAsset = (bool)newvalue;
        }

        /// <summary>
        /// Only stores the new value; heights already derived in OnAccountChanged are not
        /// recalculated.
        /// </summary>
        private static void OnIsEnlargeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as AssetDetailRow;
            control.IsEnlarge = (bool)newvalue;
        }

        /// <summary>
        /// Securities rows are forced to be non-expandable and collapsed. For example, AccSubType 1
        /// shows the equity text, and any other value, such as 2, shows the derivatives text.
        /// </summary>
        private static void OnSecuritiesChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as AssetDetailRow;
            control.Securities = (SecuritiesEntity)newvalue;

            control.IsExpandable = false;
            // Setting IsExpand to false drops any expanded state a reused row may still hold.
            control.IsExpand = false;

            if (control.Securities.AccSubType == 1)
            {
                control.Accounttype = BrasaRex.Resources.OverviewResources.overview_accounttype_equity;
            }
            else
            {
                control.Accounttype = BrasaRex.Resources.OverviewResources.overview_accounttype_derivatives;
            }
        }

        /// <summary>
        /// Fills the row from a mutual fund holding. The fund code takes the account-type slot and
        /// the formatted fund number takes the account-number slot. The portfolio value and unit
        /// balance are normalised to the not-available text when missing.
        /// </summary>
        private static void OnMutualFundChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as AssetDetailRow;
            control.Mutualfund = (MutualFundCutomerEntity)newvalue;

            // The fund code takes the account-type slot and the fund name takes the branch header
            // slot.
            control.Accounttype = control.Mutualfund.FundCode;
            control.AccountNo = control.GetDisplayMutualFundNo(control.Mutualfund);
            // UnitBAL is passed to the decimal overload, so null becomes the not-available text,
            // which the check further down also treats as missing.
            control.UnitBalance = control.ConvertNullorEmptyToNotAvailable(control.Mutualfund.UnitBAL);
            control.HeaderBranchNameOrFundName = control.GetFundNameOfMutualFund(control.Mutualfund);
            // TranDateTime is passed to the DateTime overload, so null shows as a dash.
            control.TransDateTime = control.ConvertNullorEmptyToDash(control.Mutualfund.TranDateTime);
            // MaturityDate is an eight-character string parsed by ConvertMarturityDate; a
            // malformed value can throw FormatException here, since this method has no catch.
            control.MaturityDate = control.ConvertMarturityDate(control.Mutualfund.MaturityDate);
            control.UpValue = control.Mutualfund.PortfolioVal.ToDisplayAmount();

            // PortfolioVal formatting may yield an empty string, which is normalised to the
            // not-available text here.
            if (control.UpValue == OverviewResources.overview_not_available || control.UpValue == "")
            {
                control.IsUpperValueAvailable = false;
                control.UpValue = OverviewResources.overview_not_available;
                control.UpLabel.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                control.IsUpperValueAvailable = true;
            }

            // Only the missing case resets the flag and column span; a present unit balance relies
            // on the flag already set elsewhere.
            if (control.UnitBalance == OverviewResources.overview_not_available || control.UnitBalance == "")
            {
                control.UnitBalance = OverviewResources.overview_not_available;
                control.IsUnitBalanceMutualAvailable = false;
                Grid.SetColumn(control.MutualFundUnitBalanceLabel, 1);
                Grid.SetColumnSpan(control.MutualFundUnitBalanceLabel, 3);
            }
        }

        /// <summary>
        /// Null amounts show the localised not-available text; any other value, including zero, is
        /// formatted as an amount.
        /// </summary>
        private string ConvertNullorEmptyToNotAvailable(decimal? input)
        {
            if (input != null)
            {
                return input.ToDisplayAmount();
            }
            else
            {
                return OverviewResources.overview_not_available;
            }
        }

        /// <summary>
        /// Null dates show a dash; present dates use the shared date-string format.
        /// </summary>
        private string ConvertNullorEmptyToDash(DateTime? input)
        {
            if (input != null)
            {
                return input.Value.ToDateStringFormat(0, false);
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Turns a compact eight-character date into the shared display format, for example "
        /// 25122024 " trims to "25122024" and is accepted, while "2512024" has seven characters and
        /// returns "-".
        /// </summary>
        private string ConvertMarturityDate(string input)
        {
            if (input == null)
            {
                return "-";
            }

            // Surrounding whitespace is trimmed before the length check and the substrings below.
            if (input.Trim().Length != 8)
            {
                return "-";
            }

            // The trimmed copy replaces input so that the Substring offsets 0, 2 and 4 count from
            // the first non-space character.
            input = input.Trim();
            DateTime date;
            var dateString = input.Substring(0, 2) + "/" +
                             input.Substring(2, 2) + "/" +
                             input.Substring(4, 4);
            // Expects an eight-character input laid out as day, month, four-digit year, for
            // example "25122024" becomes "25/12/2024"; ParseExact throws FormatException for
            // non-numeric or out-of-range parts, and this method does not catch it.
            date = DateTime.ParseExact(dateString, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            // The parsed date goes through the same ToDateStringFormat(0, false) call as the
            // nullable DateTime overload, so both date sources display alike.
            return date.ToDateStringFormat(0, false);
        }

        /// <summary>
        /// Null, empty or whitespace-only strings all show as a dash.
        /// </summary>
        private string ConvertNullorEmptyToDash(string input)
        {
            if (String.IsNullOrWhiteSpace(input))
            {
                return "-";
            }
            else
            {
                return input;
            }
        }
        private String GetFundNameOfMutualFund(MutualFundCutomerEntity fund)
        {
            // With Thai selected, the Thai fund name is preferred and the English one is the
            // fallback; otherwise the order is reversed, and a dash is shown when both are empty.
            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                // A null fund throws on the first property access, and the catch turns that into
                // "-".
                try
                {
                    if (!String.IsNullOrEmpty(fund.FundNameTH))
                    {
                        // Only trailing whitespace is removed, so "Fund A   " becomes "Fund A"; a
                        // name made only of spaces passes the empty check and returns an empty
                        // string, not a dash.
                        return fund.FundNameTH.TrimEnd();
                    }
                    else if (!String.IsNullOrEmpty(fund.FundNameEN))
                    {
                        return fund.FundNameEN.TrimEnd();
                    }
                    else
                    {
                        return "-";
                    }

                }
                catch (Exception ex)
                {
                    return "-";
                }
            }
            else
            {

                try
                {
                    if (!String.IsNullOrEmpty(fund.FundNameEN))
                    {
                        return fund.FundNameEN.TrimEnd();
                    }
                    else if (!String.IsNullOrEmpty(fund.FundNameTH))
                    {
                        return fund.FundNameTH.TrimEnd();
                    }
                    else
                    {
                        return "-";
                    }

                }
                catch (Exception ex)
                {
                    return "-";
                }




            }

        }

        /// <summary>
        /// InitializeComponent must run first because it creates the named elements, UpLabel,
        /// UnderLabel, Under2Label and MutualFundUnitBalanceLabel, that the change callbacks later
        /// reposition.
        /// </summary>
        public AssetDetailRow()
        {
            InitializeComponent();

            // Font enlargement is read once when the row is built; the height branches in
            // OnAccountChanged read IsEnlarge, so it must be set before Account is bound.
            IsEnlarge = BrasaRex.SAL.PrinoMex.Current.EnlargeFont;
            // Starts the row in the non-fixed layout until an account of type Fixed or MutualFund
            // sets it.
            IsFixed = false;



            // Initial height uses the field defaults of 78 collapsed and 170 expanded;
            // OnAccountChanged changes these fields later but does not reapply HeightRequest for
            // the expanded case.
            if (IsExpand)
            {
                // These three expanded values match those OnIsExpandChanged applies, plus the
                // expanded height.
                SpacingHeight = 20;
                HeightRequest = expandedHeight;
                DropDownImage = _dropDownUpImage;
            }
            else
            {
                SpacingHeight = 0;

                // For a new row this is 78, because no account has been bound yet to change
                // collapsedHeight.
                HeightRequest = collapsedHeight;

                DropDownImage = _dropDownDownImage;
            }
        }

        /// <summary>
        /// Formats a fund account number for display. The fund itself is dereferenced with no null
        /// check, so a null argument throws.
        /// </summary>
        private String GetDisplayMutualFundNo(MutualFundCutomerEntity mutualfund)
        {
            // A null number shows as an empty string, not as a dash or the not-available text.
            if (mutualfund.MFAccountNo == null)
            {
                return "";
            }

            // A ten-character number is grouped 3-1-5-1, for example "1234567890" becomes
            // "123-4-56789-0"; any other length is shown unchanged.
            if (mutualfund.MFAccountNo.Length == 10)
            {
                return mutualfund.MFAccountNo.Substring(0, 3) + "-" +
                    mutualfund.MFAccountNo.Substring(3, 1) + "-" +
                    mutualfund.MFAccountNo.Substring(4, 5) + "-" +
                    mutualfund.MFAccountNo.Substring(9, 1);
            }
            else
            {
                return mutualfund.MFAccountNo;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Expansion toggles only for expandable rows, but ItemTapped is raised for every tap
            // regardless.
            if (IsExpandable)
            {
                // Toggles on the current state; Collapse ignores the tap while an animation is
                // still running.
                if (IsExpand)
                {
                    Collapse();
                }
                else
                {
                    Expand();
                }
            }

            ItemTapped?.Invoke(this, e);
        }

        /// <summary>
        /// Set to true when Collapse starts and cleared in its finished callback; Collapse returns
        /// at once while it is true.
        /// </summary>
        bool animating = false;

        private void Collapse()
        {
            // Guards against a second tap starting another "collapse" animation while one is still
            // running; animating is cleared only in the finished callback.
            if (animating)
                return;

            animating = true;

            // Spacing shrinks from the expanded 20 to 0, matching the values OnIsExpandChanged
            // sets for each state.
            Animation spacingHeightAnimation =
                new Animation(d => SpacingHeight = d, 20, 0, Easing.Linear);

            // Animates from the current laid-out Height minus 40 down to collapsedHeight, so the
            // start point depends on the measured height rather than on expandedHeight.
            Animation heightRequestAnimation =
                new Animation(d => HeightRequest = d, Height - 40, collapsedHeight, Easing.Linear);

            // The animation runs d from 0 to 1 and writes 1 - d, so ExpOpacity fades from 1 to 0
            // over the same 250 ms as the height.
            Animation expOpacityAnimation =
                new Animation(d => ExpOpacity = 1 - d, 0, 1, Easing.Linear);

            // All three children span 0 to 1 of the parent, so spacing, height and opacity change
            // together over the same 250 ms.
            var parentAnimation = new Animation();
            parentAnimation.Add(0, 1, spacingHeightAnimation);
            parentAnimation.Add(0, 1, heightRequestAnimation);
            parentAnimation.Add(0, 1, expOpacityAnimation);

            // Runs at a 16 ms frame rate for 250 ms; IsExpand is only set to false in the finished
            // callback, so the arrow image and opacity handlers fire after the height has already
            // shrunk.
            parentAnimation.Commit(this, "collapse", 16, 250, Easing.Linear,
                (d, b) =>
                {
                    // Setting IsExpand here, after the animation, keeps the row counted as
                    // expanded until the height has finished shrinking; animating is cleared in
                    // the same callback.
                    IsExpand = false;
                    animating = false;
                });
        }
    }
}
