/*
 * One consent action: a type code, an action string and an integer product, with no JSON key
 * mapping.
 */
using System;

namespace BrasaRex.DTO.TravelCard
{
    public class ConsentActionEntity
    {
        public string ConsentTypeCode { get; set; }
        public string Action { get; set; }
        public int Product { get; set; }
    }
}
