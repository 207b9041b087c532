/*
 * Wraps a page of bill-alert history records; the constructor starts TransactionLog as an empty,
 * non-null list.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TransactionBillAlertHisList : TotalRecords
    {
        public TransactionBillAlertHisList()
        {
            TransactionLog = new List<TransactionBillAlertHisEntity>();
        }
        public List<TransactionBillAlertHisEntity> TransactionLog { get; set; }
    }
}
