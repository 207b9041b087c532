/*
 * Defines an entry that pairs a JHWDebitcardMenu value with start and stop times, an active flag,
 * a next-day flag and TH/EN error texts, plus a BaseEntity wrapper that lists such entries.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class CircuitBreakerDCard
    {
        [JsonProperty("DCardMenu")]
        public JHWDebitcardMenu DCardMenu { get; set; }

        /// <summary>
        /// Json.NET reads a TimeSpan from text such as "08:30:00". Nothing here checks that
        /// TimeStart comes before TimeStop.
        /// </summary>
        [JsonProperty("timeStart")]
        public TimeSpan TimeStart { get; set; }

        [JsonProperty("timeStop")]
        public TimeSpan TimeStop { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

        [JsonProperty("errorMsgTH")]
        public string ErrorMsgTh { get; set; }

        [JsonProperty("errorMsgEn")]
        public string ErrorMsgEn { get; set; }

        [JsonProperty("isNextDay")]
        public bool IsNextDay { get; set; }
    }

    public class CircuitBreakerDCardListEntity : BaseEntity
    {
        /// <summary>
        /// Starting with an empty list means a reply without circuitBreakers gives zero entries
        /// instead of null. Under default settings, an explicit JSON null still replaces the list.
        /// </summary>
        public CircuitBreakerDCardListEntity()
        {
            CircuitBreakers = new List<CircuitBreakerDCard>();
        }
        [JsonProperty("circuitBreakers")]
        public List<CircuitBreakerDCard> CircuitBreakers { get; set; }
    }
}
