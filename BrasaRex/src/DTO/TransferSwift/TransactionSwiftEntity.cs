/*
 * Carries one SWIFT transfer as plain properties with no logic, grouped as amounts and fees,
 * sender and objective, beneficiary and bank, receipt delivery, and reference and time. The
 * nullable amounts let a fee the service omits stay null rather than reading as zero. The same
 * object serves as the request for each step and as the result the service returns, so a field
 * filled by the service may be empty when the app sends it.
 */
using System;

namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// SWIFT transfer as sent to and returned by the InterTransfer service (fee, pre-transfer and
    /// confirm). Amounts and fees are THB unless the name says by currency.
    /// </summary>
    public class TransactionSwiftEntity : BaseEntity
    {
        public TransactionType TransactionType { get; set; }
        public string CurrencyCode { get; set; }
        public string ToCurrencyCode { get; set; }
        /// <summary>
        /// Kept as text, so it must be parsed before it is used in any arithmetic.
        /// </summary>
        public string ExchangeRate { get; set; }
        public decimal? Amount { get; set; }
        public decimal? AmountByCurrency { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? StampDuty { get; set; }
        public decimal? TransactionFee { get; set; }
        public decimal? TransferFee { get; set; }
        public decimal? CommissionFee { get; set; }
        public decimal? ForeignFee { get; set; }
        public decimal? WithdrawFee { get; set; }
        public decimal? BahtnetFee { get; set; }
        /// <summary>
        /// Plain int, so it is 0 when unset, unlike the nullable fee amounts above it.
        /// </summary>
        public int ForeignChargeType { get; set; }

        public string FrAccNo { get; set; }
        public string FrAccNameEN { get; set; }
        public string FrAccNameTH { get; set; }
        public string FrAccNickNameEN { get; set; }
        public string SwiftAddress { get; set; }
        public int? TransferObjective { get; set; }
        public string TransferObjectiveOther { get; set; }

        public string ToAccNo { get; set; }
        public string ToAccNameEN { get; set; }
        public string ToAccNickNameEN { get; set; }
        public string BeneficiaryAddress { get; set; }
        public string BeneficiaryCity { get; set; }
        public string BeneficiaryCountry { get; set; }
        public string ToBankName { get; set; }
        public string ToBankBranchCode { get; set; }
        public string ToBankAddress { get; set; }
        public string ToCountry { get; set; }
        public string ToIBANCode { get; set; }
        /// <summary>
        /// Nullable, so it is null when no vostro bank has been chosen.
        /// </summary>
        public int? VostroBankID { get; set; }

        public int? SendReceiptStatus { get; set; }
        public int? SendReceiptBy { get; set; }
        public string ReceiptSendDetail { get; set; }
        public string ToEmail { get; set; }
        public string ToSMSLang { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Memo { get; set; }

        public string RefNo { get; set; }
        public DateTime? TranDateTime { get; set; }
    }
}
