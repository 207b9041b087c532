namespace BrasaRex.DTO
{
    /// <summary>
    /// Kind of a fund sale as the order page sets it on the fund (MutualFundInfoEntity.tranSubType):
    /// a sale that leaves at least the minimum balance.
    /// </summary>
    public enum UIFundTransactionSubType
    {
        EqualOrAboveMinimumBalance = 1,
    }
}
