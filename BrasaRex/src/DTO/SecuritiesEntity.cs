/*
 * One securities sub-account summary with credit line, purchasing power, market value, realized
 * amount and flags.
 */
namespace BrasaRex.DTO
{
    public class SecuritiesEntity : BaseEntity
    {
        public string SubAccNo { get; set; }
        public decimal? CreditLine { get; set; }
        public decimal? PowerPurchasing { get; set; }
        public decimal? MarketValue { get; set; }
        public decimal? Realized { get; set; }
        public bool? IsViewPort { get; set; }
        public int? AccSubType { get; set; }
    }
}
