/*
 * Holds insurance companies, each with a code, a name in three forms and an insurance group. The
 * list wrapper does not create its list, so the list starts null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class InsuranceCompanyEntity : BaseEntity
    {
        public string companyCode { get; set; }
        public string companyName { get; set; }
        public string companyNameEN { get; set; }
        public string companyNameTH { get; set; }
        public InsuranceGroup insuranceGroup { get; set; }

    }

    public class InsuranceCompanyList : BaseEntity
    {
        public List<InsuranceCompanyEntity> insuranceCompanyList { get; set; }
    }
}
