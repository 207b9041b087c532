namespace BrasaRex.DTO.PDPA
{
    /// <summary>
    /// ConfirmFlow of a consent withdrawal check: -1 confirms at once, 1 asks for the PIN/OTP
    /// first (WithdrawConsentPage accepts only these two).
    /// </summary>
    public enum CONFIRM_FLOW
    {
        GoConfirm = -1,
        GoMobileOTP = 1,
    }
}
