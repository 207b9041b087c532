/*
 * Holds one loan calculation row: job category, income, term, loan amount limits and range as
 * whole numbers, and interest values as doubles.
 */
namespace BrasaRex.DTO.DigitalLending.IFin
{
    public class IFinCalculationEntity : BaseEntity
    {
        public string JobCategory { get; set; }
        public double Income { get; set; }
        public int MinimumLoanAmount { get; set; }
        public int MaximumLoadAmount { get; set; }
        public int Term { get; set; }
        public int LoanAmountFrom { get; set; }
        public int LoanAmountTo { get; set; }
        public double InterestPercent { get; set; }
        public double InterestRate { get; set; }
    }
}
