/*
 * Builds a floating-placeholder input field on an AbsoluteLayout from four children: a placeholder
 * Label, an Entry that starts hidden, a one-unit underline BoxView and an error message Label.
 * Tapping the control moves the placeholder up and shrinks it, then shows and focuses the Entry.
 * If focus is lost while the text is empty, the placeholder moves back down and the Entry is
 * hidden again. Each edit goes through an optional character filter and card-number formatting,
 * then a delayed validation against the ValidatableObject supplied through ValidationContext. That
 * object's IsValid changes set the underline colour and the message row. The bindable properties
 * reach the children through bindings whose source is the control itself.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.ViewModels.Validations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Children use fixed units inside the control. The placeholder and the Entry share the top
    /// 50-unit row, the underline sits at y 55, and the message row starts at y 60 with a height of
    /// 0 until an error is shown.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class SyrorelEntryCreditCard : AbsoluteLayout
    {
        /// <summary>
        /// Raised with this control as sender, after any pending validation has been awaited. It is
        /// not raised when the filter rejects an edit.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// Raised with the inner Entry as sender, after the underline has been recoloured.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> UnFocused;

        /// <summary>
        /// The inner editor. It stays hidden until the placeholder has moved out of the way.
        /// </summary>
        public Entry textField;
        public Label placeHolder;
        /// <summary>
        /// Set while a delayed validation is running, so that edits made during that wait do not
        /// start a second validation.
        /// </summary>
        public bool isValidating = false;
        /// <summary>
        /// Holds the latest validation result. It starts true and is what the focus handlers use to
        /// choose between the focus or normal colour and the error colour.
        /// </summary>
        bool isValid = true;
        BoxView line;

        #region  fontFamily

        /// <summary>
        /// Drives only the placeholder label's font. The Entry and the message label use
        /// FontFamily.
        /// </summary>
        public static readonly BindableProperty PlaceHolderFontFamilyProperty =
        BindableProperty.Create("PlaceHolderFontFamily",
                                typeof(string),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay);

        public string PlaceHolderFontFamily
        {
            get { return (string)GetValue(PlaceHolderFontFamilyProperty); }
            set { SetValue(PlaceHolderFontFamilyProperty, value); }
        }

        public static readonly BindableProperty FontFamilyProperty =
        BindableProperty.Create("FontFamily",
                                typeof(string),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay);

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        #endregion

        #region PlaceHolderColor
        /// <summary>
        /// Used as the default placeholder text colour, not as a line colour.
        /// </summary>
        private static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");

        public static readonly BindableProperty PlaceHolderColorProperty =
        BindableProperty.Create("PlaceHolderColor",
                                typeof(Color),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: defaultPlaceHolderLineColor,
                                defaultBindingMode: BindingMode.OneWay);

        public Color PlaceHolderColor
        {
            get { return (Color)GetValue(PlaceHolderColorProperty); }
            set { SetValue(PlaceHolderColorProperty, value); }
        }
        #endregion
        #region Keyboard

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create("Keyboard",
                                    typeof(Keyboard),
                                    typeof(SyrorelEntryCreditCard),
                                    Keyboard.Text,
                                    BindingMode.OneWay);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }
        #endregion

        #region NormalLineColor
        /// <summary>
        /// Read once when the control is built and again whenever NormalLineColor changes.
        /// </summary>
        private static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        public static readonly BindableProperty NormalLineColorProperty =
            BindableProperty.Create("NormalLineColor",
                                    typeof(Color),
                                    typeof(SyrorelEntryCreditCard),
                                    defaultValue: defaultNormalLineColor,
                                    defaultBindingMode: BindingMode.OneWay);
        public Color NormalLineColor
        {
            get { return (Color)GetValue(NormalLineColorProperty); }
            set { SetValue(NormalLineColorProperty, value); }
        }
        #endregion

        #region FocusLineColor
        private static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        /// <summary>
        /// Read from the application resources as each instance is created, before the constructor
        /// body runs, so the YellowColor key must exist by then. LineGray and LineRed below rely on
        /// the same lookup with their own keys.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];

        public static readonly BindableProperty FocusLineColorProperty =
            BindableProperty.Create("FocusLineColor",
                                    typeof(Color),
                                    typeof(SyrorelEntryCreditCard),
                                    defaultValue: defaultFocusLineColor,
                                    defaultBindingMode: BindingMode.OneWay);
        public Color FocusLineColor
        {
            get { return (Color)GetValue(FocusLineColorProperty); }
            set { SetValue(FocusLineColorProperty, value); }
        }
        #endregion

        #region ErrorLineColor
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        private static Color defaultErrorLineColor = Color.FromHex("#F62529");
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];

        public static readonly BindableProperty ErrorLineColorProperty =
            BindableProperty.Create("ErrorLineColor",
                                    typeof(Color),
                                    typeof(SyrorelEntryCreditCard),
                                    defaultValue: defaultErrorLineColor,
                                    defaultBindingMode: BindingMode.OneWay);
        public Color ErrorLineColor
        {
            get { return (Color)GetValue(ErrorLineColorProperty); }
            set { SetValue(ErrorLineColorProperty, value); }
        }
        #endregion

        #region IsRequired
        /// <summary>
        /// Read only when ValidationContext is assigned, so it must be set before ValidationContext
        /// for the required rule to be added.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty =
        BindableProperty.Create("IsRequired",
                                typeof(Boolean),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: false,
                                defaultBindingMode: BindingMode.OneWay);
        public Boolean IsRequired
        {
            get { return (Boolean)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }
        #endregion
        #region IsPassword
        /// <summary>
        /// The registered name differs from the CLR property name. The constructor's change handler
        /// compares against PropertyName, so it still matches.
        /// </summary>
        public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create("IsPasswordProperty",
                                typeof(Boolean),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: false,
                                defaultBindingMode: BindingMode.TwoWay);
        public Boolean IsPassword
        {
            get { return (Boolean)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }
        #endregion

        #region PlaceHoder Propwerty
        public static readonly BindableProperty PlaceHolderProperty =
        BindableProperty.Create("PlaceHolder",
                                typeof(string),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay);

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }
        #endregion

        #region Font Size Propwerty
        /// <summary>
        /// Serves as the resting placeholder size and the Entry font size. It is also the starting
        /// point of the hide animation and the end point of the show animation.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize",
                                                                                typeof(double),
                                                                                typeof(SyrorelEntryCreditCard),
                                                                                defaultValue: 20.0,
                                                                                defaultBindingMode: BindingMode.OneWay);


        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        #endregion

        #region Text Propoerty
        /// <summary>
        /// Two-way by default, so edits that flow back through the Entry's binding also reach
        /// whatever is bound to Text.
        /// </summary>
        public static readonly BindableProperty TextProperty =
        BindableProperty.Create("Text",
                                        typeof(string),
                                        typeof(SyrorelEntryCreditCard),
                                        defaultValue: null,
                                        defaultBindingMode: BindingMode.TwoWay,
                                        propertyChanged: OnTextChanged);

        /// <summary>
        /// Pushes the new value straight into the Entry, in addition to the binding the constructor
        /// sets on the Entry. Before that constructor line has run the field is null.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var syrorelEntryText = (SyrorelEntryCreditCard)bindable;
            var value = (string)newValue;
            syrorelEntryText.textField.Text = value;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// The shown code only checks for the value 3, which turns on hyphen stripping for the
        /// filter and the 16-digit card format. Any other value has no effect here.
        /// </summary>
        public static readonly BindableProperty EntryTypeProperty =
           BindableProperty.Create("EntryType",
                                       typeof(int),
                                       typeof(SyrorelEntryCreditCard),
                                       defaultValue: 0,
                                       defaultBindingMode: BindingMode.TwoWay);

        public int EntryType
        {
            get { return (int)GetValue(EntryTypeProperty); }
            set { SetValue(EntryTypeProperty, value); }
        }

        #region FilterData
        public static readonly BindableProperty FilterDataProperty =
        BindableProperty.Create("FilterData",
                                typeof(int),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: 0,
                                defaultBindingMode: BindingMode.TwoWay);

        //0 -- no filter
        //1 -- filter number
        //2 -- filter number and alphabet
        //3 -- filter number and alphabet and thai
        public int FilterData
        {
            get { return (int)GetValue(FilterDataProperty); }
            set { SetValue(FilterDataProperty, value); }
        }
        #endregion

        #region ValidationContext
        /// <summary>
        /// Accepts any object, but a non-null value that is not a ValidatableObject makes the
        /// change handler in the constructor throw.
        /// </summary>
        public static readonly BindableProperty ValidationContextProperty =
            BindableProperty.Create("ValidationContextProperty",
                                    typeof(object),
                                    typeof(SyrorelEntryCreditCard),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.OneWay);
        public object ValidationContext
        {
            get { return GetValue(ValidationContextProperty); }
            set { SetValue(ValidationContextProperty, value); }
        }
        #endregion

        #region MaxLength

        /// <summary>
        /// The default of int.MaxValue passes no practical limit to the bound Entry.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
        BindableProperty.Create("MaxLength",
                                typeof(int),
                                typeof(SyrorelEntryCreditCard),
                                defaultValue: int.MaxValue,
                                defaultBindingMode: BindingMode.TwoWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        #endregion

        public SyrorelEntryCreditCard()
        {
            #region PlaceHolder Compnent

            // The control itself is the binding source, so each Binding path below names one of
            // this class's properties.
            placeHolder = new Label { BindingContext = this, VerticalTextAlignment = TextAlignment.Center };
            placeHolder.SetBinding(Label.TextColorProperty, new Binding("PlaceHolderColor"));
            placeHolder.SetBinding(Label.TextProperty, new Binding("PlaceHolder"));
            placeHolder.SetBinding(Label.FontSizeProperty, new Binding("FontSize"));
            placeHolder.SetBinding(Label.FontFamilyProperty, new Binding("PlaceHolderFontFamily"));
            #endregion

            #region line

            line = new BoxView { HeightRequest = 1 };
            // Only the current value is copied here. Later changes to NormalLineColor are applied
            // by the PropertyChanged handler further down.
            line.BackgroundColor = NormalLineColor;

            #endregion

            #region messageLabel

            // Starts with its text bound to Text. The validation handler later writes the first
            // error or an empty string into it.
            var messageLabel = new Label { TextColor = Color.Red, FontSize = 12, IsVisible = true };
            messageLabel.BindingContext = this;
            messageLabel.SetBinding(Label.TextProperty, new Binding("Text"));
            messageLabel.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily"));

            // Uses the current rendered Height, so each toggle grows or shrinks the control by 20
            // units to fit the 20-unit message row at y 60.
            messageLabel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (messageLabel.IsVisible)
                    {
                        HeightRequest = Height + 20;
                    }
                    else
                    {
                        HeightRequest = Height - 20;
                    }
                }
            };
            #endregion

            #region textField

            // Hidden at first, so taps reach the layout's tap recogniser until the placeholder has
            // been moved.
            textField = new Entry() { BindingContext = this, IsVisible = false };
            // The ValidationContext handler later replaces this binding with one to
            // ValidationContext.Value.
            textField.SetBinding(Entry.TextProperty, new Binding("Text", BindingMode.TwoWay));
            textField.SetBinding(Entry.FontSizeProperty, new Binding("FontSize"));
            textField.SetBinding(Entry.FontFamilyProperty, new Binding("FontFamily"));
            textField.SetBinding(Entry.MaxLengthProperty, new Binding("MaxLength"));
            textField.SetBinding(Entry.KeyboardProperty, new Binding("Keyboard"));
            textField.TextChanged += TextField_TextChanged;
            textField.Focused += TextField_Focused;
            textField.Unfocused += TextField_Unfocused;
            #endregion

            //Added to Abusolute layout
            Children.Add(placeHolder, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            // Absolute position, width proportional: a one-unit-high underline 55 units down, just
            // below the 50-unit input row.
            Children.Add(line, new Rectangle(0, 55, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            // A height of 0 keeps the message row collapsed until the validation handler sets it
            // to 20.
            Children.Add(messageLabel, new Rectangle(0, 60, 1, 0), AbsoluteLayoutFlags.WidthProportional);
            Children.Add(textField, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Acts only while the placeholder is still in its resting place (TranslationY 0). Once
            // moved it sits at -25, so repeated taps do not restart the animation.
            tapGestureRecognizer.Tapped += (sender, e) => {
                if (placeHolder.TranslationY == 0)
                {
                    HidePlaceHolder(placeHolder, textField);
                }
            };

            GestureRecognizers.Add(tapGestureRecognizer);

            PropertyChanged += (sender, e) =>
            {

                // Each assignment of a ValidatableObject rebinds the Entry and adds a new IsValid
                // subscription. With IsRequired set, it also adds another IsNotNullOrEmptyRule.
                if (e.PropertyName == ValidationContextProperty.PropertyName)
                {

                    // A null context is ignored. Any other value that is not a ValidatableObject
                    // throws.
                    if (ValidationContext == null)
                    {
                        return;
                    }
                    if (!(ValidationContext is ValidatableObject))
                    {
                        throw new Exception("Incorrect object type. object isn't implement ValidatableObject");
                    }

                    var validatableObject = ValidationContext as ValidatableObject;

                    //Force binding
                    textField.SetBinding(Entry.TextProperty, new Binding("ValidationContext.Value"));

                    if (IsRequired)
                    {
                        validatableObject.Validations.Add(new IsNotNullOrEmptyRule());
                    }

                    validatableObject.PropertyChanged += (s, ev) =>
                    {
                        // Reacts only to IsValid changes, which are raised by the object's own
                        // validation, for example the delayed Validate call in
                        // TextField_TextChanged.
                        if (ev.PropertyName == "IsValid") //on property isValid change
                        {
                            isValid = validatableObject.IsValid; //Update Valid or Invalid Property

                            if (!validatableObject.IsValid) //Is not valid. show message
                            {
                                line.BackgroundColor = ErrorLineColor;
                                // Opens the collapsed message row to 20 units so the first error
                                // can be seen. FirstOrDefault gives null when the error list is
                                // empty.
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                messageLabel.Text = validatableObject.Errors.FirstOrDefault();
                            }
                            else //remove message
                            {
                                // Returns the underline to the colour that fits the current focus
                                // state rather than always to the normal colour.
                                line.BackgroundColor = textField.IsFocused ? FocusLineColor : NormalLineColor;
                                messageLabel.Text = "";
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 0));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                            }
                        }
                    };

                }
                else if (e.PropertyName == NormalLineColorProperty.PropertyName)
                {
                    line.BackgroundColor = NormalLineColor;
                }
                else if (e.PropertyName == IsPasswordProperty.PropertyName)
                {
                    // The Keyboard property's value is replaced here when the password mode
                    // changes.
                    this.textField.Keyboard = Keyboard.Default;
                    this.textField.IsPassword = this.IsPassword;
                }
            };
        }

        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            // An invalid field keeps the error colour after losing focus, and a valid one goes
            // back to the normal colour.
            line.BackgroundColor = isValid ? NormalLineColor : ErrorLineColor; //Change Line Color

            // Raised before the placeholder decision, so handlers still see the text as it was
            // when focus was lost.
            UnFocused?.Invoke(sender, e);

            if (!string.IsNullOrEmpty(textField.Text)) //Wont Change Place Holder position if text isn't empty.
            {
                return;
            }

            // Moves the placeholder back to its resting spot, then hides the Entry so the next tap
            // can start the hide animation again.
            ShowPlaceHolder(placeHolder, textField);

        }

        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            line.BackgroundColor = isValid ? FocusLineColor : ErrorLineColor; //Change Line Color
            EntryFocused?.Invoke(sender, e);
        }

        private async void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newValue = e.NewTextValue;
            var oldValue = e.OldTextValue;

            // Rejected edits restore the old text and return early, so no validation runs and no
            // TextChanged event is raised. For EntryType 3 the hyphens added by the card format
            // are removed first. That lets a formatted number like "1234-5678-1234-5678" pass
            // filter 1, which allows digits only.
            if (FilterData != 0 && !string.IsNullOrEmpty(newValue) && !CheckFilterData(FilterData, EntryType == 3 ? newValue.Replace("-", "") : newValue))
            {
                // Assigning the old text raises TextChanged again with that text as the new value.
                // That pass goes through the filter as usual.
                textField.Text = oldValue;
                return;
            }
            else
            {
                textField.Text = newValue;

                // A null new value is treated as empty, giving an empty digit string.
                string onlyNumbs = string.Join("", (newValue ?? "").ToCharArray().Where(c => c >= '0' && c <= '9'));

                if (onlyNumbs.Length == 16 && EntryType == 3)
                {
                    // Applies only when exactly 16 digits are present. For example,
                    // 1234567812345678 becomes "1234-5678-1234-5678", and the zero placeholders
                    // keep leading zeros, so 0123456789012345 becomes "0123-4567-8901-2345". The
                    // reassignment raises TextChanged once more with the formatted text, which
                    // formats to the same string.
                    var formattedNumber = string.Format("{0:0000-0000-0000-0000}", long.Parse(onlyNumbs));
                    textField.Text = formattedNumber;
                }
            }

            // Covers text that arrives from a binding while the field is not being edited. The
            // placeholder is moved up at once without animating, so it does not overlap the text.
            if (!textField.IsFocused && !string.IsNullOrEmpty(textField.Text))
            {
                HidePlaceHolder(placeHolder, textField, isAnimated: false);
            }

            // Debounced validation: the first edit waits 300 ms, and edits made during that wait
            // skip validation and raise their event at once. Validate therefore runs against the
            // Value as it stands after the delay.
            if (ValidationContext is ValidatableObject validatableObject && !isValidating)
            {
                isValidating = true;
                await Task.Delay(300);
                isValid = await validatableObject.Validate(false);
                isValidating = false;
            }

            // The sender is this control rather than the Entry. The event carries the raw old and
            // new values from the Entry, not a reformatted card number.
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue)); //Fire event
        }

        /// <summary>
        /// The animated path is used for taps. It moves the placeholder 25 units up over 200 ms
        /// while shrinking its font from FontSize to 12 in 16 ms ticks, then shows and focuses the
        /// Entry when the animation finishes. The non-animated path applies the end state at once
        /// and shows the Entry without focusing it.
        /// </summary>
        private void HidePlaceHolder(Label placeHolder, Entry entry, bool isAnimated = true)
        {
            var fontSize = 12;

            if (isAnimated)
            {
                placeHolder.TranslateTo(0, -25, 200);

                var animationHide = new Animation((v) =>
                {
                    placeHolder.FontSize = v;
                }, FontSize, fontSize);

                animationHide.Commit(this, "HidePlaceHolder", 16, 200, Easing.Linear, (v, b) =>
                {
                    entry.IsVisible = true;
                    entry.Focus();
                });
            }
            else
            {
                placeHolder.TranslationY = -25;
                placeHolder.FontSize = fontSize;
                entry.IsVisible = true;
            }
        }

        /// <summary>
        /// Reverses the hide over 250 ms. The font grows from 1.5 * 8 = 12, the size the hide path
        /// leaves, back up to FontSize, and the Entry is hidden only when the animation completes.
        /// </summary>
        private void ShowPlaceHolder(Label placeHolder, Entry entry)
        {
            var fontSize = FontSize;

            placeHolder.TranslateTo(0, 0, 250);

            var animationShow = new Animation((v) =>
            {
                placeHolder.FontSize = v;
            }, 1.5 * 8, fontSize);

            animationShow.Commit(this, "ShowPlaceHolder", 16, 250, Easing.Linear, (v, b) =>
            {
                entry.IsVisible = false;
            });


        }

        /// <summary>
        /// Returns true only if every character of the text is in the set allowed by the mode. Mode
        /// 1 allows digits, mode 2 adds ASCII letters, and mode 3 adds Thai digits and letters,
        /// space, hyphen and underscore. Any other mode and empty text return true. An exception,
        /// for example from null text, returns false.
        /// </summary>
        bool CheckFilterData(int modeFilter, string text)
        {
            bool ok = true;
            try
            {
                string MyData = "";
                switch (modeFilter)
                {
                    case 1:

                        MyData = "0123456789";


                        // The loop does not stop at the first rejected character. The result is
                        // the same because ok is never set back to true.
                        foreach (char c in text.ToCharArray())
                        {
                            if (!MyData.Contains(c.ToString()))
                            {
                                ok = false;
                            }
                        }
                        break;
                    case 2:
                        MyData = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!MyData.Contains(c.ToString()))
                            {
                                ok = false;
                            }
                        }
                        break;
                    case 3:
                        MyData = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";

                        foreach (char c in text.ToCharArray())
                        {
                            if (!MyData.Contains(c.ToString()))
                            {
                                ok = false;
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                ok = false;
            }


            return ok;
        }
    }
}
