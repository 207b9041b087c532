/*
 * Holds a list of transaction history entries on top of TotalRecords. The list is created empty,
 * so it isn't null unless a caller replaces it.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TransactionHisList : TotalRecords
    {
        public TransactionHisList()
        {
            TransactionLog = new List<TransactionHisEntity>();
        }
        public List<TransactionHisEntity> TransactionLog { get; set; }


    }
}
