/*
 * Maps a card number and a decimal limit amount to the JSON keys cardNo and adjustLimit.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class AdjustLimitRequestEntity
    {
        [JsonProperty("cardNo")]
        public string CardNo { get; set; }

        [JsonProperty("adjustLimit")]
        public decimal AdjustLimit { get; set; }
    }
}
