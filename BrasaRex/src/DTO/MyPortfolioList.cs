/*
 * Carries per-fund portfolio figures, and a list of them with an account number; only GainLossPer
 * and NAV are nullable.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MyPortfolioEntity:BaseEntity
    {
		#region NewSetting
		public decimal GainLossAmount { get; set; }
		public decimal? GainLossPer { get; set; }
		public decimal Unit { get; set; }
		public decimal? NAV { get; set; }
		public string MyFundName { get; set; }
		public string Account { get; set; }
		public decimal Amount { get; set; }
        #endregion
    }

    public class MyPortfolioList : TotalRecords
    {
        /// <summary>
        /// MyPortfolio has no initializer, so it is null until assigned, unlike the list wrappers
        /// that create theirs in a constructor.
        /// </summary>
        public List<MyPortfolioEntity> MyPortfolio { get; set; }
        public string AccNo { get; set; }
    }
}
