/*
 * Represents one sub-district with Thai and English names, read from the SubDistrictDesc JSON
 * keys, and an optional zip code list. NameDisplay follows the same Thai-first rule as the other
 * DigitalLending entities.
 */
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLSubDistrictEntity : BaseEntity
    {
        public string SubDistrictId { get; set; }

        [JsonProperty(PropertyName = "SubDistrictDescTh")]
        public string NameTh { get; set; }

        [JsonProperty(PropertyName = "SubDistrictDescEn")]
        public string NameEn { get; set; }

        public string DistrictId { get; set; }
        public int? ActiveStatus { get; set; }

        public string NameDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    return NameTh;
                else if (!Helper.IsEngLanguage)
                    return NameTh;
                else
                    return NameEn;
            }
        }

        /// <summary>
        /// Null unless filled; nothing here loads it.
        /// </summary>
        public DGLZipCodeList ZipCode { get; set; }
    }
}
