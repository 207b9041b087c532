using System.Threading.Tasks;

namespace BrasaRex.Views.Notification
{
    /// <summary>
    /// Started, not awaited, by the log-in page before anyone signs in; nothing reads anything from
    /// it, so it makes no call that needs a signed-in customer.
    /// </summary>
    public static class LocalNotifierSYROREL
    {
        public static Task RegisterNotification()
        {
            return Task.CompletedTask;
        }
    }
}
