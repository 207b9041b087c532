namespace BrasaRex.DTO
{
    /// <summary>
    /// Schedule of a transfer or fund order, sent as its number ("recurringtype"). 0 is no
    /// schedule and 1 is now: only values above 1 are scheduled. The names match the
    /// "recurring_type_" resource keys; the aliases come after so that ToString gives those names.
    /// </summary>
    public enum RecurringType
    {
        None = 0,
        Now = 1,
        OneTimeSchedule = 2,
        Daily = 3,
        Weekly = 4,
        Biweekly = 5,
        Monthly = 6,
        Bimonthly = 7,
        Quarterly = 8,
        SemiAnnual = 9,
        Annual = 10,

        Undefined = None,
        Unset = None,
        OneTime = OneTimeSchedule,
        SCHEDULE = OneTimeSchedule,
    }
}
