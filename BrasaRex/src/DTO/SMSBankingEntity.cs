/*
 * One SMS banking subscription record: the account, its package name and description, mobile
 * number, reference and transaction date.
 */
namespace BrasaRex.DTO
{
    public class SMSBankingEntity : BaseEntity
    {
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string PackageName { get; set; }
        public string PackageDesc { get; set; }
        public string MobileNo { get; set; }
        public string RefNo { get; set; }
        /// <summary>
        /// The date is kept as a string, so this class does no parsing or formatting.
        /// </summary>
        public string TransactionDate { get; set; }
    }
}
