/*
 * Holds one travel-card transaction from JSON: amounts in the transaction currency and THB, date,
 * time, channel, type, rate with its exponent, merchant and reference code. It also has flags for
 * list display. Only IsExpanded passes its name to OnPropertyChanged when set; the rest are
 * auto-properties, so later changes to them send no notification.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.TravelCard
{
    public class TransactionHistoryEntity : ViewModelBase
    {
        [JsonProperty("tranCCY")]
        public string TranCCY { get; set; }

        [JsonProperty("tranCCYAmount")]
        public decimal TranCCYAmount { get; set; }

        [JsonProperty("tranTHBAmount")]
        public decimal TranTHBAmount { get; set; }

        [JsonProperty("tranDate")]
        public DateTime TranDate { get; set; }

        /// <summary>
        /// Read from "tranTime" as a TimeSpan, kept apart from the date in TranDate.
        /// </summary>
        [JsonProperty("tranTime")]
        public TimeSpan TranTime { get; set; }

        [JsonProperty("tranChannel")]
        public TVCChannelEnum TranChannel { get; set; }

        [JsonProperty("tranType")]
        public TransactionDisplayType TranType { get; set; }

        [JsonProperty("tranRate")]
        public decimal TranRate { get; set; }

        [JsonProperty("rateExponent")]
        public int RateExponent { get; set; }

        [JsonProperty("merchantName")]
        public string MerchantName { get; set; }

        [JsonProperty("merchantCity")]
        public string MerchantCity { get; set; }

        [JsonProperty("syrorelRefCode")]
        public string SyrorelRefCode { get; set; }

        /// <summary>
        /// Unlike the DateTime month in TransactionGroupEntity, this is a string, and it has no
        /// JSON key attribute.
        /// </summary>
        public string TransactionMonth { get; set; }

        /// <summary>
        /// By default an entry counts as a row and not a header.
        /// </summary>
        public bool IsHeader { get; set; } = false;

        public bool IsRow { get; set; } = true;

        private bool _isExpanded = false;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                this.OnPropertyChanged("IsExpanded");
            }
        }
    }
}
