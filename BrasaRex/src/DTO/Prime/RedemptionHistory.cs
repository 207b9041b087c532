/*
 * Defines three shapes for redemption history. The first is a ViewModelBase-derived row with a
 * name, a type, time text and an active flag. The second is a flattened history item with one
 * menu, name and icon plus month grouping fields. The third is a list wrapper whose collection
 * starts empty.
 */
using BrasaRex.ViewModels.Base;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.Prime
{
    public class RedemptionHistoryEntity : ViewModelBase
    {
        public string PrivilegeName { get; set; }

        public string PrivilegeType { get; set; }

        public string Time { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Passes null to the ViewModelBase constructor. The plain auto-properties above raise no
        /// change notification when set.
        /// </summary>
        public RedemptionHistoryEntity() : base(null) { }
    }

    public class RedemptionHistoryItem
    {
        public int Id { get; set; }

        public int PrivilegeId { get; set; }

        public string Menu { get; set; }

        public string PrivilegeName { get; set; }

        /// <summary>
        /// Stored as text here, unlike the DateTime? TransDate of PrivilegeHistoryEntity.
        /// </summary>
        public string TransDate { get; set; }

        public HistoryStatus CodeStatus { get; set; }

        public string IconImage { get; set; }

        public string MonthGroup { get; set; }

        public bool IsMonth { get; set; }

        public ContentType ContentType { get; set; }

        public RedemptionHistoryItem() { }
    }

    public class ListRedemptionHistoryItem
    {
        public ObservableCollection<RedemptionHistoryItem> HistoryItems { get; set; }

        public ListRedemptionHistoryItem()
        {
            HistoryItems = new ObservableCollection<RedemptionHistoryItem>();
        }
    }
}
