/*
 * One advisory topic from AdvisoryDetailEntity.AdvisoryList, with Thai and English text, a Seq
 * value and a Default flag, each read from the JSON key of the same name.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.Prime
{
    public class TopicEntity
    {
        [JsonProperty("AdvisoryId")]
        public int AdvisoryId { get; set; }

        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("AdvisoryTH")]
        public string AdvisoryTH { get; set; }

        [JsonProperty("AdvisoryEN")]
        public string AdvisoryEN { get; set; }

        [JsonProperty("Seq")]
        public int Seq { get; set; }

        [JsonProperty("Default")]
        public bool Default { get; set; }
    }
}
