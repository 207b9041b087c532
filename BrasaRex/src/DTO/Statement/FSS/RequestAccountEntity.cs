/*
 * Account number and name for a statement request, listed in RequestAccountList, whose list starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Statement.FSS
{
    public class RequestAccountEntity:BaseEntity
    {
        public string AccountNumber { get; set; }
        public string AccountName { get; set; }
    }

    public class RequestAccountList:TotalRecords
    {
        public List<RequestAccountEntity> RequestAccount { get; set; } = new List<RequestAccountEntity>();
    }
}
