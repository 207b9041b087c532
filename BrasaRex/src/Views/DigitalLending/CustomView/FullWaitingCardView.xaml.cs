/*
 * Shows a white waiting card with a title, a detail message and an animated GIF inside a WebView.
 * Both constructors set the two messages first and then call Initialize, which builds the XAML,
 * loads the GIF page and binds the view to itself.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.Services;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullWaitingCardView
    {
        private string _messageTitle;
        private string _messageDetail;

        public string MessageTitle
        {
            get => _messageTitle;
            set
            {
                _messageTitle = value;
                // Raising the change lets bound labels refresh when the message is set after
                // construction too.
                OnPropertyChanged(nameof(MessageTitle));
            }
        }

        public string MessageDetail
        {
            get => _messageDetail;
            set
            {
                _messageDetail = value;
                OnPropertyChanged(nameof(MessageDetail));
            }
        }

        public FullWaitingCardView()
        {
            // Without arguments, the texts come from the shared resource strings.
            MessageTitle = IFinResources.full_waiting_card_view_title;
            MessageDetail = IFinResources.full_waiting_card_view_detail;
            Initialize();
        }

        public FullWaitingCardView(string messageTitle, string messageDetail)
        {
            MessageTitle = messageTitle;
            MessageDetail = messageDetail;
            Initialize();
        }

        private void Initialize()
        {
            try
            {
                InitializeComponent();
                BackgroundColor = Xamarin.Forms.Color.White;
                
                // A minimal page centers the image at zero margin and with a white background, so
                // it blends with the view's white background.
                var htmlSource = @"<html>" +
                                 "<head>" +
                                 "<meta name='viewport' content='width=device-width, minimum-scale=0.1'>" +
                                 "<title></title>" +
                                 "</head>" +
                                 "<body style='margin: 0px; background: #FFFFFF;'>" +
                                 "<center>" +
                                 "<img style='-webkit-user-select: none;margin: auto;cursor: zoom-in;' src='Images/waiting_card.gif' />" +
                                 "</center>" +
                                 "</body>" +
                                 "</html>";
                
                // The platform-supplied base URL lets the relative path 'Images/waiting_card.gif'
                // resolve against the app's bundled files.
                var baseUrl = Xamarin.Forms.DependencyService.Get<IBaseUrl>().Get();
                WebView.Source = new Xamarin.Forms.HtmlWebViewSource
                {
                    BaseUrl = baseUrl,
                    Html = htmlSource
                };

                // Set last, so bindings read messages already assigned.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Failures are only logged, leaving a partly built view rather than throwing from
                // the constructor.
                Helper.DebugError(this, ex);
            }
        }
    }
}
