namespace BrasaRex.DTO
{
    /// <summary>
    /// Codes of the customer summary (MBA022). AddressType is the kind of a profile address
    /// (CustomerProfile.AddressType / BizAddressType): the mailing address or the business one.
    /// </summary>
    public static class MBA022Summary
    {
        public enum AddressType
        {
            Mailing = 1,
            Business = 2,
        }
    }
}
