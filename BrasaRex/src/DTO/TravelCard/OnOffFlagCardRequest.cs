/*
 * Maps a card number and a boolean onOffFlag to JSON keys.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class OnOffFlagCardRequest
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("onOffFlag")]
        public bool OnOffFlag { get; set; }
    }
}
