/*
 * One JSON entry that pairs a TravelCardMenu value with start and stop times, an active flag, a
 * next-day flag, and Thai and English error messages.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.TravelCard
{
    public class CircuitBreaker
    {
        [JsonProperty("travelCardMenu")]
        public TravelCardMenu TravelCardMenu { get; set; }

        /// <summary>
        /// Because this is a TimeSpan, Json.NET reads it from a time string such as "08:30:00".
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
}
