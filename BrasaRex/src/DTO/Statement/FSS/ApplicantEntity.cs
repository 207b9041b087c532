/*
 * Applicant names (prefix, first, last) for a statement request, collected by ApplicantList, whose
 * list starts empty rather than null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Statement.FSS
{
    public class ApplicantEntity : BaseEntity
    {
        public string ApplicantPrefix { get; set; }
        public string ApplicantFirstName { get; set; }
        public string ApplicantLastName { get; set; }
    }

    public class ApplicantList: TotalRecords
    {
        public List<ApplicantEntity> Applicant { get; set; }=new List<ApplicantEntity>();
    }
}
