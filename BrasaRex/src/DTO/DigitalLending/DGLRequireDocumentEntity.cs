/*
 * Describes one required document type with Thai and English names, and lists such types in a
 * TotalRecords-derived wrapper. NameDisplay chooses the name each time it is read.
 */
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLRequireDocumentEntity : BaseEntity
    {
        public int? DocMapId { get; set; }
        public int? ApplyType { get; set; }
        public string ApplicantType { get; set; }
        public string ReqDocType { get; set; }
        public string DocCode { get; set; }

        /// <summary>
        /// The JSON key DisplayNameTh fills NameTh, and NameTh is written back under that key; the
        /// same applies to NameEn and DisplayNameEn.
        /// </summary>
        [JsonProperty(PropertyName = "DisplayNameTh")]
        public string NameTh { get; set; }

        [JsonProperty(PropertyName = "DisplayNameEn")]
        public string NameEn { get; set; }

        public int? MaxNo { get; set; }
        public bool GetBankDay1Flag { get; set; }
        public bool IsThaiCustomerFlag { get; set; }
        public int? DocStatus { get; set; }
        public bool? ForSupCardFlag { get; set; }

        /// <summary>
        /// Thai wins when RegisterDetailModel.Current is set and IsThaiOnly, or when
        /// Helper.IsEngLanguage is false. Example: with Current null and IsEngLanguage true, it
        /// returns NameEn.
        /// </summary>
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
    }

    public class DGLRequireDocumentList : TotalRecords
    {
        public List<DGLRequireDocumentEntity> Documents { get; set; }
    }
}
