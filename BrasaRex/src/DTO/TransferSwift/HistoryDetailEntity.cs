/*
 * Holds one SWIFT transfer read back from the transaction log, as plain properties with no logic.
 * It groups the transaction header, the sender and objective, the beneficiary and the receiving
 * bank, then the currency, amounts and the separate fee lines. Most amounts and fees are nullable
 * decimals, so a fee the service leaves out stays null rather than reading as zero.
 */
using System;

namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// One SWIFT transfer from the history log (History/TransactionLogByTranId).
    /// </summary>
    public class HistoryDetailEntity : BaseEntity
    {
        public string TranCode { get; set; }
        public DateTime? TranDateTime { get; set; }
        /// <summary>
        /// Not nullable, so when the field is absent it holds the enum's zero value, not null.
        /// </summary>
        public TransactionSwiftStatus Status { get; set; }
        public int? Channel { get; set; }
        public string Memo { get; set; }

        public string FrAccNo { get; set; }
        public string FrAccName { get; set; }
        public string SenderEmail { get; set; }
        public string SenderAddress { get; set; }
        public int? TransferObjective { get; set; }
        public string ObjectiveEN { get; set; }
        public string TransferObjectiveOther { get; set; }

        public string ToAccNo { get; set; }
        public string ToAccName { get; set; }
        public string BeneficiaryAddress { get; set; }
        public string BeneficiaryCity { get; set; }
        public string BeneficiaryCountry { get; set; }
        public string BeneficiaryCountryName { get; set; }
        public string ToBankName { get; set; }
        public string OtherBank { get; set; }
        public string ToBankBranchCode { get; set; }
        public string ToBankAddress { get; set; }
        public string ToIBANCode { get; set; }
        public string BankCountry { get; set; }
        public string BankCountryName { get; set; }

        public string ToCurrencyCode { get; set; }
        /// <summary>
        /// Stored as text, so it must be parsed before it is used in any arithmetic.
        /// </summary>
        public string ExchangeRate { get; set; }
        /// <summary>
        /// Plain int, unlike the nullable fees around it, so an absent value reads as 0.
        /// </summary>
        public int ChargeType { get; set; }
        public decimal? AmountByCurrency { get; set; }
        public decimal? Amount { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? TransactionFee { get; set; }
        public decimal? TransferFee { get; set; }
        public decimal? CommissionCharge { get; set; }
        public decimal? ForeignChargeFee { get; set; }
        public decimal? WithdrawFee { get; set; }
        public decimal? BahtnetFee { get; set; }
    }
}
