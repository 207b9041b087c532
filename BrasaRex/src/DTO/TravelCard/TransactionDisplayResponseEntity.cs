/*
 * Wraps transaction history entries read from the all-lowercase JSON key "transactionlist",
 * initialized to an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class TransactionDisplayResponseEntity : BaseEntity
    {
        [JsonProperty("transactionlist")]
        public List<TransactionHistoryEntity> TransactionList { get; set; }
        = new List<TransactionHistoryEntity>();
    }
}
