/*
 * Carries a customer's name fields, OTP mobile number, profile image string and reference number
 * as plain settable properties with no validation, added to whatever BaseEntity supplies.
 */
namespace BrasaRex.DTO
{
    /// <summary>
    /// Basic profile holding just the ICustomerInfoEntity members.
    /// </summary>
    public class CustomerInfoEntity : BaseEntity,ICustomerInfoEntity
    {
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string MobileNoOTP { get; set; }
        public string ProfileImageBase { get; set; }
        public string RefNo { get; set; }
    }
}
