/*
 * JSON shape for a card's transaction history query, filtered by currency, a
 * TransactionDisplayType and a date range.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.TravelCard
{
    public class HistoryInquiryRequest
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("transactionCCY")]
        public string TransactionCCY { get; set; }

        [JsonProperty("tranType")]
        public TransactionDisplayType TranType { get; set; }

        [JsonProperty("tranFromDate")]
        public DateTime TranFromDate { get; set; }

        [JsonProperty("tranToDate")]
        public DateTime TranToDate { get; set; }

        /// <summary>
        /// Nullable and null until set, unlike the range dates, which hold DateTime.MinValue if
        /// never assigned.
        /// </summary>
        [JsonProperty("lastTranDate")]
        public DateTime? LastTranDate { get; set; }

        [JsonProperty("lastTranTime")]
        public TimeSpan? LastTranTime { get; set; }

   }
}
