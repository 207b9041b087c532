/*
 * Shows a server-supplied announcement in a popup. When the page appears, it sets the header
 * image, title, skip text and button caption from the entity in English or Thai. It then wraps the
 * message in an HTML page, removes anchor tags and loads the result into a web view created in
 * code. The detail, checkbox and button areas stay hidden until one second after the web view gets
 * its source. Closing records a "don't show again" choice for the last user when the checkbox is
 * ticked, then pops the popup; only the first tap does anything.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemAnnouncementPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// May be null; the captions then keep their XAML values and the message placeholder is
        /// replaced by null, which string.Replace treats as removal, leaving an empty div.
        /// </summary>
        readonly AnnouncementContentEntity _contentEntity;
        readonly bool _isHideBottom;
        /// <summary>
        /// Set on the first close tap and never reset, so taps made while the pop animation runs
        /// are ignored.
        /// </summary>
        bool _closed;

        public SystemAnnouncementPopup(AnnouncementContentEntity announcementContentEntity, bool isHideBottom = false)
        {
            _contentEntity = announcementContentEntity;
            _isHideBottom = isHideBottom;
            this.InitializeComponent();
            this.BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            // These areas stay hidden until OnAppearing's delayed block shows them, so the user
            // never sees buttons beside an empty web view.
            boxDetail.IsVisible = false;
            boxCheckBox.IsVisible = false;
            boxBtnNext.IsVisible = false;
            
            // OnAppearing sets this to 0 when the bottom is hidden, so the hidden checkbox row
            // takes no space.
            boxCheckBox.HeightRequest = 54;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_contentEntity != null)
            {
                if (!string.IsNullOrEmpty(_contentEntity.AnnounceIcon))
                {
                    // The icon name is added to the embedded-resource prefix, e.g. "x.png" gives
                    // "BrasaRex.Images.Announcement.x.png", so it must match an embedded resource
                    // name exactly.
                    LogoHeader.Source = ImageSource.FromResource("BrasaRex.Images.Announcement." + _contentEntity.AnnounceIcon);
                }
                else
                {
                    LogoHeader.Source = ImageSource.FromResource("BrasaRex.Images.Announcement.logo_fenlarex.png");
                }
                // Any language other than "en" uses the TH fields.
                if (PrinoMex.Current.Language == "en")
                {
                    lblTitle.Text = _contentEntity.AnnounceHeaderEN.GetValueOrDefault(BrasaRex.Resources.StringResources.system_announcement);
                    lblAgain.Text = _contentEntity.SkipTextEN.GetValueOrDefault(BrasaRex.Resources.InsuranceResources.Ins_TermAndCon_NotShowAgain);
                    btnNext.Text = _contentEntity.AnnounceButtonEN.GetValueOrDefault(BrasaRex.Resources.StringResources.button_ok);
                }
                else
                {
                    lblTitle.Text = _contentEntity.AnnounceHeaderTH.GetValueOrDefault(BrasaRex.Resources.StringResources.system_announcement);
                    lblAgain.Text = _contentEntity.SkipTextTH.GetValueOrDefault(BrasaRex.Resources.InsuranceResources.Ins_TermAndCon_NotShowAgain);
                    btnNext.Text = _contentEntity.AnnounceButtonTH.GetValueOrDefault(BrasaRex.Resources.StringResources.button_ok);
                }
            }
            // ##URLSERVER and ##REPLACEDETAIL are placeholders filled in below; the font URLs only
            // resolve once the server URL is substituted.
            var content = @"<html>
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
                                        url('##URLSERVER/Main.Service/resource/fonts/Thongterm_Roman.ttf') format('truetype'), 
                                    }


                                    body
                                    {
                                        border-style: none;
                                        border-color: inherit;
                                        font-size: 14px;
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
            // Runs before the message is inserted, so any "##URLSERVER" text inside the message
            // itself stays as written.
            content = content.Replace("##URLSERVER", PrinoMex.Current.Connection.ServerUrl);
            content = content.Replace("##REPLACEDETAIL", PrinoMex.Current.Language == "en" ? _contentEntity?.AnnounceMessageEN : _contentEntity?.AnnounceMessageTH);
            if (content.Contains("<a href="))
            {
                // The lazy ".*?" stops at the first ">", so "<a href='x'>Go</a>" becomes "Go" once
                // the closing tags are removed: the link text stays but nothing can be tapped.
                var exp = "<a href=.*?>";
                var value = "";
                content = System.Text.RegularExpressions.Regex.Replace(content, exp, value);
                content = content.Replace("</a>", "");
            }
            var webView = new Custom.CustomWebView()
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(16, 0, 15, 0)
            };
            // Places the web view in column 0, row 1 of the grid.
            aaa.Children.Add(webView, 0, 1);
            // BaseUrl makes relative paths in the message resolve against the server.
            var htmlSource = new HtmlWebViewSource()
            {
                BaseUrl = PrinoMex.Current.Connection.ServerUrl,
                Html = content
            };

            // Setting the source and waiting one second before showing the surrounding areas gives
            // the web view time to render first.
            Device.BeginInvokeOnMainThread(async () =>
            {
                webView.Source = htmlSource;

                await Task.Delay(TimeSpan.FromSeconds(1));
                boxDetail.IsVisible = true;
                // When the bottom is hidden, the checkbox stays invisible and its height is set to
                // 0, but the button is still shown so the popup can be closed.
                if (_isHideBottom == false)
                {
                    boxCheckBox.IsVisible = true;
                }
                else
                {
                    boxCheckBox.HeightRequest = 0;
                }
                boxBtnNext.IsVisible = true;
            });
        }

        /// <summary>
        /// Shows a generic error alert with no title; the popup stays open.
        /// </summary>
        async void HybridWebView_LoadingError(object sender, EventArgs e)
        {
            await this.DisplayAlert(null, BrasaRex.Resources.StringResources.error_message_unexpected, BrasaRex.Resources.StringResources.button_ok);
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (_closed)
                return;

            _closed = true;
            // Logging needs a ticked box, a known last user and an entity; otherwise the popup
            // only closes.
            if (ChkAgain.IsChecked && SyrorelIdentity.Current.LastUser != null && _contentEntity != null)
            {
                // The ID and type are sent as strings; the last argument is always true here,
                // because the condition above checked it.
                PrinoMex.Current.Connection.UpdateLogAnnouncement(SyrorelIdentity.Current.LastUser, _contentEntity.AnnounceID.ToString(),_contentEntity.AnnounceType.ToString(), ChkAgain.IsChecked);
            }
            // Not awaited, so the handler returns before the pop finishes; the animation setting
            // comes from the registered animation service.
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
        }
    }
}
