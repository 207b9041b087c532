/*
 * Sends the card number under the key "pan" and ActiveFlag under "active".
 */
namespace BrasaRex.DTO.TravelCard
{
	using Newtonsoft.Json;
	
	public class VBVUnlockOTPRequest : BaseEntity {
		
		[JsonProperty("pan")]
		public string CardNo { get; set; }
		
		[JsonProperty("active")]
		public bool ActiveFlag { get; set; }
	}
}
