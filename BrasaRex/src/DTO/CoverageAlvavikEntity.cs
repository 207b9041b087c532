/*
 * Holds one coverage (code, number, name and Eng name) and its detail rows;
 * PlanAlvavikEntity.Coverages lists these, so plans, coverages and details form a three-level
 * tree.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class CoverageAlvavikEntity : BaseEntity
    {
        public string CoverageCode { get; set; }
        public int CoverageNo { get; set; }
        public string CoverageName { get; set; }
        public string CoverageNameEng { get; set; }
        /// <summary>
        /// Starts as an empty list, so details can be added without a null check; the setter can
        /// still replace it, including with null.
        /// </summary>
        public List<CoverageDetailAlvavikEntity> CoverageDetails { get; set; } = new List<CoverageDetailAlvavikEntity>();
    }

    public class CoverageDetailAlvavikEntity : BaseEntity
    {
        /// <summary>
        /// No is a decimal rather than an int, so a value such as 1.5 can be stored.
        /// </summary>
        public decimal No { get; set; }
        public string Description { get; set; }
        public string Remark { get; set; }
        public string DescriptionEng { get; set; }
        public string RemarkEng { get; set; }
        public string Benefit { get; set; }
        public string Unit { get; set; }
        public bool checkedFlag { get; set; }
    }
}
