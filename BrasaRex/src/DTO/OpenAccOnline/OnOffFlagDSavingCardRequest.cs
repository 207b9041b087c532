/*
 * Request body that sets a card's on/off flag, keyed by card number.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class OnOffFlagDSavingCardRequest
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }
        [JsonProperty("onOffFlag")]
        public bool OnOffFlag { get; set; }
    }
}
