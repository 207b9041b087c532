/*
 * Holds one risk assessment question with Thai and English text for the question, four choices,
 * subject, topic and remark, plus its QNo, ToppicNo and SubjectNo numbers and a nullable Status;
 * DebentureRiskAssessmentList carries a list of these.
 */
namespace BrasaRex.DTO
{
    public class DebentureRiskAssessmentEntity : BaseEntity
    {
        public DebentureRiskAssessmentEntity()
        {
        }

        public string Choice1TH { get; set; }
        public string Choice1EN { get; set; }

        public string Choice2TH { get; set; }
        public string Choice2EN { get; set; }

        public string Choice3TH { get; set; }
        public string Choice3EN { get; set; }

        public string Choice4TH { get; set; }
        public string Choice4EN { get; set; }

        public string QuestionTH { get; set; }
        public string QuestionEN { get; set; }

        public int QNo { get; set; }

        public int ToppicNo { get; set; }

        public int SubjectNo { get; set; }

        /// <summary>
        /// Nullable, so a missing status stays null rather than defaulting to 0.
        /// </summary>
        public int? Status { get; set; }

        public string RemarkTH { get; set; }
        public string RemarkEN { get; set; }

        public string SubjectTH { get; set; }
        public string SubjectEN { get; set; }

        public string ToppicTH { get; set; }
        public string ToppicEN { get; set; }
    }
}
