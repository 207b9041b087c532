/*
 * Extends ResultEntity with a nullable show status and an attached PrivacyNoticeEntity.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
    public class ShowResultEntity : ResultEntity
    {
        public bool? ShowStatus { get; set; }

        public PrivacyNoticeEntity PrivacyNotice { get; set; }
    }
}
