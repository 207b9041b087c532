namespace BrasaRex.DTO
{
    /// <summary>
    /// PreTran to TranFinish run from 1 to 4. The ATM outcomes are set to 14 and 15 explicitly.
    /// </summary>
    public enum TransactionState
    {
        PreTran = 1,
        ConfirmTran,
        ConfirmOTP,
        TranFinish,
        RequestMobileAtATMSuccess = 14,
        ATMTransactionFail = 15,
        // TranFinish is the successful end of a transaction.
        Success = TranFinish,
    }
}
