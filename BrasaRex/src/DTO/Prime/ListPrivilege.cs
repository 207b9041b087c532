/*
 * Models the privilege list reply. ListPivilege holds a StatusCode and, under Data, an
 * ObservableCollection of PivilegeEntity entries. Each entry has an ID, TH/EN product names and
 * banner paths, a ContentType, a Pin number, a quota type string and an out-of-quota flag.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class PivilegeEntity : BaseEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("ProductNameEN")]
        public string ProductNameEN { get; set; }

        [JsonProperty("ProductNameTH")]
        public string ProductNameTH { get; set; }

        [JsonProperty("ContentType")]
        public ContentType ContentType { get; set; }

        [JsonProperty("BannerImgPathTH")]
        public string BannerImgPathTH { get; set; }

        [JsonProperty("BannerImgPathEN")]
        public string BannerImgPathEN { get; set; }

        [JsonProperty("Pin")]
        public int Pin { get; set; }

        [JsonProperty("QuotaType")]
        public string QuotaType { get; set; }

        /// <summary>
        /// Non-nullable, so an entry without OutOfQuota reads as false.
        /// </summary>
        [JsonProperty("OutOfQuota")]
        public bool OutOfQuota { get; set; }
    }

    public class ListPivilege : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ObservableCollection<PivilegeEntity> Privileges { get; set; }

        /// <summary>
        /// The empty collection keeps Privileges non-null when the reply carries no Data key.
        /// </summary>
        public ListPivilege()
        {
            Privileges = new ObservableCollection<PivilegeEntity>();
        }
    }
}
