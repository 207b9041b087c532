/*
 * Holds one policy's raw values (nullable dates, nullable decimal amounts, and status, payment and
 * display-term texts) with its rider rows as RiderEntity objects. The constructor creates an empty
 * riderList so it can be appended to at once; the setter can still swap in another list or null.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PolicyDetailEntity : BaseEntity
    {
        public PolicyDetailEntity()
        {
            this._riderList = new List<RiderEntity>();
        }

        private List<RiderEntity> _riderList;

        public string companyNameEN { get; set; }

        public string companyNameTH { get; set; }

        public string companyCode { get; set; }

        public string policyNameTh { get; set; }

        public string policyNameEn { get; set; }

        public string policyNo { get; set; }

        /// <summary>
        /// policyStatus sits beside policyStatusTh and policyStatusEn; the class keeps all three
        /// independently and picks none by language.
        /// </summary>
        public string policyStatus { get; set; }

        public string policyStatusTh { get; set; }

        public string policyStatusEn { get; set; }

        /// <summary>
        /// Dates and amounts are nullable, so null means the value was not supplied rather than a
        /// zero or DateTime.MinValue.
        /// </summary>
        public DateTime? asOfDate { get; set; }

        public DateTime? startDate { get; set; }

        public DateTime? endDate { get; set; }

        public decimal? coverage { get; set; }

        public DateTime? lastPaymentDate { get; set; }

        public DateTime? nextPremiumPaymentDate { get; set; }

        public string transactionType { get; set; }

        public string paymentTerm { get; set; }

        public string paymentMode { get; set; }

        public string paymentModeTH { get; set; }

        public string paymentModeEN { get; set; }

        public decimal? premium { get; set; }

        public decimal? policyPaidYR { get; set; }

        public string paymentMethod { get; set; }

        public string paymentMethodDescTH { get; set; }

        public string paymentMethodDescEN { get; set; }

        public decimal? timeModeOfPMT { get; set; }

        public string category { get; set; }

        public string displayPaymentTermTH { get; set; }

        public string displayPaymentTermEN { get; set; }

        public List<RiderEntity> riderList
        {
            set { _riderList = value; }
            get { return _riderList; }
        }
    }

    /// <summary>
    /// RiderEntity does not derive from BaseEntity, unlike PolicyDetailEntity, and its coverage and
    /// premium are nullable decimals.
    /// </summary>
    public class RiderEntity
    {
        public string riderNameTh { get; set; }

        public string riderNameEn { get; set; }

        public decimal? riderProtectionCoverage { get; set; }

        public decimal? riderPremium { get; set; }

        public string riderStatus { get; set; }
    }
}
