/*
 * Holds RPRequestEntity records in RPRequests, null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class RPRequestList : TotalRecords
    {
        public List<RPRequestEntity> RPRequests { get; set; }
    }
}
