/*
 * Pairs a consent type code with an action string, both free text.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class ConsentActionEntity
    {
        public string ConsentTypeCode { get; set; }
        public string Action { get; set; }
    }
}
