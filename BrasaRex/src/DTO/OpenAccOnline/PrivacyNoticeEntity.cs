/*
 * A privacy notice with optional ID, version, separate Thai and English headers and bodies for
 * Syrorel and for Brabedex, Thai and English links, an optional effective date and an optional
 * status.
 */
using System;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class PrivacyNoticeEntity : BaseEntity
    {
        public int? PrivacyNoticeID { get; set; }

        public string Version { get; set; }

        public string HeaderSyrorelTH { get; set; }

        public string HeaderSyrorelEN { get; set; }

        public string HeaderBrabedexTH { get; set; }

        public string HeaderBrabedexEN { get; set; }

        public string BodySyrorelTH { get; set; }

        public string BodySyrorelEN { get; set; }

        public string BodyBrabedexTH { get; set; }

        public string BodyBrabedexEN { get; set; }

        public string LinkTH { get; set; }

        public string LinkEN { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public int? Status { get; set; }
    }
}
