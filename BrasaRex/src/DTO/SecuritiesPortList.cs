/*
 * A sub-account's name, available line, cash balance and list of holdings. SecuritiesPort stays
 * null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class SecuritiesPortList : TotalRecords
    {
        public string SubAccNo { get; set; }
        public string SubAccName { get; set; }
        public decimal? LineAvailable { get; set; }
        public decimal? CashBalance { get; set; }
        public List<SecuritiesPortEntity> SecuritiesPort { get; set; }
    }
}
