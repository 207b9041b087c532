/*
 * Builds the tappable advert cards shown on the login screen: each constructor sizes the card,
 * picks the Thai or English image and button text from the current language, and layers a
 * full-size picture, an optional yellow button strip and an optional corner pin inside a rounded,
 * clipped frame. The pin appears either for NDID content when the caller reports an existing NDID
 * app, or for FIN content when a stored draft ID is found. On iOS a separate shadow image is drawn
 * behind the frame instead of the frame's own shadow. LoginAdsView and LoginAdsViewNew build the
 * same layout; they differ only in the entity type they take.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Login
{
    /// <summary>
    /// Advert card built from a ContentEntity; all layout work happens once in the constructor.
    /// </summary>
    public class LoginAdsView : AbsoluteLayout
    {
        /// <summary>
        /// Rounded outer frame that clips the picture, button strip and pin to its corners.
        /// </summary>
        Frame mainFrame = null;
        Frame badgeFrame = null;
        Label badgeLabel = null;
        /// <summary>
        /// Set only when a pin is shown, either through the NDID check or through a stored FIN
        /// draft; otherwise it stays null.
        /// </summary>
        Image pinImage = null;
        /// <summary>
        /// Keeps the entity the card was built from; the constructor reads its icon paths, button
        /// texts and IsNDID/IsFIN flags.
        /// </summary>
        public ContentEntity Content { get; set; } = null;
        public int Position { get; set; }

        /// <summary>
        /// smallSize picks a 133x173 card with a 24-unit button strip; otherwise the card is
        /// 150x190 with a 30-unit strip.
        /// </summary>
        public LoginAdsView(ContentEntity content, bool hasNDIDExistingApp = false, bool smallSize = false)
        {
            Content = content;
            // Used only as the absolute height of the button strip at the bottom of the card.
            double pinSize;
            if (smallSize)
            {
                WidthRequest = 133;
                HeightRequest = 173;
                pinSize = 24;
            }
            else
            {
                WidthRequest = 150;
                HeightRequest = 190;
                pinSize = 30;
            }
            // The frame and the inner layout copy the card's requested size, so proportional
            // rectangles below resolve against the card's size.
            mainFrame = new Frame
            {
                Padding = 0,
                CornerRadius = 4,
                IsClippedToBounds = true,
                HasShadow = Device.RuntimePlatform == Device.iOS ? false : true,
                BackgroundColor = Color.Gray,
                WidthRequest = this.WidthRequest,
                HeightRequest = this.HeightRequest
            };
            AbsoluteLayout innerLayout = new AbsoluteLayout
            {
                WidthRequest = this.WidthRequest,
                HeightRequest = this.HeightRequest
            };

            // Only the exact code "th" selects the Thai image; any other language falls back to
            // the English path.
            string imagePath = PrinoMex.Current.Language == "th" ? content.IconThaiPath : content.IconEnglishPath;

            // The string path turns into an ImageSource through its implicit conversion;
            // AspectFill crops the picture so that it covers the whole card.
            var contentImage = new Image()
            {
                Aspect = Aspect.AspectFill,
                Source = imagePath,
            };

            // Rectangle (0,0,1,1) with SizeProportional places the image at the top-left and
            // stretches it to 100% of the width and height.
            innerLayout.Children.Add(contentImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            string buttonText = PrinoMex.Current.Language == "th" ? content.ButtonNameTH1 : content.ButtonNameEN1;
            // With a null or empty caption in the chosen language, no strip is added and the image
            // alone fills the card.
            if (!string.IsNullOrEmpty(buttonText))
            {
                var buttonLabel = new Label
                {
                    Text = buttonText,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };
                // X 0 and full proportional width span the card; proportional Y of 1 pins the
                // strip to the bottom edge, and its height is the absolute pinSize, e.g. 30 units
                // on a 190-high card.
                innerLayout.Children.Add(buttonLabel, new Rectangle(0, 1, 1, pinSize), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            }

            var productIdNdid = Convert.ToString(PrinoMex.Current.NDIDProductID);
            // The NDID pin needs both the caller flag and the content flag; when they are not both
            // set, only FIN content can still earn a pin.
            if (hasNDIDExistingApp && content.IsNDID)
            {
                pinImage = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.NDID.ndid_ads_pin.png")
                };
                // Proportional X of 1 puts the fixed 34x34 pin flush against the right edge, at
                // the top.
                innerLayout.Children.Add(pinImage, new Rectangle(1, 0, 34, 34), AbsoluteLayoutFlags.XProportional);
            }
            else
            {
                if (content.IsFIN)
                {
                    try
                    {
                        // This overwrites the shared IFinModel draft ID each time a FIN card is
                        // built, so other code reading IFinModel.Instance sees the value just read
                        // from SQLite.
                        IFinModel.Instance.DraftId = IFinHelper.GetDraftIDFromSQLite();
                        if (!IFinHelper.IsNoValue(IFinModel.Instance.DraftId))
                        {
                            pinImage = new Image
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.NDID.ndid_ads_pin.png")
                            };
                            innerLayout.Children.Add(pinImage, new Rectangle(1, 0, 34, 34), AbsoluteLayoutFlags.XProportional);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed draft lookup is only logged; the card is still built, without a
                        // pin.
                        Helper.DebugError(null, ex);
                    }
                }
            }

            mainFrame.Content = innerLayout;

            if (Device.RuntimePlatform == Device.iOS)
            {
                Image shadowImage = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.Overview.ad_shadow.png"),
                    Aspect = Aspect.Fill
                };
                // The shadow starts 3 units up and left and grows by 7, so it overhangs the card
                // by 4 units right and bottom; small cards get +24 in height, e.g. 173+24=197 from
                // -3 reaches 194, overhanging 21 units below.
                this.Children.Add(shadowImage, new Rectangle(-3, -3, this.WidthRequest + 7, 
                    this.HeightRequest + (smallSize ? 24 : 7)), AbsoluteLayoutFlags.None);
            }


            // Added after the shadow so the frame is drawn on top of it.
            this.Children.Add(mainFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }
    }

    /// <summary>
    /// Same card layout as LoginAdsView, built from a BannerCampaignEntity; the two constructors
    /// must be changed together to keep both card types looking the same.
    /// </summary>
    public class LoginAdsViewNew : AbsoluteLayout
    {
        Frame mainFrame = null;
        Frame badgeFrame = null;
        Label badgeLabel = null;
        Image pinImage = null;
        public BannerCampaignEntity Content { get; set; } = null;
        public int Position { get; set; }

        /// <summary>
        /// Size choice matches LoginAdsView: 133x173 with a 24-unit strip when small, otherwise
        /// 150x190 with a 30-unit strip.
        /// </summary>
        public LoginAdsViewNew(BannerCampaignEntity content, bool hasNDIDExistingApp = false, bool smallSize = false)
        {
            Content = content;
            double pinSize;
            if (smallSize)
            {
                WidthRequest = 133;
                HeightRequest = 173;
                pinSize = 24;
            }
            else
            {
                WidthRequest = 150;
                HeightRequest = 190;
                pinSize = 30;
            }
            mainFrame = new Frame
            {
                Padding = 0,
                CornerRadius = 4,
                IsClippedToBounds = true,
                HasShadow = Device.RuntimePlatform == Device.iOS ? false : true,
                BackgroundColor = Color.Gray,
                WidthRequest = this.WidthRequest,
                HeightRequest = this.HeightRequest
            };
            AbsoluteLayout innerLayout = new AbsoluteLayout
            {
                WidthRequest = this.WidthRequest,
                HeightRequest = this.HeightRequest
            };

            string imagePath = PrinoMex.Current.Language == "th" ? content.IconThaiPath : content.IconEnglishPath;

            var contentImage = new Image()
            {
                Aspect = Aspect.AspectFill,
                Source = imagePath,
            };

            innerLayout.Children.Add(contentImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            string buttonText = PrinoMex.Current.Language == "th" ? content.ButtonNameTH1 : content.ButtonNameEN1;
            if (!string.IsNullOrEmpty(buttonText))
            {
                var buttonLabel = new Label
                {
                    Text = buttonText,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };
                innerLayout.Children.Add(buttonLabel, new Rectangle(0, 1, 1, pinSize), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            }

            var productIdNdid = Convert.ToString(PrinoMex.Current.NDIDProductID);
            // Pin rules match LoginAdsView: the NDID pin needs both flags, and otherwise FIN
            // content shows the pin only when a stored draft ID has a value.
            if (hasNDIDExistingApp && content.IsNDID)
            {
                pinImage = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.NDID.ndid_ads_pin.png")
                };
                innerLayout.Children.Add(pinImage, new Rectangle(1, 0, 34, 34), AbsoluteLayoutFlags.XProportional);
            }
            else
            {
                if (content.IsFIN)
                {
                    try
                    {
                        // Like LoginAdsView, this replaces the shared IFinModel draft ID with the
                        // SQLite value as a side effect of building the card.
                        IFinModel.Instance.DraftId = IFinHelper.GetDraftIDFromSQLite();
                        if (!IFinHelper.IsNoValue(IFinModel.Instance.DraftId))
                        {
                            pinImage = new Image
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.NDID.ndid_ads_pin.png")
                            };
                            innerLayout.Children.Add(pinImage, new Rectangle(1, 0, 34, 34), AbsoluteLayoutFlags.XProportional);
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(null, ex);
                    }
                }
            }

            mainFrame.Content = innerLayout;

            if (Device.RuntimePlatform == Device.iOS)
            {
                Image shadowImage = new Image
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.Overview.ad_shadow.png"),
                    Aspect = Aspect.Fill
                };
                // Same shadow overhang as LoginAdsView: -3 offset and +7 size, with +24 height on
                // small cards.
                this.Children.Add(shadowImage, new Rectangle(-3, -3, this.WidthRequest + 7,
                    this.HeightRequest + (smallSize ? 24 : 7)), AbsoluteLayoutFlags.None);
            }


            this.Children.Add(mainFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }
    }
}
