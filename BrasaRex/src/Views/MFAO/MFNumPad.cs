/*
 * A 4x3 keypad grid that turns each button press into a Clicked event whose NumPadEventArgs
 * carries a fixed key string: a digit, ".", "CM" or "<". The constructor reads shared styles and
 * colors from the application resources, builds the buttons, places them in the grid and wires
 * their handlers. The dot and change-mobile buttons start hidden in the bottom-left cell and are
 * shown through HasDotButton and HasChangeMobileButton. Setting SmallProperty swaps every key's
 * style except the change-mobile button.
 */
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.SAL;

namespace BrasaRex.Views.MFAO
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once ClassNeverInstantiated.Global
    public class MFNumPad : Grid
    {
        #region ====================== Variable ======================
        /// <summary>
        /// The key buttons are kept as fields because OnSmallChanged and the visibility properties
        /// reach them after construction.
        /// </summary>
        private Button Button1;
        private Button Button2;
        private Button Button3;
        private Button Button4;
        private Button Button5;
        private Button Button6;
        private Button Button7;
        private Button Button8;
        private Button Button9;
        private Button Button0;
        private Button ButtonDot;
        private Button ButtonDelete;
        private Button ButtonCM;
        #endregion

        /// <summary>
        /// Application.Current.Resources must already hold the numpad styles and YellowColor, since
        /// each is read by key here.
        /// </summary>
        public MFNumPad()
        {
            this.RowSpacing = 1;
            this.ColumnSpacing = 1;
            var style = (Xamarin.Forms.Style) Xamarin.Forms.Application.Current.Resources["Style-Button-Numpad"];
            var style1 = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Style-Button-Numpad-Action"];

            double heightNumPad;
            double btnMargin;
            // A screen shorter than 640 gets the compact sizes; 640 or taller gets the larger
            // ones.
            if (DeviceInfo.Current.ScreenHeight < 640)
            {
                btnMargin = 10;
                heightNumPad = 44;
            }
            else
            {
                btnMargin = 21;
                heightNumPad = 71;
            }

            this.Padding = 1;
            this.Margin = new Thickness(0, 168, 1, 1);
            // Two margins plus four key rows: 10*2 + 44*4 = 196 on short screens, 21*2 + 71*4 =
            // 326 otherwise.
            this.HeightRequest = (btnMargin * 2) + (heightNumPad * 4);
            this.BackgroundColor = Color.FromHex("#d4b318");

            // Yellow backing for the delete cell (column 2, bottom row), behind the delete button
            // and its Android image.
            var DotFrame = new Frame
            {
                Padding = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["YellowColor"],
                HasShadow = false
            };


            // Yellow backing for the bottom-left cell, so the cell keeps its color while both the
            // dot and change-mobile buttons are hidden.
            var ButtonDotFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["YellowColor"],
                HasShadow = false
            };


            // Four equal star rows: three rows of digits plus a bottom row for dot or
            // change-mobile, 0 and delete.
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            Button1 = new Button() { Text = "1", Style = style, AutomationId = "rdo_otp1_mutualfund" };
            Button2 = new Button() { Text = "2", Style = style, AutomationId = "rdo_otp2_mutualfund" };
            Button3 = new Button() { Text = "3", Style = style, AutomationId = "rdo_otp3_mutualfund" };
            Button4 = new Button() { Text = "4", Style = style, AutomationId = "rdo_otp4_mutualfund" };
            Button5 = new Button() { Text = "5", Style = style, AutomationId = "rdo_otp5_mutualfund" };
            Button6 = new Button() { Text = "6", Style = style, AutomationId = "rdo_otp6_mutualfund" };
            Button7 = new Button() { Text = "7", Style = style, AutomationId = "rdo_otp7_mutualfund" };
            Button8 = new Button() { Text = "8", Style = style, AutomationId = "rdo_otp8_mutualfund" };
            Button9 = new Button() { Text = "9", Style = style, AutomationId = "rdo_otp9_mutualfund" };
            Button0 = new Button() { Text = "0", Style = style, AutomationId = "rdo_otp0_mutualfund" };
            ButtonDot = new Button()
            {
                Text = ".",
                Style = style,
                IsVisible = false,
                AutomationId = "btn_dot_mutualfund",
                BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["YellowColor"]
            };
            // Uses the action style instead of the digit style. OnSmallChanged never restyles this
            // button, so it keeps this style and the 13pt font in both sizes.
            ButtonCM = new Button()
            {
                Text = StringResources.keypad_number_changemobile,
                Style = style1,
                IsVisible = false,
                AutomationId = "btnChangeMobile",
                BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["YellowColor"]
                
            };
            ButtonCM.FontSize = 13;
            Image image = null;
            // On iOS the delete icon is set as the button's own image. On other platforms a
            // separate Image is laid under a transparent button instead.
            if (Device.RuntimePlatform == "iOS")
            {
                ButtonDelete = new Button
                {   
                    AutomationId = "btn_delotp_mutualfund",
                    Image = new FileImageSource
                    {
                        File = "numpad_delete.png"
                    },
                    ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, 0),
                    Style = style
                };
            }
            else
            {
                ButtonDelete = new Button
                {
                    AutomationId = "btn_delotp_mutualfund",
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 0,
                    Style = style
                };

                // The icon is loaded as an embedded resource by its full resource name.
                // TranslationY shifts it 4 units down within the cell.
                image = new Image
                {
                    Source = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.numpad_delete.png"),
                    WidthRequest = 20,
                    HeightRequest = 18,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationY = 4
                };
            }

                  

            this.Children.Add(Button1, 0, 0);
            this.Children.Add(Button2, 1, 0);
            this.Children.Add(Button3, 2, 0);

            this.Children.Add(Button4, 0, 1);
            this.Children.Add(Button5, 1, 1);
            this.Children.Add(Button6, 2, 1);

            this.Children.Add(Button7, 0, 2);
            this.Children.Add(Button8, 1, 2);
            this.Children.Add(Button9, 2, 2);

            // Later children in the same cell sit above earlier ones. So the frame is at the
            // bottom, the dot button above it, and the change-mobile button on top if both are
            // made visible.
            this.Children.Add(ButtonDotFrame, 0, 3);
            this.Children.Add(ButtonDot, 0, 3);
            this.Children.Add(ButtonCM, 0, 3);
            this.Children.Add(Button0, 1, 3);
            this.Children.Add(DotFrame, 2, 3);
            // Only non-iOS platforms create the image, so on iOS this cell holds just the frame
            // and the button.
            if (image != null)
            {
                this.Children.Add(image, 2, 3);
            }
            // Added after the image so the transparent button covers it and still receives the
            // taps.
            this.Children.Add(ButtonDelete, 2, 3);

            #region ====================== Event ======================
            // Each handler ignores the inner button's sender and raises Clicked with the keypad
            // itself as sender. Nothing is raised when no handler is attached.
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

            // The "<" event is raised first. On Android a visual press effect then runs, so
            // subscribers see the key before the animation ends.
            ButtonDelete.Clicked += async (sender, e) =>
            {
                Clicked?.Invoke(this, new NumPadEventArgs("<"));

                if (Device.RuntimePlatform == "Android")
                {
                    // The half-transparent black flash fades out over 200 ms. Background and
                    // opacity are then restored so the button is visible and transparent for the
                    // next press.
                    ButtonDelete.BackgroundColor = Color.FromHex("#80000000");
                    await ButtonDelete.FadeTo(0, 200);
                    ButtonDelete.BackgroundColor = Color.Transparent;
                    ButtonDelete.Opacity = 1;
                }
            };
            #endregion

        }

        /// <summary>
        /// Subscribers tell keys apart by the string in NumPadEventArgs: "0"-"9", ".", "CM" for
        /// change mobile and "&lt;" for delete.
        /// </summary>
        public event System.EventHandler<NumPadEventArgs> Clicked;

        #region ====================== Bindable Property ======================
        /// <summary>
        /// Defaults to false, so the buttons keep the regular style from the constructor until the
        /// value is set to true.
        /// </summary>
        public static readonly BindableProperty SmallProperty = BindableProperty.Create("Small", typeof(bool), typeof(MFNumPad), false, BindingMode.OneWay, null, OnSmallChanged, null, null, null);
        /// <summary>
        /// Picks the small or regular numpad style from the resources and assigns it to the ten
        /// digits, the dot and the delete button. The change-mobile button is left out. The type
        /// check guards the cast, so a callback on any other bindable does nothing.
        /// </summary>
        private static void OnSmallChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable != null && bindable is MFNumPad)
            {
                var control = bindable as MFNumPad;
                Xamarin.Forms.Style style;
                if ((bool)newValue)
                {
                    style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Style-Button-NumpadSmall"];
                }
                else
                {
                    style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Style-Button-Numpad"];
                }
                control.Button1.Style = style;
                control.Button2.Style = style;
                control.Button3.Style = style;
                control.Button4.Style = style;
                control.Button5.Style = style;
                control.Button6.Style = style;
                control.Button7.Style = style;
                control.Button8.Style = style;
                control.Button9.Style = style;
                control.Button0.Style = style;
                control.ButtonDot.Style = style;
                control.ButtonDelete.Style = style;

            }
        }
        /// <summary>
        /// Keeps its own value apart from SmallProperty. Only a value set through SmallProperty
        /// reaches OnSmallChanged and changes the styles.
        /// </summary>
        public bool Small { get; set; }

        /// <summary>
        /// Reads and writes the dot button's visibility directly. The key shares the bottom-left
        /// cell with the change-mobile button.
        /// </summary>
        public bool HasDotButton
        {
            get { return ButtonDot.IsVisible; }
            set { ButtonDot.IsVisible = value; }
        }
        /// <summary>
        /// Shows or hides the change-mobile key. When shown together with the dot, it lies above
        /// the dot in the same cell.
        /// </summary>
        public bool HasChangeMobileButton
        {
            get { return ButtonCM.IsVisible; }
            set { ButtonCM.IsVisible = value; }
        }
        #endregion
    }
}
