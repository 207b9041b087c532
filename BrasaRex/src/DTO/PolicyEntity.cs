/*
 * Holds a policy as strings: dates come in EN and TH pairs, and coverage and premium amounts are
 * text rather than numbers. Riders are RiderDisplayEntity rows with string amounts, and company
 * contact text sits in CompanyContactInfoEntity. The constructor fills riderList and
 * CompanyContactInfoEntity with empty instances, so both are non-null until a setter replaces
 * them.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PolicyEntity : BaseEntity
    {
        public PolicyEntity()
        {
            this._riderList = new List<RiderDisplayEntity>();
            this._companyContactInfoEntity = new CompanyContactInfoEntity();
        }

        private List<RiderDisplayEntity> _riderList;
        private CompanyContactInfoEntity _companyContactInfoEntity;

        public string companyNameEN { get; set; }

        public string companyNameTH { get; set; }

        public string policyNameTh { get; set; }

        public string policyNameEn { get; set; }

        public string policyNo { get; set; }

        public string policyStatusTh { get; set; }

        public string policyStatusEn { get; set; }

        public string asOfDateEN { get; set; }

        public string asOfDateTH { get; set; }

        public string startDateEN { get; set; }

        public string startDateTH { get; set; }

        public string endDateEN { get; set; }

        public string endDateTH { get; set; }

        public string coverage { get; set; }

        public string lastPaymentDateEN { get; set; }

        public string lastPaymentDateTH { get; set; }

        public string nextPremiumPaymentDateEN { get; set; }

        public string nextPremiumPaymentDateTH { get; set; }

        public string paymentModeTH { get; set; }

        public string paymentModeEN { get; set; }

        /// <summary>
        /// premium, lastRiderPremium and lastTotalPremium are stored separately as strings; the
        /// class never adds them, so lastTotalPremium is whatever the caller sets.
        /// </summary>
        public string premium { get; set; }

        public string lastRiderPremium { get; set; }

        public string lastTotalPremium { get; set; }

        public string paymentMethodDescTH { get; set; }

        public string paymentMethodDescEN { get; set; }

        public string companyCode { get; set; }


        public string displayPaymentTermTH { get; set; }

        public string displayPaymentTermEN { get; set; }

        public List<RiderDisplayEntity> riderList
        {
            set { _riderList = value; }
            get { return _riderList; }
        }

        /// <summary>
        /// Named the same as its type, which C# allows; the getter returns the instance made in the
        /// constructor until a setter call replaces it.
        /// </summary>
        public CompanyContactInfoEntity CompanyContactInfoEntity
        {
            set { _companyContactInfoEntity = value; }
            get { return _companyContactInfoEntity; }
        }
    }

    /// <summary>
    /// Mirrors RiderEntity's fields but with every amount as a string, so no arithmetic is possible
    /// on them without parsing.
    /// </summary>
    public class RiderDisplayEntity
    {
        public string riderNameTh { get; set; }

        public string riderNameEn { get; set; }

        public string riderProtectionCoverage { get; set; }

        public string riderPremium { get; set; }

        public string riderStatus { get; set; }
    }

    public class CompanyContactInfoEntity
    {
        public string detailEN { get; set; }

        public string detailTH { get; set; }

        public string phoneNumber { get; set; }
    }
}
