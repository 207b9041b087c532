using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    /// <summary>
    /// Districts is null when the payload omits it.
    /// </summary>
    public class DGLDistrictList : TotalRecords
    {
        public List<DGLDistrictEntity> Districts { get; set; }
    }
}
