/*
 * Holds one consent item with a single ConsentText, where the OpenAccOnline counterpart keeps
 * separate TH and EN texts.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.PDPA
{
    public class ConsentEntity : BaseEntity
    {
        public int? ConsentOrder { get; set; }

        public string ConsentID { get; set; }

        public string ConsentTypeCode { get; set; }

        public string ConsentText { get; set; }

        public string ConsentValue { get; set; }
    }
}
