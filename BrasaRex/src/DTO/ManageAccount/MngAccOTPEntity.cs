/*
 * Carries an OTP reference number and a mobile number, both plain strings.
 */
namespace BrasaRex.DTO.ManageAccount
{
    public class MngAccOTPEntity : BaseEntity
    {
        public string OTPRefNo { get; set; }
        public string MobileNo { get; set; }
    }
}
