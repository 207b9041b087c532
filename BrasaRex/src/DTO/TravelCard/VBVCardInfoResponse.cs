/*
 * Holds a card's VBV record from JSON: card number, mobile, email, OTP language, enrollment and
 * active flags, and lock, unlock and last activity times.
 */
namespace BrasaRex.DTO.TravelCard
{
	using Newtonsoft.Json;
	
	public class VBVCardInfoResponse: BaseEntity {
		
		/// <summary>
		/// Mapped from the key "id", not "cardNo" as in VBVEnrollRequest.
		/// </summary>
		[JsonProperty("id")]
		public string CardNo { get; set; }
	
		[JsonProperty("mobileNo")]
		public string Mobile { get; set; }
	
		[JsonProperty("email")]
		public string Email { get; set; }
	
		[JsonProperty("otpLanguage")]
		public string OTPlanguage { get; set; }
	
		[JsonProperty("enrollmentStatus")]
		public bool EnrollmentStatus { get; set; }
	
		[JsonProperty("activeStatus")]
		public bool ActiveStatus { get; set; }
	
		/// <summary>
		/// These times stay strings, and nothing here parses them.
		/// </summary>
		[JsonProperty("lockCardDatetime")]
		public string LockCardDateTime { get; set; }
	
		[JsonProperty("unlockCardDatetime")]
		public string UnlockCardDateTime { get; set; }
	
		[JsonProperty("lastActivityDatetime")]
		public string lastActivityDatetime { get; set; }
	}
}
