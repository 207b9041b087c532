/*
 * Verify steps: ConfirmOTP is 0 and ConfirmPIN is 1, while NoVerify is set to -1. An unset value
 * therefore reads as ConfirmOTP, not NoVerify.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
    public enum ConfirmFlow
    {
        ConfirmOTP,
        ConfirmPIN,
        NoVerify = -1,
    }
}
