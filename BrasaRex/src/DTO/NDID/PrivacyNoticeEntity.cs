using System;

namespace BrasaRex.DTO.NDID
{
    /// <summary>
    /// A privacy notice with header, body and link text in Thai and English for two variants, Syrorel
    /// and Brabedex.
    /// </summary>
    public class PrivacyNoticeEntity
    {
        /// <summary>
        /// Every value type here is nullable, so a partial notice still deserializes.
        /// </summary>
        public int? PrivacyNoticeID { get; set; }
        /// <summary>
        /// Version is kept as a string, so comparing versions is a string comparison.
        /// </summary>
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
