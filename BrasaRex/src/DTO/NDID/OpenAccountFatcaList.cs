/*
 * Holds Fatcas rows plus a nullable KycID kept apart from each row's own KycID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class OpenAccountFatcaList : TotalRecords
    {
        public List<OpenAccountFatcaEntity> Fatcas { get; set; }

        public int? KycID { get; set; }
    }
}
