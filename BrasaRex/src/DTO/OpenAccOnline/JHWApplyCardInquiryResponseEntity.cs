/*
 * Fee breakdown returned by the card application inquiry, as decimals read from camel-case JSON
 * keys, with a reference code and a FrAccName value.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class JHWApplyCardInquiryResponseEntity : BaseEntity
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
        /// Taken as sent; nothing in this class checks it against the other four fees.
        /// </summary>
        [JsonProperty("totalFee")]
        public decimal TotalFee { get; set; }
        /// <summary>
        /// Carried forward into JHWValidateCustomerInfoEntity.SyrorelReferenceCode in the later steps.
        /// </summary>
        [JsonProperty("syrorelRefCode")]
        public string SyrorelReferenceCode { get; set; }
        [JsonProperty("frAccName")]
        public string FrAccName { get; set; }
    }
}
