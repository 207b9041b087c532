/*
 * BaseEntity subclass mapping the reference number under the key refNo.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class LogBuySellResponseEntity : BaseEntity
    {
        [JsonProperty("refNo")]
        public string RefNo { get; set; }
    }
}
