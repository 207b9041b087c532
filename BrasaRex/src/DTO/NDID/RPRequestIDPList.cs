/*
 * Holds RPRequestIDPEntity records in RPRequests, null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class RPRequestIDPList : TotalRecords
    {
        public List<RPRequestIDPEntity> RPRequests { get; set; }
    }
}
