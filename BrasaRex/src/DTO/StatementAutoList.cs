/*
 * Statement entries for one account, with its number and name. Statement is a public field that is
 * null until assigned.
 */
using System.Collections.Generic;


namespace BrasaRex.DTO
{
    public class StatementAutoList : BaseEntity
    {
        public List<StatementAutoEntity> Statement;
        public string AccNo;
        public string AccName;
    }
}
