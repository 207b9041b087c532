/*
 * Newtonsoft.Json shapes for an activity list reply. ListActivity wraps a status code and a "Data"
 * array. Each element becomes an ActivityEntity row: a shorter per-item form of the detail fields,
 * with icon paths instead of banners and a single speaker name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class ActivityEntity : BaseEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("PrivilegeCode")]
        public string PrivilegeCode { get; set; }

        [JsonProperty("IconImgPathTH")]
        public string IconImgPathTH { get; set; }

        [JsonProperty("IconImgPathEN")]
        public string IconImgPathEN { get; set; }

        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("SpeakerName")]
        public string SpeakerName { get; set; }

        [JsonProperty("SeminarDate")]
        public DateTime SeminarDate { get; set; }

        [JsonProperty("SeminarTime")]
        public string SeminarTime { get; set; }

        [JsonProperty("SeminarLocation")]
        public string SeminarLocation { get; set; }

        /// <summary>
        /// Nullable like the detail form, so an absent status stays null.
        /// </summary>
        [JsonProperty("SeminarStatus")]
        public SeminarStatus? SeminarStatus { get; set; }

        [JsonProperty("SeminarStatusTH")]
        public string SeminarStatusTH { get; set; }

        [JsonProperty("SeminarStatusEN")]
        public string SeminarStatusEN { get; set; }

        [JsonProperty("ContentType")]
        public ContentType ContentType { get; set; }
    }

    public class ListActivity : BaseEntity
    {
        /// <summary>
        /// The collection is created up front, so a reply without "Data" gives an empty list rather
        /// than null; ObservableCollection also lets bound views react when items are added later.
        /// </summary>
        public ListActivity()
        {
            this.Activities = new ObservableCollection<ActivityEntity>();
        }

        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ObservableCollection<ActivityEntity> Activities { get; set; }
    }
}
