/*
 * Lists DGLZipCodeEntity rows; ZipCode stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLZipCodeList : TotalRecords
    {
        public List<DGLZipCodeEntity> ZipCode { get; set; }
    }
}
