/*
 * One question-and-answer row tied to a KYC record by a nullable KycID.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.NDID
{
    public class OpenAccountFatcaEntity : BaseEntity
    {
        public int FatcaID { get; set; }

        public int? KycID { get; set; }

        public int? QuestionID { get; set; }

        public string QuestionDesc { get; set; }

        public string QuestionType { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, so null is a third state besides true and false.
        /// </summary>
        public bool? Answer { get; set; }
    }
}
