/*
 * Holds one asset's details as auto-properties. Almost every value, including rate, tenor, dates,
 * times and par value, is kept as a string, so callers must parse it themselves. Only MinimumValue
 * and DoubleValue are doubles, and AssetType uses an enum.
 */
namespace BrasaRex.DTO
{

    public class AssetInfoEntity : BaseEntity
    {

        public string AssetCode { get; set; }
        public string SetCode { get; set; }
        public string SetDesc { get; set; }
        public string IntRate { get; set; }
        public string TenorTotal { get; set; }
        public string IntPayType { get; set; }
        public string IssueDate { get; set; }
        public string MatureDate { get; set; }
        public string RiskLevel { get; set; }
        public string IntDesc { get; set; }
        public string UrlInfo { get; set; }
        public string UrlFactsheet { get; set; }
        /// <summary>
        /// The only numeric fields; with no value set they read 0.
        /// </summary>
        public double MinimumValue { get; set; }
        public double DoubleValue { get; set; }
        public string PeriodTimeFrom { get; set; }
        public string PeriodTimeTo { get; set; }
        public string ParValue { get; set; }
        public AssetType AssetType { get; set; }
        public string PeriodDateFrom { get; set; }
        public string PeriodDateTo { get; set; }
        public string AssetDetail { get; set; }
    }
}
