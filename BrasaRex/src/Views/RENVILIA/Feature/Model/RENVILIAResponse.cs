/*
 * Wraps a single boolean read from the JSON "Data" key.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
namespace BrasaRex.Views.RENVILIA.Feature.Model
{
	public class RENVILIAResponse : BaseEntity
    {
        [JsonProperty("Data")]
        public bool Data { get; set; }
    }
}
