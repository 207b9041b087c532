/*
 * Synchronous handler taking the sender and a NotificationEventArgs, unlike the Task-returning OTP
 * handler.
 */
namespace BrasaRex.Views.Notification
{
    public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
}
