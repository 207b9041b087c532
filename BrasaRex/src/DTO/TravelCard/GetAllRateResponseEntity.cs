/*
 * BaseEntity subclass mapping the time the rates were fetched, a reference number and the list of
 * FXRate entries.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class GetAllRateResponseEntity : BaseEntity
    {
        [JsonProperty("getRateTime")]
        public DateTime GetRateTime { get; set; }

        [JsonProperty("refNo")]
        public string RefNo { get; set; }

        [JsonProperty("fxRates")]
        public List<FXRate> FXRates { get; set; }
    }
}
