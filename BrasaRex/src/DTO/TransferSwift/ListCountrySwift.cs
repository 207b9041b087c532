/*
 * Wraps the countries under the JSON key "countries", starting from an empty list so a response
 * without that key yields no entries instead of null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListCountrySwift : BaseEntity
    {
        [JsonProperty("countries")]
        public List<CountrySwiftEntity> Countries { get; set; }

        public ListCountrySwift()
        {
            Countries = new List<CountrySwiftEntity>();
        }
    }
}
