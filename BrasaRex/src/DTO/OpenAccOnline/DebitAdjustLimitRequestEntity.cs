/*
 * Request body carrying a card number and a decimal limit, serialized under the keys cardNo and
 * adjustLimit.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class DebitAdjustLimitRequestEntity
    {
        [JsonProperty("cardNo")]
        public string CardNo { get; set; }

        [JsonProperty("adjustLimit")]
        public decimal AdjustLimit { get; set; }
    }
}
