/*
 * Holds one consent item (order, id, type code, Thai and English text, and value); with no JSON
 * attributes, property names serve as keys.
 */
using System;


namespace BrasaRex.DTO.TravelCard
{
    public class TVCConsentEntity
    {
        public Int32? ConsentOrder { get; set; }
        public string ConsentID { get; set; }
        public string ConsentTypeCode { get; set; }
        public string ConsentTextTH { get; set; }
        public string ConsentTextEN { get; set; }
        public string ConsentValue { get; set; }
    }
}
