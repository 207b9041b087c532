/*
 * Builds a tappable menu tile. The tile is a white, fixed-size AbsoluteLayout holding a rounded
 * Frame, and the Frame's inner layout stacks a full-size background image and, when there is text,
 * a caption strip along the bottom. The constructor stores the id and the sizes, then Style builds
 * all the children once. The image starts as a bundled default thumbnail and is replaced on the
 * main thread by bytes downloaded from the image URL, if the download returns any data. A tap on
 * the tile calls OnClick, which raises Clicked with the tile as sender so handlers can read
 * MenuId.
 */
using BrasaRex.SAL;
using System;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class DglProductGroupMenu : AbsoluteLayout
    {
        /// <summary>
        /// Set once in the constructor and read back through MenuId by Clicked handlers, because
        /// the event args carry no data.
        /// </summary>
        readonly int _menuId;
        public int MenuId { get {  return _menuId;} }
        public event EventHandler<EventArgs> Clicked;

        public DglProductGroupMenu(int menuId, string displayMenu, string imageUrl, double widthRequest, double heightRequest)
        {
            _menuId = menuId;

            BackgroundColor = Color.White;

            this.WidthRequest = widthRequest;
            this.HeightRequest = heightRequest;

            this.Style(displayMenu, imageUrl, widthRequest, heightRequest);
        }

        /// <summary>
        /// Adds every child and the tap recognizer to the tile; the constructor calls it once, and
        /// a second call would add another full set on top of the first.
        /// </summary>
        void Style(string displayMenu, string imageUrl, double widthRequest, double heightRequest, bool smallSize = false)
        {
            string fullSourceUrl = Helper.GetFullSourceUrl(imageUrl);

            this.WidthRequest = widthRequest;
            this.HeightRequest = heightRequest;

            // Caption height in device units: no text gives 2, "Loans" gives 30, and
            // "Personal\nLoans" gives 50 because a line break is still present after Helper.Trim.
            double heightText = 2;
            if (!Helper.IsNoValue(displayMenu))
            {
                if (Helper.Trim(displayMenu).Contains("\n"))
                {
                    heightText = 50;
                }
                else
                {
                    heightText = 30;
                }
            }

            // Rounded gray card at the tile's size; on iOS its own shadow is turned off and a
            // shadow image is placed behind it further down instead.
            Frame background = new Frame
            {
                Padding = 0,
                CornerRadius = 4,
                IsClippedToBounds = true,
                HasShadow = Device.RuntimePlatform == Device.iOS ? false : true,
                BackgroundColor = Color.Gray,
                WidthRequest = base.WidthRequest,
                HeightRequest = base.HeightRequest,
            };

            AbsoluteLayout insideLayout = new AbsoluteLayout
            {
                WidthRequest = base.WidthRequest,
                HeightRequest = base.HeightRequest,
            };

            // Starts with the bundled default thumbnail, so the tile shows a picture before the
            // download finishes and keeps it if the download gives nothing.
            Image bgImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.IFin.thumbnail_menu_default.jpg")
            };

            if (!Helper.IsNoValue(imageUrl))
            {
                try
                {
                    var uri = fullSourceUrl;
                    // Appends a version parameter built from the current local time, using & when
                    // the URL already has a query string. For example, a.png becomes
                    // a.png?version= followed by 14 digits of day, month, year, hour, minute and
                    // second, so tiles built in different seconds request different URLs.
                    if (uri.Contains("?"))
                        uri += "&version="+DateTime.Now.ToString("ddMMyyyyHHmmss", new System.Globalization.CultureInfo("en-AU"));
                    else
                        uri += "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new System.Globalization.CultureInfo("en-AU"));
                    // The download runs without blocking the calling thread; the default
                    // thumbnail shows until it finishes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var rawData = await PrinoMex.Current.Connection.GetRawDataFromUrl(uri);

                            // A null or empty response keeps the default thumbnail, and an
                            // exception from the download is caught and leaves it in place too.
                            if (rawData != null && rawData.Length > 0)
                            {
                                System.IO.MemoryStream myStream = new System.IO.MemoryStream(rawData);
                                bgImage.Source = ImageSource.FromStream(() => myStream);
                            }
                        }
                        catch (Exception) { }
                    });
                }
                catch (Exception e) { }
            }

            // SizeProportional with (0,0,1,1) stretches the image over the whole inner layout from
            // its top-left corner.
            insideLayout.Children.Add(bgImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var text = displayMenu;
            if (!string.IsNullOrEmpty(text))
            {
                // Y of 1 under YProportional pins the strip to the bottom edge, and width 1 is
                // proportional (full width), while the height stays the absolute heightText.
                insideLayout.Children.Add(new Label { Text = text, Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"], HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"] },
                        new Rectangle(0, 1, 1, heightText), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            }

            background.Content = insideLayout;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS only: a stretched shadow image sits 3 units up and left of the tile and is 7
                // units wider and 7 taller (24 taller when smallSize). It is added before the card
                // so it draws beneath it.
                this.Children.Add(new Image { Source = ImageSource.FromResource("BrasaRex.Images.Overview.ad_shadow.png"), Aspect = Aspect.Fill }, new Rectangle(-3, -3, base.WidthRequest + 7, base.HeightRequest + (smallSize ? 24 : 7)), AbsoluteLayoutFlags.None);
            }

            this.Children.Add(background, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => {
                OnClick();
            };
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Public so code can raise the same Clicked notification as a tap; it does nothing when no
        /// handler is attached.
        /// </summary>
        public void OnClick()
        {
            Clicked?.Invoke(this, new EventArgs());
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
