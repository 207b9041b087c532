/*
 * Wraps the bank-charge types found under the JSON key "bankChargesTypes"; the constructor starts
 * with an empty list, so an absent key does not leave null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListBankChargeTypeSwift : BaseEntity
    {
        [JsonProperty("bankChargesTypes")]
        public List<BankChargeTypeSwiftEntity> BankChargeTypes { get; set; }

        public ListBankChargeTypeSwift()
        {
            BankChargeTypes = new List<BankChargeTypeSwiftEntity>();
        }
    }
}
