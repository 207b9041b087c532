/*
 * Broker entries together with a customer name, extending TotalRecords.
 */
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.DTO
{
    public class BrokerList : TotalRecords
    {
        public string CustNameTH { get; set; }
        public List<BrokerEntity> Broker { get; set; }
    }
}
