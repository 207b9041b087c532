/*
 * Holds a list of BillerCategoryEntity that the constructor starts empty.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class BillerCategoryList : TotalRecords
    {
        public BillerCategoryList()
        {
            // Starting empty means reading BillerCategory returns no null unless null is assigned.
            BillerCategory = new List<BillerCategoryEntity>();
        }

        public List<BillerCategoryEntity> BillerCategory { get; set; }
    }
}
