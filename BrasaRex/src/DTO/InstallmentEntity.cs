/*
 * Carries installment figures: two interest rates and a term as unparsed strings, plus a nullable
 * installment amount.
 */
namespace BrasaRex.DTO
{
    public class InstallmentEntity: BaseEntity
    {
        public string InterestRatePerM { get; set; }
        public string InterestRatePerY { get; set; }
        public string Term { get; set; }
        public decimal? InstallmentAmount { get; set; }
    }
}
