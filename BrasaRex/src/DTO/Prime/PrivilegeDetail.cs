/*
 * Models the reply for one privilege. PrivilegeDetail holds a StatusCode and, under Data, a
 * PrivilegeDetailEntity. That entity carries the ID, TH/EN banner paths, names, details and
 * conditions, quota information, a reserved flag, an optional history ID and an error message. The
 * constructor creates the entity up front, so PrivilegeDetailData is non-null even when Data is
 * absent.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.Prime
{
    public class PrivilegeDetailEntity : BaseEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("BannerImgPathEN")]
        public string BannerImgPathEN { get; set; }

        [JsonProperty("BannerImgPathTH")]
        public string BannerImgPathTH { get; set; }

        /// <summary>
        /// Held as a raw int, whereas the list and informative types use the ContentType type for
        /// this key.
        /// </summary>
        [JsonProperty("ContentType")]
        public int ContentType { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("DetailEN")]
        public string DetailEN { get; set; }

        [JsonProperty("DetailTH")]
        public string DetailTH { get; set; }

        [JsonProperty("ConditionEN")]
        public string ConditionEN { get; set; }

        [JsonProperty("ConditionTH")]
        public string ConditionTH { get; set; }

        [JsonProperty("QuotaType")]
        public string QuotaType { get; set; }

        /// <summary>
        /// Nullable, so a missing quota stays null rather than 0. HistId below behaves the same
        /// way.
        /// </summary>
        [JsonProperty("Quota")]
        public int? Quota { get; set; }

        [JsonProperty("OutQuota")]
        public QuotaType OutQuota { get; set; }

        [JsonProperty("Reserved")]
        public bool Reserved { get; set; }

        [JsonProperty("HistId")]
        public int? HistId { get; set; }

        [JsonProperty("ErrorMessage")]
        public string ErrorMessage { get; set; }
    }

    public class PrivilegeDetail : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public PrivilegeDetailEntity PrivilegeDetailData { get; set; }

        public PrivilegeDetail()
        {
            PrivilegeDetailData = new PrivilegeDetailEntity();
        }
    }
}
