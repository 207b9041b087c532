namespace BrasaRex.Views.TravelCard
{
    /// <summary>
    /// Character filters of SyrorelEntryDiffPlaceHolderFont.FilterData (0 filters nothing).
    /// (Written for this build. The numbers follow the order of the cases in CheckFilterData;
    /// SelectionAmountView sets FilterData="3" on its amount entries, which also carry a DPS, and
    /// 3 is the decimal filter.)
    /// </summary>
    public enum ModeFilter
    {
        CanNumber = 1,
        CanEngNum = 2,
        CanNumberDecimal = 3,
        CanThaiEngNumMinus = 4
    }
}
