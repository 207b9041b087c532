/*
 * Extends RiskProfileEntity with one RiskLowFlag boolean, which defaults to false.
 */
namespace BrasaRex.DTO
{
    public class SubscriptionRiskProfileEntity : RiskProfileEntity
    {
        public bool RiskLowFlag { get; set; }
    }
}
