/*
 * BaseEntity subclass for a buy inquiry result, with totals in THB and in the bought currency, a
 * reference code and the transaction time, each mapped from a fixed JSON key.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.TravelCard
{
    public class BuyInquiryResponse : BaseEntity
    {
        [JsonProperty("ccy")]
        public string Ccy { get; set; }

        [JsonProperty("rateDPS")]
        public int RateDPS { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("syrorelRefCode")]
        public string SyrorelRefCode { get; set; }

        [JsonProperty("note")]
        public string Note { get; set; }

        [JsonProperty("penaltyFee")]
        public decimal PenaltyFee { get; set; }

        [JsonProperty("transactionDateTime")]
        public DateTime TransactionDateTime { get; set; }

        [JsonProperty("totalTHBAmount")]
        public decimal TotalTHBAmount { get; set; }

        [JsonProperty("totalCcyAmount")]
        public decimal TotalCcyAmount { get; set; }

        [JsonProperty("frAccName")]
        public string FrAccName { get; set; }

      
        /// <summary>
        /// These three have no JsonProperty, so Json.NET maps them by their C# names; they can be
        /// filled from matching keys or set directly in code.
        /// </summary>
        public int AmountDPS { get; set; }
        public string FromAccNo { get; set; }
        public string QRCimagevalue { get; set; }


    }
}
