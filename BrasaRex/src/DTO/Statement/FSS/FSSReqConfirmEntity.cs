/*
 * Confirmation payload for a statement request. It holds language, copy count, authority, date,
 * currency, applicants, fee account and requested accounts, plus display and owner/applicant
 * flags. The nested applicant, fee-account and request-account objects start non-null; the strings
 * do not.
 */
namespace BrasaRex.DTO.Statement.FSS
{
    public class FSSReqConfirmEntity:BaseEntity
    {
        public string ReqLanguage { get; set; }
        public int Copy { get; set; }
        public string OfficialAuthID { get; set; }
        public string RequestDate { get; set; }
        public ApplicantList ApplicantList { get; set; } = new ApplicantList();
        public string CurrencyCode { get; set; }
        public RequestAccountEntity FeeAccount { get; set; } = new RequestAccountEntity();
        public RequestAccountList RequestAccountList { get; set; } = new RequestAccountList();
        public bool ShowBalanceFlag { get; set; }
        public bool ShowDebentureFlag { get; set; }
        public bool OwnerFlag { get; set; }
        public bool ApplicantFlag { get; set; }
        

    }
}
