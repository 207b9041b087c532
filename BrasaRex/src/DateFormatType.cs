namespace BrasaRex
{
    /// <summary>
    /// The flagFormat of ExtentionStaticClass.ToDateStringFormat: Normal is the display format,
    /// Bank the service format (dd/MM/yyyy) the bank's services take.
    /// </summary>
    public enum DateFormatType
    {
        Normal = 0,
        Bank = 1,
    }
}
