/*
 * Holds a currency's sell rate, read from the JSON key "XrateSell2" into RateSell, with the
 * denominator kept as a string.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class ExchangeRateSwiftEntity : BaseEntity
    {
        [JsonProperty("currencyCode")]
        public String CurrencyCode { get; set; }

        [JsonProperty("XrateSell2")]
        public Decimal RateSell { get; set; }

        [JsonProperty("rateDenom")]
        public String RateDenom { get; set; }

        /// <summary>
        /// Not filled from JSON and not computed here, so whatever reads it must set it first.
        /// </summary>
        public Decimal XrateSell2DivRateDenom { get; set; }
       
    }
}
