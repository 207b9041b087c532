/*
 * Holds a charge rate for one currency. It has every field of ChargeRatePublishedSwiftEntity and
 * BankChargeRatePublishedSwiftEntity under the same JSON keys, plus an isCommonBankCharge flag.
 * The amounts are nullable decimals that stay null when missing. The two flags are plain booleans
 * that read as false when their keys are absent.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class ChargeRateSwiftEntity : BaseEntity
    {
        [JsonProperty("id")]
        public Int32 Id { get; set; }

        [JsonProperty("type")]
        public Int32? Type { get; set; }

        [JsonProperty("currencyCode")]
        public String CurrencyCode { get; set; }

        [JsonProperty("isChargeTHB")]
        public Boolean IsChargeTHB { get; set; }

        /// <summary>
        /// A plain flag: this class does not use it to choose between the common rate fields and
        /// the special or foreign charge fields, and it keeps all of them side by side.
        /// </summary>
        [JsonProperty("isCommonBankCharge")]
        public Boolean IsCommonBankCharge { get; set; }

        [JsonProperty("commissionCharge")]
        public Decimal? CommissionCharge { get; set; }

        [JsonProperty("commonBankChargeRate")]
        public Decimal? CommonBankChargeRate { get; set; }

        [JsonProperty("commonBankChargeRatePercent")]
        public Decimal? CommonBankChargeRatePercent { get; set; }

        [JsonProperty("specialCommissionChargeCurrency")]
        public String SpecialCommissionChargeCurrency { get; set; }

        [JsonProperty("specialCommissionByPercent")]
        public Decimal? SpecialCommissionByPercent { get; set; }

        [JsonProperty("specialCommissionCharge")]
        public Decimal? SpecialCommissionCharge { get; set; }

        [JsonProperty("foreignBankChargeByPercent")]
        public Decimal? ForeignBankChargeByPercent { get; set; }

        [JsonProperty("foreignBankChargeMinimum")]
        public Decimal? ForeignBankChargeMinimum { get; set; }

        [JsonProperty("stampDuty")]
        public Decimal? StampDuty { get; set; }

        [JsonProperty("postageCharge")]
        public Decimal? PostageCharge { get; set; }

        [JsonProperty("memo")]
        public String Memo { get; set; }
    }

}
