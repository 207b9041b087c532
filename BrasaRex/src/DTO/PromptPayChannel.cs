namespace BrasaRex.DTO
{
    /// <summary>
    /// Channel an instant-payment ID was registered through. The names are read back as the
    /// "promptpay_channel_" resource keys (upper case), so they stay as written.
    /// </summary>
    public enum PromptPayChannel
    {
        NONE = 0,
        SYROREL,
        BRABEDEX,
        BRANCH,
        ATM,
        DOTCOM,
        KBOL,
        PPA,
    }
}
