/*
 * Carries the values of one transaction through its steps: Fr- and To-prefixed account data,
 * amounts and fees, Ref1 to Ref5, OTP and scheduling fields, and many display strings in Thai and
 * English pairs. Apart from two helper methods, everything is an auto-property. MerchantInfo and
 * MerchantInfoLabel choose the English or Thai variant from a language code, and MerchantInfo also
 * shortens long text to at most 40 characters.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TransactionEntity : BaseEntity
    {
        /// <summary>
        /// SYROREL_LOGO_PATH and SyrorelLogoPath (further down) are two separate properties, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public string SYROREL_LOGO_PATH { set; get; }
        public string OrderRefNo { get; set; }
        public string OrderDescription { get; set; }
        /// <summary>
        /// PaymentAmount is a non-nullable `decimal` that defaults to 0, while Amount below is
        /// nullable. The two are not linked.
        /// </summary>
        public decimal PaymentAmount { get; set; }
        public string CurrencyCode { get; set; }
        public DateTime? CountdownTimer { get; set; }
        public string Language { get; set; }
        public string IPAddress { get; set; }

        public int? TranID { get; set; }
        public DateTime? TranDateTime { get; set; }
        

        public string MobileOTP { get; set; }

        /// <summary>
        /// RecurringType and TransactionType are non-nullable enums, so unset values read as each
        /// enum's zero member, whereas TranState is nullable.
        /// </summary>
        public RecurringType RecurringType { get; set; }
        public int? ScheduledID { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public TransactionType TransactionType { get; set; }
        public string FrBankCode { get; set; }
        public string FrAccNo { get; set; }
        public string FrAccNameTH { get; set; }
        public string FrAccNameEN { get; set; }
        public decimal? FrLedgerBal { get; set; }
        public decimal? FrAvailBal { get; set; }
        public decimal? FrInterest { get; set; }
        public string ToBankCode { get; set; }
        public string ToBankName { get; set; }
        public string ToAccNo { get; set; }
        public string ToAccNameTH { get; set; }
        public string ToAccNameEN { get; set; }

        public decimal? ToLedgerBal { get; set; }
        public decimal? ToAvailBal { get; set; }
        public decimal? ToInterest { get; set; }
        public string ToSMSLang { get; set; }
        public string ToSMSNumber { get; set; }
        public string ToEmail { get; set; }
        public string ToMobileNo { get; set; }
        /// <summary>
        /// The amount and fee fields are independent nullable decimals, and no total is computed
        /// from them in this class.
        /// </summary>
        public decimal? Amount { get; set; }
        public decimal? Reserve { get; set; }
        public decimal? Reserve2 { get; set; }
        public decimal? CommissionFee { get; set; }
        public decimal? TrasactionFee { get; set; }
        public decimal? TransferFee { get; set; }
        public TransactionState? TranState { get; set; }
        public string SessionKey { get; set; }
        public string BillerCode { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public string Ref4 { get; set; }
        public string Ref5 { get; set; }
        public string SwitchTrace { get; set; }
        public string OrftFee { get; set; }
        /// <summary>
        /// Point, PointUsed and PointTotal are non-nullable and default to 0. Nothing here keeps
        /// PointTotal consistent with the other two.
        /// </summary>
        public decimal Point { get; set; }

        public decimal AmountTransfer { get; set; }
        public decimal PointUsed { get; set; }
        public decimal PointTotal { get; set; }
        public string RewardPicPath { get; set; }
        public string UserReceive { get; set; }
        public string Address { get; set; }
        public int? FixedDepType { get; set; }
        public string UserName { get; set; }
        public string RewardRefCode { get; set; }
        public string OTPRef { get; set; }
        /// <summary>
        /// ScheduledDate and STRScheduledDate are set separately, and the string is not derived
        /// from the date.
        /// </summary>
        public DateTime? ScheduledDate { get; set; }
        public string CustName { get; set; }
        public string RefNo { get; set; }
        public string STRScheduledDate { set; get; }
        public string FunctionName { get; set; }
        public OTPStatus? OtpStatus { get; set; }
        public bool? IsEasyPass { get; set; }
        public string TaxID { get; set; }
        public string ProductCode { get; set; }
        public int? CardPoint { get; set; }
        public decimal? CashTotal { get; set; }
        public decimal? CardTotal { get; set; }
        public string FrCardNo { get; set; }
        /// <summary>
        /// ListInterest and InstallmentList start null.
        /// </summary>
        public List<string[]> ListInterest { get; set; }
        public List<InstallmentEntity> InstallmentList { get; set; }
        public DateTime? DueDate { get; set; }
        public string TotalTerm { get; set; }
        public int? BRABEDEXBillerID { get; set; }
        public string MerchantID { get; set; }
        public string TermCondVersion { get; set; }
        public string Memo { get; set; }
        public string MKPOrderId { get; set; }
        public string MKPTokenId { get; set; }
        public string MKPMerchantId { get; set; }
        public string PartnerId { get; set; }
        public decimal? PrinciplePaid { get; set; }
        public decimal? InterestPaid { get; set; }
        public decimal? LTCFee { get; set; }
        public decimal? OutPrinciple { get; set; }
        public decimal? OutInterest { get; set; }
        public string ReceiptNo { get; set; }
        public string PathimgProptPay { get; set; }
        public string NameContact { set; get; }
        /// <summary>
        /// ResponseConfirm1 to ResponseConfirm5 and ResponseComplete1 to ResponseComplete5 are five
        /// plain string slots each, with no list behind them.
        /// </summary>
        public string ResponseConfirm1 { set; get; }
        public string ResponseConfirm2 { set; get; }
        public string ResponseConfirm3 { set; get; }
        public string ResponseConfirm4 { set; get; }
        public string ResponseConfirm5 { set; get; }
        public string ResponseComplete1 { set; get; }
        public string ResponseComplete2 { set; get; }
        public string ResponseComplete3 { set; get; }
        public string ResponseComplete4 { set; get; }
        public string ResponseComplete5 { set; get; }
        public bool? IsFixAmount { set; get; }
        public string QRCScanValue { set; get; }
        public string QRCimagevalue { set; get; }
        public string RTPReferenceID { set; get; }

        public string MFAOAccountNo { get; set; }
        public string FundHolderAccNo { get; set; }
        public string EAIBillerServiceType { get; set; }

        public bool? EDonation { get; set; }
        public string EDonationAlertMsg { get; set; }
        public string EDonationReceiptMsg { get; set; }
        public string EDonationCitizentMsg { get; set; }
        public int? EdonationFlow { get; set; }
        public bool? IsConsentEDonation { get; set; }



        public string LocalCurrencyCode { get; set; }
        public decimal? LocalAmount { get; set; }
        public bool? isUpdate { get; set; }
        public decimal? TaxAmount { get; set; }

        public string TokenIDFBPay { get; set; }

        public int? FrAccType { get; set; }
        public int? ToAccType { get; set; }

        public bool IsMerchantInfoDisplay { get; set; }
        public string MerchantInfoTh { get; set; }
        public string MerchantInfoEn { get; set; }
        public string MerchantInfoLabelTh { get; set; }
        public string MerchantInfoLabelEn { get; set; }
        public string ShopImageUrl { get; set; }
        public string SyrorelLogoPath { get; set; }
        public string CallBackPartnerUrl { get; set; }
        public string BillerNameEng { get; set; }
        public string BillerNameThai { get; set; }
        public string BtnBillerThai { get; set; }
        public string BtnBillerEng { get; set; }
        public int? PaymentStatusMAP { get; set; }
        public string Ref1Text { set; get; }
        public string Ref2Text { set; get; }
        public string Ref3Text { set; get; }

        public bool? IsMEA { set; get; }

        /// <summary>
        /// HaveOnlineInfo is a plain `bool` defaulting to false. The BillerInfo labels and values
        /// form four suffixed sets of five (Label and Value, in Th and En), matched by number.
        /// </summary>
        public bool HaveOnlineInfo { set; get; }
        public string BillerInfoLabelTh1 { get; set; }
        public string BillerInfoLabelTh2 { get; set; }
        public string BillerInfoLabelTh3 { get; set; }
        public string BillerInfoLabelTh4 { get; set; }
        public string BillerInfoLabelTh5 { get; set; }
        public string BillerInfoLabelEn1 { get; set; }
        public string BillerInfoLabelEn2 { get; set; }
        public string BillerInfoLabelEn3 { get; set; }
        public string BillerInfoLabelEn4 { get; set; }
        public string BillerInfoLabelEn5 { get; set; }
        public string BillerInfoValueTh1 { get; set; }
        public string BillerInfoValueTh2 { get; set; }
        public string BillerInfoValueTh3 { get; set; }
        public string BillerInfoValueTh4 { get; set; }
        public string BillerInfoValueTh5 { get; set; }
        public string BillerInfoValueEn1 { get; set; }
        public string BillerInfoValueEn2 { get; set; }
        public string BillerInfoValueEn3 { get; set; }
        public string BillerInfoValueEn4 { get; set; }
        public string BillerInfoValueEn5 { get; set; }

        public string PackageName { get; set; }
        public string PackageNameTH { get; set; }
        public string PackageDetail { get; set; }
        public string PackageDetailTH { get; set; }
        /// <summary>
        /// LocalAmountString is stored separately from LocalAmount and is not formatted from it.
        /// </summary>
        public string LocalAmountString { get; set; }
        public string FlagImagePath { get; set; }

        public EDonationCate EDonationCate { get; set; }
        /// <summary>
        /// Picks MerchantInfoEn when the language, passed through `GetValueOrDefault("")`, equals
        /// "en" in any letter case; any other value picks MerchantInfoTh. Text over 40 characters
        /// is cut to its first 37 plus "...". For example, 45 characters become 37 + 3 = 40, while
        /// exactly 40 stay unchanged. A null choice stays null, because `null &gt; 40` is false.
        /// </summary>
        public string MerchantInfo(string language)
        {
            string result = "";
            result = language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase) ? MerchantInfoEn : MerchantInfoTh;
            result = result?.Length > 40 ? result?.Substring(0, Math.Min(result.Length, 37)) + "..." : result;
            return result;
        }

        /// <summary>
        /// Uses the same "en" test as MerchantInfo but returns the label unshortened.
        /// </summary>
        public string MerchantInfoLabel(string language)
        {
            return language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase) ? MerchantInfoLabelEn : MerchantInfoLabelTh;
        }



        public int FrAccID { get; set; }
        public string IntervalCode { get; set; }
        /// <summary>
        /// CurrencyExponent is non-nullable and defaults to 0. Nothing in this class applies it to
        /// any amount.
        /// </summary>
        public int CurrencyExponent { set; get; }
        public string EasyPassNoteMsgTH { set; get; }
        public string EasyPassNoteMsgEN { set; get; }
        public string OriginInstId { get; set; }
        public string OriginEndToEndId { get; set; }
        /// <summary>
        /// BillAlertStatus, RequestAmount and Channel are nullable, so unset values stay null
        /// rather than taking an enum's zero member.
        /// </summary>
        public BillAlertStatus? BillAlertStatus { set; get; }
        public decimal? RequestAmount { set; get; }
        public Channel? Channel { get; set; }
        public bool? IsActivateBillAlert { set; get; }
    }
}
