/*
 * Holds the nationality list returned with the count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLNationalityList : TotalRecords
    {
        public List<DGLNationalityEntity> Nationality { get; set; }
    }
}
