/*
 * One holding in a securities portfolio: symbol, volume, prices, unrealized amount and graph
 * percentage.
 */
namespace BrasaRex.DTO
{
    public class SecuritiesPortEntity : BaseEntity
    {
        public string Symbol { get; set; }
        public int? AvailVol { get; set; }
        public decimal? AvgPrice { get; set; }
        public decimal? MarketPrice { get; set; }
        public decimal? Unrealized { get; set; }
        public decimal? GraphPercentage { get; set; }
        /// <summary>
        /// This value is stored, not computed from AvailVol and MarketPrice. Being non-nullable, it
        /// reads 0 until set.
        /// </summary>
        public decimal AvaiVol_X_MarketPrice { get; set; }
    }
}
