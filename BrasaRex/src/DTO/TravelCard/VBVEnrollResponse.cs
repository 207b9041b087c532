/*
 * Reads the reference number returned under the JSON key "refNo".
 */
namespace BrasaRex.DTO.TravelCard
{
	using Newtonsoft.Json;
	
	public class VBVEnrollResponse: BaseEntity {
		
		[JsonProperty("refNo")]
		public string RefNo { get; set; }
	}
}
