/*
 * Dividend records for a mutual fund account. RSPDividendEntity holds one payment, with every
 * amount, rate, date and code kept as a string. RSPDividendList collects these records on top of
 * TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.RSPMutualFund
{
    public class RSPDividendEntity : BaseEntity
    {
        public string MFAccountNo { get; set; }
        public string AMCCode { get; set; }
        public string AMCHolder { get; set; }
        public string FundCode { get; set; }
        public string BookClosedDateComp { get; set; }
        public string Unit { get; set; }
        public string DividendAmount { get; set; }
        public string WitholdingTax { get; set; }
        public string DividendAmountNet { get; set; }
        public string PaymentType { get; set; }
        public string BankCode { get; set; }
        public string BankAccount { get; set; }
        public string ChequeNo { get; set; }
        public string ReinvestFundCode { get; set; }
        public string AgentPayFlag { get; set; }
        public string TaxID { get; set; }
        public string PaymentDate { get; set; }
        public string DividendRate { get; set; }
        public string FundNameTH { get; set; }
        public string FundNameEN { get; set; }
        /// <summary>
        /// Chosen on each read from the current language: exactly "th" returns FundNameTH, and any
        /// other value, including "TH" or null, returns FundNameEN.
        /// </summary>
        public string FundName
        {
            get
            {
                return SAL.PrinoMex.Current.Language == "th" ? FundNameTH : FundNameEN;
            }
        }
    }

    public class RSPDividendList : TotalRecords
    {
        /// <summary>
        /// Initialised to an empty list, so it is non-null until reassigned.
        /// </summary>
        public List<RSPDividendEntity> RSPDividend { get; set; } = new List<RSPDividendEntity>();
    }
}
