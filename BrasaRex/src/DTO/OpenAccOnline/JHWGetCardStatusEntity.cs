/*
 * A narrower card status reply: on/off, inactive and expiry flags plus the JHWCardStatus, each
 * bound to a camel-case JSON key.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class JHWGetCardStatusEntity : BaseEntity
    {
        [JsonProperty("onOffFlag")]
        public bool OnOffFlag { get; set; }
        [JsonProperty("inactiveCardFlag")]
        public bool InactiveCardFlag { get; set; }
        [JsonProperty("cardExpireFlag")]
        public bool CardExpireFlag { get; set; }
        [JsonProperty("cardStatus")]
        public JHWCardStatus CardStatus { get; set; }
    }
}
