namespace BrasaRex.DTO
{
    /// <summary>
    /// Kind of a customer-info address (AddressType / BizAddressType): the current address or the
    /// business one.
    /// </summary>
    public enum CustInfoAddressType
    {
        CurrAddress = 1,
        BizAddress = 2,
    }
}
