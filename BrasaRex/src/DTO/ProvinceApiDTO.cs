/*
 * Plain request and result shapes with auto-properties and no logic. There are code-only holders
 * for the three address levels, a payee with contact details and a nested Address, a beneficiary,
 * and SubmitDaTa, which carries a customer's English and Thai names, payment references and an
 * amount.
 */
namespace BrasaRex.DTO
{
    public class Tumbol
    {
        public string Code { get; set; }
    }

    public class District // อำเภอ
    {
        public string Code { get; set; }
    }

    public class Province // จังหวัด
    {
        public string Code { get; set; }
    }

    public class Payee
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public string RegisterId { get; set; }
        public string TaxBranchNo { get; set; }
        public Address Address { get; set; }
        public string TelephoneNo { get; set; }
        public string Email { get; set; }
    }
    public class Beneficiary
    {
        public string Name { get; set; }
        public string Relationship { get; set; }
        /// <summary>
        /// Proportion is text, not a number, so any arithmetic on shares needs a parse first.
        /// </summary>
        public string Proportion { get; set; }
    }


    public class SubmitDaTa
    {
        public string ResultPre { get; set; }
        public string InquiryAccID { get; set; }
        public string CustID { get; set; }
        public string CIFID { get; set; }
        public string PrefixEN { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string PrefixTH { get; set; }
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string BankReferanceNo { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string ToAccount { get; set; }
        public string NameToAccount { get; set; }
        public string Billername { get; set; }
        /// <summary>
        /// Amount is decimal, so money values keep exact base-ten digits.
        /// </summary>
        public decimal Amount { get; set; }
        public bool IsCreditCard { get; set; }
    }
}
