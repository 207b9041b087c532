/*
 * Holds one auto loan: a nullable balance, vehicle and registration text, a nullable road tax
 * expiry date, company, product and branch codes, and a nested StatementAutoEntity.
 */
using System;
namespace BrasaRex.DTO
{
    public class AutoLoanEntity : BaseEntity
    {
        /// <summary>
        /// Nullable decimal, so a missing balance reads null instead of zero.
        /// </summary>
        public decimal? OSBalanceIncVat { get; set; }
        public string AutoBrand { get; set; }
        public string AutoRegistration { set; get; }
        public string AutoRegisProvince { set; get; }
        public DateTime? RoadTaxExpireDate { get; set; }
        public string CompanyCode { get; set; }
        public string ProductCode { get; set; }
        public string BranchCode { get; set; }
        public string SubAccNo { get; set; }
        public string DQStatus { get; set; }
        public string EntityCode { get; set; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public StatementAutoEntity StatementAuto { get; set; }
    }
}
