/*
 * Holds a list of BillerBlockedEntity that the constructor starts empty.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class BillerBlockedList : TotalRecords
    {
        public BillerBlockedList()
        {
            // Callers can add to BlockedBillerList without a null check unless someone assigns
            // null.
            BlockedBillerList = new List<BillerBlockedEntity>();
        }

        public List<BillerBlockedEntity> BlockedBillerList { get; set; }
    }
}
