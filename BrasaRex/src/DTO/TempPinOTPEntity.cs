/*
 * Extends OTPEntity with a nullable UserType, which stays null when not set.
 */
namespace BrasaRex.DTO
{
    public class TempPinOTPEntity : OTPEntity
    {
        public int? UserType { get; set; }
    }
}
