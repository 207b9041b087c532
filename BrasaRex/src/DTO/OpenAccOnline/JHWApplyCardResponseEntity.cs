/*
 * Card number and status from a card application; CardStatus is a string here, not JHWCardStatus.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class JHWApplyCardResponseEntity : BaseEntity
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("cardStatus")]
        public string CardStatus { get; set; }
    }
}
