/*
 * Newtonsoft.Json shapes for one activity detail reply. ActivityDetail is the envelope, holding a
 * status code and a "Data" object. ActivityDetailEntity holds that object's fields, mostly as
 * Thai/English pairs. Each JsonProperty key names the JSON field that its property is read from
 * and written to.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.Prime
{
    public class ActivityDetailEntity : BaseEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        /// <summary>
        /// Nullable, so a reply that omits HistId or sends null for it leaves this null instead of
        /// 0.
        /// </summary>
        [JsonProperty("HistId")]
        public int? HistId { get; set; }

        [JsonProperty("PrivilegeCode")]
        public string PrivilegeCode { get; set; }

        [JsonProperty("BannerImgPathTH")]
        public string BannerImgPathTH { get; set; }

        [JsonProperty("BannerImgPathEN")]
        public string BannerImgPathEN { get; set; }

        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("SpeakerName1")]
        public string SpeakerName1 { get; set; }

        [JsonProperty("SpeakerDescription1")]
        public string SpeakerDescription1 { get; set; }

        [JsonProperty("SpeakerName2")]
        public string SpeakerName2 { get; set; }

        [JsonProperty("SpeakerDescription2")]
        public string SpeakerDescription2 { get; set; }

        [JsonProperty("SpeakerName3")]
        public string SpeakerName3 { get; set; }

        [JsonProperty("SpeakerDescription3")]
        public string SpeakerDescription3 { get; set; }

        [JsonProperty("SeminarDateTime")]
        public string SeminarDateTime { get; set; }

        /// <summary>
        /// Not nullable: if the key is missing, the value stays default(DateTime), so check for
        /// that before showing it.
        /// </summary>
        [JsonProperty("SeminarDate")]
        public DateTime SeminarDate { get; set; }

        [JsonProperty("SeminarTime")]
        public string SeminarTime { get; set; }

        [JsonProperty("SeminarLocation")]
        public string SeminarLocation { get; set; }

        [JsonProperty("SeminarLocationDetail")]
        public string SeminarLocationDetail { get; set; }

        /// <summary>
        /// These two read the JSON keys "DetailTH" and "DetailEN", which differ from the property
        /// names; the attribute text, not the C# name, is what must match the reply.
        /// </summary>
        [JsonProperty("DetailTH")]
        public string SeminarDetailTH { get; set; }

        [JsonProperty("DetailEN")]
        public string SeminarDetailEN { get; set; }

        /// <summary>
        /// Nullable, so a missing or null status deserializes as null rather than as the enum's
        /// zero value.
        /// </summary>
        [JsonProperty("SeminarStatus")]
        public SeminarStatus? SeminarStatus { get; set; }

        [JsonProperty("SeminarStatusTH")]
        public string SeminarStatusTH { get; set; }

        [JsonProperty("SeminarStatusEN")]
        public string SeminarStatusEN { get; set; }

        [JsonProperty("Quota")]
        public int Quota { get; set; }

        [JsonProperty("ContentType")]
        public ContentType ContentType { get; set; }
    }

    public class ActivityDetail : BaseEntity
    {
        /// <summary>
        /// Creating the entity here means a reply with no "Data" key still gives a non-null
        /// ActivityDetailData; an explicit "Data": null still replaces it with null.
        /// </summary>
        public ActivityDetail()
        {
            this.ActivityDetailData = new ActivityDetailEntity();
        }

        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ActivityDetailEntity ActivityDetailData { get; set; }
    }
}
