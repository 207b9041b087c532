/*
 * Carries the fields of one fund or account transaction between layers, plus a list wrapper that
 * adds error details. TransactionFundEntity exposes each value through a property over a private
 * field, or through an auto-property for some members. No setter validates, converts or raises
 * change notifications, so related values are only as consistent as the caller makes them.
 * TransactionFundList starts with an empty Transaction list and pairs it with ErrorCode and
 * ErrorMessage.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TransactionFundEntity : BaseEntity
    {
        /// <summary>
        /// _recurringType and _transactionType are not declared nullable, unlike _tranState, so
        /// they start at their types' defaults rather than at a nullable null.
        /// </summary>
        private RecurringType _recurringType;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private string _sessionKey;
        private TransactionType _transactionType;
        private string _frBankCode;
        private string _frAccNo;
        private string _frAccNum;
        private string _frAccNameTH;
        private string _frAccNameEN;
        /// <summary>
        /// Balances, amounts and fees are decimal?, so an unset value stays null and remains
        /// distinct from a real zero.
        /// </summary>
        private decimal? _frLedgerBal;
        private decimal? _frAvailBal;
        private decimal? _frInterest;
        private decimal? _portfolioVal;
        private decimal? _unitBAL;
        private string _toBankCode;
        private string _toAccNo;
        private string _toAccNum;
        private string _toAccNameTH;
        private string _toAccNameEN;
        private decimal? _toLedgerBal;
        private decimal? _toAvailBal;
        private decimal? _toInterest;
        private string _toSMSLang;
        private string _toSMSNumber;
        private string _toEmail;
        private decimal? _amount;
        /// <summary>
        /// _sellAll, _riskHigher and _acceptRisk are bool?, which gives three states: true, false,
        /// and null for never set.
        /// </summary>
        private bool? _sellAll;
        private decimal? _reserve;
        private decimal? _reserve2;
        private decimal? _commissionFee;
        private decimal? _trasactionFee;
        private decimal? _transferFee;
        private TransactionState? _tranState;
        private string _billerCode;
        private string _ref1;
        private string _ref2;
        private string _ref3;
        private int? _fixedDepType;
        private string _frFundBankCode;
        private DateTime? _tranDateTime;
        private string _frFundAccNo;
        private string _frFundAccNameTH;
        private string _frFundAccNameEN;
        private decimal? _frFundPayment;
        private decimal? _frFundValue;
        private string _toFundBankCode;
        private string _toFundAccNo;
        private string _toFundAccNameTH;
        private string _toFundAccNameEN;
        private decimal? _toFundPayment;
        private decimal? _toFundValue;
        private string _fundHolderAccNo;
        private string _refNo;
        private string _functionName;
        private string _cifid;
        private string _username;
        private string _errorMutualFunds;
        private bool? _riskHigher;
        private bool? _acceptRisk;
        private string _language;
        private string _ipaddress;
        private string _fundHolderAccName;
        private string _rspRefNo;
        private DateTime? _warningTime;
        private string _warningMessage;
        private DateTime? _confirmDateTime;
        private string _confirmMessage;
        /// <summary>
        /// _firstEffectiveDate is kept as a string, so no date parsing or validation happens here,
        /// unlike the DateTime? fields.
        /// </summary>
        private string _firstEffectiveDate;
        private string _QRCimagevalue;

        /// <summary>
        /// Compact one-line wrappers; like the wrappers below, they store and return the field
        /// value unchanged.
        /// </summary>
        public string RSPRefNo { get { return _rspRefNo; } set { _rspRefNo = value; } }
        public string Language { get { return _language; } set { _language = value; } }
        public string IPAddress { get { return _ipaddress; } set { _ipaddress = value; } }

        public RecurringType RecurringType
        {
            get { return _recurringType; }
            set { _recurringType = value; }

        }

        /// <summary>
        /// An auto-property with no matching private field and no link to RecurringType; setting
        /// one does not change the other.
        /// </summary>
        public string subRecurring { get; set; }
        /// <summary>
        /// StartDate and EndDate are independent; nothing here checks that EndDate falls after
        /// StartDate or that either one is set.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        public TransactionType TransactionType
        {
            get { return _transactionType; }
            set { _transactionType = value; }
        }
        /// <summary>
        /// The Fr and To groups mirror each other: each side has a bank code, two account
        /// identifiers, two names, balances and interest.
        /// </summary>
        public string FrBankCode
        {
            get { return _frBankCode; }
            set { _frBankCode = value; }
        }

        /// <summary>
        /// FrAccNo and FrAccNum are separate fields; setting one leaves the other as it was, and
        /// ToAccNo and ToAccNum behave the same way.
        /// </summary>
        public string FrAccNo
        {
            get { return _frAccNo; }
            set { _frAccNo = value; }
        }

        public string FrAccNum
        {
            get { return _frAccNum; }
            set { _frAccNum = value; }
        }

        public string FrAccNameTH
        {
            get { return _frAccNameTH; }
            set { _frAccNameTH = value; }
        }
        public string FrAccNameEN
        {
            get { return _frAccNameEN; }
            set { _frAccNameEN = value; }
        }
        /// <summary>
        /// Ledger and available balances are stored exactly as given; no relation between them, or
        /// to Amount, is enforced.
        /// </summary>
        public decimal? FrLedgerBal
        {
            get { return _frLedgerBal; }
            set { _frLedgerBal = value; }
        }
        public decimal? FrAvailBal
        {
            get { return _frAvailBal; }
            set { _frAvailBal = value; }
        }

        public decimal? FrInterest
        {
            get { return _frInterest; }
            set { _frInterest = value; }
        }

        public decimal? PortfolioVal
        {
            get { return _portfolioVal; }
            set { _portfolioVal = value; }
        }

        public decimal? UnitBAL
        {
            get { return _unitBAL; }
            set { _unitBAL = value; }
        }

        public string ToBankCode
        {
            get { return _toBankCode; }
            set { _toBankCode = value; }
        }

        public string ToAccNo
        {
            get { return _toAccNo; }
            set { _toAccNo = value; }
        }

        public string ToAccNum
        {
            get { return _toAccNum; }
            set { _toAccNum = value; }
        }
        public string ToAccNameTH
        {
            get { return _toAccNameTH; }
            set { _toAccNameTH = value; }
        }

        public string ToAccNameEN
        {
            get { return _toAccNameEN; }
            set { _toAccNameEN = value; }
        }
        public decimal? ToLedgerBal
        {
            get { return _toLedgerBal; }
            set { _toLedgerBal = value; }
        }
        public decimal? ToAvailBal
        {
            get { return _toAvailBal; }
            set { _toAvailBal = value; }
        }

        public decimal? ToInterest
        {
            get { return _toInterest; }
            set { _toInterest = value; }
        }

        /// <summary>
        /// Contact details for the receiving side are plain strings with no format check.
        /// </summary>
        public string ToSMSLang
        {
            get { return _toSMSLang; }
            set { _toSMSLang = value; }
        }
        public string ToSMSNumber
        {
            get { return _toSMSNumber; }
            set { _toSMSNumber = value; }
        }
        public string ToEmail
        {
            get { return _toEmail; }
            set { _toEmail = value; }
        }
        /// <summary>
        /// Accepts any decimal, including zero or negative; no sign or limit check is made here.
        /// </summary>
        public decimal? Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public decimal? Reserve
        {
            get { return _reserve; }
            set { _reserve = value; }
        }
        public decimal? Reserve2
        {
            get { return _reserve2; }
            set { _reserve2 = value; }
        }
        /// <summary>
        /// CommissionFee, TrasactionFee and TransferFee are kept apart; nothing in this class
        /// totals them or adds them to Amount.
        /// </summary>
        public decimal? CommissionFee
        {
            get { return _commissionFee; }
            set { _commissionFee = value; }
        }
        public decimal? TrasactionFee
        {
            get { return _trasactionFee; }
            set { _trasactionFee = value; }
        }
        public decimal? TransferFee
        {
            get { return _transferFee; }
            set { _transferFee = value; }
        }
        /// <summary>
        /// Nullable, so null can stand for a transaction whose state was never assigned, separate
        /// from every declared state.
        /// </summary>
        public TransactionState? TranState
        {
            get { return _tranState; }
            set { _tranState = value; }
        }
        public string SessionKey
        {
            get { return _sessionKey; }
            set { _sessionKey = value; }
        }

        public string BillerCode
        {
            get { return _billerCode; }
            set { _billerCode = value; }
        }
        /// <summary>
        /// Ref1 to Ref3 are independent strings; null or blank references are accepted.
        /// </summary>
        public string Ref1
        {
            get { return _ref1; }
            set { _ref1 = value; }
        }
        public string Ref2
        {
            get { return _ref2; }
            set { _ref2 = value; }
        }
        public string Ref3
        {
            get { return _ref3; }
            set { _ref3 = value; }
        }

        public int? FixedDepType
        {
            get { return _fixedDepType; }
            set { _fixedDepType = value; }
        }

        public string ErrorMutualFunds
        {
            get { return _errorMutualFunds; }
            set { _errorMutualFunds = value; }
        }

        public string FunctionName
        {
            get { return _functionName; }
            set { _functionName = value; }
        }


        /// <summary>
        /// Not filled automatically; it holds only whatever the caller sets, or null.
        /// </summary>
        public DateTime? TranDateTime
        {
            get { return _tranDateTime; }
            set { _tranDateTime = value; }
        }

        /// <summary>
        /// The FrFund and ToFund groups repeat the account pattern for fund holdings, with payment
        /// and value amounts in place of balances.
        /// </summary>
        public string FrFundAccNo
        {
            get { return _frFundAccNo; }
            set { _frFundAccNo = value; }
        }
        public string FrFundAccNameTH
        {
            get { return _frFundAccNameTH; }
            set { _frFundAccNameTH = value; }
        }
        public string FrFundAccNameEN
        {
            get { return _frFundAccNameEN; }
            set { _frFundAccNameEN = value; }
        }

        public decimal? FrFundPayment
        {
            get { return _frFundPayment; }
            set { _frFundPayment = value; }
        }
        public decimal? FrFundValue
        {
            get { return _frFundValue; }
            set { _frFundValue = value; }
        }

        public string ToFundAccNo
        {
            get { return _toFundAccNo; }
            set { _toFundAccNo = value; }
        }
        public string ToFundAccNameTH
        {
            get { return _toFundAccNameTH; }
            set { _toFundAccNameTH = value; }
        }
        public string ToFundAccNameEN
        {
            get { return _toFundAccNameEN; }
            set { _toFundAccNameEN = value; }
        }

        public decimal? ToFundPayment
        {
            get { return _toFundPayment; }
            set { _toFundPayment = value; }
        }
        public decimal? ToFundValue
        {
            get { return _toFundValue; }
            set { _toFundValue = value; }
        }
        public string RefNo
        {
            get { return _refNo; }
            set { _refNo = value; }
        }

        public string FundHolderAccNo
        {
            get { return _fundHolderAccNo; }
            set { _fundHolderAccNo = value; }
        }

        /// <summary>
        /// Null is neither true nor false here, so a test such as SellAll == true treats an unset
        /// value as false.
        /// </summary>
        public bool? SellAll
        {
            get { return _sellAll; }
            set { _sellAll = value; }
        }

        public string FrFundBankCode
        {
            get { return _frFundBankCode; }
            set { _frFundBankCode = value; }
        }
        public string ToFundBankCode
        {
            get { return _toFundBankCode; }
            set { _toFundBankCode = value; }
        }

        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }
        public string CIFID
        {
            get { return _cifid; }
            set { _cifid = value; }
        }
        /// <summary>
        /// RiskHigher and AcceptRisk have the same three-state behaviour; == true tests treat null
        /// as false.
        /// </summary>
        public bool? RiskHigher
        {
            get { return _riskHigher; }
            set { _riskHigher = value; }
        }
        public bool? AcceptRisk
        {
            get { return _acceptRisk; }
            set { _acceptRisk = value; }
        }
        /// <summary>
        /// An auto-property kept separately from UnitBAL; setting one does not update the other.
        /// </summary>
        public decimal? UnitAmount { get; set; }

        /// <summary>
        /// DateOut and DateReceive are auto-properties stored apart from TranDateTime, so they can
        /// differ from it.
        /// </summary>
        public DateTime? DateOut { get; set; }

        public string FundHolderAccName
        {
            get { return _fundHolderAccName; }
            set { _fundHolderAccName = value; }
        }

        public DateTime? DateReceive { get; set; }
        public string ValueToggle { get; set; }

        public string EDCTXNCode { get; set; }
        public string RefOTP { get; set; }


        /// <summary>
        /// Warning and confirmation values are set independently; for example, a WarningMessage can
        /// be present while WarningTime is null, and the reverse.
        /// </summary>
        public DateTime? WarningTime
        {
            get { return _warningTime; }
            set { _warningTime = value; }
        }
        public string WarningMessage
        {
            get { return _warningMessage; }
            set { _warningMessage = value; }
        }
        public DateTime? ConfirmDateTime
        {
            get { return _confirmDateTime; }
            set { _confirmDateTime = value; }
        }
        public string ConfirmMessage { get; set; }

        /// <summary>
        /// Returned exactly as stored; how the string is formatted as a date is left to the code
        /// that sets and reads it.
        /// </summary>
        public string FirstEffectiveDate {
            get { return _firstEffectiveDate; }
            set { _firstEffectiveDate = value; }
        }
        /// <summary>
        /// Holds the value as a plain string; no decoding or image creation happens in this class.
        /// </summary>
        public string QRCimagevalue { get { return _QRCimagevalue; } set { _QRCimagevalue = value; }  }
    }

    /// <summary>
    /// Unlike TransactionList, this wrapper does not derive from TotalRecords and carries its own
    /// ErrorCode and ErrorMessage.
    /// </summary>
    public class TransactionFundList
    {
        private List<TransactionFundEntity> _transactionEntity;
        private string _errorCode;
        private string _errorMessage;

        /// <summary>
        /// Creating the empty list here lets callers add to or enumerate Transaction right after
        /// construction without a null check.
        /// </summary>
        public TransactionFundList()
        {
            _transactionEntity = new List<TransactionFundEntity>();
        }

        /// <summary>
        /// The setter replaces the list reference outright, so assigning null brings back the null
        /// case the constructor avoided.
        /// </summary>
        public List<TransactionFundEntity> Transaction
        {
            get { return _transactionEntity; }
            set { _transactionEntity = value; }
        }

        /// <summary>
        /// ErrorCode and ErrorMessage are independent strings; setting them does not clear or
        /// otherwise change Transaction.
        /// </summary>
        public string ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
    }

  
}
