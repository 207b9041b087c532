/*
 * Display form of a privilege, with a single ProductName and BannerImgPath instead of TH/EN pairs,
 * plus quota fields and SetHeight. ListPivilegeItem holds these and starts with an empty
 * ObservableCollection.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class PrivilegeItem
    {
        public int PrivilegeId { get; set; }

        public string ProductName { get; set; }

        public ContentType ContentType { get; set; }

        public string BannerImgPath { get; set; }

        public int Pin { get; set; }

        public string QuotaType { get; set; }

        public bool OutOfQuota { get; set; }

        public double SetHeight { get; set; }
    }

    public class ListPivilegeItem
    {
        public ObservableCollection<PrivilegeItem> PrivilegeItems { get; set; }

        public ListPivilegeItem()
        {
            PrivilegeItems = new ObservableCollection<PrivilegeItem>();
        }
    }
}
