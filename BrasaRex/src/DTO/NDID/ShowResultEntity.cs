/*
 * Pairs a nullable show flag with a PrivacyNoticeEntity that starts null.
 */
namespace BrasaRex.DTO.NDID
{
    public class ShowResultEntity : BaseEntity
    {
        public bool? ShowStatus { get; set; }
        public PrivacyNoticeEntity PrivacyNotice { get; set; }
    }
}
