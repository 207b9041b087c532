namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// The FilterData modes of the line-colour entries (0 filters nothing), numbered as
    /// SyrorelEntryLineColor numbers them.
    /// </summary>
    public enum ChecKFilterData
    {
        Number = 1,
        NumberAndText = 2,
        NumberDot = 3,
        NumberAndDash = 4,
        NumberAndDashAndDot = 5,
        AllNoSpecialText = 6
    }
}
