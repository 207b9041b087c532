/*
 * Holds one page of AccountEntity items with customer info and a display-change flag that defaults
 * to false.
 */
using BrasaRex.DTO.CRM.Customer;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class AccountList : TotalRecords
    {
        public List<AccountEntity> Account { get; set; }

        public CustInfoBusEntity CustInfo { get; set; }
        public bool IsChangeDisplayAccount { get; set; } = false;
    }
}
