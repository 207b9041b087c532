/*
 * Holds notification flags and application and draft counts; all are nullable, so missing values
 * stay null.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLNotificationAlertEntity : BaseEntity
    {
        public bool? NotifyStatus { get; set; }
        public int? TotalApp { get; set; }
        public int? TotalDraft { get; set; }
        public bool? VerifyStatus { get; set; }
    }
}
