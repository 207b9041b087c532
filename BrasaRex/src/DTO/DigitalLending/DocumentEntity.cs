/*
 * Describes one document type with a bilingual name and description, an upload count and an image
 * list. It picks display text by language the same way as the other DigitalLending entities.
 */
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DocumentEntity : BaseEntity
    {
        public string DocCode { get; set; }
        public string DocTypeID { get; set; }
        public string DisplayNameTH { get; set; }
        public string DisplayNameEN { get; set; }
        public string DesTH { get; set; }
        public string DesEN { get; set; }
        public int? maxNo { get; set; }

        /// <summary>
        /// True only when UploadCount has a value above zero. For example, null gives false, 0
        /// gives false and 2 gives true.
        /// </summary>
        public bool IsReady
        {
            get
            {
                if (!UploadCount.HasValue)
                    return false;

                if (UploadCount.Value > 0)
                    return true;

                return false;
            }
        }
        public int? UploadCount { get; set; }

        public string DisplayNameDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    return DisplayNameTH;
                else if (!Helper.IsEngLanguage)
                    return DisplayNameTH;
                else
                    return DisplayNameEN;
            }
        }

        /// <summary>
        /// Returns DesTH when Thai-only mode is on or English is off; otherwise it returns DesEN.
        /// </summary>
        public string DescriptionDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    return DesTH;
                else if (!Helper.IsEngLanguage)
                    return DesTH;
                else
                    return DesEN;
            }
        }

        /// <summary>
        /// Starts as an empty list, so a new instance can be iterated without a null check. IsReady
        /// reads UploadCount, not the size of this list.
        /// </summary>
        public List<RequestDocumentModelOfImages> Images { get; set; } = new List<RequestDocumentModelOfImages>();

    }
}
