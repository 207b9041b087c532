/*
 * Models bilingual content read by Json.NET. RENVILIAContentModel holds an English block under
 * "en" and a Thai block under "th". Each block is a RENVILIAContent with a banner, a details
 * subject and list, and a conditions subject and list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.DTO;

namespace BrasaRex.Views.RENVILIA.Feature.Model
{
    public class RENVILIAContentModel : BaseEntity
    {
        [JsonProperty("en")]
        public RENVILIAContent English;

        [JsonProperty("th")]
        public RENVILIAContent Thai;
    }

    public class RENVILIAContent
    {
        [JsonProperty("banner")]
        public string Banner;

        [JsonProperty("detail_subject")]
        public string  DetailSubject;

        [JsonProperty("details")]
        public List<Detail>  Details;

        [JsonProperty("con_subject")]
        public string ConSubject;

        [JsonProperty("conditions")]
        public List<Condition>  Conditions;
    }

    /// <summary>
    /// Detail and Condition share the same header and info shape but are separate types, so each
    /// list deserializes into its own type.
    /// </summary>
    public class Detail
    {
        [JsonProperty("header")]
        public string Header;

        [JsonProperty("info")]
        public string Info;


    }

    public class Condition
    {
        [JsonProperty("header")]
        public string Header;

        [JsonProperty("info")]
        public string Info;
    }
}
