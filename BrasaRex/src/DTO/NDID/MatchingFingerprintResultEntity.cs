/*
 * Result of a fingerprint match: a success flag, result ID and value, an optional lock state, plus
 * SyrorelPage, UtmTrackId, TransId and Deeplinked values.
 */
namespace BrasaRex.DTO.NDID
{
    public class MatchingFingerprintResultEntity : BaseEntity
    {
        public bool Result { get; set; }

        public string ResultID { get; set; }

        public string ResultValue { get; set; }

        public bool? IsUserAndOTPLock { get; set; }

        public string SyrorelPage { get; set; }

        public string UtmTrackId { get; set; }

        public int TransId { get; set; }

        public bool Deeplinked { get; set; }
    }
}
