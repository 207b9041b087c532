/*
 * Holds display-ready informative items, each with one ProductName, BannerImgPath and HeadLine
 * instead of TH/EN pairs, plus a SetHeight double. The items are collected in an
 * ObservableCollection that the constructor creates empty.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class InformativeItem
    {
        public int PrivilegeId { get; set; }

        public string ProductName { get; set; }

        public ContentType ContentType { get; set; }

        public string BannerImgPath { get; set; }

        public int Pin { get; set; }

        public string HeadLine { get; set; }

        public string CreatedDate { get; set; }

        public double SetHeight { get; set; }
    }

    public class ListInformativeItem
    {
        public ObservableCollection<InformativeItem> InformativeItems { get; set; }

        public ListInformativeItem()
        {
            InformativeItems = new ObservableCollection<InformativeItem>();
        }
    }
}
