/*
 * Carries account, transaction, fund, status, teller, auth, branch and verify values, all as
 * strings, with no base class; Status and VerifyFlag are free text, so callers must agree on their
 * values.
 */
namespace BrasaRex.DTO
{
    public class ParamMutualFundRule
    {
        public string AccountNo { get; set; }

        public string TransCode { get; set; }

        public string FundCode { get; set; }

        public string ToFundCode { get; set; }

        public string Status { get; set; }

        public string TellerId { get; set; }

        public string AuthId { get; set; }

        public string FromBranch { get; set; }

        public string VerifyFlag { get; set; }
    }
}
