/*
 * Builds a privilege banner card: a rounded, clipped Frame holding an inner AbsoluteLayout with
 * the banner image stretched over it. When the banner's name is present, a translucent black strip
 * with the name sits along the bottom. The display mode sets the card height, the strip height and
 * how the image is scaled. The banner's Id and HasSubContent are copied into public fields,
 * together with the content type passed in.
 */
using BrasaRex.Views.RENVILIA.Feature.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class PrivilegeCardView : AbsoluteLayout
    {
        private Frame mainFrame;
        public int ContentType;
        public int ContentId;
        public bool HasSubContent;
        private int CardHeight;

        public PrivilegeCardView(int contentType, PrivilegeCardViewMode mode, PrivilegeBanner privilegeBanner = null)
        {
            // Without a banner the card shows placeholder text and a fixed image URL, and
            // ContentId and HasSubContent come from a newly created PrivilegeBanner.
            if(privilegeBanner == null) {
                privilegeBanner = new PrivilegeBanner();
                privilegeBanner.Name = "Sample Name";
                privilegeBanner.Detail = "Sample Detail";
                privilegeBanner.ImageUrl = "https://bank.example/media/privilege-banner-02.jpg";
            }

            //Init Height
            CardHeight = mode == PrivilegeCardViewMode.INSIDE_PAGE ? 200 : 150;

            //Global Data
            ContentType = contentType;
            ContentId = privilegeBanner.Id;
            HasSubContent = privilegeBanner.HasSubContent;
            // The bottom margin of 10 spaces stacked cards apart.
            Margin = new Thickness(0, 0, 0, 10);

            //Init Child
            AbsoluteLayout absoluteLayout = new AbsoluteLayout
            {
                WidthRequest = 200,
                HeightRequest = CardHeight,
            };
            this.mainFrame = new Frame
            {
                Padding = 0,
                CornerRadius = 4,
                IsClippedToBounds = true,
                HasShadow = Device.RuntimePlatform != Device.iOS,
                BackgroundColor = Color.Gray,
                WidthRequest = 300,
                HeightRequest = CardHeight
            };

            //Image
            Image image = new Image
            {
                Aspect = mode == PrivilegeCardViewMode.INHOME_PAGE ? Aspect.AspectFill : Aspect.Fill,
                Source = privilegeBanner.ImageUrl
            };
            // Added first so the strip and text draw over it; the proportional rectangle (0, 0, 1,
            // 1) fills the whole layout.
            absoluteLayout.Children.Add(image, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            //Detail Text
            var blackBox = new BoxView
            {
                Color = Color.Black,
                Opacity = 0.4
            };
            string detail = privilegeBanner.Name;
            if (!ExtentionStaticClass.IsNullOrEmpty(detail))
            {
                StackLayout detailStackInside = new StackLayout { Orientation = StackOrientation.Vertical };
                var titleText = new Label
                {
                    Text = detail,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.White,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                    Margin = Device.RuntimePlatform.Equals("iOS") ? new Thickness(10, 5, 20, 0) : new Thickness(10, 0, 20, 0 ),
                    LineHeight = 0.7
                };
                detailStackInside.Children.Add(titleText);

                //Resize Detail Stack via mode
                int detailH = mode == PrivilegeCardViewMode.INSIDE_PAGE ? 75 : 40;
                // Only Y and width are proportional: x is 0, a y of 1 pins the strip to the
                // bottom, and the width spans the card. The height is detailH units, 75 inside a
                // page and 40 otherwise.
                absoluteLayout.Children.Add(blackBox, new Rectangle(0, 1, 1, detailH), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
                // PositionProportional covers both X and Y, so 0.5 and 1 center the text stack at
                // the bottom, with the same full width and detailH height as the strip.
                absoluteLayout.Children.Add(detailStackInside, new Rectangle(0.5, 1, 1, detailH), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            }

            mainFrame.Content = absoluteLayout;
            // SizeProportional gives the frame the full width and height of this view at absolute
            // position (0, 0).
            this.Children.Add(mainFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }
    }
}
