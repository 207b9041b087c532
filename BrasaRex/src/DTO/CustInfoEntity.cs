/*
 * Customer data for account, password and OTP steps: names, contact details, credentials with new
 * and confirm values, OTP codes, reference numbers and nullable transaction type and state. It
 * holds values only; nothing here checks that NewPassword matches ConfirmNewPassword or that the
 * OTP array has any entries.
 */
using System;
using BrasaRex.SAL;
namespace BrasaRex.DTO
{
    public class CustInfoEntity : BaseEntity
    {
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Gender is int? here, unlike the string Gender in CustInfoBusEntity.
        /// </summary>
        public int? Gender { get; set; }
        public int? Age { get; set; }
        public string CustId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
        public string MobileNumber { get; set; }
        public string MobileNoOTP { get; set; }
        public int? Status { get; set; }
        public bool? IsUserAndOTPLock { get; set; }
        public string SessionKey { get; set; }
        /// <summary>
        /// The OTP array is null until assigned, so callers must check it before indexing.
        /// </summary>
        public string[] OTP { get; set; }
        public string RefNo { get; set; }
        public string TranRefCode { get; set; }
        public string NickName { get; set; }
        public string Address { get; set; }
        public string AccountNo { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string CitizenOrPassport { get; set; }
        public string CardNo { get; set; }

        /// <summary>
        /// Nullable, so null marks a transaction type or state that has not been set yet.
        /// </summary>
        public TransactionType? TranType { get; set; }
        public TransactionState? TranState { get; set; }
        public int? MobileCountryID { get; set; }
        public string MobileCountryCode { get; set; }
    }
}
