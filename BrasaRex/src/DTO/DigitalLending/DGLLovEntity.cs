/*
 * Describes one entry of a DGL lov list, keyed by DglLovType and DglLovId and carrying an order
 * number. Its English, Thai and description texts are mapped from DglLov-prefixed JSON keys.
 */
using Newtonsoft.Json;
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLLovEntity : BaseEntity
    {
        public string DglLovType { get; set; }
        public string DglLovId { get; set; }
        public int? DglApplyType { get; set; }
        public int? DglLovOrder { get; set; }

        [JsonProperty(PropertyName = "DglLovNameEn")]
        public string NameEn { get; set; }

        [JsonProperty(PropertyName = "DglLovNameTh")]
        public string NameTh { get; set; }

        [JsonProperty(PropertyName = "DglLovDescription")]
        public string Description { get; set; }


        //extra
        public string NameDisplay
        {
            get
            {
                // Forces NameTh when the current registration is Thai-only. Otherwise English mode
                // gives NameEn and Thai mode gives NameTh.
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly == true)
                    {
                        return NameTh;
                    }
                }

                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? NameEn : NameTh;
            }
        }
    }
}
