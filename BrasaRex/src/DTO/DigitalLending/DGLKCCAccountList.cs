/*
 * Holds the KCC account list returned with the count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLKCCAccountList : TotalRecords
    {
        public List<DGLKCCAccountEntity> Accounts { get; set; }
    }
}
