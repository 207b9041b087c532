/*
 * Shows an announcement in a popup page that the back button cannot close. The constructor stores
 * the announcement and hides the detail box. OnAppearing then sets the header icon and title. It
 * builds an HTML page from a template using the server URL and the message in the current
 * language, strips anchor and span tags, and loads the result into a new web view placed in the
 * aaa grid. The detail box is shown half a second after the source is set, and a loading error
 * shows a generic alert before removing the waiting sign.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Pages;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockAnnouncementPage : PopupPage
    {
        /// <summary>
        /// Announcement passed to the constructor and read in OnAppearing for the icon, title and
        /// message.
        /// </summary>
        private AnnouncementContentEntity _contentEntity;
        public BlockAnnouncementPage(AnnouncementContentEntity announcementContentEntity)
        {
            _contentEntity = announcementContentEntity;

            InitializeComponent();
            // Stays hidden until OnAppearing has set the web view source and waited half a second.
            boxDetail.IsVisible = false;

            // Bindings in the XAML resolve against this page itself.
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // With a null announcement, the icon and title keep their values from the XAML.
            if (_contentEntity != null)
            {
                if (!string.IsNullOrEmpty(_contentEntity.AnnounceIcon))
                {
                    // The resource name is the folder prefix plus the icon file name, so the icon
                    // must be an embedded resource including its extension. For example, "a.png"
                    // becomes "BrasaRex.Images.Announcement.a.png".
                    LogoHeader.Source = ImageSource.FromResource($"{"BrasaRex.Images.Announcement"}." + _contentEntity.AnnounceIcon);
                }
                else
                {
                    // Default icon, used when AnnounceIcon is null or empty.
                    LogoHeader.Source = ImageSource.FromResource($"{"BrasaRex.Images.Announcement"}.logo_fenlarex.png");
                }
                // Only the exact value "en" selects the EN fields; any other language value uses
                // the TH fields.
                if (PrinoMex.Current.Language == "en")
                {
                    // The system_announcement resource is passed as the default for a header with
                    // no value.
                    lblTitle.Text = _contentEntity.AnnounceHeaderEN.GetValueOrDefault(StringResources.system_announcement);
                }
                else
                {
                    lblTitle.Text = _contentEntity.AnnounceHeaderTH.GetValueOrDefault(StringResources.system_announcement);
                }
            }

            // HTML template with two placeholders: ##URLSERVER in every font URL and
            // ##REPLACEDETAIL for the message body. Text is white and centered, 16px on 24px
            // lines, with no margin or padding.
            var httpString = @"<html>
                            <header>
                                <meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>
                                <style type=""text/css""> 
                                    @font-face { 
                                        font-family: DalviroSimple; 
                                        src: url('##URLSERVER/Main.Service/resource/fonts/dalviro_con_med-webfont.eot');
                                        src: local('☺️'),
                                        url('##URLSERVER/Main.Service/resource/fonts/dalviro_con_med-webfont.eot?#iefix') format('embedded-opentype'), 
                                        url('##URLSERVER/Main.Service/resource/fonts/dalviro_con_med-webfont.woff') format('woff'),
                                        url('##URLSERVER/Main.Service/resource/fonts/dalviro_con_med-webfont.ttf') format('truetype'), 
                                        url('##URLSERVER/Main.Service/resource/fonts/dalviro_con_med-webfont.svg') format('svg');
                                        font-weight: bold;
                                    }

                                  @font-face { 
                                        font-family: Thongterm_Roman; 
                                        src: url('##URLSERVER/Main.Service/resource/fonts/Thongterm_Roman.otf');
                                        src: local('☺️'),
                                        font-weight: bold;
                                    }


                                   body
                                    {
                                        border-style: none;
                                        border-color: inherit;
                                        color: #ffffff;
                                        font-size: 16px;
                                        font-style: normal;
                                        text-decoration: none;
                                        font-family: Thongterm_Roman,DalviroSimple,Tahoma,Sans-Serif;
                                        text-align: center;
                                        vertical-align: top;
                                        padding : 0;
                                        margin : 0;
                                        line-height : 24px;
                                    }
                                </style>
                            </header>
                                <body>
                                    <div>##REPLACEDETAIL</div>
                                </body>
                            </html> ";

            // Replace swaps every occurrence, so all font URLs point at the current server.
            httpString = httpString.Replace("##URLSERVER", PrinoMex.Current.Connection.ServerUrl);
            // The message goes in as HTML, so its own tags are rendered rather than shown as text.
            httpString = httpString.Replace("##REPLACEDETAIL", (PrinoMex.Current.Language == "en" ? _contentEntity.AnnounceMessageEN : _contentEntity.AnnounceMessageTH));

            if (httpString.Contains("<a href="))
            {
                // The lazy match stops at the first '>', so only the opening tag is removed; for
                // example '<a href="x">Read</a>' becomes 'Read' once the closing tags are removed
                // below. '.' does not match a line break, so the match stays within one line.
                var removeHrefRegex = "<a href=.*?>";
                var removeHrefSubst = "";
                httpString = Regex.Replace(httpString, removeHrefRegex, removeHrefSubst);
                httpString = httpString.Replace("</a>", "");
            }

            if (httpString.Contains("<span "))
            {
                // Spans get the same treatment: opening tags and their inline styles are removed
                // and their text is kept, so the body style applies to it.
                var removeSpanRegex = "<span.*?>";
                var removeSpanSubst = "";
                httpString = Regex.Replace(httpString, removeSpanRegex, removeSpanSubst);
                httpString = httpString.Replace("</span>", "");
            }

            //append to webview in row 1
            var webView = new CustomWebView();
            webView.BackgroundColor = Color.Transparent;
            aaa.Children.Add(webView, 0, 1);
            // BaseUrl lets relative links and resources in the message resolve against the server.
            var htmlSource = new HtmlWebViewSource { BaseUrl = PrinoMex.Current.Connection.ServerUrl, Html = httpString };
            // Queued on the main thread. The box appears half a second after the source is
            // assigned, whether or not the page has finished loading.
            Device.BeginInvokeOnMainThread(async () =>
            {
                webView.Source = htmlSource;
                await Task.Delay(TimeSpan.FromSeconds(0.5));
                boxDetail.IsVisible = true;
            });
        }

        /// <summary>
        /// Because DisplayAlert is awaited, the waiting sign is removed only after the user
        /// dismisses the alert.
        /// </summary>
        private async void HybridWebView_LoadingError(object sender, EventArgs e)
        {
            await DisplayAlert(null, StringResources.error_message_unexpected, StringResources.button_ok);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // close the popup.
            return true;
        }
    }
}
