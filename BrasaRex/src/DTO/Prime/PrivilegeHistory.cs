/*
 * Models the redemption history reply. ListPivilegeHistory carries a StatusCode and, under Data,
 * an ObservableCollection of PrivilegeHistoryEntity. Each entry holds IDs, TH/EN menu and
 * privilege names and icon paths, a nullable transaction date, a HistoryStatus code, separate
 * month and year integers and a raw int ContentType.
 */
using BrasaRex.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class PrivilegeHistoryEntity
    {
        /// <summary>
        /// Mapped to the lower-case key id, while the other keys in this class are capitalised.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("MenuTH")]
        public string MenuTH { get; set; }

        [JsonProperty("MenuEN")]
        public string MenuEN { get; set; }

        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("IconImgPathTH")]
        public string IconImgPathTH { get; set; }

        [JsonProperty("IconImgPathEN")]
        public string IconImgPathEN { get; set; }

        [JsonProperty("TransDate")]
        public DateTime? TransDate { get; set; }

        [JsonProperty("CodeStatus")]
        public HistoryStatus CodeStatus { get; set; }

        /// <summary>
        /// Month and year arrive as separate integers alongside TransDate. Nothing here checks that
        /// they agree with it.
        /// </summary>
        [JsonProperty("TransMonth")]
        public int TransMonth { get; set; }

        [JsonProperty("TransYear")]
        public int TransYear { get; set; }

        [JsonProperty("ContentType")]
        public int ContentType { get; set; }
    }

    public class ListPivilegeHistory : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ObservableCollection<PrivilegeHistoryEntity> PrivilegeHistories { get; set; }

        /// <summary>
        /// Empty at construction, so a reply without Data yields no items rather than null.
        /// </summary>
        public ListPivilegeHistory()
        {
            PrivilegeHistories = new ObservableCollection<PrivilegeHistoryEntity>();
        }
    }
}
