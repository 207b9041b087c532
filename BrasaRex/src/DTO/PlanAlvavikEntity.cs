/*
 * Holds a plan's code, names, price parts and its coverages, which start as an empty list.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PlanAlvavikEntity : BaseEntity
    {
        public string PlanCode { get; set; }
        public string PlanName { get; set; }
        public string PlanNameEng { get; set; }
        /// <summary>
        /// Net, Stamp, Vat and Gross are set independently; nothing here computes Gross from the
        /// other three.
        /// </summary>
        public decimal Net { get; set; }
        public decimal Stamp { get; set; }
        public decimal Vat { get; set; }
        public decimal Gross { get; set; }
        public List<CoverageAlvavikEntity> Coverages { get; set; } = new List<CoverageAlvavikEntity>();
    }
}
