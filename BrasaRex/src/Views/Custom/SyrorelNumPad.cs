/*
 * Builds a numeric keypad as a Xamarin.Forms grid of three columns and four rows, and reports
 * every key press through the single Clicked event, whose argument carries the key text: "0" to
 * "9", ".", "CM", or "<" for delete. The constructor sizes the pad from the screen height, builds
 * the keys from application style resources, places them and wires their handlers. Changes to the
 * Small property later swap the style of the digit, dot and delete keys. The dot and change-mobile
 * keys share the bottom-left cell, start hidden, and are shown or hidden through HasDotButton and
 * HasChangeMobileButton.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Resources;
using SAL = BrasaRex.SAL;

namespace BrasaRex.Views.Custom
{
    public class SyrorelNumPad : Grid
    {
        /// <summary>
        /// The key fields are assigned only in the constructor; OnSmallChanged and the visibility
        /// properties read them without null checks.
        /// </summary>
        Button Button1;
        Button Button2;
        Button Button3;
        Button Button4;
        Button Button5;
        Button Button6;
        Button Button7;
        Button Button8;
        Button Button9;
        Button Button0;
        Button ButtonDot;
        Button ButtonDelete;
        /// <summary>
        /// The change-mobile key uses the action style and is never restyled by OnSmallChanged.
        /// </summary>
        Button ButtonCM;
        
        /// <summary>
        /// Raised with the pad itself as sender, not the inner Button, so subscribers tell keys
        /// apart only by the event argument's text.
        /// </summary>
        public event EventHandler<NumPadEventArgs> Clicked;

        public bool Small
        {
            get { return (bool)GetValue(SmallProperty); }
            set { SetValue(SmallProperty, value); }
        }

        /// <summary>
        /// Only changes to this bindable property restyle the keys. The Small CLR property above
        /// wraps this bindable property, so setting it triggers OnSmallChanged.
        /// </summary>
        public static readonly BindableProperty SmallProperty = BindableProperty.Create("Small", typeof(bool), typeof(SyrorelNumPad), false, BindingMode.TwoWay, null, OnSmallChanged, null, null);
        /// <summary>
        /// Runs when SmallProperty changes value, picks the small or normal numpad style from the
        /// application resources, and applies it to every key except ButtonCM.
        /// </summary>
        static void OnSmallChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is null)
            {
                return;
            }
            if (!(bindable is SyrorelNumPad))
            {
                return;
            }

            var element = bindable as SyrorelNumPad;
            Style style;
            if ((bool)newValue)
            {
                // The resource key must exist in the application dictionary, or the lookup fails
                // before any key is restyled.
                style = (Style)Application.Current.Resources["Style-Button-NumpadSmall"];
            }
            else
            {
                style = (Style)Application.Current.Resources["Style-Button-Numpad"];
            }
            // On non-iOS platforms the delete key gets a style here that it did not have at
            // construction, which also replaces its transparent background and zero corner radius
            // with whatever the style sets.
            element.Button1.Style = style;
            element.Button2.Style = style;
            element.Button3.Style = style;
            element.Button4.Style = style;
            element.Button5.Style = style;
            element.Button6.Style = style;
            element.Button7.Style = style;
            element.Button8.Style = style;
            element.Button9.Style = style;
            element.Button0.Style = style;
            element.ButtonDot.Style = style;
            element.ButtonDelete.Style = style;
        }

        /// <summary>
        /// Reads and writes the dot key's IsVisible directly, with no bindable property behind it,
        /// so it cannot be a binding target.
        /// </summary>
        public bool HasDotButton
        {
            get
            {
                return ButtonDot.IsVisible;
            }
            set
            {
                ButtonDot.IsVisible = value;
            }
        }

        /// <summary>
        /// Same pattern for the change-mobile key; with both this key and the dot key visible, the
        /// later-added change-mobile key is drawn over the dot key.
        /// </summary>
        public bool HasChangeMobileButton
        {
            get
            {
                return ButtonCM.IsVisible;
            }
            set
            {
                ButtonCM.IsVisible = value;
            }
        }

        public SyrorelNumPad()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            Style bn0;
            Style bn1;

            var height_spacing = 0d;
            var height_button = 0d;

            bn0 = (Style)Application.Current.Resources["Style-Button-Numpad"];
            bn1 = (Style)Application.Current.Resources["Style-Button-Numpad-Action"];

            // Below 640 the pad uses 10 spacing and 44 per row, so HeightRequest is 10*2 + 44*4 =
            // 196; otherwise 20*2 + 72*4 = 328.
            if (SAL.DeviceInfo.Current.ScreenHeight < 640)
            {
                height_spacing = 10;
                height_button = 44;
            }
            else
            {
                height_spacing = 20;
                height_button = 72;
            }

            // The same spacing goes above and below the rows, which is why HeightRequest counts it
            // twice.
            Padding = new Thickness(0, height_spacing, 0, height_spacing);
            // Four star rows split whatever height is left after padding equally, so each row ends
            // up about height_button tall.
            HeightRequest = height_spacing * 2 + height_button * 4;
            BackgroundColor = (Color)Application.Current.Resources["YellowColor"];
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Button1 = new Button { Text = "1", Style = bn0, AutomationId = "btn1" };
            Button2 = new Button { Text = "2", Style = bn0, AutomationId = "btn2" };
            Button3 = new Button { Text = "3", Style = bn0, AutomationId = "btn3" };
            Button4 = new Button { Text = "4", Style = bn0, AutomationId = "btn4" };
            Button5 = new Button { Text = "5", Style = bn0, AutomationId = "btn5" };
            Button6 = new Button { Text = "6", Style = bn0, AutomationId = "btn6" };
            Button7 = new Button { Text = "7", Style = bn0, AutomationId = "btn7" };
            Button8 = new Button { Text = "8", Style = bn0,  AutomationId = "btn8" };
            Button9 = new Button { Text = "9", Style = bn0, AutomationId = "btn9" };
            Button0 = new Button { Text = "0", Style = bn0, AutomationId = "btn0"};
            ButtonDot = new Button { Text = ".", Style = bn0, IsVisible = false, AutomationId = "btnDot" };
            ButtonCM = new Button { Text = StringResources.keypad_number_changemobile, Style = bn1, IsVisible = false, AutomationId = "btnChangeMobile" };
            // The change-mobile key shows resource text rather than a single character, so its
            // font is set smaller than the style gives.
            ButtonCM.FontSize = 13;
            Image buttonDeleteImage;
            // iOS draws the delete icon as the button's own image; other platforms place a
            // separate Image in the cell under a transparent button.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ButtonDelete = new Button { AutomationId = "btn_delotp", Image = new FileImageSource { File = "numpad_delete.png" }, ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 0), Style = bn0 };
                buttonDeleteImage = null;
            }
            else
            {                
                ButtonDelete = new Button { AutomationId = "btn_delotp", BackgroundColor = Color.Transparent, CornerRadius = 0, };
                // TranslationY nudges the icon down by 4 units within the cell; it does not change
                // the layout.
                buttonDeleteImage = new Image() { Source = ImageSource.FromResource("BrasaRex.Images.Common.numpad_delete.png"), WidthRequest = 20, HeightRequest = 18, Aspect = Aspect.Fill, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center ,TranslationY = 4};                            
            }

            Children.Add(Button1, 0, 0);
            Children.Add(Button2, 1, 0);
            Children.Add(Button3, 2, 0);
            Children.Add(Button4, 0, 1);
            Children.Add(Button5, 1, 1);
            Children.Add(Button6, 2, 1);
            Children.Add(Button7, 0, 2);
            Children.Add(Button8, 1, 2);
            Children.Add(Button9, 2, 2);
            // The dot and change-mobile keys occupy the same cell, the left of the bottom row.
            Children.Add(ButtonDot, 0, 3);
            Children.Add(ButtonCM, 0, 3);
            Children.Add(Button0, 1, 3);
            // The image is added before ButtonDelete so the transparent button sits above it and
            // receives the taps.
            if (buttonDeleteImage != null)
                Children.Add(buttonDeleteImage, 2, 3);
            
            Children.Add(ButtonDelete, 2, 3);

            Button1.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("1"));
            };
            Button2.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("2"));
            };
            Button3.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("3"));
            };
            Button4.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("4"));
            };
            Button5.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("5"));
            };
            Button6.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("6"));
            };
            Button7.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("7"));
            };
            Button8.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("8"));
            };
            Button9.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("9"));
            };
            Button0.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("0"));
            };
            ButtonDot.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("."));
            };
            ButtonCM.Clicked += (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("CM"));
            };
            // The event is raised first, so subscribers are not delayed by the press animation
            // that follows.
            ButtonDelete.Clicked += async (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("<"));

                // On Android the delete key flashes: a half-transparent black background fades out
                // over 200 ms.
                if (Device.RuntimePlatform == Device.Android)
                {
                    var button = ButtonDelete;
                    button.BackgroundColor = Color.FromHex("#80000000");
                    await button.FadeTo((0.0d), 200);
                    // Background and opacity are reset after the fade; without this the key would
                    // stay at opacity 0 after the first press.
                    button.BackgroundColor = Color.Transparent;
                    button.Opacity = 1.0d;
                }
            };
        }
    }
}
