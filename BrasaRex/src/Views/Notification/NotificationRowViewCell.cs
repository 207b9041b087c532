/*
 * Shows a notification entity in a list cell through a NotificationRow. For entities with a
 * positive NotificationID, it adds a destructive context-menu item whose click posts an event,
 * deletes the notification through the connection, waits, then asks the owning
 * NotificationContentView to reload, with a waiting sign over the page meanwhile.
 */
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Notification
{
    public class CustomMenuItem : MenuItem
    {
        /// <summary>
        /// Carries the notification subject so the click handler can post it with the event.
        /// </summary>
        public string Subject { get; set; }
    }
    public class NotificationRowViewCell : CustomViewCell
    {
        NotificationRow row;
        private Page currentPage = null;
        ContentView _contentView = null;
        /// <summary>
        /// Set when a delete click starts and cleared when the handler finishes, so repeated taps
        /// during a delete are ignored.
        /// </summary>
        private bool isClickDeleted = false;
        public NotificationRowViewCell(Page __currentPage) : this(__currentPage,null)
        {

        }
        public NotificationRowViewCell(Page __currentPage,ContentView contentView)
        {
            currentPage = __currentPage;
            _contentView = contentView;
            row = new NotificationRow(false, false);
            this.View = row;
        }
        protected override void OnBindingContextChanged()
        {
            var item = this.BindingContext as NotificationMessageEntity;
            row.ItemSource = item;
            if (item != null && item.NotificationID > 0)
            {
                // The NotificationID travels in CommandParameter and is parsed back to an int in
                // the click handler.
                CustomMenuItem DelBtn = new CustomMenuItem { Text = StringResources.button_REMOVE,IsDestructive = true, CommandParameter = item.NotificationID };
                DelBtn.Clicked += DelButton_Clicked;
                DelBtn.Subject = item.GetSubject();
                this.ContextActions.Add(DelBtn);
            }
            base.OnBindingContextChanged();
        }
        private async void DelButton_Clicked(object sender, EventArgs e)
        {
            if (isClickDeleted)
            {
                return;
            }
            isClickDeleted = true;
            var UserID = 0;
            var id = (sender as CustomMenuItem).CommandParameter;
            var sbj = (sender as CustomMenuItem).Subject;
            PrinoMex.Current.PostEvent("PushNotification", "RemoveClickPushNotificationItem",sbj);
            if (id != null)
            {
                // Parses the parameter's string form, so an ID of 42 becomes "42" and then 42.
                UserID = int.Parse(id.ToString());
            }
            if(UserID > 0)
            {
                // The cast requires the page passed to the constructor to be a ContentPage.
                FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                await PrinoMex.Current.Connection.DeleteNotification(UserID);
                // Waits one second after the delete before reloading.
                await Task.Delay(1000);
                if (_contentView != null && _contentView is NotificationContentView)
                {
                    // Reload errors are swallowed so the waiting sign is still removed below.
                    try
                    {
                        (_contentView as NotificationContentView).ReloadData();
                    }
                    catch(Exception)
                    {

                    }
                }
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
            }
            isClickDeleted = false;
        }     
    }
}
