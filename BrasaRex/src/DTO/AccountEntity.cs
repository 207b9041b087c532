/*
 * A flat data object for one customer account of many kinds: deposit, cards, loans, funds, points,
 * securities, cooperative and travel card. Most members are plain auto-properties that
 * Newtonsoft.Json fills or writes. Only the four display properties in the display block raise
 * PropertyChanged, through NotifyPropertyChanged, so bound Xamarin.Forms views refresh only when
 * those four change. The cooperative block puts JSON-ignored non-nullable wrappers over nullable
 * flags and the biller id. Two computed ImageSource getters build a logo from Biller_LogoPath and
 * fall back to an embedded resource.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrasaRex.DTO.TravelCard;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class AccountEntity : BaseEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// These two are public fields, not properties, so they cannot raise change notification
        /// and default to null until assigned.
        /// </summary>
        public AutoLoanList AutoLoanList;
        public SecuritiesList SecuritiesList;

        public int AccID { get; set; }
        public string CustID { get; set; }
        public AccountManageType AccountManageType { get; set; }
        public AccountGroup AccGroup { get; set; }
        public bool? PrimaryAcc { get; set; }
        public string BankCode { get; set; }
        public string AccNo { get; set; }
        public AccountType AccType { get; set; }
        public string AccNickName { get; set; }
        public string AccName { get; set; }
        public decimal? LedgerBal { get; set; }
        public decimal? AvailBal { get; set; }
        public string AccDetail { get; set; }
        public string ToSMS { get; set; }
        public string ToEmail { get; set; }
        public AccountStatus AccStatus { get; set; }
        public string VipCode { get; set; }
        public string OrgID { get; set; }
        public string BusinessID { get; set; }
        public string otpRefNo { get; set; }
        public DateTime PaymentDueDate { get; set; }
        /// <summary>
        /// mutualFundCustList and MutualFundList are separate properties of the same type, so
        /// assigning one leaves the other unchanged.
        /// </summary>
        public MutualFundCutomerList mutualFundCustList { get; set; }
        public MutualFundCutomerList MutualFundList { get; set; }
        public StatementList StatementList { get; set; }
        public DateTime? CardExpiredDate { get; set; }
        public decimal? CreditLimit { get; set; }
        public decimal? AvailCreditLimit { get; set; }
        public bool? IsLoanCard { get; set; }
        public decimal? CardLoanAvaiLimit { get; set; }
        public decimal? CardLoanBalance { get; set; }
        public string BillerCode { get; set; }
        public decimal? CreditUse { get; set; }
        public decimal? MinimumPayment { get; set; }
        public decimal? AmountLastPayment { get; set; }
        public string CardNameEN { get; set; }
        public string CardNameTH { get; set; }
        public string CardRank { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? StmDate { get; set; }
        public DateTime? DueDate { get; set; }
        public bool? IsOverDue { get; set; }
        public int? CardPoint { get; set; }
        public decimal? CardCash { get; set; }
        public string BlockCode { get; set; }
        public string BlockCode1 { get; set; }
        public string BlockCode2 { get; set; }
        public decimal? OutstandingPrincipal { get; set; }
        public decimal? LoanLimit { get; set; }
        public decimal? Interest { get; set; }
        public decimal? Reserve { get; set; }
        public decimal? Reserve2 { get; set; }
        public int? LoanPeriod { get; set; }
        public DateTime? ScheduledDate { get; set; }
        /// <summary>
        /// These plain display strings do not notify. DisplayAccountNoPropertyChanged and
        /// DisplayAccountTypePropertyChanged below are separate backing values, so setting one pair
        /// does not update the other.
        /// </summary>
        public string DisplayAccountNo { get; set; }
        public string DisplayAccountType { get; set; }

        /// <summary>
        /// Three separate image slots with no notification. Bound views see changes only through
        /// DisplayCardImagePropertyChanged.
        /// </summary>
        public ImageSource DisplayCardImageDefault { get; set; }

        public ImageSource DisplayCardImage { get; set; }
        public ImageSource DisplayCardImageURL { get; set; }

        public DateTime? NextPaymentDate { get; set; }
        public decimal? TotalPaymentDue { get; set; }
        public string TranRefCode { get; set; }

        public string RequestID { get; set; }

        /// <summary>
        /// The OTP array is held as given, and may be null or empty.
        /// </summary>
        public string[] OTP { get; set; }

        public bool IsVerify { get; set; }

        public string CorpAccount { get; set; }

        public string UserID { get; set; }

        // Additional Account Property

        public int? AccSubType { get; set; }
        public decimal? CashLimit { get; set; }
        /// <summary>
        /// Typed as nullable DateTime despite its name, so no string parsing happens here.
        /// </summary>
        public DateTime? PaymentDateStr { get; set; }
        public DateTime? DateLastPayment { get; set; }
        public decimal? OutstandingBalance { get; set; }
        public decimal? MinimumAmountDue { get; set; }

        public decimal? CardCreditLimit { get; set; }
        public decimal? CashCreditLimit { get; set; }

        public decimal? CardCurrentBalance { get; set; }
        public decimal? CashCurrentBalance { get; set; }

        public decimal? CardCreditLeft { get; set; }
        public decimal? CashCreditLeft { get; set; }

        public string CardCitizenID { get; set; }

        ////Credit Card
        public string SellAccNo { get; set; }
        public string SellAccName { get; set; }
        public decimal? SellAccAvailBal { get; set; }
        public string ShareFlagBill { get; set; }
        public string ShareFlagUnBill { get; set; }
        public decimal? ShareBalanceBill { get; set; }
        public decimal? ShareBalanceUnBill { get; set; }

        public string CurrencyCode { get; set; }
        public string ImagePath { get; set; }
        public bool? IsJointAccount { get; set; }
        public bool? IsFCD { get; set; }
        public string CardNumber { get; set; }
        public string RegisterDate { get; set; }

        public string AccNameEN { get; set; }
        public string BankNameEN { get; set; }
        public string BankNameTH { get; set; }

        ////Starting here for The ONE Account
        public string TheOneCardNumber { get; set; }
        public int? TheOneBalancePoints { get; set; }
        public DateTime? TheOneExpiringDate { get; set; }
        public int? TheOneExpiringPoints { get; set; }
        public int? TheOneTotalPoint { get; set; }

        public bool? ShareFlagKFC { get; set; }

        public string BranchName { get; set; }

        public bool IsPromptPay { get; set; }

        /// <summary>
        /// Declared with set before get, which has no effect on behavior.
        /// </summary>
        public string FileNameContact { set; get; }
        public string NameContact { set; get; }

        public string favid { set; get; }

        public int mode { set; get; }

        public int? FavType { get; set; }

        public LoanType LoanType { get; set; }

        public string DisplayDetailRobo { get; set; }

        //Securities
        public bool isSelect { get; set; }

        /////DISPLAY FIELD

        private ImageSource __DisplaySelected;
        /// <summary>
        /// Each set stores the value and then raises PropertyChanged named DisplaySelected, even
        /// when the new value equals the old one.
        /// </summary>
        public ImageSource DisplaySelected
        {
            get { return __DisplaySelected; }
            set
            {
                __DisplaySelected = value;
                NotifyPropertyChanged();
            }
        }

        private ImageSource _DisplayCardImagePropertyChanged;
        /// <summary>
        /// Same pattern as DisplaySelected. This is the only card image member whose changes reach
        /// bound views.
        /// </summary>
        public ImageSource DisplayCardImagePropertyChanged
        {
            get { return _DisplayCardImagePropertyChanged; }
            set
            {
                _DisplayCardImagePropertyChanged = value;
                NotifyPropertyChanged();
            }
        }

        private string _DisplayAccountTypePropertyChanged;

        /// <summary>
        /// Notifying counterpart to DisplayAccountType. The two hold their values separately.
        /// </summary>
        public string DisplayAccountTypePropertyChanged
        {
            get { return _DisplayAccountTypePropertyChanged; }
            set
            {
                _DisplayAccountTypePropertyChanged = value;
                NotifyPropertyChanged();
            }
        }


        private string _DisplayAccountNoPropertyChanged;

        /// <summary>
        /// Notifying counterpart to DisplayAccountNo. Writing here raises PropertyChanged with the
        /// name DisplayAccountNoPropertyChanged.
        /// </summary>
        public string DisplayAccountNoPropertyChanged
        {
            get { return _DisplayAccountNoPropertyChanged; }
            set
            {
                _DisplayAccountNoPropertyChanged = value;
                NotifyPropertyChanged();
            }
        }

        //END DISPLAY FIELD

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name, so the four display
        /// setters pass no argument. A manual call without a name would send an empty string.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is null and the call does nothing, so setting display
            // values before binding is harmless.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public DateTime? StatementDate { get; set; }

        public DateTime? PreviousBillDate { get; set; }

        public string ServiceCode { get; set; }

        public string ACRef1 { get; set; }

        public decimal? TotalBalanceDue { get; set; }

        public decimal? PrevTotalBalanceDue { get; set; }

        public string Ref_CR038 { get; set; }

        public string BranchNameEN { get; set; }
        public string BranchCode { get; set; }

        //FUND
        public int? MF_ACC_STATUS { set; get; }
        public string MFStatusMessageTH { set; get; }
        public string MFStatusMessageEN { set; get; }

        //YELLOWPOINT
        public string EmbossedName { get; set; }

        //AUTOLOAN
        public DateTime? ContractDate { set; get; }
        public DateTime? CurrentMaturity { set; get; }
        public decimal? PayOff { set; get; }
        public decimal? CollectionFee { set; get; }
        public decimal? FeesDue { set; get; }
        public string IntervalCode { set; get; }
        public decimal? PaySum { set; get; }

        public string ButtonDisplay { set; get; }

        public bool? IsNDIDClosed { set; get; }

        public string PromptPayID { get; set; }

        ///FIELD INDICATE THAT IS THE INSURANCE OR NOT
        public bool IsInsurance { set; get; }

        #region Travel Card Field

        //card field
        [JsonProperty("CardStatus")]
        public CardStatus CardStatus { get; set; }

        /// <summary>
        /// The JSON names match the property names, so these attributes do not rename anything.
        /// </summary>
        [JsonProperty("CardFlag")] public bool CardFlag { set; get; }

        public bool HasCard { get; set; }

        #endregion

        /// <summary>
        /// Defaults to true, so an object built without this value from JSON or code shows its left
        /// display part.
        /// </summary>
        public bool isShowDisplayLeft { get; set; } = true;

        /// <summary>
        /// The default card names start as empty strings rather than null, so string operations on
        /// them do not need a null check until someone assigns null.
        /// </summary>
        public string CardNameDefaultEN { get; set; } = "";
        public string CardNameDefaultTH { get; set; } = "";

        #region Coop

        public bool? IsRegistered { set; get; }

        public string AccShortName { set; get; }

        /// <summary>
        /// Each bool wrapper below is JsonIgnore, so only the nullable flag beneath it is
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public bool IsCoopAccount
        {
            // Both null and false read as false. For example, a JSON payload without IsCoop makes
            // IsCoopAccount false.
            get => IsCoop == true;
            // Writing through the wrapper always stores a non-null value, so after any set IsCoop
            // is never null again.
            set => IsCoop = value;
        }

        [JsonIgnore]
        public bool IsCoopLoanAccount
        {
            get => IsCoopLoan == true;
            set => IsCoopLoan = value;
        }

        [JsonIgnore]
        public bool IsCoopDepositAccount
        {
            get => IsCoopDeposit == true;
            set => IsCoopDeposit = value;
        }

        [JsonIgnore]
        public bool IsCoopCommonLoanAccount
        {
            get => IsCoopOrdinaryLoan == true;
            set => IsCoopOrdinaryLoan = value;
        }

        [JsonIgnore]
        public bool IsAllowCommonLoanMenu
        {
            get => IsAllowCommonLoan == true;
            set => IsAllowCommonLoan = value;
        }

        /// <summary>
        /// Maps a missing BillerId to -1 so callers get a plain int. A null BillerId reads as -1,
        /// but setting -1 stores -1 rather than null.
        /// </summary>
        [JsonIgnore]
        public int CoopBillerId
        {
            get => BillerId ?? -1;
            set => BillerId = value;
        }

        public bool? IsCoop { get; set; }

        public bool? IsCoopLoan { get; set; }

        public bool? IsCoopDeposit { get; set; }

        public bool? IsCoopOrdinaryLoan { get; set; }

        public bool? IsAllowCommonLoan { get; set; }

        /// <summary>
        /// This nullable value is what serializes. CoopBillerId is only an ignored view over it.
        /// </summary>
        public int? BillerId { set; get; }

        public string CoopCode { get; set; }

        public decimal? DepositBalance { get; set; }

        public decimal? DepositAvail { get; set; }

        public string Biller_Name_TH { get; set; }

        public string Biller_Name_Eng { get; set; }

        public string Biller_LogoPath { get; set; }

        public decimal? CommonLimitAmount { get; set; }

        public decimal? EmergencyLimitAmount { get; set; }

        /// <summary>
        /// The internal setters let only code in this assembly assign the type names. Outside
        /// callers can read them only.
        /// </summary>
        public string AccTypeNameTH { internal set; get; }
        public string AccTypeNameEN { internal set; get; }

        /// <summary>
        /// Computed on every read and never stored, so each access builds a new ImageSource. The
        /// name is kept as declared, since bindings refer to it.
        /// </summary>
        [JsonIgnore]
        public ImageSource DisplayBillerLogoOnSelectionPanal
        {
            get
            {
                // Stays null only until one of the three branches below assigns it, so the getter
                // never returns null.
                ImageSource source = null;

                try
                {
                    // Only a path that passes the IsNullOrEmptyOrWhiteSpace test is turned into a
                    // Uri. Otherwise the circle coop resource is used.
                    if (!Biller_LogoPath.IsNullOrEmptyOrWhiteSpace())
                    {
                        // The Uri constructor throws on a relative or malformed string. For
                        // example, "logo.png" lands in the catch and yields the embedded resource
                        // instead. CachingEnabled lets repeated reads reuse the downloaded image.
                        source = new UriImageSource
                        {
                            Uri = new Uri(Biller_LogoPath),
                            CachingEnabled = true
                        };
                    }
                    else
                    {
                        //When no biller logo
                        source =
                            ImageSource.FromResource(
                                "BrasaRex.Images.Coop.circle_coop_accountX3.png");
                    }
                }
                catch (Exception)
                {
                    //when exception
                    source =
                        ImageSource.FromResource(
                            "BrasaRex.Images.Coop.circle_coop_accountX3.png");
                }

                // The catch turns every exception into the same fallback, so callers never see an
                // exception from this getter.
                return source;
            }
        }

        /// <summary>
        /// Same logic as DisplayBillerLogoOnSelectionPanal but with a different fallback resource.
        /// A change to the URL handling needs to be made in both getters.
        /// </summary>
        [JsonIgnore]
        public ImageSource DisplayBillerLogoInPreview
        {
            get
            {
                ImageSource source = null;

                try
                {
                    // Same blank-path test as the selection panel getter. A blank path goes
                    // straight to the preview icon resource.
                    if (!Biller_LogoPath.IsNullOrEmptyOrWhiteSpace())
                    {
                        source = new UriImageSource
                        {
                            Uri = new Uri(Biller_LogoPath),
                            CachingEnabled = true
                        };
                    }
                    else
                    {
                        //When no biller logo
                        source =
                            ImageSource.FromResource(
                                "BrasaRex.Images.Coop.Coop_account_iconX3.png");
                    }
                }
                catch (Exception)
                {
                    //when exception
                    source =
                        ImageSource.FromResource(
                            "BrasaRex.Images.Coop.Coop_account_iconX3.png");
                }

                // Returns either a cached remote image or the preview icon resource, never null.
                return source;
            }
        }

        #endregion
        /// <summary>
        /// Plain flag with no notification. It defaults to false when absent from the payload.
        /// </summary>
        public bool IsMaintenance { get; set; }

        public string AutomationIdSetLabelUnitHolder { get; set; }
        public string AutomationIdSetDropDownUnitHolder { get; set; }

        /// <summary>
        /// Unit-holder account fields: the holder's name in each language and "1" when a sales
        /// person is recorded for the account.
        /// </summary>
        public string NameEN { get; set; }
        public string NameTH { get; set; }
        public string HaveSales { get; set; }
    }
}
