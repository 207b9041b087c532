/*
 * Pairs a nullable show flag with the PrivacyNoticeEntity it refers to.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.PDPA
{
    public class ShowResultEntity : BaseEntity
    {
        public bool? ShowStatus { get; set; }

        public PrivacyNoticeEntity PrivacyNotice { get; set; }
    }
}
