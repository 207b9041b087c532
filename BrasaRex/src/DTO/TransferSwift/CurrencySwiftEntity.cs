/*
 * Describes one currency from JSON by numeric id, code, and English and Thai names; unlike most
 * entities here, it does not derive from BaseEntity.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class CurrencySwiftEntity
    {
        [JsonProperty("currencyID")]
        public Int32 CurrencyID { get; set; }

        [JsonProperty("currencyCode")]
        public String CurrencyCode { get; set; }

        [JsonProperty("currencyName")]
        public String CurrencyName { get; set; }

        [JsonProperty("currencyNameTH")]
        public String CurrencyNameTH { get; set; }
    }
}
