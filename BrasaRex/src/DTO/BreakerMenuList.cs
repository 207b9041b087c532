/*
 * Breaker menu records, carried with whatever TotalRecords adds.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class BreakerMenuList : TotalRecords
    {
        public List<BreakerMenuEntity> BreakerMenus { get; set; }
    }
}
