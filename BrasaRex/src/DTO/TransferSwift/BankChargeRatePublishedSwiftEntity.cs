/*
 * Holds one published bank-charge rate from JSON: a currency code, a THB-charge flag, and foreign
 * bank charges given as a percentage and a minimum.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class BankChargeRatePublishedSwiftEntity : BaseEntity
    {
        [JsonProperty("id")]
        public Int32 Id { get; set; }

        [JsonProperty("currencyCode")]
        public String CurrencyCode { get; set; }

        [JsonProperty("isChargeTHB")]
        public Boolean IsChargeTHB { get; set; }

        /// <summary>
        /// Nullable, so a missing or null JSON value stays null instead of reading as zero; nothing
        /// here weighs the percentage against the minimum.
        /// </summary>
        [JsonProperty("foreignBankChargeByPercent")]
        public Decimal? ForeignBankChargeByPercent { get; set; }

        [JsonProperty("foreignBankChargeMinimum")]
        public Decimal? ForeignBankChargeMinimum { get; set; }
    }
}
