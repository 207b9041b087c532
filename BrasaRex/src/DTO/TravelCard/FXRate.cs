/*
 * One rate entry mapped from fixed JSON keys: bid and ask rates for a currency pair, the integers
 * RateDPS and AmountDPS, the currency code, and two flag image paths.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class FXRate
    {
        [JsonProperty("ccyPair")]
        public string CcyPair { get; set; }

        [JsonProperty("bidRate")]
        public decimal BidRate { get; set; }

        [JsonProperty("askRate")]
        public decimal AskRate { get; set; }

        [JsonProperty("rateDPS")]
        public int RateDPS { get; set; }

        [JsonProperty("amountDPS")]
        public int AmountDPS { get; set; }

        [JsonProperty("ccy")]
        public string Ccy { get; set; }

        [JsonProperty("flagTransferPath")]
        public string FlagTransferPath { get; set; }

        [JsonProperty("flagPath")]
        public string FlagPath { get; set; }
    }
}
