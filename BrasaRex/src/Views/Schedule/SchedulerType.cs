namespace BrasaRex.Views.Schedule
{
    /// <summary>
    /// The ScheduleType of a scheduler reminder as the schedule lists read it: transfers (1) and
    /// bill payments (2) are listed, due-date reminders (3) are not shown.
    /// </summary>
    public enum SchedulerType
    {
        TransferFund = 1,
        BillPayment = 2,
        NoneShow = 3
    }
}
