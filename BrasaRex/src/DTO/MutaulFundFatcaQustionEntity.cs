/*
 * Holds FATCA question texts in Thai and English plus any EAI error code and message returned with
 * them. MutaulFundFatcaQustionList wraps them.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MutaulFundFatcaQustion : BaseEntity
    {
        public MutaulFundFatcaQustion() { }
        /// <summary>
        /// QustionKey is spelled as written. It is a non-nullable `int`, so an unset key reads as
        /// 0.
        /// </summary>
        public int QustionKey { get; set; }
        public string QuestionTH { get; set; }
        public string QuestionEN { get; set; }
        public string DescrTH { get; set; }
        public string DescrEN { get; set; }
        public string EAIErrorCode { get; set; }
        public string EAIErrorMessage { get; set; }
    }

    public class MutaulFundFatcaQustionList : TotalRecords
    {
        public MutaulFundFatcaQustionList() { }
        /// <summary>
        /// Unlike the list in MobileCountryList, this one is not created by the constructor and
        /// stays null until assigned.
        /// </summary>
        public List<MutaulFundFatcaQustion> QuestionsFATCA { get; set; }
    }
}
