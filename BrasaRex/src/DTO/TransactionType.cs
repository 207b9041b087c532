/*
 * Transaction kinds as integer codes, with None at 0 as the default. A member without a value
 * takes the previous value plus one. The list therefore mixes counted runs with pinned numbers and
 * leaves gaps, such as 73 to 77 and 86 to 95. TopUp reuses MobileTopup's value of 6, so a switch
 * cannot list both.
 */
namespace BrasaRex.DTO
{
	public enum TransactionType
	{
        None,
        TransferOwner,
        TransferFenlarex3rd,
        TransferORFT3rd,
        BillPayment,
        TransferCardless,
        MobileTopup,
        RedeemCash,
        RedeemGift,
        BuyFund,
        SellFund,
        SwitchFund,
        CustomerInbox,
        ChangeMobileNumber,
        UnLockOTP,
        ChangePassword,
        ResetPassword,
        CancelCardless,
        ZENVARORedemption,
        BillPaymentQUAVARIA,
        ZENVAROGetCashRevolving,
        ZENVAROGetCashInstallment,
        LoanWithDraw,
        StopCheque,
        TransferDonation,
        TransferSmart,
        TransferBahtNet,
        TransferSwift,
        TransferForeignDraft,
        COOPOrdinaryLoan,
        COOPEmergencyLoan,
        COOPLoanPayment,
        COOPDeposit,
        COOPWithdraw,
        /// <summary>
        /// Pinned at 166, out of order. The next line sets 34 explicitly, so counting resumes from
        /// there and not from 167.
        /// </summary>
        COOPOrdinaryLoanPayment = 166,
        RiskProfileAssessment = 34,
        WesternUnion,
        WesternUnionSendMoney,
        WesternUnionReceiveMoney,
        TransferGroup,
        TransferMulti,
        ApplyAISmPay,
        AddGroup,
        ApplyAutoDebit,
        RequestCreditBureau,
        EditGroup,
        DeleteGroup,
        LoanOwner,
        LoanOther,
        UpdateBillingAddress,
        UploadIDCardImage,
        CreateBlueBookCopy,
        CreateGeneralInquiry,
        CreateComplaintMessage,
        UpdatePrivilege,
        CreateCollectionLog,
        RenewVehicleTax,
        RegisterYellowPoints,
        CancelBRABEDEX,
        EditCompanyProfile,
        AddFavoriteBiller,
        EditFavoriteBiller,
        DeleteFavoriteBiller,
        PayRoll,
        TransferPayRoll,
        OpenAccountOnline,
        TransferOpening,
        TransferDirectCredit,
        RegisterAnyIDByPID,
        RegisterAnyIDByMobile,
        ChangeAnyID,
        CancelAnyID,
        PreRegisterAnyIDByPID,
        PreRegisterAnyIDByMobile,
        /// <summary>
        /// Jumps to 78; this run continues up to MobileAtATM at 85.
        /// </summary>
        TransferP2PMobileOnUs = 78,
        TransferP2PMobileOffUs,
        TransferP2PCitizenOnUs,
        TransferP2PCitizenOffUs,
        TransferP2PMobile,
        TransferP2PCitizen,
        ApplySMSBanking,
        MobileAtATM,
        TopupeWallet = 96,
        ScanToTransfer,
        ScanToEWallet,
        /// <summary>
        /// 101 opens the RTP run, which ends at PaymentRequestRTP with 108.
        /// </summary>
        ScanToPay = 101,
        RegisterSendRTP,
        RegisterReceiveRTP,
        DeRegisterSendRTP,
        DeRegisterReceiveRTP,
        SendRequestRTP,
        TransferRequestRTP,
        PaymentRequestRTP,
        TransferFacebookPay = 117,
        MKP = 122,
        ApplyTravelInsurance = 126,
        TransactionVerify,
        TransferMakeAPay,
        /// <summary>
        /// A run from 144 to BScanCPay at 147; 148 has no member.
        /// </summary>
        TransferCloseAccOwnCASA = 144,
        TransferClosePPCitizenOnUs,
        TransferClosePPCitizenOffUs,
        BScanCPay,
        CovidInsurance = 149,
        PushPayment,
        RegisterDirectPay,
        TopupDirectPay,
        BScanCPayCrossBorder = 154,
        BillAlertPayment = 163,
        /// <summary>
        /// 169 is declared before 168, so an implicit member added after PAPlusInsurance would also
        /// get 169 and duplicate this value.
        /// </summary>
        MobileTopupPackage = 169,
        PAPlusInsurance = 168,
        // The mobile top-up paid on the top-up page (PaymentModes.TopUp).
        TopUp = MobileTopup,
    }
}
