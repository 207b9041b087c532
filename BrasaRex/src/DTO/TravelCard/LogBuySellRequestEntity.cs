/*
 * JSON shape for logging a buy or sell rate: the trade action, rate, currency, reference number
 * and rate date.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.TravelCard
{
    public class LogBuySellRequestEntity
    {
        [JsonProperty("actionTrade")]
        public ActionTrade ActionTrade { get; set; }

        [JsonProperty("rate")]
        public decimal Rate { get; set; }

        /// <summary>
        /// A string rather than a DateTime, so it is sent exactly as the caller formats it.
        /// </summary>
        [JsonProperty("expiredTime")]
        public string ExpiredTime { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("refNo")]
        public string RefNo { get; set; }

        [JsonProperty("rateDate")]
        public DateTime RateDate { get; set; }
    }
}
