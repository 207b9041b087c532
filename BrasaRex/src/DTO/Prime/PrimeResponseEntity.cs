/*
 * Generic Prime reply whose Data is a single bool, so a missing Data key reads as false.
 */
using BrasaRex.ViewModels.Base;
using Newtonsoft.Json;

namespace BrasaRex.DTO.Prime
{
    public class PrimeResponseEntity : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public bool Data { get; set; }
    }
}
