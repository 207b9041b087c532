/*
 * Carries a card number, an enroll flag and a mobile number under the keys "cardNo", "enrollFlag"
 * and "mobile".
 */
namespace BrasaRex.DTO.TravelCard
{
	using Newtonsoft.Json;
	
	public class VBVEnrollRequest {
		
		[JsonProperty("cardNo")]
		public string CardNo { get; set; }
		
		[JsonProperty("enrollFlag")]
		public bool EnrollFlag { get; set; }
		
		[JsonProperty("mobile")]
		public string Mobile { get; set; }
	}
}
