/*
 * Describes one booking branch, mapping the service's long JSON names onto short properties and
 * adding display properties. NameDisplay and ProvinceNameDisplay force Thai whenever
 * RegisterDetailModel.Current is set and IsThaiOnly is true; otherwise they follow
 * Helper.IsEngLanguage. The ThEn variants follow the language alone.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLBranchEntity : BaseEntity
    {
        /// <summary>
        /// JsonProperty binds this to the BookBranchId key, so renaming the C# property does not
        /// change the JSON contract.
        /// </summary>
        [JsonProperty(PropertyName = "BookBranchId")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "BookBranchCode")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "BookBranchNameTh")]
        public string NameTh { get; set; }

        [JsonProperty(PropertyName = "BookBranchNameEn")]
        public string NameEn { get; set; }

        public string BbEmail { get; set; }
        public int? ActiveStatus { get; set; }
        public string ProvinceId { get; set; }

        [JsonProperty(PropertyName = "ProvinceDescTh")]
        public string ProvinceTh { get; set; }

        [JsonProperty(PropertyName = "ProvinceDescEn")]
        public string ProvinceEn { get; set; }


        //extra
        public string NameDisplay 
        { 
            get
            {
                // If Current is null, or IsThaiOnly is not equal to true, the code falls through
                // to the language test. For example, Current set with IsThaiOnly true still
                // returns NameTh in English mode.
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

        public string ProvinceNameDisplay
        {
            get
            {
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly == true)
                    {
                        return ProvinceTh;
                    }
                }
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? ProvinceEn : ProvinceTh;
            }
        }

        /// <summary>
        /// Skips the Thai-only check, so in English mode it returns NameEn even where NameDisplay
        /// would return NameTh.
        /// </summary>
        public string NameDisplayThEn
        {
            get
            {
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? NameEn : NameTh;
            }
        }

        public string ProvinceNameDisplayThEn
        {
            get
            {
                // Gives the same outcome as the NameDisplayThEn test, written with the condition
                // inverted.
                if (!BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                {
                    return ProvinceTh;
                }
                return ProvinceEn;
            }
        }

        /// <summary>
        /// "Y" for a sub-branch, "N" for a main branch.
        /// </summary>
        public string IsSub { get; set; }
    }
}
