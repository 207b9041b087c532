/*
 * Carries one published charge-rate row from JSON: commission, a common bank charge as both an
 * amount and a percent, a special commission with its own currency, stamp duty, postage and a
 * memo. Every amount is a nullable decimal, and the integer type field is nullable too, so keys
 * that are absent or null stay null instead of reading as zero.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class ChargeRatePublishedSwiftEntity : BaseEntity
    {
        [JsonProperty("id")]
        public Int32 Id { get; set; }

        [JsonProperty("type")]
        public Int32? Type { get; set; }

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

        [JsonProperty("stampDuty")]
        public Decimal? StampDuty { get; set; }

        [JsonProperty("postageCharge")]
        public Decimal? PostageCharge { get; set; }

        [JsonProperty("memo")]
        public String Memo { get; set; }
    }
}
