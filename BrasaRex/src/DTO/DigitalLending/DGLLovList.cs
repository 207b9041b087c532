/*
 * Holds the lov entries returned with the count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLLovList : TotalRecords
    {
        public List<DGLLovEntity> Lov { get; set; }
    }
}
