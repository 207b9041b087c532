/*
 * Carries a travel-card consent result: a result flag and Thai and English headers, bodies,
 * footers, footer links, link captions with URLs and version strings. It also holds the consent
 * groups and the remarks. Neither list is initialized, so code reading them must allow for null.
 */
using System.Collections.Generic;


namespace BrasaRex.DTO.TravelCard
{
    public class TVCConsentResultEntity : BaseEntity
    {
        /// <summary>
        /// Nullable, so an unset result can be told apart from false.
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

        public List<TVCConsentGroupEntity> ConsentGroup { get; set; }
        public List<TVCConsentRemarkEntity> RemarkList { get; set; }
    }
}
