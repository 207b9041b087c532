/*
 * BaseEntity subclass that maps a card number, a card status kept as a plain string, and a
 * QRCImageValue string from JSON.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class ApplyCardResponseEntity : BaseEntity
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("cardStatus")]
        public string CardStatus { get; set; }

        [JsonProperty("qrcImageValue")]
        public string QRCImageValue { get; set; }
    }
}
