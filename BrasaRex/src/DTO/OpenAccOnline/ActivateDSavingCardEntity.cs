/*
 * Carries a card number and a card status under the lower-camel JSON keys cardNumber and
 * cardStatus.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class ActivateDSavingCardEntity : BaseEntity
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("cardStatus")]
        public string CardStatus { get; set; }
    }
}
