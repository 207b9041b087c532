/*
 * Builds a dark, semi-transparent banner with an announcement's localized header and a close
 * button, above a web view that renders its HTML message. It also places the banner at the top of
 * a page. ShowTopAnnouncement creates the banner, wraps it in an AbsoluteLayout when the page
 * content is a Grid, assigns its Closed handler and calls ShowTopNotification to slide it in from
 * above. Close acts at most once per banner: it logs the announcement for the last user and raises
 * Closed, and that handler slides the banner back up and removes it from the page content. The
 * header row stays hidden until shortly after construction.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    public class TopAnnouncementView : Grid
    {
        /// <summary>
        /// May be null. The header label copes with that through null-conditional access, but the
        /// message step further down does not.
        /// </summary>
        private AnnouncementContentEntity _contentEntity;

        /// <summary>
        /// Set by Close only when a Closed handler exists, so any later call returns at once.
        /// </summary>
        bool closed;
        public event EventHandler<EventArgs> Closed;
        /// <summary>
        /// On the matching iPhone models the banner is 160 high instead of 130 and gets an extra
        /// first row 30 high.
        /// </summary>
        public TopAnnouncementView(AnnouncementContentEntity contentEntity = null)
        {
            _contentEntity = contentEntity;
            // Pure UI
            HeightRequest = 130;
            MinimumHeightRequest = 130;
            Padding = 0;
            RowSpacing = 0;
            BackgroundColor = Color.FromHex("#000000");
            Opacity = 0.7;
            // The match is a substring test on the hardware model string, so any model whose
            // string contains one of these three texts qualifies.
            if (DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X") || DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone 12") || DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone 11"))
            {
                HeightRequest = 160;
                MinimumHeightRequest = 160;
                RowDefinitions.Add(new RowDefinition { Height = 30 });
            }
            // The rows are now an optional 30-high row, then Auto for the header, then Star for
            // the message.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var layout = new Grid
            {
                IsVisible = false
            };

            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });
            // Count - 2 is the Auto header row: row 1 when the extra top row exists, otherwise row
            // 0. The web view further down uses Count - 1, the Star row.
            Children.Add(layout, 0, RowDefinitions.Count - 2);
            //Notification
            var notificationLabel = new Label
            {
                TextColor = Color.FromHex("#ffffff"),
                Text = PrinoMex.Current.Language == "en" ? _contentEntity?.AnnounceHeaderEN : _contentEntity?.AnnounceHeaderTH,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(17, 17, 0, 5),
            };
            // The header text uses the EN field when Language is "en" and the TH field for any
            // other value. A null entity gives a null text.
            notificationLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Announce-WhiteHeader");
            layout.Children.Add(notificationLabel, 0, 0);

            var closeButtonImage = new Image
            {
                HeightRequest = 30,
                WidthRequest = 30,
                Source = ImageSource.FromResource("BrasaRex.Images.Announcement.isCloseBlack.png"),
                Aspect = Aspect.Fill,
            };

            var closeGrid = new StackLayout()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 20, 0),
                BackgroundColor = Color.Transparent,

                Children = {
                    closeButtonImage
                }
            };

            // Tapping the 40x40 area around the 30x30 image closes the banner through Close.
            var closeTgr = new TapGestureRecognizer();
            closeTgr.Tapped += CloseTgr_Tapped; ;

            closeGrid.GestureRecognizers.Add(closeTgr);
            layout.Children.Add(closeGrid, 1, 0);
            //Detail
            var bannerWebview = new CustomWebView()
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(17, 0, 20, 16),
            };

            Children.Add(bannerWebview, 0, RowDefinitions.Count - 1);

            try
            {
                // ##URLSERVER is replaced with the server URL, so the font URLs point at the
                // server's resource path. ##REPLACEDETAIL is replaced with the localized message.
                string html = @"<html>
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
										background-color: transparent;
										color: #ffffff;
                                        font-size: 12px;
                                        font-style: normal;
                                        text-decoration: none;
                                        font-family: Thongterm_Roman,DalviroSimple,Tahoma,Sans-Serif;
                                        text-align: left;
                                        vertical-align: top;
                                        margin : 0;
                                        line-height : 20px;
                                    }
                                </style>
                            </header>
                                <body>
                                    <div>##REPLACEDETAIL</div>
                                </body>
                            </html> ";
                html = html.Replace("##URLSERVER", PrinoMex.Current.Connection.ServerUrl);
                // With a null entity this dereference throws. The empty catch then leaves the web
                // view without a source and the header row hidden, because the reveal further down
                // is never scheduled.
                html = html.Replace("##REPLACEDETAIL", PrinoMex.Current.Language == "en" ? _contentEntity.AnnounceMessageEN : _contentEntity.AnnounceMessageTH);

                if(html.Contains("<a href="))
                {
                    // The lazy match removes each opening anchor tag up to its first '>', and then
                    // every closing tag is removed, so "<a href='x'>Read</a>" leaves "Read". Both
                    // the check and the regex need the exact text "<a href=".
                    string definition = "<a href=.*?>";
                    string replacement = "";
                    Regex rgx = new Regex(definition);
                    html = rgx.Replace(html, replacement);
                    html = html.Replace("</a>", "");
                }

                if (html.Contains("<span "))
                {
                    // Span tags are stripped the same way: each opening tag up to its first '>'
                    // and every "</span>" are removed, and the inner text is kept.
                    string definition = "<span.*?>";
                    string replacement = "";
                    Regex rgx = new Regex(definition);
                    html = rgx.Replace(html, replacement);
                    html = html.Replace("</span>", "");
                }

                HtmlWebViewSource htmlSource = new HtmlWebViewSource
                {
                    BaseUrl = PrinoMex.Current.Connection.ServerUrl,
                    Html = html
                };

                // Html is never empty here because the template is not. In effect this only
                // requires a non-empty server URL; without one the web view gets no source.
                if (!string.IsNullOrEmpty(htmlSource.Html) && !string.IsNullOrEmpty(htmlSource.BaseUrl))
                {
                    bannerWebview.Source = htmlSource;
                }

                // Shows the header row 0.2 seconds later on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(0.2));
                    layout.IsVisible = true;
                });

            }
            catch(Exception)
            {
            }
        }

        private void CloseTgr_Tapped(Object sender, EventArgs e) {
            Close(sender, e);
        }

        /// <summary>
        /// Both arguments reach Closed unchanged, so a call from code passes a null sender and null
        /// args. With no Closed subscriber nothing happens and closed stays false, so a later call
        /// can still act.
        /// </summary>
        public void Close(object sender = null, EventArgs e = null)
        {
            if (closed)
                return;
            if (Closed != null)
            {
                closed = true;
                // The log call and the event run later on the main thread. Exceptions from either
                // are swallowed, and a failing log call also skips raising Closed.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (SyrorelIdentity.Current.LastUser != null &&
                            this._contentEntity != null)
                        {
                            // Skipped when there is no last user or no entity.
                            PrinoMex.Current.Connection.UpdateLogAnnouncement(SyrorelIdentity.Current.LastUser, this._contentEntity.AnnounceID.ToString(), this._contentEntity.AnnounceType.ToString(), true);
                        }

                        Closed?.Invoke(sender, e);
                    }
                    catch(Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Has the same signature as a tap handler and behaves the same as CloseTgr_Tapped.
        /// </summary>
        public void CloseButton_Tapped(object sender, EventArgs e)
        {
            Close(sender, e);
        }

        /// <summary>
        /// Starts the view one HeightRequest above its slot, then slides it to 0 in 250 ms when
        /// animations are enabled or snaps it there otherwise. Content that is neither an
        /// AbsoluteLayout nor a Grid gets nothing added, but the translation and animation are
        /// still applied.
        /// </summary>
        public static void ShowTopNotification(ContentPage page,
            View topNotification)
        {
            topNotification.TranslationY = -topNotification.HeightRequest;

            // In an AbsoluteLayout the view sits at the top-left with full proportional width and
            // an absolute height equal to its HeightRequest.
            if (page.Content is AbsoluteLayout)
            {
                (page.Content as AbsoluteLayout)
                    .Children.Add(topNotification, new Rectangle(0, 0, 1, topNotification.HeightRequest), AbsoluteLayoutFlags.WidthProportional);
            }
            else if (page.Content is Grid)
            {
                var contentGrid = page.Content as Grid;
                int columnCount = contentGrid.ColumnDefinitions.Count;
                if (columnCount < 1)
                    columnCount = 1;
                // The view spans every column, with a minimum of one. It covers rows 0 up to
                // rowCount (exclusive), where rowCount is the row count minus one with a minimum
                // of 1. For example, 4 rows give rows 0 to 2, while 0, 1 or 2 rows give only row
                // 0.
                int rowCount = contentGrid.RowDefinitions.Count - 1;

                if (rowCount <= 1)
                    rowCount = 1;
                contentGrid.Children.Add(topNotification, 0, columnCount, 0, rowCount);
            }
            var animationService = DependencyService.Get<IAnimationService>();
            if (animationService.IsAnimationEnabled())
                topNotification.TranslateTo(0, 0, 250, Easing.Linear);
            else
                topNotification.TranslationY = 0;
        }

        /// <summary>
        /// Returns the banner itself, even when a wrapper is what gets added to the page.
        /// </summary>
        public static TopAnnouncementView ShowTopAnnouncement(ContentPage page, AnnouncementContentEntity contentEntity)
        {
            View topView;

            var topAnnouncement = new TopAnnouncementView(contentEntity);

            // In a Grid the banner is wrapped in an AbsoluteLayout whose HeightRequest equals the
            // banner's, and the banner is placed in it with that absolute height.
            if (page.Content is Grid)
            {
                AbsoluteLayout absolute = new AbsoluteLayout();
                absolute.Children.Add(topAnnouncement, new Rectangle(0, 0, 1, topAnnouncement.HeightRequest), AbsoluteLayoutFlags.WidthProportional);
                absolute.HeightRequest = topAnnouncement.HeightRequest;
                topView = absolute;
            }
            else
            {
                topView = topAnnouncement;
            }

            // Inside the declaring class the event can be assigned, which replaces any existing
            // handlers instead of adding one. This handler is what lets Close act.
            topAnnouncement.Closed = (x, y) =>
            {

                var animationService = DependencyService.Get<IAnimationService>();
                if (animationService.IsAnimationEnabled())
                {
                    // Animates TranslationY from 0 up to minus the banner height over 250 ms in 16
                    // ms steps, owned by the page under the name "close". The view is removed from
                    // the page content only when the animation finishes.
                    var aimation = new Animation((d) =>
                    {
                        topAnnouncement.TranslationY = d;
                    }, 0, -topAnnouncement.HeightRequest);

                    aimation.Commit(page, "close", 16, 250, null, (x2, y2) =>
                    {
                        // The content is read again at removal time: the banner itself is removed
                        // from an AbsoluteLayout, and the wrapper is removed from a Grid.
                        var tmpPage = page.Content;
                        if (tmpPage is AbsoluteLayout)
                        {
                            (tmpPage as AbsoluteLayout).Children.Remove(topAnnouncement);
                        }
                        else if (tmpPage is Grid)
                        {
                            (tmpPage as Grid).Children.Remove(topView);
                        }
                    });
                }
                else
                {
                    // Without animation the same removal happens at once.
                    var tmpPage = page.Content;
                    if (tmpPage is AbsoluteLayout)
                    {
                        (tmpPage as AbsoluteLayout).Children.Remove(topAnnouncement);
                    }
                    else if (tmpPage is Grid)
                    {
                        (tmpPage as Grid).Children.Remove(topView);
                    }
                }
            };

            ShowTopNotification(page, topView);

            return topAnnouncement;
        }

    }
}
