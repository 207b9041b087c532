namespace BrasaRex.Views.TravelCard
{
    /// <summary>
    /// Which unlock screen follows the existing-account check: the customer has a deposit
    /// account, the check answered "-1" (pending), or any other answer.
    /// </summary>
    public enum AccountFlowState
    {
        IfZENVARO = 1,
        IfPending = 2,
        IfNotBELNERIO = 3
    }
}
