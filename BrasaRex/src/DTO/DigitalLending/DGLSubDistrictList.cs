/*
 * Lists DGLSubDistrictEntity rows; SubDistricts stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLSubDistrictList : TotalRecords
    {
        public List<DGLSubDistrictEntity> SubDistricts { get; set; }
    }
}
