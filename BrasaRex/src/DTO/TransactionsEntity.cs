/*
 * Carries one banking transaction through many flows: source and destination accounts, amount and
 * fees, biller references, OTP, scheduling, points, loans, receipt delivery, bill-payment
 * responses and mutual fund orders. Nearly every member passes straight through to a private
 * field, with no validation or cross-field logic, so callers must keep related values consistent.
 * Four fee fields start at 0.00m; EAIBillerServiceType starts as ""; other nullable members start
 * as null.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TransactionsEntity : BaseEntity
    {
        /// <summary>
        /// Stays null until the transaction has been given an id.
        /// </summary>
        private int? _tranID;
        /// <summary>
        /// An enum field that isn't nullable, so it starts at the enum's zero value.
        /// </summary>
        private RecurringType _recurringType;
        /// <summary>
        /// Nullable range bounds. Nothing here checks that the start date comes before the end
        /// date.
        /// </summary>
        private DateTime? _startDate, _endDate;
        private DateTime? _tranDateTime;
        private string _sessionKey;

        /// <summary>
        /// Like the recurring type, this starts at the enum's zero value when no flow sets it.
        /// </summary>
        private TransactionType _transactionType;

        private string _mobileOTP;
        /// <summary>
        /// Source account details, with separate Thai and English names.
        /// </summary>
        private string _frBankCode, _frAccNo, _frAccNameTH, _frAccNameEN;
        /// <summary>
        /// Source balances and interest stay null until loaded.
        /// </summary>
        private decimal? _frLedgerBal, _frAvailBal, _frInterest;

        private string _toBankCode, _toAccNo, _toAccNameTH, _toAccNameEN;
        private int? _toAccType;
        private decimal? _toLedgerBal, _toAvailBal, _toInterest;
        private string _toSMSLang, _toSMSNumber, _toEmail;

        private string _memo;


        /// <summary>
        /// In a multi-variable declaration an initializer applies only to its own variable. So
        /// _amount, _reserve and _reserve2 start as null, while the four fee fields start at 0.00m.
        /// </summary>
        private decimal? _amount, _reserve, _reserve2, _commissionFee = 0.00m,
            _transactionFee = 0.00m, _trasactionFee = 0.00m, _transferFee = 0.00m;
        private TransactionState? _tranState;
        private string _billerCode, _ref1, _ref2, _ref3, _ref4, _ref5, _ref6;
        /// <summary>
        /// These decimals aren't nullable, so they read 0 when unset rather than null.
        /// </summary>
        private decimal _point, _amountTransfer, _pointUsed, _pointTotal;
        private string _userReceive;
        private string _address;
        /// <summary>
        /// The fee is held as text, unlike the decimal fee fields.
        /// </summary>
        private string _orftFee;

        private string _switchTrace;

        private int? _fixedDepType;
        private string _userName;
        private string _otpRef;
        private DateTime? _scheduledDate;
        private string _strScheduledDate;
        private int? _scheduledID;
        private string _custName;
        private string _rewardPicPath;
        private string _rewardRefCode;

        /// <summary>
        /// Stays null until an OTP step records a status.
        /// </summary>
        private OTPStatus? _otpStatus;
        private string _refNo;
        private string _functionName;
        private bool? _isEasyPass;
        private string _taxID;
        private string _productCode;
        private int? _cardPoint;
        private decimal? _cashTotal, _cardTotal;
        private string _toMobileNo;
        private string _frCardNo;

        /// <summary>
        /// Not initialized, so this stays null until assigned. No layout is enforced for the string
        /// arrays it holds.
        /// </summary>
        private List<String[]> _listInterest;
        /// <summary>
        /// Also null until assigned; callers must create the list before adding to it.
        /// </summary>
        private List<InstallmentEntity> _installmentList;
        private DateTime? _dueDate;
        /// <summary>
        /// The term count is kept as a string, not a number.
        /// </summary>
        private string _totalTerm;
        private string _language;
        private string _ipaddress;
        private int? _brabedexBillerID;
        private string _merchantID;
        private string _termCondVersion;
        private decimal? _principlePaid, _interestPaid, _ltcFee, _outPrinciple, _outInterest;
        private string _receiptNo;
        private string _cifId;
        private string _autoDebitCode;
        private string _otppassword;


        private int? _sendReceiptBy;
        private int? _receiptAddressType;
        private string _receiptSendDetail;


        private int? _notifyRecipient; //1.Yes 2.No
        private string _notifyRecipientBySMS; //SMSLang+ "-" + SMSNumber
        private string _recipientName;

        /// <summary>
        /// Client language and IP address, stored as given.
        /// </summary>
        public string Language { get => _language; set => _language = value; }
        public string IPAddress { get => _ipaddress; set => _ipaddress = value; }


        private string _frAccNum;  //for CMSS
        private string _toAccNum; //for CMSS

        public int? TranID { get => _tranID; set => _tranID = value; }
        public DateTime? TranDateTime { get => _tranDateTime; set => _tranDateTime = value; }
        public string MobileOTP { get => _mobileOTP; set => _mobileOTP = value; }
        public RecurringType RecurringType { get => _recurringType; set => _recurringType = value; }
        public int? ScheduledID { get => _scheduledID; set => _scheduledID = value; }
        public DateTime? StartDate { get => _startDate; set => _startDate = value; }
        public DateTime? EndDate { get => _endDate; set => _endDate = value; }

        /// <summary>
        /// Defaults to the enum's zero value if a flow never sets it.
        /// </summary>
        public TransactionType TransactionType { get => _transactionType; set => _transactionType = value; }

        public string FrBankCode { get => _frBankCode; set => _frBankCode = value; }
        public string FrAccNo { get => _frAccNo; set => _frAccNo = value; }
        public String FrAccNameTH { get => _frAccNameTH; set => _frAccNameTH = value; }
        public String FrAccNameEN { get => _frAccNameEN; set => _frAccNameEN = value; }
        public decimal? FrLedgerBal { get => _frLedgerBal; set => _frLedgerBal = value; }
        public decimal? FrAvailBal { get => _frAvailBal; set => _frAvailBal = value; }
        public decimal? FrInterest { get => _frInterest; set => _frInterest = value; }

        public string ToBankCode { get => _toBankCode; set => _toBankCode = value; }

        /// <summary>
        /// An auto-property with no private field, unlike its neighbours; otherwise it behaves the
        /// same.
        /// </summary>
        public string ToBankName { get; set; }

        public string ToAccNo { get => _toAccNo; set => _toAccNo = value; }
        public String ToAccNameTH { get => _toAccNameTH; set => _toAccNameTH = value; }
        public String ToAccNameEN { get => _toAccNameEN; set => _toAccNameEN = value; }
        public int? ToAccType { get => _toAccType; set => _toAccType = value; }
        public decimal? ToLedgerBal { get => _toLedgerBal; set => _toLedgerBal = value; }
        public decimal? ToAvailBal { get => _toAvailBal; set => _toAvailBal = value; }
        public decimal? ToInterest { get => _toInterest; set => _toInterest = value; }
        public String ToSMSLang { get => _toSMSLang; set => _toSMSLang = value; }
        public String ToSMSNumber { get => _toSMSNumber; set => _toSMSNumber = value; }
        public String ToEmail { get => _toEmail; set => _toEmail = value; }

        public string ToMobileNo { get => _toMobileNo; set => _toMobileNo = value; }

        /// <summary>
        /// The expanded accessors only read and write _amount, with no validation.
        /// </summary>
        public decimal? Amount
        {
            get
            {
                return _amount;
            }

            set
            {
                _amount = value;
            }
        }

        public string Memo
        {
            get
            {
                return _memo;
            }

            set
            {
                _memo = value;
            }
        }

        /// <summary>
        /// A plain nullable value with no logic, starting as null.
        /// </summary>
        public decimal? Reserve
        {
            get
            {
                return _reserve;
            }

            set
            {
                _reserve = value;
            }
        }
        /// <summary>
        /// Independent of Reserve; setting one doesn't touch the other.
        /// </summary>
        public decimal? Reserve2
        {
            get
            {
                return _reserve2;
            }

            set
            {
                _reserve2 = value;
            }
        }

        /// <summary>
        /// These read 0.00m until set but are nullable, so a caller can still set them to null.
        /// </summary>
        public decimal? CommissionFee { get => _commissionFee; set => _commissionFee = value; }
        public decimal? TransactionFee { get => _transactionFee; set => _transactionFee = value; }
        /// <summary>
        /// Uses its own field, separate from TransactionFee, so the two values are never
        /// synchronized.
        /// </summary>
        public decimal? TrasactionFee { get => _trasactionFee; set => _trasactionFee = value; }
        public decimal? TransferFee { get => _transferFee; set => _transferFee = value; }
        /// <summary>
        /// Null means no state has been assigned yet.
        /// </summary>
        public TransactionState? TranState
        {
            get
            {
                return _tranState;
            }

            set
            {
                _tranState = value;
            }
        }
        public string SessionKey { get => _sessionKey; set => _sessionKey = value; }
        public string BillerCode { get => _billerCode; set => _billerCode = value; }
        /// <summary>
        /// Six free-form reference slots. The meaning of each is up to the flow that fills it.
        /// </summary>
        public string Ref1 { get => _ref1; set => _ref1 = value; }
        public string Ref2 { get => _ref2; set => _ref2 = value; }
        public string Ref3 { get => _ref3; set => _ref3 = value; }
        public string Ref4 { get => _ref4; set => _ref4 = value; }
        public string Ref5 { get => _ref5; set => _ref5 = value; }
        public string Ref6 { get => _ref6; set => _ref6 = value; }
        public string SwitchTrace { get => _switchTrace; set => _switchTrace = value; }

        public string OrftFee { get => _orftFee; set => _orftFee = value; }

        /// <summary>
        /// Point, AmountTransfer, PointUsed and PointTotal are independent. PointTotal isn't
        /// computed from the others.
        /// </summary>
        public decimal Point { get => _point; set => _point = value; }
        public decimal AmountTransfer { get => _amountTransfer; set => _amountTransfer = value; }
        public decimal PointUsed { get => _pointUsed; set => _pointUsed = value; }
        public decimal PointTotal { get => _pointTotal; set => _pointTotal = value; }
        public string RewardPicPath { get => _rewardPicPath; set => _rewardPicPath = value; }
        public string UserReceive { get => _userReceive; set => _userReceive = value; }
        public string Address { get => _address; set => _address = value; }

        public int? FixedDepType { get => _fixedDepType; set => _fixedDepType = value; }

        public string UserName { get => _userName; set => _userName = value; }

        public string RewardRefCode { get => _rewardRefCode; set => _rewardRefCode = value; }
        public string OTPRef { get => _otpRef; set => _otpRef = value; }
        public DateTime? ScheduledDate { get => _scheduledDate; set => _scheduledDate = value; }
        public string CustName { get => _custName; set => _custName = value; }
        public string RefNo { get => _refNo; set => _refNo = value; }
        /// <summary>
        /// A text copy of the scheduled date, never kept in sync with ScheduledDate.
        /// </summary>
        public String STRScheduledDate { get => _strScheduledDate; set => _strScheduledDate = value; }
        public String FunctionName { get => _functionName; set => _functionName = value; }

        public OTPStatus? OtpStatus { get => _otpStatus; set => _otpStatus = value; }
        public bool? IsEasyPass { get => _isEasyPass; set => _isEasyPass = value; }
        public string TaxID { get => _taxID; set => _taxID = value; }
        public string ProductCode { get => _productCode; set => _productCode = value; }
        /// <summary>
        /// Card points are an int? here, while Point is a non-nullable decimal.
        /// </summary>
        public int? CardPoint { get => _cardPoint; set => _cardPoint = value; }

        public decimal? CashTotal { get => _cashTotal; set => _cashTotal = value; }
        public decimal? CardTotal { get => _cardTotal; set => _cardTotal = value; }
        public string FrCardNo { get => _frCardNo; set => _frCardNo = value; }

        /// <summary>
        /// The getter returns the stored list itself, so changes made through it affect this
        /// entity.
        /// </summary>
        public List<string[]> ListInterest { get => _listInterest; set => _listInterest = value; }
        public List<InstallmentEntity> InstallmentList { get => _installmentList; set => _installmentList = value; }
        public DateTime? DueDate { get => _dueDate; set => _dueDate = value; }
        public string TotalTerm { get => _totalTerm; set => _totalTerm = value; }

        //for ORFT UseNext Flow
        public string EAIBillerServiceType { get; set; } = "";

        //for Brabedex Biller
        public int? BRABEDEXBillerID { get => _brabedexBillerID; set => _brabedexBillerID = value; }
        /// <summary>
        /// Merchant id and terms version are plain strings, stored as given.
        /// </summary>
        public string MerchantID { get => _merchantID; set => _merchantID = value; }
        public string TermCondVersion { get => _termCondVersion; set => _termCondVersion = value; }

        //for loan
        public decimal? PrinciplePaid { get => _principlePaid; set => _principlePaid = value; }
        /// <summary>
        /// Loan figures are independent nullable values. Nothing checks paid amounts against
        /// outstanding ones.
        /// </summary>
        public decimal? InterestPaid { get => _interestPaid; set => _interestPaid = value; }
        public decimal? LTCFee { get => _ltcFee; set => _ltcFee = value; }
        public decimal? OutPrinciple { get => _outPrinciple; set => _outPrinciple = value; }
        public decimal? OutInterest { get => _outInterest; set => _outInterest = value; }
        public string ReceiptNo { get => _receiptNo; set => _receiptNo = value; }
        public string CIFID { get => _cifId; set => _cifId = value; }
        public string AutoDebitCode { get => _autoDebitCode; set => _autoDebitCode = value; }
        /// <summary>
        /// The OTP password is held as a plain string.
        /// </summary>
        public string OTPPassword { get => _otppassword; set => _otppassword = value; }

        //for ETR
        public int? SendReceiptBy { get => _sendReceiptBy; set => _sendReceiptBy = value; } //1.SMS 2.Email 3.Sms&Email 4.No
        /// <summary>
        /// The trailing comments list the accepted codes, but nothing here rejects other values.
        /// </summary>
        public int? ReceiptAddressType { get => _receiptAddressType; set => _receiptAddressType = value; }//1.eTax on SMS 2.other SMS 3.eTax on Email 4.other Email
        public string ReceiptSendDetail { get => _receiptSendDetail; set => _receiptSendDetail = value; } //SMSLang+ "-" + SMSNumber or Email

        public string RecipientName { get => _recipientName; set => _recipientName = value; }
        /// <summary>
        /// An int code as described at its field; it isn't validated.
        /// </summary>
        public int? NotifyRecipient { get => _notifyRecipient; set => _notifyRecipient = value; }
        public string NotifyRecipientBySMS { get => _notifyRecipientBySMS; set => _notifyRecipientBySMS = value; }
        //for BillPayment (E-Donation)
        public bool? IsFixAmount { get => _isfixamount; set => _isfixamount = value; }
        /// <summary>
        /// The backing fields for this and the later properties are declared further down, which C#
        /// allows.
        /// </summary>
        public string QRCScanValue { get => _qrcscanvalue; set => _qrcscanvalue = value; }

        /// <summary>
        /// Ten independent strings: five confirm responses and five complete responses, each with
        /// its own field.
        /// </summary>
        public string ResponseConfirm1 { get => _respConfirm1; set => _respConfirm1 = value; }
        public string ResponseConfirm2 { get => _respConfirm2; set => _respConfirm2 = value; }
        public string ResponseConfirm3 { get => _respConfirm3; set => _respConfirm3 = value; }
        public string ResponseConfirm4 { get => _respConfirm4; set => _respConfirm4 = value; }
        public string ResponseConfirm5 { get => _respConfirm5; set => _respConfirm5 = value; }
        public string ResponseComplete1 { get => _respComplete1; set => _respComplete1 = value; }
        public string ResponseComplete2 { get => _respComplete2; set => _respComplete2 = value; }
        public string ResponseComplete3 { get => _respComplete3; set => _respComplete3 = value; }
        public string ResponseComplete4 { get => _respComplete4; set => _respComplete4 = value; }
        public string ResponseComplete5 { get => _respComplete5; set => _respComplete5 = value; }
        /// <summary>
        /// Kept separate from RecipientName.
        /// </summary>
        public string RedeemRecipientName { get => _redeemRecipientName; set => _redeemRecipientName = value; }

        private string _respConfirm1, _respConfirm2, _respConfirm3, _respConfirm4, _respConfirm5, _respComplete1, _respComplete2,
            _respComplete3, _respComplete4, _respComplete5, _redeemRecipientName;

        private bool? _isfixamount;
        private string _qrcscanvalue, _qrcimagevalue;
        /// <summary>
        /// Independent of QRCScanValue; neither is derived from the other.
        /// </summary>
        public string QRCimagevalue { get => _qrcimagevalue; set => _qrcimagevalue = value; }

        //for Easy Flow
        private bool isWalllet;
        /// <summary>
        /// Not nullable, so it reads false until set.
        /// </summary>
        public bool IsWalllet { get => isWalllet; set => isWalllet = value; }

        /// <summary>
        /// Auto-properties kept separate from ToAccNo and ToAccNum; nothing copies values between
        /// them.
        /// </summary>
        public string toOtherAccNum { get; set; }
        public string toOtherAccType { get; set; }
        public string toOtherAccName { get; set; }


        //Field for fastpay Upload
        private string _fromBranchCode, _toBranchCode, _rtpReferenceID;

        /// <summary>
        /// Branch codes and the reference id are plain strings.
        /// </summary>
        public string FromBranchCode { get => _fromBranchCode; set => _fromBranchCode = value; }
        public string ToBranchCode { get => _toBranchCode; set => _toBranchCode = value; }
        public string RTPReferenceID { get => _rtpReferenceID; set => _rtpReferenceID = value; }

        public string NotiID { get; set; }

        public string ReservedReference { get; set; }


        /// <summary>
        /// A nullable flag kept separate from IsFixAmount.
        /// </summary>
        public bool? EDonation { get; set; }

        public string EDonationAlertMsg { get; set; }

        public string EDonationReceiptMsg { get; set; }

        /// <summary>
        /// A token string with no link to any other member here.
        /// </summary>
        public string TokenIDFBPay { get; set; }

        private int? _frAccType;
        /// <summary>
        /// The source-side counterpart of ToAccType.
        /// </summary>
        public int? FrAccType { get => _frAccType; set => _frAccType = value; }


        private string _txtReferenceEAI;
        public string TxtReferenceEAI { get => _txtReferenceEAI; set => _txtReferenceEAI = value; }
        private string _creditCardNo;

        /// <summary>
        /// The card number is held as a plain string.
        /// </summary>
        public string CreditCardNo { get => _creditCardNo; set => _creditCardNo = value; }

        /// <summary>
        /// A second pair of account numbers, separate from FrAccNo and ToAccNo.
        /// </summary>
        public string FrAccNum { get => _frAccNum; set => _frAccNum = value; }
        public string ToAccNum { get => _toAccNum; set => _toAccNum = value; }

        private string _fundHolderAccNo, _fundHolderAccNameTH, _fundHolderAccNameEN;
        private decimal? _portfolioVal, _unitBAL;
        public string FundHolderAccNo { get => _fundHolderAccNo; set => _fundHolderAccNo = value; }
        public string FundHolderAccNameTH { get => _fundHolderAccNameTH; set => _fundHolderAccNameTH = value; }
        public string FundHolderAccNameEN { get => _fundHolderAccNameEN; set => _fundHolderAccNameEN = value; }

        /// <summary>
        /// Fund value and unit balance stay null until loaded.
        /// </summary>
        public decimal? PortfolioVal { get => _portfolioVal; set => _portfolioVal = value; }
        public decimal? UnitBAL { get => _unitBAL; set => _unitBAL = value; }

        private bool? _sellAll;
        /// <summary>
        /// Nothing ties this flag to Amount or UnitBAL.
        /// </summary>
        public bool? SellAll { get => _sellAll; set => _sellAll = value; }

        private bool? _riskHigher;
        private bool? _acceptRisk;
        /// <summary>
        /// Two independent nullable flags, both null until set.
        /// </summary>
        public bool? RiskHigher { get => _riskHigher; set => _riskHigher = value; }
        public bool? AcceptRisk { get => _acceptRisk; set => _acceptRisk = value; }

        private int? transactionMutualFundType;
        /// <summary>
        /// An int code without range checks.
        /// </summary>
        public int? TransactionMutualFundType { get => transactionMutualFundType; set => transactionMutualFundType = value; }

        //MF Cycle Buy
        private DateTime? _dateReceive; //EffectiveDate
        /// <summary>
        /// The property name differs from its backing field, _dateReceive.
        /// </summary>
        public DateTime? EffectiveDate { get => _dateReceive; set => _dateReceive = value; }

        //MF Cycle Sell
        private DateTime? _dateOut; //DebitDate
        /// <summary>
        /// Backed by _dateOut; the names differ, as with EffectiveDate.
        /// </summary>
        public DateTime? DebitDate { get => _dateOut; set => _dateOut = value; }

        private bool? _isFrCreditCard;
        /// <summary>
        /// Null until the source account type is known.
        /// </summary>
        public bool? IsFrCreditCard { get => _isFrCreditCard; set => _isFrCreditCard = value; }

    }
}
