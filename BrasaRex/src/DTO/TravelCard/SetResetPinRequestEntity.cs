/*
 * Carries a card PIN set or reset: card number, reset flag, CVV, expiry date and PIN.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
	public class SetResetPinRequestEntity
	{
		[JsonProperty("cardNumber")]
		public string CardNumber { get; set; }

		/// <summary>
		/// Nullable, so leaving it unset sends null rather than false under default serializer
		/// settings.
		/// </summary>
		[JsonProperty("resetCardFlag")]
		public bool? ResetCardFlag { get; set; }

		[JsonProperty("cvv")]
		public string Cvv { get; set; }

		[JsonProperty("expiryDate")]
		public string ExpiryDate { get; set; }

		[JsonProperty("pin")]
		public string Pin { get; set; }
	}
}
