/*
 * Result starts as an empty list, so it can be added to at once.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class DstatementAccountList : TotalRecords
    {
        public List<DstatementAccountEntity> Result { get; set; } = new List<DstatementAccountEntity>();
    }
}
