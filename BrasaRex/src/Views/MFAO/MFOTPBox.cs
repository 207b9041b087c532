/*
 * Builds a PIN and one-time-password entry panel: a grid whose top row stacks an icon, captions,
 * six progress dots and a reference-number row, above a number pad in the bottom row. Pad taps
 * edit the private DisplayText string, and each change is redrawn on the main thread by checking
 * one dot per stored character. When the text reaches six characters and OTPCompleted has a
 * subscriber, the box waits briefly, raises the event and clears the entry if the handler marks it
 * invalid. OTPMode rewrites captions and icon for a flow, OTPReference fills the reference number,
 * and action-label and change-mobile taps are passed out as events.
 */
using System;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using BrasaRex.Views.Common;
using BrasaRex.Resources;
using System.ComponentModel;
using System.Threading.Tasks;


namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// Returning a Task lets the box await the handler before it reads IsValid on the arguments, so
    /// a handler can validate asynchronously and still reject the entry.
    /// </summary>
    public delegate Task OTPCompletedEventHandler(object sender, OTPCompletedEventArgs eventArgs);

    /// <summary>
    /// Carries the six entered characters to OTPCompleted handlers and carries their verdict back:
    /// the box reads IsValid after awaiting the handler and clears the entry when it is false.
    /// </summary>
    public class OTPCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Internal, so only code in this assembly creates the arguments. IsValid starts true, so a
        /// handler that never touches it accepts the entry.
        /// </summary>
        internal OTPCompletedEventArgs(String results)
        {
            OTPPasswod = results;
            IsValid = true;
        }

        #region Properties

        public String OTPPasswod { get; set; }
        public bool IsValid { get; set; }

        #endregion
    }


    public class MFOTPBox : Grid
    {
        /// <summary>
        /// Selects the captions and icon set by OnOTPModeChanged. None, Normal and
        /// MutaulFundAccountOpening have no case of their own there and get the generic OTP title,
        /// expiry and reference captions.
        /// </summary>
        public enum OTPFlow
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
            MutaulFundAccountOpening = 10
        }
        #region Variable Assignment
        private Thickness _marginLayoutOTP = new Thickness(0);
        private Thickness _marginIconBlockOTP = new Thickness(0, 7, 0, 0);
        /// <summary>
        /// These resource lookups run as field initializers, before the constructor body, so
        /// Application.Current must exist and its resources must hold every key named here whenever
        /// a box is created.
        /// </summary>
        private Style styleOTPRef = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style styleOTPTitle = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        private Style styleOTPExpire = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style styleOTPAction = (Style)Application.Current.Resources["Style-Label-Action"];
        /// <summary>
        /// The characters entered so far, at most six through digit keys. It is the only record of
        /// the entry; the dots are redrawn from it after every change.
        /// </summary>
        private String DisplayText = "";

        /// <summary>
        /// Raised once DisplayText reaches six characters; NumPad_Clicked holds the delay before it
        /// and clears the entry when a handler rejects it.
        /// </summary>
        public event OTPCompletedEventHandler OTPCompleted;
        public event EventHandler ActionClick;
        public event EventHandler ChangeMobileClick;

        private MFNumPad numPad;
        private Image iconOTP;
        private Label lblRefNo;
        private Label lblTextRefNo;
        private Label lblAction;
        private ImageSource icon_OTP_Before = ImageSource.FromResource("BrasaRex.Images.Common.utility_PINInactive.png");
        private ImageSource icon_OTP_After = ImageSource.FromResource("BrasaRex.Images.Common.utility_PINActive.png");

        /// <summary>
        /// The six dots, left to right. InitialOTPBoxOrg checks dot n when the entry has at least n
        /// characters.
        /// </summary>
        private OTPBoxCircle imageOTPBefore1;
        private OTPBoxCircle imageOTPBefore2;
        private OTPBoxCircle imageOTPBefore3;
        private OTPBoxCircle imageOTPBefore4;
        private OTPBoxCircle imageOTPBefore5;
        private OTPBoxCircle imageOTPBefore6;

        private Label lblTitle;
        private Label lblOtpExpire;
        #endregion



        #region Bindable Assignment
        /// <summary>
        /// Changes run OnOTPReferenceChanged, which copies the new value into lblRefNo. The
        /// callback does not run for the empty default, so the label starts from the value read in
        /// the constructor.
        /// </summary>
        public static readonly BindableProperty OTPReferenceProperty = BindableProperty.Create(propertyName: "OTPReference", returnType: typeof(String), declaringType: typeof(MFOTPBox), defaultValue: "", defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnOTPReferenceChanged);
        public static readonly BindableProperty IconOTPProperty = BindableProperty.Create(propertyName: "IconOTP", returnType: typeof(ImageSource), declaringType: typeof(MFOTPBox), defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.displayOTP.png"), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconBeforeInputProperty = BindableProperty.Create(propertyName: "IconBeforeInput", returnType: typeof(ImageSource), declaringType: typeof(MFOTPBox), defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.utility_PINInactive.png"), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IconAfterInputProperty = BindableProperty.Create(propertyName: "IconAfterInput", returnType: typeof(ImageSource), declaringType: typeof(MFOTPBox), defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.utility_PINActive.png"), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// OnOTPModeChanged runs only when the value actually changes, so the default Normal never
        /// passes through the switch; the constructor's caption texts already match what the
        /// default case would set.
        /// </summary>
        public static readonly BindableProperty OTPModeProperty = BindableProperty.Create(propertyName: "OTPMode", returnType: typeof(OTPFlow), declaringType: typeof(MFOTPBox), defaultValue: OTPFlow.Normal, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnOTPModeChanged);
        /// <summary>
        /// Changes are forwarded to the number pad by OnHasChangeMobileButtonChanged.
        /// </summary>
        public static readonly BindableProperty HasChangeMobileButtonProperty = BindableProperty.Create(propertyName: "OTPMode", returnType: typeof(bool), declaringType: typeof(MFOTPBox), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHasChangeMobileButtonChanged);

        /// <summary>
        /// Writes the new reference straight into lblRefNo without a null check; this holds because
        /// the constructor creates lblRefNo before it binds OTPReference.
        /// </summary>
        static void OnOTPReferenceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFOTPBox mFOTPBox = (MFOTPBox)bindable;
            var refCode = (string)newValue;
            mFOTPBox.lblRefNo.Text = refCode;
        }


        /// <summary>
        /// Maps a flow to the title, expiry and reference captions, the action label and the icon.
        /// Captions start with generic OTP wording and each case overrides them; PIN flows blank
        /// the expiry and reference captions and the shown reference number. Exceptions are
        /// swallowed, so a failure part way leaves the assignments made before it in place.
        /// </summary>
        static void OnOTPModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                MFOTPBox mFOTPBox = (MFOTPBox)bindable;
                if (newValue != null)
                {
                    var title = StringResources.Form_label_enter_your_otp;
                    var expireTitle = StringResources.Form_label_otp_expire;
                    var referenceTitle = StringResources.Form_label_reference_no;
                    var actionTitle = "";
                    var actionTitleIsVisible = false;

                    switch ((OTPFlow)newValue)
                    {
                        // The registration flow keeps the reference row but with its own captions,
                        // and swaps in its registration-code icon.
                        case OTPFlow.Register_Promptpay:
                            title = RegisterPromptPayResources.regpp_register_code;
                            expireTitle = RegisterPromptPayResources.regpp_register_code_expire;
                            referenceTitle = RegisterPromptPayResources.regpp_reference;
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.display_registration_code.png");
                            break;
                        case OTPFlow.Change_New_PIN:
                            title = StringResources.OTPBox_ChangeNewPin;
                            expireTitle = "";
                            referenceTitle = "";
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.New_PIN:
                            title = StringResources.OTPBox_NewPin;
                            expireTitle = "";
                            referenceTitle = "";
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.PIN:
                            title = StringResources.OTPBox_Pin;
                            expireTitle = "";
                            referenceTitle = "";
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.icon_otp_cconus.png");
                            break;
                        case OTPFlow.NewDevice_ConfirmPIN:
                            title = StringResources.OTPBox_NewDevice_ConfirmPIN;
                            expireTitle = "";
                            referenceTitle = "";
                            // NewDevice_ConfirmPIN and LoginPIN are the only flows that show the
                            // action label, captioned with the forgot-PIN text; tapping it raises
                            // ActionClick.
                            actionTitle = LoginResources.returning_button_forgot_pin;
                            actionTitleIsVisible = true;
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.Confirm_PIN:
                            title = StringResources.OTPBox_ConfirmPin;
                            expireTitle = "";
                            referenceTitle = "";
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.Current_PIN:
                            title = StringResources.OTPBox_CurrentPin;
                            expireTitle = "";
                            referenceTitle = "";
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Common.displayPIN.png");
                            break;
                        case OTPFlow.LoginPIN:
                            title = StringResources.OTPBox_LoginPin;
                            expireTitle = "";
                            referenceTitle = "";
                            actionTitle = LoginResources.returning_button_forgot_pin;
                            actionTitleIsVisible = true;
                            mFOTPBox.lblRefNo.Text = "";
                            mFOTPBox.iconOTP.Source = ImageSource.FromResource("BrasaRex.Images.Login.login_icon_PIN.png");
                            break;
                        // LoginOTP and the default case set only captions; the icon and the shown
                        // reference number keep whatever an earlier mode or binding set.
                        case OTPFlow.LoginOTP:
                            title = StringResources.OTPBox_LoginOTP;
                            expireTitle = StringResources.Form_label_otp_expire;
                            referenceTitle = StringResources.Form_label_reference_no;
                            break;
                        default:
                            title = StringResources.Form_label_enter_your_otp;
                            expireTitle = StringResources.Form_label_otp_expire;
                            referenceTitle = StringResources.Form_label_reference_no;
                            break;
                    }
                    mFOTPBox.lblTitle.Text = title;
                    mFOTPBox.lblOtpExpire.Text = expireTitle;
                    mFOTPBox.lblTextRefNo.Text = referenceTitle;
                    // The action text and visibility are assigned for every flow, so a flow
                    // without an action hides a label that an earlier flow showed.
                    mFOTPBox.lblAction.Text = actionTitle;
                    mFOTPBox.lblAction.IsVisible = actionTitleIsVisible;
                    if (string.IsNullOrEmpty(expireTitle))
                    {
                        mFOTPBox.lblOtpExpire.IsVisible = false;
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Passes the flag on to the number pad, which decides how its change-mobile key is shown;
        /// NumPad_Clicked turns a "CM" key value into ChangeMobileClick.
        /// </summary>
        static void OnHasChangeMobileButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                MFOTPBox mFOTPBox = (MFOTPBox)bindable;
                if (newValue != null)
                {
                    mFOTPBox.numPad.HasChangeMobileButton = (bool)newValue;
                }
            }
            catch { }
        }

        public String OTPReference
        {
            get { return (String)GetValue(OTPReferenceProperty); }
            set
            {
                SetValue(OTPReferenceProperty, value);
            }
        }

        public ImageSource IconOTP
        {
            get { return (ImageSource)GetValue(IconOTPProperty); }
            set { SetValue(IconOTPProperty, value); }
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

        /// <summary>
        /// Assigning the same value again does not rerun OnOTPModeChanged, because a bindable
        /// property raises its change callback only for a new value.
        /// </summary>
        public OTPFlow OTPMode
        {
            get { return (OTPFlow)GetValue(OTPModeProperty); }
            set { SetValue(OTPModeProperty, value); }
        }

        public bool HasChangeMobileButton
        {
            get { return (bool)GetValue(HasChangeMobileButtonProperty); }
            set { SetValue(HasChangeMobileButtonProperty, value); }
        }
        #endregion

        /// <summary>
        /// Redraws the dots for the given text. The work is queued to the main thread, so it may
        /// run after this method returns, and callers such as the async key handler can use it
        /// after an await.
        /// </summary>
        void InitialOTPBox(String otpPassword)
        {
            Device.BeginInvokeOnMainThread(() => InitialOTPBoxOrg(otpPassword));
        }

        void InitialOTPBoxOrg(String otpPassword)
        {
            try
            {
                // Dot n is checked when the text has at least n characters. Example: "123" has
                // length 3, so dots 1 to 3 are checked and 4 to 6 unchecked; an empty string
                // unchecks all six. A null string throws here and is swallowed, leaving the dots
                // unchanged.
                int length = otpPassword.Length;
                imageOTPBefore1.Checked = (length > 0) ? true : false;
                imageOTPBefore2.Checked = (length > 1) ? true : false;
                imageOTPBefore3.Checked = (length > 2) ? true : false;
                imageOTPBefore4.Checked = (length > 3) ? true : false;
                imageOTPBefore5.Checked = (length > 4) ? true : false;
                imageOTPBefore6.Checked = (length > 5) ? true : false;
                ForceLayout();
            }
            catch (Exception ex)
            {
            }
        }

        #region Event Assignment

        /// <summary>
        /// Builds the view tree in a fixed order: the pad and all labels exist before the
        /// OTPReference binding is set, because the change callbacks write into those fields.
        /// </summary>
        public MFOTPBox()
        {
            #region "UI Grid Layout Setting"
            RowSpacing = 0;
            ColumnSpacing = 0;
            Padding = new Thickness(0);
            Margin = new Thickness(0);
            // Row 0 takes the remaining height for the icon, captions, dots and reference row; row
            // 1 sizes itself to the number pad below it.
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            #endregion
            String titleOTP = StringResources.Form_label_enter_your_otp;
            String expireOTP = StringResources.Form_label_otp_expire;
            String referenceOTP = StringResources.Form_label_reference_no;

            // Outer vertical stack holding, top to bottom, the icon, the captions, the dots and
            // the reference row, 17 units apart and centred in row 0.
            StackLayout marginOTPLayout = new StackLayout()
            {
                Spacing = 17,
                Margin = _marginLayoutOTP,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            #region "NumPad Creation"
            numPad = new MFNumPad();
            numPad.HasDotButton = false;
            // Every key press from the pad goes through NumPad_Clicked, the only place the entry
            // text changes apart from ClearOTP.
            numPad.Clicked += NumPad_Clicked;
            #endregion

            #region "OTP Icon Creation"
            // Source is read from IconOTP once here; OnOTPModeChanged later sets iconOTP.Source
            // directly for flows that have their own icon.
            iconOTP = new Image()
            {
                Source = IconOTP,
                HeightRequest = 48,
                WidthRequest = 48,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgIcon"
            };
            iconOTP.SetBinding(IconOTPProperty, "Source");
            #endregion

            #region "Label Title Creation"
            lblTitle = new Label()
            {
                Text = titleOTP,
                Style = styleOTPTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "lblTitle"
            };

            lblOtpExpire = new Label()
            {
                Text = expireOTP,
                Style = styleOTPExpire,
                HorizontalTextAlignment = TextAlignment.Center,
            };


            // Title and expiry captions sit in their own stack with no spacing so they read as one
            // block inside the outer stack's 17-unit gaps.
            StackLayout sextTitle = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Children = { lblTitle, lblOtpExpire }
            };
            #endregion

            #region "Grid OTP Create"
            Grid gridOTP = new Grid()
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                ColumnSpacing = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            // One row of six fixed 18.5-unit cells with 20 units between columns, so the dot row
            // is 6 × 18.5 + 5 × 20 = 211 units wide.
            gridOTP.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18.5) });
            gridOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });
            gridOTP.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.5) });

            imageOTPBefore1 = new OTPBoxCircle()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgDotSyrorelOtp1"
            };

            imageOTPBefore2 = new OTPBoxCircle()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgDotSyrorelOtp2"
            };

            imageOTPBefore3 = new OTPBoxCircle()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgDotSyrorelOtp3"
            };

            imageOTPBefore4 = new OTPBoxCircle()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgDotSyrorelOtp4"
            };

            imageOTPBefore5 = new OTPBoxCircle()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgDotSyrorelOtp5"
            };

            imageOTPBefore6 = new OTPBoxCircle()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "imgDotSyrorelOtp6"
            };

            gridOTP.Children.Add(imageOTPBefore1, 0, 0);
            gridOTP.Children.Add(imageOTPBefore2, 1, 0);
            gridOTP.Children.Add(imageOTPBefore3, 2, 0);
            gridOTP.Children.Add(imageOTPBefore4, 3, 0);
            gridOTP.Children.Add(imageOTPBefore5, 4, 0);
            gridOTP.Children.Add(imageOTPBefore6, 5, 0);
            #endregion

            #region "Layout Reference No.Create"
            StackLayout layoutRef = new StackLayout()
            {
                Margin = new Thickness(0),
                Spacing = 0,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            lblTextRefNo = new Label()
            {
                Text = referenceOTP,
                Style = styleOTPRef,
                HeightRequest = 22,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Starts from the current OTPReference, the empty default at this point; later values
            // arrive through OnOTPReferenceChanged.
            lblRefNo = new Label()
            {
                Text = OTPReference,
                Style = styleOTPRef,
                HeightRequest = 22,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against the box's BindingContext. OnOTPReferenceChanged is
            // the path that updates the text shown.
            this.SetBinding(OTPReferenceProperty, "OTPReference");

            // Hidden and empty until OnOTPModeChanged selects a flow with an action.
            lblAction = new Label()
            {
                Text = "",
                Style = styleOTPAction,
                HeightRequest = 22,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                IsVisible = false,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = "lblAction"
            };
            TapGestureRecognizer action_click = new TapGestureRecognizer();

            // The tap is forwarded with the gesture's own sender, the tapped label, not this box;
            // handlers that need the box must keep their own reference to it.
            action_click.Tapped += (sender, e) =>
            {
                ActionClick?.Invoke(sender,
                                  e: e
                              );
            };

            lblAction.GestureRecognizers.Add(action_click);

            // The action label shares the reference row, after the reference caption and number,
            // so it appears where the reference would be in PIN flows.
            layoutRef.Children.Add(lblTextRefNo);
            layoutRef.Children.Add(lblRefNo);
            layoutRef.Children.Add(lblAction);
            #endregion

            #region "Layout OTP Area"
            marginOTPLayout.Children.Add(iconOTP);
            marginOTPLayout.Children.Add(sextTitle);
            marginOTPLayout.Children.Add(gridOTP);
            marginOTPLayout.Children.Add(layoutRef);

            if (OTPMode == OTPFlow.Register_Promptpay)
            {
                marginOTPLayout.Margin = new Thickness(0);
                marginOTPLayout.VerticalOptions = LayoutOptions.Start;
            }

            // The outer stack fills row 0 and the number pad row 1 of this grid.
            Children.Add(marginOTPLayout, 0, 0);
            Children.Add(numPad, 0, 1);
            #endregion

            // Queues a redraw with an empty entry so all six dots start unchecked.
            InitialOTPBox("");
        }


        /// <summary>
        /// Empties the entry and redraws the dots. A completion already waiting in its delay reads
        /// DisplayText afterwards, so it then sees the cleared text.
        /// </summary>
        public void ClearOTP()
        {
            DisplayText = "";
            InitialOTPBox("");
        }

        /// <summary>
        /// Applies one key to DisplayText, redraws the dots and, at six characters, raises
        /// OTPCompleted. "&lt;" removes the last character, "." is appended only if none is
        /// present, "CM" raises ChangeMobileClick without touching the entry, and any other key
        /// value is appended while fewer than six are stored. Being async void, it returns to the
        /// pad at the first await, so further key presses can run while a completion is pending.
        /// Exceptions, including those from handlers, are swallowed.
        /// </summary>
        private async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try
            {
                // The guard uses <= 6 so backspace still works while six characters are stored; a
                // further digit is ignored. Only backspace, ClearOTP or a rejection empties it.
                int maxLengthText = 6;
                if (DisplayText.Length <= maxLengthText)
                {

                    if (ne.KeyValue == "<")
                    {
                        if (DisplayText != "")
                        {
                            // Example: "1234" becomes "123"; the empty check above keeps Substring
                            // from being called with length -1.
                            var text = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = text;
                        }
                    }
                    else if (ne.KeyValue == ".")
                    {
                        if (!DisplayText.Contains("."))
                        {
                            DisplayText = DisplayText + ne.KeyValue;
                        }
                    }
                    else if (ne.KeyValue == "CM")
                    {
                        // The pad's sender and arguments are passed through unchanged; returning
                        // here skips the redraw and the completion check since the entry did not
                        // change.
                        ChangeMobileClick?.Invoke(sender, ne);
                        return;
                    }
                    else
                    {
                        // Example: with "123456" stored, a seventh digit returns here without a
                        // redraw or a second OTPCompleted.
                        if (DisplayText.Length >= maxLengthText)
                        {
                            return;
                        }
                        DisplayText = DisplayText + ne.KeyValue;
                    }

                    InitialOTPBox(DisplayText);


                    // Reached with six after a key such as "6" added to "12345". A backspace from
                    // six leaves five, so the event does not fire again until a sixth character is
                    // entered again.
                    if (DisplayText.Length == 6)
                    {
                        if (OTPCompleted != null)
                        {
                            // The short delay gives the queued main-thread update time to show the
                            // sixth dot before the handler runs. A backspace pressed during the
                            // delay or the handler still changes DisplayText.
                            await Task.Delay(100);
                            // The args copy the text now, after the delay. A backspace pressed
                            // during the delay is included.
                            var eventArgs = new OTPCompletedEventArgs(DisplayText);
                            // With several subscribers, each handler is called in turn but only
                            // the Task returned by the last one is awaited before IsValid is read.
                            // All handlers share these arguments, so any of them setting IsValid
                            // to false by then rejects the entry.
                            await OTPCompleted.Invoke(this, eventArgs);
                            if (!eventArgs.IsValid)
                            {
                                // A rejected entry is emptied and all dots are unchecked so the
                                // user starts again from the first digit.
                                DisplayText = "";
                                InitialOTPBox(DisplayText);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }



        #endregion
    }
}
