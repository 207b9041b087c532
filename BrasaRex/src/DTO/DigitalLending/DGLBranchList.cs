/*
 * Holds the branch list returned together with the count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLBranchList : TotalRecords
    {
        public List<DGLBranchEntity> Branch { get; set; }
    }
}
