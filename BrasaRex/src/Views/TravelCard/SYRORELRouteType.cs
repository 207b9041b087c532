namespace BrasaRex.Views.TravelCard
{
    /// <summary>
    /// PushGoto values of a push notification that this folder acts on: 39 opens card activation,
    /// as the main page routes it.
    /// </summary>
    public enum SYRORELRouteType
    {
        NTHNQD = 39
    }
}
