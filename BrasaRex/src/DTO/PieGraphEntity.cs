/*
 * Carries the figures for a pie chart and its summary. Amounts come in several sets: named classes
 * such as LocalEquity, numbered DataValue1 to DataValue5 paired by number with TextDataValue1 to
 * TextDataValue5, and a second grouping such as FixedIncome and Multi_asset with Name and Text
 * strings. Each named class in the first set also has TH, EN and Text strings. No member derives
 * or checks a value, so totals and percentages must be set by whoever fills the object.
 */
namespace BrasaRex.DTO
{
    public class PieGraphEntity : BaseEntity
    {
        public decimal? LocalFixedIncome { get; set; }
        public decimal? ForeignFixedIncome { get; set; }
        public decimal? LocalEquity { get; set; }
        public decimal? ForeignEquity { get; set; }
        public decimal? Alternative { get; set; }

        /// <summary>
        /// Numbered by position only: DataValue1 goes with TextDataValue1, and nothing here ties a
        /// number to an asset class.
        /// </summary>
        public decimal? DataValue1 { get; set; }
        public decimal? DataValue2 { get; set; }
        public decimal? DataValue3 { get; set; }
        public decimal? DataValue4 { get; set; }
        public decimal? DataValue5 { get; set; }

        public string TextDataValue1 { get; set; }
        public string TextDataValue2 { get; set; }
        public string TextDataValue3 { get; set; }
        public string TextDataValue4 { get; set; }
        public string TextDataValue5 { get; set; }

        public string LocalFixedIncomeText { get; set; }
        public string LocalFixedIncomeTH { get; set; }
        public string LocalFixedIncomeEN { get; set; }
        public string ForeignFixedIncomeText { get; set; }
        public string ForeignFixedIncomeTH { get; set; }
        public string ForeignFixedIncomeEN { get; set; }
        public string LocalEquityText { get; set; }
        public string LocalEquityTH { get; set; }
        public string LocalEquityEN { get; set; }
        public string ForeignEquityText { get; set; }
        public string ForeignEquityTH { get; set; }
        public string ForeignEquityEN { get; set; }
        public string AlternativeText { get; set; }
        public string AlternativeTH { get; set; }
        public string AlternativeEN { get; set; }

        public decimal? Amount { get; set; }
        public decimal? GainorLoss { get; set; }
        /// <summary>
        /// A nullable double, unlike the decimal amounts beside it, so arithmetic mixing it with
        /// GainorLoss needs a conversion.
        /// </summary>
        public double? PercentGainorLoss { get; set; }
        /// <summary>
        /// A string, not a DateTime, so no date parsing happens here.
        /// </summary>
        public string DateGraph { get; set; }
        public string UrlPieGraph { get; set; }

        public decimal? FixedIncome { get; set; }
        public decimal? Equity { get; set; }
        public decimal? Cash_equivalent { get; set; }
        public decimal? Multi_asset { get; set; }
        public decimal? Other { get; set; }
        public string FixedIncomeName { get; set; }
        public string EquityName { get; set; }
        public string AlternativeName { get; set; }
        public string Cash_equivalentName { get; set; }
        public string Multi_assetName { get; set; }
        public string OtherName { get; set; }


        public string FixedIncomeText { get; set; }
        public string EquityText { get; set; }
        public string Cash_equivalentText { get; set; }
        public string Multi_assetText { get; set; }
        public string OtherText { get; set; }
    }
}
