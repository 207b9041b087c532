/*
 * Shows a white waiting screen with a title, a detail message and an animated GIF. The constructor
 * fills both messages from its arguments or resource defaults and picks the GIF name. It then
 * builds a small HTML page that loads Images/<gif> relative to the base URL from IBaseUrl, shows
 * it in the WebView, and binds the view to itself so the markup can read MessageTitle and
 * MessageDetail.
 */
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    public partial class FullWaitingFaceView : ContentView
    {
        private string _messageTitle;
        private string _messageDetail;
        /// <summary>
        /// The setter raises a change notice, so bound text updates when set after construction.
        /// </summary>
        public string MessageTitle
        {
            set
            {
                _messageTitle = value;
                OnPropertyChanged(nameof(MessageTitle));
            }
            get
            {
                return _messageTitle;
            }
        }
        public string MessageDetail
        {
            set
            {
                _messageDetail = value;
                OnPropertyChanged(nameof(MessageDetail));
            }
            get
            {
                return _messageDetail;
            }
        }

        private string gifName = $"waiting_face.gif";
        public FullWaitingFaceView(string gifFileName = null, string messageTitle = null, string messageDetails = null)
        {
            MessageTitle = messageTitle ?? RalreTroResources.full_waiting_card_view_title;
            MessageDetail = messageDetails ?? RalreTroResources.full_waiting_card_view_detail;
            gifName = gifFileName ?? $"waiting_face.gif";
            // Must run after gifName is set, because the HTML is built from it.
            Initialize();
        }
        /// <summary>
        /// Hàm khởi tạo
        /// </summary>
        private void Initialize()
        {
            try
            {

                InitializeComponent();
                this.BackgroundColor = Color.White;
                var url = DependencyService.Get<IBaseUrl>().Get();

                var html = "<html><head><meta name='viewport' content='width=device-width, minimum-scale=0.1'><title></title></head>"
                    + "<body style='margin: 0px; background: #FFFFFF;'><center>"
                    + "<img style='-webkit-user-select: none;margin: auto;cursor: zoom-in;' src='Images/" + $"{gifName}" + "' />"
                    + "</center></body></html>";
                // BaseUrl lets the relative Images/ path resolve to the platform's bundled files.
                WebView.Source = new HtmlWebViewSource()
                {
                    BaseUrl = url,
                    Html = html,
                };
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so construction still completes.
                Helper.DebugError(this, ex);
            }
        }
    }
}
