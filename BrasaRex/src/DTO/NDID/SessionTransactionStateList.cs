/*
 * Holds SessionTransactionStateEntity records in TransStates, null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class SessionTransactionStateList : TotalRecords
    {
        public List<SessionTransactionStateEntity> TransStates { get; set; }
    }
}
