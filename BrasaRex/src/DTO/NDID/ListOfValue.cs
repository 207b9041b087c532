/*
 * A typed lookup entry with ID, order, Thai and English names and description, and its
 * TotalRecords-based list.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class ListOfValueEntity : BaseEntity
    {
        public string ListOfValueType  { get; set; }
        public string ListOfValueID { get; set; }
        public int ApplyType { get; set; }
        public int ListOfValueOrder { get; set; }
        public string ListOfValueNameEN { get; set; }
        public string ListOfValueNameTH { get; set; }
        public string ListOfValueDescription { get; set; }
        /// <summary>
        /// Nullable, unlike ApplyType and ListOfValueOrder, which read as zero when unset.
        /// </summary>
        public int? ActiveStatus { get; set; }
    }

    public class ListOfValueList : TotalRecords
    {
        public List<ListOfValueEntity> ListOfValues { get; set; }
    }
}
