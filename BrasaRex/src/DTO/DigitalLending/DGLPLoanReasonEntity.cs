/*
 * Describes one loan reason with a code, type, document type and Thai and English descriptions;
 * unlike most DTOs here, it does not derive from BaseEntity.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLPLoanReasonEntity
    {
        public string ReasonCode { get; set; }
        public string ReasonDesc { get; set; }
        [JsonProperty(PropertyName = "ReasonDescTH")]
        public string NameTh { get; set; }
        [JsonProperty(PropertyName = "ReasonDescEN")]
        public string NameEn { get; set; }
        public int ReasonType { get; set; }
        public string DocType { get; set; }

        //extra
        public string NameDisplay
        {
            get
            {
                // Follows the app language only, with no Thai-only registration override.
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? NameEn : NameTh;
            }
        }
    }
}
