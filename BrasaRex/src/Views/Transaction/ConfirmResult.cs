namespace BrasaRex.Views.Transaction
{
    /// <summary>
    /// The confirmation step a confirm call returns in ConfirmFlow: direct confirm pays at once,
    /// confirm with PIN asks for the PIN; any other value uses the OTP page.
    /// </summary>
    public enum ConfirmResult
    {
        CONFIRM_RESULT_DIRECT_CONFIRM = -1,
        CONFIRM_RESULT_CONFIRM_WITH_PIN = 1
    }
}
