/*
 * Groups transaction history entries under one month held as a DateTime; the constructor starts
 * with an empty list.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class TransactionGroupEntity
    {
        public DateTime TransactionMonth { get; set; }
        public List<TransactionHistoryEntity> Transactions { get; set; }

        public TransactionGroupEntity()
        {
            Transactions = new List<TransactionHistoryEntity>();
        }
    }
}
