using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    /// <summary>
    /// Short messages over a page.
    /// </summary>
    public static class PopupUtils
    {
        /// <summary>
        /// Shows the text of messageType in a top notification on the page; it hides itself after
        /// the default five seconds.
        /// </summary>
        public static void ShowToast(ContentPage page, MessageTextType messageType)
        {
            string message = null;
            switch (messageType)
            {
                case MessageTextType.RequestFail:
                    message = StringResources.error_message_unexpected;
                    break;
            }
            TopNotificationView.ShowTopNotification(page, message).AutoHide();
        }
    }
}
