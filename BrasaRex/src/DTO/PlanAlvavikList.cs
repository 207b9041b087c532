/*
 * Holds plans under the inherited record total; Plans starts as an empty list.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PlanAlvavikList : TotalRecords
    {
        public List<PlanAlvavikEntity> Plans { get; set; } = new List<PlanAlvavikEntity>();
    }
}
