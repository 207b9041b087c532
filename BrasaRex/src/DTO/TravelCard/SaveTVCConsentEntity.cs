/*
 * Wraps a list of consent actions that starts empty, so callers can add to it without creating it
 * first.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class SaveTVCConsentEntity
    {
        [JsonProperty("consentAction")]
        public List<ConsentActionEntity> ConsentAction { get; set; } = new List<ConsentActionEntity>();
    }
}
