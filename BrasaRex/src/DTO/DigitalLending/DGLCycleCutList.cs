/*
 * Holds the cycle cut options returned together with the count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLCycleCutList : TotalRecords
    {
        public List<DGLCycleCutEntity> CycleCut { get; set; }
    }
}
