/*
 * Holds OpenAccountKycEntity records in KYCs, null until assigned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO.NDID
{
    public class OpenAccountKycList : TotalRecords
    {
        public List<OpenAccountKycEntity> KYCs { get; set; }
    }
}
