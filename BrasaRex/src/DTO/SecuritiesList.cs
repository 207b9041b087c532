/*
 * A list of securities sub-accounts for one user. Securities stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class SecuritiesList : TotalRecords
    {
        public List<SecuritiesEntity> Securities { get; set; }
        public string UserID { get; set; }
    }
}
