/*
 * Describes one district and its nested sub-district list, with Thai and English names mapped from
 * the DistrictDescTh and DistrictDescEn keys.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLDistrictEntity : BaseEntity
    {
        public string DistrictId { get; set; }

        [JsonProperty(PropertyName = "DistrictDescTh")]
        public string NameTh { get; set; }

        [JsonProperty(PropertyName = "DistrictDescEn")]
        public string NameEn { get; set; }

        public string ProvinceId { get; set; }
        public int? ActiveStatus { get; set; }

        //Extra
        public string NameDisplay
        {
            get
            {
                // A Thai-only registration returns NameTh whatever the language. With no current
                // registration, or IsThaiOnly not true, the language chooses.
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

        /// <summary>
        /// Has no initializer, so it stays null unless the payload or a caller sets it.
        /// </summary>
        public DGLSubDistrictList SubDistrict { get; set; }
    }
}
