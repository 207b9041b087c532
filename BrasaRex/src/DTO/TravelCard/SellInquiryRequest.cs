/*
 * JSON shape for a sell inquiry that mirrors the buy inquiry with sell-side keys, but derives from
 * BaseEntity. It carries a currency amount and a THB amount beside the rate and its exponent. It
 * does no arithmetic, so keeping these values consistent is left to whoever fills it.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class SellInquiryRequest : BaseEntity
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("sellCcyAmount")]
        public decimal SellCcyAmount { get; set; }

        [JsonProperty("sellCcy")]
        public string SellCcy { get; set; }

        [JsonProperty("sellTHBAmount")]
        public decimal SellTHBAmount { get; set; }

        [JsonProperty("sellRate")]
        public decimal SellRate { get; set; }

        [JsonProperty("sellRateExponent")]
        public int SellRateExponent { get; set; }

        [JsonProperty("casaAccount")]
        public string CasaAccount { get; set; }

        [JsonProperty("refNo")]
        public string RefNo { get; set; }

        [JsonProperty("note")]
        public string Note { get; set; }

        [JsonProperty("ccyPair")]
        public string CcyPair { get; set; }

        [JsonProperty("usdRate")]
        public decimal UsdRate { get; set; }

    }
}
