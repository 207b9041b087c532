/*
 * Holds ServiceOperationEntity records in Services, null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class ServiceOperationList : TotalRecords
    {
        public List<ServiceOperationEntity> Services { get; set; }
    }
}
