/*
 * JSON shape for a buy inquiry on a card, with every key fixed by JsonProperty. It carries both a
 * currency amount and a THB amount beside the rate and its exponent, but it does no arithmetic.
 * Keeping those values consistent with BuyRate is left to whoever fills it.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class BuyInquiryRequest
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("buyCcyAmount")]
        public decimal BuyCcyAmount { get; set; }

        [JsonProperty("buyCcy")]
        public string BuyCcy { get; set; }

        [JsonProperty("buyTHBAmount")]
        public decimal BuyTHBAmount { get; set; }

        [JsonProperty("buyRate")]
        public decimal BuyRate { get; set; }


        [JsonProperty("buyRateExponent")]
        public int BuyRateExponent { get; set; }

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
