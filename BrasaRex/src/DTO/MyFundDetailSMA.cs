/*
 * Holds a gain or loss amount, an optional gain or loss percentage, a unit count and a list of
 * customer holdings; only the percentage is nullable.
 */
namespace BrasaRex.DTO
{
    public class MyFundDetailSMA : BaseEntity
    {
        public decimal GainLossAmount { get; set; }
        public decimal? GainLossPer { get; set; }
        public decimal Unit { get; set; }
        public MutualFundCutomerList MyFundList { get; set; }
    }
}
