namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// BankChargeTypeSwiftEntity.ID values: 1 "Charge Our" (the sender pays the foreign bank
    /// charges), 2 "Charge Share" (the receiver pays them).
    /// </summary>
    public enum BankChargeTypeID
    {
        Charge = 1,
        Split = 2
    }
}
