/*
 * Models the reply for a single informative item. InformativeDetail carries a StatusCode and,
 * under the JSON key Data, an InformativeDetailEntity. That entity holds the privilege ID, a
 * ContentType value, TH and EN pairs of banner path, headline, detail, condition and PDF path, and
 * one URL path. Each TH/EN pair is kept side by side, and nothing here chooses between them.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.Prime
{
    public class InformativeDetailEntity : BaseEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("ContentType")]
        public ContentType ContentType { get; set; }

        [JsonProperty("BannerImgPathTH")]
        public string BannerImgPathTH { get; set; }

        [JsonProperty("BannerImgPathEN")]
        public string BannerImgPathEN { get; set; }

        [JsonProperty("HeadLineTH")]
        public string HeadLineTH { get; set; }

        [JsonProperty("HeadLineEN")]
        public string HeadLineEN { get; set; }

        [JsonProperty("DetailTH")]
        public string DetailTH { get; set; }

        [JsonProperty("DetailEN")]
        public string DetailEN { get; set; }

        [JsonProperty("ConditionTH")]
        public string ConditionTH { get; set; }

        [JsonProperty("ConditionEN")]
        public string ConditionEN { get; set; }

        [JsonProperty("PDFPathTH")]
        public string PDFPathTH { get; set; }

        [JsonProperty("PDFPathEN")]
        public string PDFPathEN { get; set; }

        [JsonProperty("UrlPath")]
        public string UrlPath { get; set; }
    }

    public class InformativeDetail : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public InformativeDetailEntity InformativeData { get; set; }

        /// <summary>
        /// Creating the entity up front means a reply without Data still gives an object whose
        /// strings are null and whose PrivilegeId is 0.
        /// </summary>
        public InformativeDetail()
        {
            InformativeData = new InformativeDetailEntity();
        }
    }
}
