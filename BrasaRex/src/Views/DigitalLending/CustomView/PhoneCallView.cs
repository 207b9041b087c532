/*
 * Lays out a row with a title label, a phone icon and a phone number label, using fixed defaults
 * when either string is null. A transparent box stretched over the whole layout is added last, so
 * it sits on top and catches taps anywhere on the row. Each tap strips the number and hands it to
 * the platform IPhoneCall service to dial.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    public class PhoneCallView : AbsoluteLayout
    {
        public PhoneCallView(string titleText = null, string phoneNumber = null)
        {
            string textTitle = titleText ?? "หากท่านมีข้อสงสัยโทร. ";
            // Only null takes the default; an empty string is kept and is later passed to MakeCall
            // as empty.
            string _phoneNumber = phoneNumber ?? " 1000";

            var phoneTitle = new Label
            {
                Text = textTitle,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
            };

            var tapPhoneTitle = new Image
            {
                WidthRequest = 24,
                HeightRequest = 24,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.phone.png"),
                VerticalOptions = LayoutOptions.Center
            };

            var phoneNumberText = new Label
            {
                Text = _phoneNumber,
                Style = (Style)Application.Current.Resources["Style-Label-Navigation"],
                TextColor = (Color)Application.Current.Resources["ReddishGrayColor"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
            };

            var tapPhoneNumber = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 40
            };

            var tapped = new TapGestureRecognizer();
            tapped.Tapped += (s, e) =>
            {
                try
                {
                    // Trim drops the leading space that the default carries, and Replace removes
                    // dashes, so " 1-23-45" becomes "12345".
                    string phoneNumberClean = _phoneNumber.Trim().Replace("-", "");

                    DependencyService.Get<IPhoneCall>().MakeCall(phoneNumberClean);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
            };
            tapPhoneNumber.GestureRecognizers.Add(tapped);

            // Proportional X values of 0.3, 0.55 and 0.7 spread the fixed-size children from left
            // to right, and a Y of 0.5 centers each one vertically.
            Children.Add(phoneTitle, new Rectangle(0.3, 0.5, 150, 40), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(tapPhoneTitle, new Rectangle(0.55, 0.5, 24, 24), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(phoneNumberText, new Rectangle(0.7, 0.5, 50, 40), AbsoluteLayoutFlags.PositionProportional);
            // With the All flag, a width and height of 1 mean the full layout size, so this box
            // covers every other child.
            Children.Add(tapPhoneNumber, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);
        }
    }
}
