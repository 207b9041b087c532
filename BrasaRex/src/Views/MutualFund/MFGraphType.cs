namespace BrasaRex.Views.MutualFund
{
    /// <summary>
    /// Graph periods of the fund detail page, as the number of months sent with the graph request
    /// (BindingGraph, e.g. "3" for three months).
    /// </summary>
    public enum MFGraphType
    {
        OneMonth = 1,
        ThreeMonth = 3,
        SixMonth = 6,
        OneYear = 12
    }
}
