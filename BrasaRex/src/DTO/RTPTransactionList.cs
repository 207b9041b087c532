/*
 * Holds a list of RTPTransactionEntity items along with the record counts inherited from
 * TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class RTPTransactionList : TotalRecords
    {
        #region Fields
        List<RTPTransactionEntity> _transactions;
        #endregion

        public RTPTransactionList()
            : base()
        {
            // The constructor creates the list, so Transactions starts empty rather than null.
            _transactions = new List<RTPTransactionEntity>();
        }

        public List<RTPTransactionEntity> Transactions
        {
            get { return _transactions; }
            set { _transactions = value; }
        }
    }
}
