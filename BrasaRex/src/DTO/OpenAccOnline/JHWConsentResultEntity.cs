/*
 * Consent content with the same Thai and English header, body, footer, link and version texts as
 * ConsentResultEntity, plus consent groups and remarks.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class JHWConsentResultEntity : BaseEntity
    {
        /// <summary>
        /// Nullable, so an absent result is kept apart from false.
        /// </summary>
        public bool? ConsentResult { get; set; }

        public string ConsentHeaderTH { get; set; }

        public string ConsentHeaderEN { get; set; }

        public string ConsentBodyTH { get; set; }

        public string ConsentBodyEN { get; set; }

        public string ConsentFooterTH { get; set; }

        public string ConsentFooterEN { get; set; }

        public string ConsentFooterLinkTH { get; set; }

        public string ConsentFooterLinkEN { get; set; }

        public string ConsentFooterLinkUrlTH { get; set; }

        public string ConsentFooterLinkUrlEN { get; set; }

        public string LinkCaptionTH { get; set; }

        public string LinkCaptionEN { get; set; }

        public string LinkUrlTH { get; set; }

        public string LinkUrlEN { get; set; }

        public string VersionTH { get; set; }

        public string VersionEN { get; set; }

        public List<ConsentGroupEntity> ConsentGroup { get; set; }

        public List<ConsentRemarkEntity> RemarkList { get; set; }

        /// <summary>
        /// Extra to ConsentResultEntity: a list of strings with no JsonProperty, so its JSON key is
        /// RequireConsent.
        /// </summary>
        public List<string> RequireConsent { get; set; }
    }
}
