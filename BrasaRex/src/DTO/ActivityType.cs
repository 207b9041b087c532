namespace BrasaRex.DTO
{
    /// <summary>
    /// Activity (flow) sent with OTP, PIN and diagnostic requests as its number. The ACT members
    /// carry the number in their name.
    /// </summary>
    public enum ActivityType
    {
        Login = 1,
        FullException = 2,
        MakeAPay = 3,
        MarketPay = 4,
        ScanToPay = 5,
        FacebookPay = 6,
        TransferSwift = 7,
        RegisterRTP = 8,
        CardApply = 9,
        ApplyPaidTVC = 10,
        ReApplyPaidTVC = 11,
        _VerifyAndActiveTVCard = 12,
        _CardManagementResetPin = 13,
        ChangeSpendingLimit = 14,
        ChangeWithdrawalLimit = 15,
        TopupTHB = 16,
        FundoutTHB = 17,
        Instantbuying = 18,
        SellCCY = 19,
        AdvanceBuyingOrder = 20,
        EnrollVBV = 21,
        ConfirmOTPVBVEnroll = 22,
        ConfirmOTPVBVEnrollAPI = 23,
        OnVBV = 24,
        OffVBV = 25,
        UnlockOTPVBV = 26,
        JHW_ActivateDebitCard_OTP = 27,
        JHW_ActivateDebitCard_ResetPin_OTP = 28,
        AcceptTheAccOpenTAndC = 29,
        AcceptReplaceDebitCardTermAndC = 30,
        ZENVARORedemption = 31,
        ACT0000000201 = 201,
        ACT0000000241 = 241,
    }
}
