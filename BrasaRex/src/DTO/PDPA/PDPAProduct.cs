namespace BrasaRex.DTO.PDPA
{
    /// <summary>
    /// Product a consent action is given for (ConsentActionEntity.Product).
    /// </summary>
    public enum PDPAProduct
    {
        TVC = 1,
    }
}
