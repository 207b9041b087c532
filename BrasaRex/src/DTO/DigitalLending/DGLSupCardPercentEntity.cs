/*
 * Pairs a BusClassId with an integer SupCardPercent, and lists such pairs in a
 * TotalRecords-derived wrapper.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLSupCardPercentEntity : BaseEntity
    {
        public string BusClassId { get; set; }
        public int SupCardPercent { get; set; }
    }

    public class DGLSupCardPercentList : TotalRecords
    {
        public List<DGLSupCardPercentEntity> SupCardPercent { get; set; }
    }
}
