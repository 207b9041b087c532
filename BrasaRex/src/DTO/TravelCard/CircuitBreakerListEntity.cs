/*
 * BaseEntity subclass wrapping a JSON list of CircuitBreaker entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class CircuitBreakerListEntity : BaseEntity
    {
        /// <summary>
        /// Starts with an empty list, so a response without the circuitBreakers key leaves an empty
        /// list instead of null.
        /// </summary>
        public CircuitBreakerListEntity()
        {
            CircuitBreakers = new List<CircuitBreaker>();
        }

        [JsonProperty("circuitBreakers")]
        public List<CircuitBreaker> CircuitBreakers { get; set; }
    }
}
