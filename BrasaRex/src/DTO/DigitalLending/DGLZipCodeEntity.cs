/*
 * Holds one zip code row with its province, district and sub-district IDs and their Thai and
 * English names. Each Display property reads RegisterDetailModel.Current and Helper.IsEngLanguage
 * on every get. It returns Thai when Thai-only mode is on or English is off, and English
 * otherwise.
 */
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLZipCodeEntity : BaseEntity
    {
        public string ZipcodeId { get; set; }
        public string Zipcode { get; set; }
        public string ProvinceId { get; set; }
        public string DistrictId { get; set; }
        public string SubDistrictId { get; set; }
        public int? ActiveStatus { get; set; }
        public string ProvinceDescTh { get; set; }
        public string ProvinceDescEn { get; set; }
        public string DistrictDescTh { get; set; }
        public string DistrictDescEn { get; set; }
        public string SubDistrictDescTh { get; set; }
        public string SubDistrictDescEn { get; set; }

        /// <summary>
        /// Example: with Current set and IsThaiOnly true, it returns ProvinceDescTh even when
        /// IsEngLanguage is true.
        /// </summary>
        public string ProvinceDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    return ProvinceDescTh;
                else if (!Helper.IsEngLanguage)
                    return ProvinceDescTh;
                else
                    return ProvinceDescEn;
            }
        }

        /// <summary>
        /// Same rule as ProvinceDisplay. A change to the rule has to be made in all three getters
        /// to keep them matching.
        /// </summary>
        public string DistrictDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    return DistrictDescTh;
                else if (!Helper.IsEngLanguage)
                    return DistrictDescTh;
                else
                    return DistrictDescEn;
            }
        }

        /// <summary>
        /// Returns SubDistrictDescEn only when Thai-only mode is off and IsEngLanguage is true. It
        /// returns null if the English text was never filled.
        /// </summary>
        public string SubDistrictDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    return SubDistrictDescTh;
                else if (!Helper.IsEngLanguage)
                    return SubDistrictDescTh;
                else
                    return SubDistrictDescEn;
            }
        }
    }
}
