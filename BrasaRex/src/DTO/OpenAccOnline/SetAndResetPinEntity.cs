/*
 * Request body for setting or resetting a card PIN: card number, a nullable reset flag, CVV,
 * expiry date and PIN, all with camel-case JSON keys.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class SetAndResetPinEntity
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }
        [JsonProperty("resetCardFlag")]
        public bool? ResetCardFlag { get; set; }
        [JsonProperty("cvv")]
        public string Cvv { get; set; }
        [JsonProperty("expiryDate")]
        public string ExpiryDate { get; set; }
        [JsonProperty("pin")]
        public string Pin { get; set; }
    }
}
