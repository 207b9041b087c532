/*
 * Models a list reply of informative summaries. ListInformative holds a StatusCode and an
 * ObservableCollection of InformativeEntity read from the JSON key Data. Each entry has an ID,
 * TH/EN product names and banner paths, a ContentType, a Pin number, TH/EN headlines and a
 * creation date kept as text.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class InformativeEntity
    {
        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("ProductNameTH")]
        public string ProductNameTH { get; set; }

        [JsonProperty("ProductNameEN")]
        public string ProductNameEN { get; set; }

        [JsonProperty("ContentType")]
        public ContentType ContentType { get; set; }

        [JsonProperty("BannerImgPathTH")]
        public string BannerImgPathTH { get; set; }

        [JsonProperty("BannerImgPathEN")]
        public string BannerImgPathEN { get; set; }

        [JsonProperty("Pin")]
        public int Pin { get; set; }

        [JsonProperty("HeadlineTH")]
        public string HeadlineTH { get; set; }

        [JsonProperty("HeadlineEN")]
        public string HeadlineEN { get; set; }

        [JsonProperty("CreatedDate")]
        public string CreatedDate { get; set; }
    }

    public class ListInformative : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ObservableCollection<InformativeEntity> Informatives { get; set; }

        /// <summary>
        /// The empty collection is created first, so an absent Data key leaves zero items rather
        /// than null. ObservableCollection raises CollectionChanged whenever items are later added
        /// or removed.
        /// </summary>
        public ListInformative()
        {
            Informatives = new ObservableCollection<InformativeEntity>();
        }
    }
}
