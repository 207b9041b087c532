/*
 * Holds one consent item: an optional order, an ID, a type code, TH and EN texts, and a value
 * stored as a string.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class ConsentEntity : BaseEntity
    {
        public int? ConsentOrder { get; set; }

        public string ConsentID { get; set; }

        public string ConsentTypeCode { get; set; }

        public string ConsentTextTH { get; set; }

        public string ConsentTextEN { get; set; }

        public string ConsentValue { get; set; }
    }
}
