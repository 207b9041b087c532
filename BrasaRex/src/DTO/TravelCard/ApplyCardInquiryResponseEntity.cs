/*
 * BaseEntity subclass that maps four separate decimal fees, a total, a reference code and a name
 * from fixed JSON keys.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class ApplyCardInquiryResponseEntity : BaseEntity
    {
        [JsonProperty("cardFee")]
        public decimal CardFee { get; set; }

        [JsonProperty("deliveryFee")]
        public decimal DeliveryFee { get; set; }

        [JsonProperty("annualFee")]
        public decimal AnnualFee { get; set; }

        [JsonProperty("penaltyFee")]
        public decimal PenaltyFee { get; set; }

        /// <summary>
        /// Taken as received; nothing here adds up the four fees to check it.
        /// </summary>
        [JsonProperty("totalFee")]
        public decimal TotalFee { get; set; }

        [JsonProperty("syrorelRefCode")]
        public string SyrorelReferenceCode { get; set; }

        [JsonProperty("frAccName")]
        public string FrAccName { get; set; }
    }
}
