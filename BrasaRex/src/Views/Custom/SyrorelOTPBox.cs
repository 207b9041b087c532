/*
 * Collects a six-character code, either an OTP or a PIN, from a SyrorelNumPad and shows it as a
 * row of six circles, one filled per character entered. The top grid row holds a centred stack
 * with an icon, a title and expiry label, the six circles, and a reference/action row; the bottom
 * row holds the number pad. Each key press goes through NumPad_Clicked into the DisplayText
 * buffer, then through InitialOTPBox on the main thread to set each circle's Checked state. When
 * six characters are in, OTPCompleted is awaited, and the handler can set IsValid to false to
 * empty the buffer. OTPMode changes retitle the labels and swap the icon for the chosen flow.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelOTPBox : Grid
    {
        /// <summary>
        /// Chooses the texts and icon that OnOTPModeChanged applies. Only the flows named in its
        /// switch get their own title; None, Normal, MutaulFundAccountOpening and the two unlock
        /// flows all take its default branch with the generic OTP texts.
        /// </summary>
        public enum OTPFlow : int
        {
            None = -1,
            Register_Promptpay = 0,
            Change_New_PIN = 1,
            New_PIN = 2,
            PIN = 3,
            Confirm_PIN = 4,
            Current_PIN = 5,
            Normal = 6,
            LoginPIN = 7,
            NewDevice_ConfirmPIN = 8, 
            LoginOTP = 9,
            MutaulFundAccountOpening = 10,
            // OTP pages of the login unlock flows (LoginHelper); shown with the generic OTP texts.
            verifyUnlockOTPUnauthen = 11,
            validateOTPPIN = 12
        }

        /// <summary>
        /// TwoWay reference number whose change callback writes the value straight into
        /// lblRefNo.Text. The default "" is not a change, so the callback does not run for it.
        /// </summary>
        public static readonly BindableProperty OTPReferenceProperty = BindableProperty.Create("OTPReference", typeof(string), typeof(SyrorelOTPBox), "", defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnOTPReferenceChanged);
        /// <summary>
        /// Feeds iconOTP.Source through the binding made in the constructor. OTPMode changes to a
        /// PIN or PromptPay flow assign iconOTP.Source directly and override this image.
        /// </summary>
        public static readonly BindableProperty IconOTPProperty = BindableProperty.Create("IconOTP", typeof(ImageSource), typeof(SyrorelOTPBox), ImageSource.FromResource("BrasaRex.Images.Common.displayOTP.png"), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconBeforeInputProperty = BindableProperty.Create("IconBeforeInput", typeof(ImageSource), typeof(SyrorelOTPBox), ImageSource.FromResource("BrasaRex.Images.Common.utility_PINInactive.png"), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconAfterInputProperty = BindableProperty.Create("IconAfterInput", typeof(ImageSource), typeof(SyrorelOTPBox), ImageSource.FromResource("BrasaRex.Images.Common.utility_PINActive.png"), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to Normal, which is also the flow the constructor's initial label texts match.
        /// The change callback runs only when a different flow is set.
        /// </summary>
        public static readonly BindableProperty OTPModeProperty = BindableProperty.Create("OTPMode", typeof(OTPFlow), typeof(SyrorelOTPBox), OTPFlow.Normal, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnOTPModeChanged);
        /// <summary>
        /// Forwarded to the number pad by OnHasChangeMobileButtonChanged, which controls whether
        /// the pad can send the "CM" key handled in NumPad_Clicked.
        /// </summary>
        public static readonly BindableProperty HasChangeMobileButtonProperty = BindableProperty.Create("HasChangeMobileButton", typeof(bool), typeof(SyrorelOTPBox), false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHasChangeMobileButtonChanged);
        private SyrorelNumPad numPad;
        private Thickness _marginLayoutOTP = new Thickness(0);
        private Thickness _marginIconBlockOTP = new Thickness(0, 7, 0, 0);
        /// <summary>
        /// These style lookups run when each box is constructed, so the application resources must
        /// already contain these keys, or the ResourceDictionary indexer throws before the
        /// constructor body runs.
        /// </summary>
        private Style styleOTPRef = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style styleOTPTitle = (Style)Application.Current.Resources["Style-Label-MainBody"];
        private Style styleOTPExpire = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style styleOTPAction = (Style)Application.Current.Resources["Style-Label-Action"];
        private ImageSource icon_OTP_Before = ImageSource.FromResource("BrasaRex.Images.Common.utility_PINInactive.png");
        private ImageSource icon_OTP_After = ImageSource.FromResource("BrasaRex.Images.Common.utility_PINActive.png");
        private Image iconOTP;
        private Label lblRefNo;
        private Label lblTextRefNo;
        private Label lblAction;
        /// <summary>
        /// Circle n is checked when the entered length exceeds n - 1; see InitialOTPBoxOrg.
        /// </summary>
        private OTPBoxCircle imageOTPBefore1;
        private OTPBoxCircle imageOTPBefore2;
        private OTPBoxCircle imageOTPBefore3;
        private OTPBoxCircle imageOTPBefore4;
        private OTPBoxCircle imageOTPBefore5;
        private OTPBoxCircle imageOTPBefore6;
        private Label lblTitle;
        private Label lblOtpExpire;

        /// <summary>
        /// Characters entered so far. NumPad_Clicked keeps its length between 0 and 6, and ClearOTP
        /// or a failed validation resets it to empty.
        /// </summary>
        private string DisplayText = "";

        /// <summary>
        /// The handler's result is awaited in NumPad_Clicked. Setting IsValid to false on the event
        /// arguments makes the box clear the entered code.
        /// </summary>
        public event OTPCompletedEventHandler OTPCompleted;
        /// <summary>
        /// Raised by a tap on lblAction, which only the NewDevice_ConfirmPIN and LoginPIN flows
        /// make visible, with the forgot-PIN text.
        /// </summary>
        public event EventHandler ActionClick;
        /// <summary>
        /// Raised when the pad sends the "CM" key. The entered characters and circles are left
        /// untouched.
        /// </summary>
        public event EventHandler ChangeMobileClick;

        /// <summary>
        /// Only the label is updated here. PIN flows also blank lblRefNo.Text directly without
        /// changing OTPReference, so the property and the label can differ.
        /// </summary>
        private static void OnOTPReferenceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelOTPBox box = (SyrorelOTPBox)bindable;
            string value = (string)newValue;
            box.lblRefNo.Text = value;
        }

        /// <summary>
        /// Starts from the generic OTP title, expiry and reference texts and no action button. The
        /// switch then overrides them per flow, and the five label settings after it are applied in
        /// one place for every flow.
        /// </summary>
        private static void OnOTPModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Any exception thrown here, such as a failed cast, is swallowed. A failure midway
            // leaves the labels partly updated with no error reported.
            try
            {
                SyrorelOTPBox box = (SyrorelOTPBox)bindable;
                if (newValue != null)
                {
                    string textTitle = StringResources.Form_label_enter_your_otp;
                    string textOTPExpire = StringResources.Form_label_otp_expire;
                    string textRefNo = StringResources.Form_label_reference_no;

                    string strActionButton = "";
                    bool boolActionButton = false;

                    // The PIN flows blank the expiry and reference texts, clear the shown
                    // reference and use a PIN icon, with LoginPIN using the login PIN image.
                    // Register_Promptpay swaps in registration texts and icon. LoginOTP and the
                    // default branch leave the icon as it was.
                    switch ((OTPFlow)newValue)
                    {
                        case OTPFlow.Register_Promptpay:
                            textTitle = RegisterPromptPayResources.regpp_register_code;
                            textOTPExpire = RegisterPromptPayResources.regpp_register_code_expire;
                            textRefNo = RegisterPromptPayResources.regpp_reference;
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.display_registration_code.png");
                            break;
                        case OTPFlow.Change_New_PIN:
                            textTitle = StringResources.OTPBox_ChangeNewPin;
                            textOTPExpire = "";
                            textRefNo = "";
                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.New_PIN:
                            textTitle = StringResources.OTPBox_NewPin;
                            textOTPExpire = "";
                            textRefNo = "";
                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.PIN:
                            textTitle = StringResources.OTPBox_Pin;
                            textOTPExpire = "";
                            textRefNo = "";
                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.NewDevice_ConfirmPIN:
                            textTitle = StringResources.OTPBox_NewDevice_ConfirmPIN;
                            textOTPExpire = "";
                            textRefNo = "";

                            strActionButton = LoginResources.returning_button_forgot_pin;
                            boolActionButton = true;

                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.Confirm_PIN:
                            textTitle = StringResources.OTPBox_ConfirmPin;
                            textOTPExpire = "";
                            textRefNo = "";
                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.Current_PIN:
                            textTitle = StringResources.OTPBox_CurrentPin;
                            textOTPExpire = "";
                            textRefNo = "";
                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.LoginPIN:
                            textTitle = StringResources.OTPBox_LoginPin;
                            textOTPExpire = "";
                            textRefNo = "";

                            strActionButton = LoginResources.returning_button_forgot_pin;
                            boolActionButton = true;

                            box.lblRefNo.Text = "";
                            box.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Login.login_icon_PIN.png");
                            break;
                        case OTPFlow.LoginOTP:
                            textTitle = StringResources.OTPBox_LoginOTP;
                            textOTPExpire = StringResources.Form_label_otp_expire;
                            textRefNo = StringResources.Form_label_reference_no;
                            break;
                        default:
                            textTitle = StringResources.Form_label_enter_your_otp;
                            textOTPExpire = StringResources.Form_label_otp_expire;
                            textRefNo = StringResources.Form_label_reference_no;
                            break;
                    }
                    // Written after the switch so each flow only has to choose values; every label
                    // is reset on every mode change, including lblAction's text and visibility.
                    box.lblTitle.Text = textTitle;
                    box.lblOtpExpire.Text = textOTPExpire;
                    box.lblTextRefNo.Text = textRefNo;
                    box.lblAction.Text = strActionButton;
                    box.lblAction.IsVisible = boolActionButton;

                    // For example, PIN sets textOTPExpire to "", so the expiry line is hidden
                    // rather than left as an empty row in the title stack.
                    if (string.IsNullOrEmpty(textOTPExpire))
                    {
                        box.lblOtpExpire.IsVisible = false;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The cast to bool relies on the property being declared as bool. numPad exists before any
        /// value is set, because the constructor creates it.
        /// </summary>
        private static void OnHasChangeMobileButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                SyrorelOTPBox box = (SyrorelOTPBox)bindable;
                if (newValue != null)
                {
                    box.numPad.HasChangeMobileButton = (bool)newValue;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Setting the same value again does not raise OnOTPReferenceChanged, since bindable
        /// properties only call back on an actual change.
        /// </summary>
        public string OTPReference
        {
            get { return (string)GetValue(OTPReferenceProperty); }
            set
            {
                SetValue(OTPReferenceProperty, value);
            }
        }

        public ImageSource IconOTP
        {
            get { return (ImageSource)GetValue(IconOTPProperty); }
            set
            {
                SetValue(IconOTPProperty, value);
            }
        }

        public ImageSource IconBeforeInput
        {
            get { return (ImageSource)GetValue(IconBeforeInputProperty); }
            set
            {
                SetValue(IconBeforeInputProperty, value);
            }
        }

        public ImageSource IconAfterInput
        {
            get { return (ImageSource)GetValue(IconAfterInputProperty); }
            set
            {
                SetValue(IconAfterInputProperty, value);
            }
        }

        public OTPFlow OTPMode
        {
            get { return (OTPFlow)GetValue(OTPModeProperty); }
            set
            {
                SetValue(OTPModeProperty, value);
            }
        }

        public bool HasChangeMobileButton
        {
            get { return (bool)GetValue(HasChangeMobileButtonProperty); }
            set
            {
                SetValue(HasChangeMobileButtonProperty, value);
            }
        }

        /// <summary>
        /// Builds every child control before placing anything in the grid, and ends by resetting
        /// the circles to empty. The field lblRefNo and the others must exist before any
        /// property-changed callback runs.
        /// </summary>
        public SyrorelOTPBox()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            Padding = new Thickness(0);
            Margin = new Thickness(0);

            // Row 0 takes the remaining height for the display stack, and row 1 is sized to the
            // number pad placed in it below.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Same texts as the default branch of OnOTPModeChanged, because the default OTPMode,
            // Normal, never triggers that callback.
            string textTitle = StringResources.Form_label_enter_your_otp;
            string textOTPExpire = StringResources.Form_label_otp_expire;
            string textRefNo = StringResources.Form_label_reference_no;

            StackLayout stackOTP = new StackLayout()
            {
                Spacing = 17,
                Margin = _marginLayoutOTP,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            numPad = new SyrorelNumPad()
            {
                HasDotButton = false
            };
            // Every key press from the pad reaches NumPad_Clicked, which owns all changes to
            // DisplayText.
            numPad.Clicked += NumPad_Clicked;

            iconOTP = new Image()
            {
                Source = IconOTP,
                HeightRequest = 48,
                WidthRequest = 48,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgIcon"
            };
            // Keeps the image following IconOTP until a mode change assigns iconOTP.Source
            // directly.
            iconOTP.SetBinding(Image.SourceProperty, new Binding(nameof(IconOTP), source: this));

            lblTitle = new Label()
            {
                Text = textTitle,
                Style = styleOTPTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "lblTitle"
            };

            lblOtpExpire = new Label()
            {
                Text = textOTPExpire,
                Style = styleOTPExpire,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            StackLayout stackLayoutTitle = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(0)
            };
            stackLayoutTitle.Children.Add(lblTitle);
            stackLayoutTitle.Children.Add(lblOtpExpire);

            Grid gridIconOTP = new Grid()
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                ColumnSpacing = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            // One row and six fixed 18.5-unit columns with 20 units of spacing: 6 × 18.5 + 5 × 20
            // = 211 units wide, centred over the pad.
            gridIconOTP.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18.5) });
            gridIconOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridIconOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridIconOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridIconOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridIconOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridIconOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });

            imageOTPBefore1 = new OTPBoxCircle() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, AutomationId = "imgDotSyrorelOtp1" };
            imageOTPBefore2 = new OTPBoxCircle() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, AutomationId = "imgDotSyrorelOtp2" };
            imageOTPBefore3 = new OTPBoxCircle() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, AutomationId = "imgDotSyrorelOtp3" };
            imageOTPBefore4 = new OTPBoxCircle() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, AutomationId = "imgDotSyrorelOtp4" };
            imageOTPBefore5 = new OTPBoxCircle() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, AutomationId = "imgDotSyrorelOtp5" };
            imageOTPBefore6 = new OTPBoxCircle() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, AutomationId = "imgDotSyrorelOtp6" };

            gridIconOTP.Children.Add(imageOTPBefore1, 0, 0);
            gridIconOTP.Children.Add(imageOTPBefore2, 1, 0);
            gridIconOTP.Children.Add(imageOTPBefore3, 2, 0);
            gridIconOTP.Children.Add(imageOTPBefore4, 3, 0);
            gridIconOTP.Children.Add(imageOTPBefore5, 4, 0);
            gridIconOTP.Children.Add(imageOTPBefore6, 5, 0);

            StackLayout stackLayoutOTPRef = new StackLayout()
            {
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            #region Label

            lblTextRefNo = new Label()
            {
                Text = textRefNo,
                Style = styleOTPRef,
                HeightRequest = 22,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblRefNo = new Label()
            {
                Text = OTPReference,
                Style = styleOTPRef,
                HeightRequest = 22,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblRefNo.SetBinding(OTPReferenceProperty, "OTPReference");
            lblAction = new Label()
            {
                Text = "",
                Style = styleOTPAction,
                HeightRequest = 22,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                IsVisible = false,
                Margin = new Thickness(0,0,0,0),
                AutomationId = "lblAction"
            };
            // The tap is forwarded with the recognizer's sender and arguments, so ActionClick
            // handlers should not assume the sender is this box.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                ActionClick?.Invoke(sender, e);
            };
            lblAction.GestureRecognizers.Add(tapGestureRecognizer);

            stackLayoutOTPRef.Children.Add(lblTextRefNo);
            stackLayoutOTPRef.Children.Add(lblRefNo);
            // The action label shares the horizontal row with the reference labels. The flows that
            // show it also blank both reference texts, so it appears alone.
            stackLayoutOTPRef.Children.Add(lblAction);

            #endregion Label

            stackOTP.Children.Add(iconOTP);
            stackOTP.Children.Add(stackLayoutTitle);
            stackOTP.Children.Add(gridIconOTP);
            stackOTP.Children.Add(stackLayoutOTPRef);

            if (OTPMode == OTPFlow.Register_Promptpay)
            {
                stackOTP.Margin = new Thickness(0);
                stackOTP.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
            }

            // Display stack goes in row 0 and the pad in row 1, matching the two row definitions
            // above.
            Children.Add(stackOTP, 0, 0);
            Children.Add(numPad, 0, 1);

            // Queues an update that unchecks all six circles once the main thread runs it.
            InitialOTPBox("");
        }

        /// <summary>
        /// Posts the circle update to the main thread, so it runs after this call returns. Calls
        /// made in sequence are queued and applied in order, the last one leaving the final state.
        /// </summary>
        private void InitialOTPBox(string otpPassword)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        /// <summary>
        /// Maps the entered length to the circles. For "123", length 3 checks circles 1–3 and
        /// unchecks 4–6, then ForceLayout redraws. A null argument throws on Length, which is
        /// caught and ignored.
        /// </summary>
        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                int length = otpPassword.Length;
                imageOTPBefore1.Checked = length > 0;
                imageOTPBefore2.Checked = length > 1;
                imageOTPBefore3.Checked = length > 2;
                imageOTPBefore4.Checked = length > 3;
                imageOTPBefore5.Checked = length > 4;
                imageOTPBefore6.Checked = length > 5;
                ForceLayout();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles backspace, dot, change-mobile and digit keys, then refreshes the circles and, at
        /// six characters, awaits OTPCompleted. Being async void, any exception is kept from
        /// escaping by the catch below.
        /// </summary>
        private async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try
            {
                int maxLength = 6;
                // DisplayText never grows beyond maxLength, because appends stop at 6, so this
                // guard holds for each key handled here.
                if (DisplayText.Length <= maxLength)
                {
                    if (ne.KeyValue == "<")
                    {
                        // Backspace on an empty code does nothing. Otherwise one character is
                        // removed, for example "1234" becomes "123".
                        if (DisplayText != "")
                        {
                            string newText = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = newText;
                        }
                    }
                    else if (ne.KeyValue == ".")
                    {
                        // At most one dot is accepted, and it counts toward the six-character
                        // length. The pad is created with HasDotButton false.
                        if (!DisplayText.Contains("."))
                        {
                            DisplayText = DisplayText + ne.KeyValue;
                        }
                    }
                    else if (ne.KeyValue == "CM")
                    {
                        // Returns before the circle refresh and completion check, since no
                        // character was entered.
                        ChangeMobileClick?.Invoke(sender, ne);
                        return;
                    }
                    else
                    {
                        // Once six characters are in, further digits are ignored until a
                        // backspace, a failed validation or ClearOTP shortens the code.
                        if (DisplayText.Length >= maxLength)
                        {
                            return;
                        }
                        DisplayText = DisplayText + ne.KeyValue;
                    }
                    InitialOTPBox(DisplayText);
                    // For example, the sixth digit makes the length 6: the circles are queued to
                    // fill, the 100 ms delay lets the last circle show, and then the handler is
                    // awaited. Without a handler, the six characters just stay entered.
                    if (DisplayText.Length == 6 && OTPCompleted != null)
                    {
                        await Task.Delay(100);
                        OTPCompletedEventArgs eventArgs = new OTPCompletedEventArgs(DisplayText);
                        await OTPCompleted(this, eventArgs);

                        // IsValid starts true in the event arguments, so the code is cleared only
                        // when a handler explicitly sets it to false.
                        if (!eventArgs.IsValid)
                        {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Lets the owning page reset the box, for example to retry after a rejected code. It
        /// empties the buffer and queues all six circles to uncheck.
        /// </summary>
        public void ClearOTP()
        {
            DisplayText = "";
            InitialOTPBox("");
        }

    }
    /// <summary>
    /// Carries the completed six-character code to OTPCompleted handlers. IsValid is the handler's
    /// way to report a rejected code back to the box.
    /// </summary>
    public class OTPCompletedEventArgs : EventArgs
    {
        public string OTPPasswod { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// Internal, so only code in this assembly creates these arguments. IsValid defaults to
        /// true, keeping the entered code unless a handler rejects it.
        /// </summary>
        internal OTPCompletedEventArgs(string results)
        {
            this.OTPPasswod = results;
            this.IsValid = true;
        }
    }
}
