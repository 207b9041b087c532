/*
 * Wraps the currencies read from the JSON key "currency", initialized inline to an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListCurrencySwift : BaseEntity
    {
        [JsonProperty("currency")]
        public List<CurrencySwiftEntity> Currencies { get; set; } = new List<CurrencySwiftEntity>();
    }
}
