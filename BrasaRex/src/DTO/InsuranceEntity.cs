/*
 * Holds one insurance policy with Thai and English names. coverage and premium are nullable
 * decimals, so a missing amount stays null. startDate and endDate are plain DateTime values that
 * default to DateTime.MinValue when unset.
 */
using System;

namespace BrasaRex.DTO
{
    public class InsuranceEntity : BaseEntity
    {
        public string policyNo { get; set; }
        public string policyNameEN { get; set; }
        public string policyNameTH { get; set; }
        public decimal? coverage { get; set; }
        public string companyNameEN { get; set; }
        public string companyNameTH { get; set; }
        public string companyCode { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public decimal? premium { get; set; }
        public string category { get; set; }
        public string categoryTH { get; set; }
        public string categoryEN { get; set; }
        public bool hasPolicy { get; set; }
    }
}
