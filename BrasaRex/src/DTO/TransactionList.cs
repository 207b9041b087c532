/*
 * Wraps a transaction list; the constructor leaves Transaction null until it is assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TransactionList: TotalRecords
    {
        public List<TransactionEntity> Transaction { get; set; }
        public TransactionList()
        {
        }
    }
}
