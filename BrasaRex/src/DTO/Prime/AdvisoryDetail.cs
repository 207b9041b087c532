/*
 * Newtonsoft.Json shapes for an advisory detail reply. AdvisoryDetail wraps a status code and a
 * "Data" object. That object holds bilingual names, banners, detail and condition text, plus a
 * list of TopicEntity entries.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class AdvisoryDetailEntity : BaseEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("BannerImgPathTH")]
        public string BannerImgPathTH { get; set; }

        [JsonProperty("BannerImgPathEN")]
        public string BannerImgPathEN { get; set; }

        [JsonProperty("DetailTH")]
        public string DetailTH { get; set; }

        [JsonProperty("DetailEN")]
        public string DetailEN { get; set; }

        [JsonProperty("ConditionTH")]
        public string ConditionTH { get; set; }

        [JsonProperty("ConditionEN")]
        public string ConditionEN { get; set; }

        /// <summary>
        /// Not initialised, so a reply without "AdvisoryList" leaves it null; check for null before
        /// enumerating.
        /// </summary>
        [JsonProperty("AdvisoryList")]
        public ObservableCollection<TopicEntity> AdvisoryList { get; set; }
    }

    public class AdvisoryDetail : BaseEntity
    {
        /// <summary>
        /// Only the data object is created here; its AdvisoryList is not.
        /// </summary>
        public AdvisoryDetail()
        {
            this.PrivilegeAdvisoryDetail = new AdvisoryDetailEntity();
        }

        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public AdvisoryDetailEntity PrivilegeAdvisoryDetail { get; set; }
    }
}
