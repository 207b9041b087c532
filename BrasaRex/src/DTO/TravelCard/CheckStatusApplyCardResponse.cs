/*
 * BaseEntity subclass mapping whether an application is a replacement and the old card's number.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class CheckStatusApplyCardResponse : BaseEntity
    {
        [JsonProperty("isReplace")]
        public bool IsReplace { get; set; }

        [JsonProperty("oldCard")]
        public string OldCard { get; set; }
    }
}
