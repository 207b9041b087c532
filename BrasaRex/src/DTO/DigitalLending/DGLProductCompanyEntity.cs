/*
 * Describes a company that offers digital lending products, with its nested product list and card
 * accounts. Display names follow the shared rule: Thai when the current registration is Thai-only,
 * and otherwise by Helper.IsEngLanguage. The ThEn variants use only the language.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLProductCompanyEntity : BaseEntity
    {
        public int ApplyType { get; set; }
        public string DGLCompanyCode { get; set; }

        [JsonProperty(PropertyName = "DGLDisplayNameTH")]
        public string DisplayNameTh { get; set; }

        [JsonProperty(PropertyName = "DGLDisplayNameEN")]
        public string DisplayNameEn { get; set; }

        [JsonProperty(PropertyName = "DGLCompanyNameTH")]
        public string CompanyNameTh { get; set; }

        [JsonProperty(PropertyName = "DGLCompanyNameEN")]
        public string CompanyNameEn { get; set; }

        public string DGLCompanyImg { get; set; }

        /// <summary>
        /// Starts as true, so a payload that omits CanApply leaves the company applicable; an
        /// explicit null from JSON replaces that value.
        /// </summary>
        public bool? CanApply { get; set; } = true;

        //Extra
        public bool IsCanApply
        {
            get
            {
                // Passes CanApply with true as the second argument to Helper.ObjToBoolean, which
                // gives views a non-nullable bool to bind.
                return BrasaRex.Views.DigitalLending.Helper.ObjToBoolean(CanApply, true);
            }
        }

        public DGLProductList Products { get; set; }
        public DGLKCCAccountList AccountList { get; set; }
        public DGLKCCAccountEntity Account { get; set; }

        public string DisplayName
        {
            get
            {
                // For example, a Thai-only registration with English active returns DisplayNameTh
                // here, while DisplayNameThEn below would return DisplayNameEn.
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly == true)
                    {
                        return DisplayNameTh;
                    }
                }
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? DisplayNameEn : DisplayNameTh;
            }
        }

        public string CompanyName
        {
            get
            {
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly == true)
                    {
                        return CompanyNameTh;
                    }
                }
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? CompanyNameEn : CompanyNameTh;
            }
        }

        /// <summary>
        /// Ignores the Thai-only registration flag.
        /// </summary>
        public string DisplayNameThEn
        {
            get
            {
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? DisplayNameEn : DisplayNameTh;
            }
        }

        public string CompanyNameThEn
        {
            get
            {
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? CompanyNameEn : CompanyNameTh;
            }
        }
    }
}
