/*
 * Reads the reference number returned under the JSON key "refNo".
 */
namespace BrasaRex.DTO.TravelCard
{
	using Newtonsoft.Json;
	
	public class VBVUnlockOTPResponse: BaseEntity {
		
		[JsonProperty("refNo")]
		public string RefNo { get; set; }
	}
}
