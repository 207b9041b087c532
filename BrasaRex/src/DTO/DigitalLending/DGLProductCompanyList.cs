/*
 * Holds the product companies returned with the count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLProductCompanyList : TotalRecords
    {
        public List<DGLProductCompanyEntity> ProductCompany { get; set; }
    }
}
