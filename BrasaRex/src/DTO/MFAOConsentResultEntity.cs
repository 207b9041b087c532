/*
 * Holds one consent result: a bool outcome, TH/EN header, body, footer, link and version texts, an
 * error code and message, and lists of consent groups and remarks. Each group in turn holds its
 * consents in MFAOConsentGroupEntity.ConsentList.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MFAOConsentResultEntity : BaseEntity
    {
        /// <summary>
        /// A bool, so it reads false until set, the same as an explicit false.
        /// </summary>
        public bool ConsentResult { get; set; }
        public string ConsentHeaderTH { get; set; }
        public string ConsentHeaderEN { get; set; }
        public string ConsentBodyTH { get; set; }
        public string ConsentBodyEN { get; set; }
        public string ConsentFooterTH { get; set; }
        public string ConsentFooterEN { get; set; }
        public string ConsentFooterDetail { get; set; }
        public string ConsentFooterLinkUrlTH { get; set; }
        public string ConsentFooterLinkUrlEN { get; set; }
        public string LinkCaptionTH { get; set; }
        public string LinkCaptionEN { get; set; }
        public string LinkUrlTH { get; set; }
        public string LinkUrlEN { get; set; }
        public string VersionTH { get; set; }
        public string VersionEN { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Neither list is initialized here, so both ConsentGroup and RemarkList are null until
        /// assigned.
        /// </summary>
        public List<MFAOConsentGroupEntity> ConsentGroup { get; set; }
        public List<MFAOConsentRemarkEntity> RemarkList { get; set; }

    }
}
