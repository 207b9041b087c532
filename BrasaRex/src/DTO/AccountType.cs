namespace BrasaRex.DTO
{
    /// <summary>
    /// Account type as the services send it (AccType). The numbers go over the wire: Saving is 1
    /// (the sample account lists) and the fund types are 7 (ListAccountInquiryByAccType(7)).
    /// MutualFund, Mutual_Fund and UT name the same type.
    /// </summary>
    public enum AccountType
    {
        None = 0,
        Saving = 1,
        Current = 2,
        Fixed = 3,
        CreditCard = 4,
        PersonalLoan = 5,
        HomeLoan = 6,
        MutualFund = 7,
        Securities = 8,
        AutoLoan = 9,
        SmileCashLine2 = 10,
        eSaving = 11,
        EWallet = 12,
        iFinLoan = 13,
        KPCLoan = 14,
        PrepaidCard = 15,
        DSaving = 16,
        DSavingDebitCard = 17,
        SMELoan = 18,
        PromissoryNote = 19,
        MRTALoan = 20,
        CorpLoan = 21,
        LoanOther = 22,
        InsuranceInfo = 23,
        WalletAccount = 24,
        Others = 25,
        KTC = 26,
        DemandDeposits = 27,
        NoCASANoATM = 28,
        NoCASAHaveATM = 29,
        Keyin = 30,
        KeyinCC = 31,

        Mutual_Fund = MutualFund,
        UT = MutualFund,
    }
}
