/*
 * Unlike SubscriptionRiskProfileEntity's RiskLowFlag, both flags here are nullable, so null means
 * not given; Assessment starts null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class SubscriptionSuitEntity : BaseEntity
    {
        public bool? RiskLowFlag { get; set; }
        public bool? SuitExpireFlag { get; set; }
        public string CustName { get; set; }
        public List<DebentureQuestionRiskEntity> Assessment { get; set; }
    }
}
