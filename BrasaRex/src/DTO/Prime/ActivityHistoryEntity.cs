/*
 * Activity history comes in two layers. ActivityHistoryEntity and ListActivityHistory mirror the
 * service's JSON. ActivityHistoryItem and ListActivityHistoryItem carry no JSON attributes and
 * hold one display value per field, for example a single PrivilegeName and IconImage instead of
 * TH/EN pairs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace BrasaRex.DTO.Prime
{
    public class ActivityHistoryEntity : BaseEntity
    {
        /// <summary>
        /// Read from the JSON key "ID", not "HistId"; ActivityDetailEntity names this same kind of
        /// value HistId.
        /// </summary>
        [JsonProperty("ID")]
        public int HistId { get; set; }

        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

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

        /// <summary>
        /// Nullable here, unlike ActivityEntity.SeminarDate, so a history row without a date
        /// deserializes to null.
        /// </summary>
        [JsonProperty("SeminarDate")]
        public DateTime? SeminarDate { get; set; }

        [JsonProperty("SeminarTime")]
        public string SeminarTime { get; set; }

        [JsonProperty("SeminarLocation")]
        public string SeminarLocation { get; set; }

        /// <summary>
        /// Not nullable: a missing CodeStatus becomes the enum's zero value.
        /// </summary>
        [JsonProperty("CodeStatus")]
        public HistoryStatus CodeStatus { get; set; }

        [JsonProperty("SeminarStatusTH")]
        public string SeminarStatusTH { get; set; }

        [JsonProperty("SeminarStatusEN")]
        public string SeminarStatusEN { get; set; }

        /// <summary>
        /// Month and year of the transaction, as plain integers; absent keys leave 0.
        /// </summary>
        [JsonProperty("TransMonth")]
        public int TransMonth { get; set; }

        [JsonProperty("TransYear")]
        public int TransYear { get; set; }
    }

    public class ListActivityHistory : BaseEntity
    {
        public ListActivityHistory()
        {
            this.ActivityHistories = new ObservableCollection<ActivityHistoryEntity>();
        }

        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }


        [JsonProperty("Data")]
        public ObservableCollection<ActivityHistoryEntity> ActivityHistories { get; set; }
    }

    /// <summary>
    /// Display row: SeminarDateTime is a single string where the entity has separate SeminarDate
    /// and SeminarTime, and MonthGroup and IsMonth have no counterpart in the JSON entity.
    /// </summary>
    public class ActivityHistoryItem
    {
        public int HistId { get; set; }

        public int PrivilegeId { get; set; }

        public string PrivilegeName { get; set; }

        public string IconImage { get; set; }

        public string SpeakerName { get; set; }

        public string SeminarDateTime { get; set; }

        public string SeminarLocation { get; set; }

        public HistoryStatus CodeStatus { get; set; }

        public string SeminarStatusText { get; set; }

        public string MonthGroup { get; set; }

        public bool IsMonth { get; set; }

    }

    public class ListActivityHistoryItem
    {
        /// <summary>
        /// Starts with an empty collection, so the property is non-null until it is reassigned.
        /// </summary>
        public ListActivityHistoryItem()
        {
            this.ActivityHistoryItems = new ObservableCollection<ActivityHistoryItem>();
        }

        public ObservableCollection<ActivityHistoryItem> ActivityHistoryItems { get; set; }
    }
}
