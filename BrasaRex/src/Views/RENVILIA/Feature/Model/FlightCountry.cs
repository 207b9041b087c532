/*
 * Holds one country record read by Json.NET: an id, English and Thai names, a code, an airline and
 * a type, each mapped from its own snake_case JSON key.
 */
using System;
using Newtonsoft.Json;
namespace BrasaRex.Views.RENVILIA.Feature.Model
{
	public class FlightCountry
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name_en")]
        public string NameEn { get; set; }

        [JsonProperty("name_th")]
        public string NameTh { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("airline")]
        public string Airline { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    
}
