/*
 * Account number and name pairs, gathered in HostBridgeAccountList, whose HBAccountList starts
 * empty so it can be enumerated without a null check.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Statement
{
    public class HostBridgeAccountEntity : BaseEntity
    {
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
    }

    public class HostBridgeAccountList: TotalRecords
    {
        public List<HostBridgeAccountEntity> HBAccountList { get; set; } = new List<HostBridgeAccountEntity>();
    }
}
