/*
 * Top of a consent tree: ConsentGroup holds ConsentGroupEntity items, each carrying its own
 * ConsentEntity list, and RemarkList holds remarks beside them. The other members are paired Thai
 * and English texts for header, body, footer, footer link, link and version.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class ConsentResultEntity : BaseEntity
    {
        /// <summary>
        /// Nullable, so a missing result stays distinct from false.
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
    }
}
