/*
 * Describes one nationality with its codes and status, plus Thai and English names mapped from the
 * NationalityNameTH and NationalityNameEN keys.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLNationalityEntity : BaseEntity
    {
        public string NationalityCode { get; set; }
        public string CountryCode { get; set; }

        [JsonProperty(PropertyName = "NationalityNameTH")]
        public string NameTh { get; set; }

        [JsonProperty(PropertyName = "NationalityNameEN")]
        public string NameEn { get; set; }

        public int? NationalityStatus { get; set; }

        //Extra
        public string NameDisplay
        {
            get
            {
                // Follows the same rule as the other display names: a Thai-only current
                // registration wins over the app language, and otherwise IsEngLanguage picks.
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
