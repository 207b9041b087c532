/*
 * BaseEntity subclass wrapping a JSON list of FXRateAdvanceBuyEntity; the list has no initializer,
 * so it stays null when the key is missing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class FxAlertDisplayResponseEntity : BaseEntity
    {
        [JsonProperty("fxRateList")]
        public List<FXRateAdvanceBuyEntity> FxRateList { get; set; }
    }
}
