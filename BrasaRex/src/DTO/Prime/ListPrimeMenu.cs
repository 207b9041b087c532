/*
 * Models the Prime menu reply. ListPrimeMenu carries a StatusCode and, under Data, an
 * ObservableCollection of PrimeMenuEntity. Each entry gives a menu ID, TH/EN names and image
 * paths, a MenuType and a MenuSeq integer.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class PrimeMenuEntity : BaseEntity
    {
        [JsonProperty("MenuId")]
        public int MenuId { get; set; }

        [JsonProperty("MenuEN")]
        public string MenuEN { get; set; }

        [JsonProperty("MenuTH")]
        public string MenuTH { get; set; }

        [JsonProperty("ImgPathTH")]
        public string ImgPathTH { get; set; }

        [JsonProperty("ImgPathEN")]
        public string ImgPathEN { get; set; }

        [JsonProperty("MenuType")]
        public MenuType MenuType { get; set; }

        /// <summary>
        /// An int, so an entry that lacks MenuSeq reads as 0.
        /// </summary>
        [JsonProperty("MenuSeq")]
        public int MenuSeq { get; set; }
    }

    public class ListPrimeMenu : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ObservableCollection<PrimeMenuEntity> Menus { get; set; }

        /// <summary>
        /// Starting empty keeps Menus non-null when the reply has no Data key.
        /// </summary>
        public ListPrimeMenu()
        {
            Menus = new ObservableCollection<PrimeMenuEntity>();
        }
    }
}
