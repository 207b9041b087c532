namespace BrasaRex.Views.TransferSwift
{
    /// <summary>
    /// Character filters of SwiftTextEditor.FilterData (0 filters nothing).
    /// (Written for this build. The numbers follow the order of the cases in CheckFilterData;
    /// the address editors of the SWIFT transfer info page set FilterData 4, which is the
    /// address filter.)
    /// </summary>
    public enum FilterDataMode
    {
        NUMBER = 1,
        NORMAL = 2,
        THAI_ENGLISH_NUMBER = 3,
        THAI_ENGLISH_NUMBER_ADD = 4
    }
}
