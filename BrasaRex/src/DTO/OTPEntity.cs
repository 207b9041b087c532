/*
 * Holds OTP reference, mobile and reference numbers; NewDeviceOTPEntity extends it.
 */
namespace BrasaRex.DTO
{
    public class OTPEntity : BaseEntity
    {
        public string OTPRefNo { get; set; }
        public string MobileNo { get; set; }
        public string RefNo { get; set; }
        public int? RefNoType { get; set; }
    }
}
