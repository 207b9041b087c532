/*
 * Pairs a redeem type with its code, both read as strings from JSON.
 */
using System;
using Newtonsoft.Json;
namespace BrasaRex.Views.RENVILIA.Feature.Model
{
	public class RedeemCode
	{
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

    }
}
