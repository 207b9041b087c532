using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;

namespace BrasaRex.Views.Notification
{
    /// <summary>
    /// Local copy of the customer's SYROREL notifications (ListNotificationSYROREL), filled when
    /// the log-in page opens.
    /// </summary>
    public static class LocalNotifierSYROREL
    {
        public static NotificationMessageList Notifications { get; private set; }

        public static async Task RegisterNotification()
        {
            var result = await PrinoMex.Current.Connection.ListNotificationSYROREL();
            if (result != null && !result.IsError())
            {
                Notifications = result;
            }
        }
    }
}
