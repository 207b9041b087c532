/*
 * Maps CardNumber to the JSON key cardNo for cancelling a card.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class CardCancelEntity
    {
        [JsonProperty("cardNo")]
        public string CardNumber { get; set; }
    }
}
