/*
 * Lists categories with an optional current category ID, where null means none was set.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class OnlineBookingCategoryEntityList : TotalRecords
    {
        public List<OnlineBookingCategoryEntity> Categories { get; set; }
        public int? CurrentCategoryId { get; set; }
    }
}
