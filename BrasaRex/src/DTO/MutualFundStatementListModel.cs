/*
 * A list of statement rows with a header; Entities returns this same instance, so changes made
 * through it change the list itself.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MutualFundStatementListModel: List<MutualFundStatementEntity>
    {
        public string GroupHeader { get; set; }

        public List<MutualFundStatementEntity> Entities
        {
            get { return this; }
        }
    }
}
