/*
 * One currency balance mapped from fixed JSON keys: the currency code, its decimal balance, the
 * currency pair and two flag image paths.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class CcyBalance
    {
        [JsonProperty("flagPath")]
        public string FlagPath { get; set; }

        [JsonProperty("ccy")]
        public string Ccy { get; set; }

        [JsonProperty("balance")]
        public decimal Balance { get; set; }

        [JsonProperty("ccyPair")]
        public string CcyPair { get; set; }

        [JsonProperty("flagTransferPath")]
        public string FlagTransferPath { get; set; }
    }
}
