/*
 * Builds a text input control that stacks an Entry, a floating placeholder label, a one-unit
 * underline and an error message label in an AbsoluteLayout, and reformats digit input as two
 * digits, a slash and the remaining digits. Bindable properties reach the children through
 * bindings made in the constructor, with the control itself as each child's BindingContext.
 * Tapping the control, or setting non-empty Text, lifts and shrinks the placeholder and then shows
 * the Entry. Losing focus with empty text reverses that. When a ValidatableObject is assigned to
 * ValidationContext, the Entry rebinds to its Value, and the underline colour and message follow
 * its IsValid changes through the shared isValid field.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrasaRex.ViewModels.Validations;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelTextFieldMark : AbsoluteLayout
    {
        /// <summary>
        /// Raised only when TextField_TextChanged reformats the input, with this control as sender
        /// and the bare digit string (not the slashed text) as the new value.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// Forwarded from the inner Entry's Focused event, with the Entry as sender.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        /// <summary>
        /// Forwarded from the inner Entry's Unfocused event after the underline colour has been
        /// reset.
        /// </summary>
        public event EventHandler<FocusEventArgs> UnFocused;
        /// <summary>
        /// Starts hidden and becomes visible only once the placeholder has been lifted by
        /// HidePlaceHolder.
        /// </summary>
        public Entry textField;
        public Label placeHolder;
        public bool isValidating;
        public BoxView line;

        /// <summary>
        /// Starts true so the underline uses the normal and focus colours until a ValidationContext
        /// reports otherwise. Only the IsValid handler set up for ValidationContext writes it, and
        /// the focus handlers read it.
        /// </summary>
        private bool isValid = true;

        /// <summary>
        /// Static because they serve as the default values of the colour bindable properties below.
        /// </summary>
        private static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        private static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        private static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        private static Color defaultErrorLineColor = Color.FromHex("#F62529");

        /// <summary>
        /// Read from the application resource dictionary when each instance is created, so these
        /// keys must exist in Application.Current.Resources before the control is constructed.
        /// </summary>
        public Color LineYellow = (Color)Xamarin.Forms.Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Xamarin.Forms.Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Xamarin.Forms.Application.Current.Resources["RedColor"];

        #region Properties

        public static readonly BindableProperty PlaceHolderFontFamilyProperty =
            BindableProperty.Create("PlaceHolderFontFamily", typeof(string), typeof(SyrorelTextFieldMark), null, BindingMode.OneWay);
        public string PlaceHolderFontFamily
        {
            get { return (string)GetValue(PlaceHolderFontFamilyProperty); }
            set { SetValue(PlaceHolderFontFamilyProperty, value); }
        }

        public static readonly BindableProperty SeparateSymbolProperty = BindableProperty.Create("SeparateSymbol",
            typeof(string), typeof(SyrorelTextFieldMark), null, BindingMode.TwoWay);

        public string SeparateSymbol
        {
            get { return (string)GetValue(SeparateSymbolProperty); }
            set { SetValue(SeparateSymbolProperty, value); }
        }

        public static readonly BindableProperty FormatterProperty = BindableProperty.Create("Formatter", typeof(string),
            typeof(SyrorelTextFieldMark), null, BindingMode.TwoWay);

        public string Formatter
        {
            get { return (string)GetValue(FormatterProperty); }
            set { SetValue(FormatterProperty, value); }
        }

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(SyrorelTextFieldMark), null,
            BindingMode.OneWay);
        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public static readonly BindableProperty PlaceHolderColorProperty = BindableProperty.Create("PlaceHolderColor", typeof(Color), typeof(SyrorelTextFieldMark), defaultPlaceHolderLineColor, BindingMode.OneWay);
        public Color PlaceHolderColor
        {
            get { return (Color)GetValue(PlaceHolderColorProperty); }
            set { SetValue(PlaceHolderColorProperty, value); }
        }

        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create("IsRequired", typeof(bool), typeof(SyrorelTextFieldMark), false, BindingMode.OneWay);

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder",
            typeof(string), typeof(SyrorelTextFieldMark), null, BindingMode.OneWay);

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        /// <summary>
        /// The default of 20 is the placeholder's resting size. ShowPlaceHolder animates back to
        /// this value, and HidePlaceHolder animates down from it.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize",
            typeof(double), typeof(SyrorelTextFieldMark), 20.00, BindingMode.OneWay);
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Each change runs OnTextChanged, which pushes the value into the Entry and lifts the
        /// placeholder when needed.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text",
            typeof(string), typeof(SyrorelTextFieldMark), null, BindingMode.TwoWay,
            propertyChanged: OnTextChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create("FilterData", typeof(int), typeof(SyrorelTextFieldMark), 0, BindingMode.TwoWay);
        public int FilterData
        {
            get { return (int)GetValue(FilterDataProperty); }
            set { SetValue(FilterDataProperty, value); }
        }


        public static readonly BindableProperty NormalLineColorProperty = BindableProperty.Create("NormalLineColor",
            typeof(Color), typeof(SyrorelTextFieldMark), defaultNormalLineColor, BindingMode.OneWay);

        public Color NormalLineColor
        {
            get { return (Color)GetValue(NormalLineColorProperty); }
            set { SetValue(NormalLineColorProperty, value); }
        }

        public static readonly BindableProperty FocusLineColorProperty = BindableProperty.Create("FocusLineColor",
            typeof(Color), typeof(SyrorelTextFieldMark), defaultFocusLineColor, BindingMode.OneWay);

        public Color FocusLineColor
        {
            get { return (Color)GetValue(FocusLineColorProperty); }
            set { SetValue(FocusLineColorProperty, value); }
        }

        public static readonly BindableProperty ErrorLineColorProperty = BindableProperty.Create("ErrorLineColor",
            typeof(Color), typeof(SyrorelTextFieldMark), defaultErrorLineColor, BindingMode.OneWay);

        public Color ErrorLineColor
        {
            get { return (Color)GetValue(ErrorLineColorProperty); }
            set { SetValue(ErrorLineColorProperty, value); }
        }

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create("Keyboard", typeof(Keyboard), typeof(SyrorelTextFieldMark), Keyboard.Text, BindingMode.OneWay);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public static readonly BindableProperty ValidationContextProperty = BindableProperty.Create("ValidationContextProperty", typeof(object), typeof(SyrorelTextFieldMark), null, BindingMode.OneWay);

        public object ValidationContext
        {
            get { return GetValue(ValidationContextProperty); }
            set { SetValue(ValidationContextProperty, value); }
        }

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create("IsPasswordProperty", typeof(bool), typeof(SyrorelTextFieldMark),
            false, BindingMode.TwoWay);

        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }

        /// <summary>
        /// Also decides when TextField_TextChanged reformats, which happens only at MaxLength - 1
        /// digits. The Entry's own MaxLength is bound to this property.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(SyrorelTextFieldMark), int.MaxValue, BindingMode.TwoWay);
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        #endregion Properties

        public SyrorelTextFieldMark()
        {
            // During construction the bindable properties still hold their defaults, so this takes
            // the default normal colour. Later NormalLineColor changes arrive through the
            // PropertyChanged handler below.
            line = new BoxView { HeightRequest = 1 };
            line.BackgroundColor = NormalLineColor;

            // Its layout height starts at 0, so no message shows. The IsValid handler switches the
            // height between 0 and 20 to show or hide errors.
            Label messageLabel = new Label() { TextColor = Color.Red, FontSize = 12, IsVisible = true };
            messageLabel.BindingContext = this;
            messageLabel.SetBinding(Label.TextProperty, "Text");
            messageLabel.SetBinding(Label.FontFamilyProperty, "FontFamily");
            // Grows or shrinks the whole control by 20 units whenever the label's IsVisible flips,
            // so room is kept for the message line.
            messageLabel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (messageLabel.IsVisible)
                    {
                        this.HeightRequest = this.Height + 20;
                        return;
                    }

                    this.HeightRequest = this.Height - 20;
                }
            };

            // The Entry and the placeholder share the same top 50-unit area, and only one of them
            // is meant to be visible at a time.
            this.textField = new Entry() { IsVisible = false };
            this.textField.BindingContext = this;
            // TwoWay, so typing writes back into Text and in turn runs OnTextChanged.
            this.textField.SetBinding(Entry.TextProperty, "Text", BindingMode.TwoWay);
            this.textField.SetBinding(Entry.FontSizeProperty, "FontSize");
            this.textField.SetBinding(Entry.FontFamilyProperty, "FontFamily");
            this.textField.SetBinding(Entry.MaxLengthProperty, "MaxLength");
            this.textField.SetBinding(Entry.KeyboardProperty, "Keyboard");
            this.textField.TextChanged += TextField_TextChanged;
            this.textField.Focused += TextField_Focused;
            this.textField.Unfocused += TextField_Unfocused;
            var placeHolder = this.placeHolder = new Label()
            {
                VerticalTextAlignment = TextAlignment.Center,
                BindingContext = this
            };

            this.placeHolder.SetBinding(Xamarin.Forms.Label.TextColorProperty, "PlaceHolderColor");
            this.placeHolder.SetBinding(Xamarin.Forms.Label.TextProperty, "PlaceHolder");
            this.placeHolder.SetBinding(Xamarin.Forms.Label.FontSizeProperty, "FontSize");
            this.placeHolder.SetBinding(Xamarin.Forms.Label.FontFamilyProperty, "PlaceHolderFontFamily");

            // Proportional position 0,0 pins it to the top-left. A proportional width of 1 means
            // full width, and the height is an absolute 50. The underline and the message use
            // absolute y values of 55 and 60 below the input area.
            this.Children.Add(placeHolder, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            this.Children.Add(line, new Xamarin.Forms.Rectangle(0, 55, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            this.Children.Add(messageLabel, new Xamarin.Forms.Rectangle(0, 60, 1, 0), AbsoluteLayoutFlags.WidthProportional);
            // Added last, so the Entry is drawn above the placeholder once it becomes visible.
            this.Children.Add(this.textField, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // A TranslationY of 0 means the placeholder is at rest. If it is already lifted,
                // the tap does nothing.
                if (placeHolder.TranslationY != 0) return;
                HidePlaceHolder(placeHolder, this.textField);

            };
            this.GestureRecognizers.Add(tapGestureRecognizer);
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ValidationContextProperty.PropertyName)
                {
                    // ValidationContext must be a ValidatableObject. A null value is ignored, and
                    // any other value throws as soon as it is assigned.
                    if (ValidationContext == null)
                        return;
                    if (!(ValidationContext is ValidatableObject))
                        throw new Exception("Incorrect object type. object isn't implement ValidatableObject");

                    var validate = ValidationContext as ValidatableObject;
                    // Replaces the earlier binding to Text. The path is resolved against the
                    // Entry's BindingContext, which is this control, so it reads the
                    // ValidatableObject's Value.
                    this.textField.SetBinding(Entry.TextProperty, "ValidationContext.Value");
                    // IsRequired is read only at this moment, so it has to be set before
                    // ValidationContext for the not-empty rule to be added.
                    if (IsRequired)
                        validate.Validations.Add(new IsNotNullOrEmptyRule());
                    // A handler is attached to each object assigned. The one below keeps isValid,
                    // the underline and the message in step with the object's IsValid.
                    validate.PropertyChanged += (s, ev) =>
                    {
                        if (ev.PropertyName == "IsValid")
                        {
                            isValid = validate.IsValid;
                            if (!validate.IsValid)
                            {
                                line.BackgroundColor = ErrorLineColor;
                                // Giving the label a height of 20 makes the first error text
                                // visible below the underline.
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                messageLabel.Text = validate.Errors.FirstOrDefault();
                            }
                            else
                            {
                                // Returns to the focus colour or the normal colour depending on
                                // whether the Entry currently has focus.
                                line.BackgroundColor = textField.IsFocused ? FocusLineColor : NormalLineColor;
                                messageLabel.Text = "";
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 0));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                            }
                        }

                    };
                }

                if (e.PropertyName == NormalLineColorProperty.PropertyName)
                {
                    line.BackgroundColor = NormalLineColor;
                }


                if (e.PropertyName == IsPasswordProperty.PropertyName)
                {
                    // Changing IsPassword also resets the Entry's keyboard to Default, overriding
                    // the Keyboard binding's value.
                    this.textField.Keyboard = Keyboard.Default;
                    this.textField.IsPassword = IsPassword;
                }
            };
        }

        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            // Keeps the error colour while invalid. Otherwise it drops back to the normal colour.
            this.line.BackgroundColor = isValid ? NormalLineColor : ErrorLineColor;
            UnFocused?.Invoke(sender, e);
            // The placeholder returns to its resting place only when the field is left empty.
            if (!string.IsNullOrEmpty(this.textField.Text))
                return;

            ShowPlaceHolder(this.placeHolder, this.textField);
        }

        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            this.line.BackgroundColor = isValid ? FocusLineColor : ErrorLineColor;
            this.EntryFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Strips the input to digits and rewrites it with a slash once enough digits are present.
        /// For example, with MaxLength 5, typing "1225" yields "12/25".
        /// </summary>
        private void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newValue = e.NewTextValue;
            var oldValue = e.OldTextValue;

            // A null new value, such as when Text is cleared to null, is left alone.
            if (newValue == null)
                return;

            var entry = sender as Entry;
            var secondPart = string.Empty;

            // Keeps digits only, so "12/2a5" gives "1225". Input with no digits gives the empty
            // string.
            string result = string.Join("", newValue.ToCharArray().Where(char.IsDigit));
            if (!string.IsNullOrEmpty(result) && !string.IsNullOrWhiteSpace(result))
            {
                // Only reformats when exactly MaxLength - 1 digits are present, e.g. MaxLength 5
                // and digits "1225" give "12/25". Any other digit count leaves the typed text as
                // it is. The Substring calls assume MaxLength - 1 is at least 2, otherwise they
                // throw.
                if (result.Length == MaxLength - 1)
                {
                    var month = result.Substring(0, 2);
                    secondPart = result.Substring(2);
                    var newString = $"{month}/{secondPart}";
                    // Writing entry.Text raises this handler again. The second pass finds the same
                    // digits and sets the same string, and a bindable property set to an equal
                    // value raises no change, so the loop ends there.
                    entry.Text = $"{newString}";
                    // Subscribers receive the digit string, for example "1225", not "12/25".
                    TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, result));
                }
            }
            else
            {
                // Reached only when the input holds no digits, so text such as "ab" is replaced by
                // an empty string.
                entry.Text = result;
            }
        }

        /// <summary>
        /// Accepts "MM/yyyy" strings that name a month strictly after the current one. If the
        /// current month is 03/2025, then "04/2025" and "01/2026" return true, while "03/2025"
        /// returns false.
        /// </summary>
        public bool IsValidExpiration(string expireDate)
        {
            // An input without "/" gives a one-element array and is rejected before month[1]
            // is read.
            var month = Regex.Split(expireDate, "/");
            if (month.Length < 2)
                return false;
            // Builds the current month and year in the same "MM/yyyy" shape so both sides split
            // into matching parts.
            var tmpCurYear = Regex.Split(DateTime.Now.ToString("MM/yyyy"), "/");


            // The parts are compared as strings. This orders correctly because both sides have
            // fixed widths of two and four digits. Only a result of exactly 1 is treated as later.
            int compareYear = string.Compare(month[1], tmpCurYear[1]);
            int compareMonth = string.Compare(month[0], tmpCurYear[0]);
            // Requires exactly two digits, a slash and four digits. A month such as "4/2026" fails
            // here.
            var success = Regex.Match(expireDate, @"^\d{2}/\d{4}$").Success;
            var successMonth = Regex.Match(month[0], @"^[0][1-9]|[1][0-2]$").Success;

            if (success && successMonth)
            {
                // A later year passes on its own. In the same year, the month must be later.
                if (compareYear == 1 || (compareYear == 0 && compareMonth == 1))
                    return true;
            }


            return false;
        }

        /// <summary>
        /// Moves the placeholder up 25 units and shrinks its font from FontSize to 12. The animated
        /// path takes 200 ms and then shows and focuses the Entry. The non-animated path, used by
        /// OnTextChanged, jumps straight to the final state and does not take focus.
        /// </summary>
        private void HidePlaceHolder(Label placeHolder, Entry entry, bool isAnimated = true)
        {
            var endScale = 12d;

            if (isAnimated)
            {
                placeHolder.TranslateTo(0, -25, 200);
                var animation = new Animation(v => placeHolder.FontSize = v, FontSize, endScale);
                animation.Commit(this, "HidePlaceHolder", 16, 200, null, async (v, b) =>
                {
                    // Inside the animated branch isAnimated is true, so this makes the Entry
                    // visible.
                    entry.IsVisible = isAnimated;
                    entry.Focus();
                });
            }
            else
            {
                placeHolder.TranslationY = -25;
                placeHolder.FontSize = endScale;
                entry.IsVisible = true;
            }
        }

        /// <summary>
        /// Reverses HidePlaceHolder over 250 ms, moving the placeholder back to 0 and growing its
        /// font from 12 to FontSize, then hides the Entry.
        /// </summary>
        private void ShowPlaceHolder(Label placeHolder, Entry entry)
        {
            var startScale = 12d;
            var endScale = FontSize;

            placeHolder.TranslateTo(0, 0, 250);
            var animation = new Animation(v => placeHolder.FontSize = v, startScale, endScale);
            animation.Commit(this, "ShowPlaceHolder", 16, 250, null, async (v, b) =>
            {
                entry.IsVisible = false;
            });
        }

        /// <summary>
        /// Returns false if any character of text falls outside the allowed set for modeFilter.
        /// Mode 1 allows digits. Mode 2 allows digits and ASCII letters. Mode 3 allows those plus
        /// the further characters listed in its string, including space, hyphen and underscore. Any
        /// other mode, and an empty text, return true.
        /// </summary>
        private bool CheckFilterData(int modeFilter, string text)
        {
            var result = true;
            try
            {
                string checkstring = "";
                switch (modeFilter)
                {
                    case 1:
                        checkstring = "0123456789";
                        foreach (var element in text.ToCharArray())
                        {
                            if (!checkstring.Contains(element.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    case 2:
                        checkstring = "0123456789" +
                                      "abcdefghijklmnopqrstuvwxyz" +
                                      "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

                        foreach (var element in text.ToCharArray())
                        {
                            if (!checkstring.Contains(element.ToString()))
                            {
                                result = false;
                            }
                        }

                        break;
                    case 3:
                        checkstring = @"1234567890" +
                                      @"abcdefghijklmnopqrstuvwxyz" +
                                      @"ABCDEFGHIJKLMNOPQRSTUVWXYZ" +
                                      @"๑๒๓๔๕๖๗๘๙" +
                                      @"กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (var element in text.ToCharArray())
                        {
                            if (!checkstring.Contains(element.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                }


            }
            catch (Exception)
            {
                // Any exception, such as a null text reaching ToCharArray, turns into a rejection.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Runs on every change of Text, including changes that come back from the Entry's TwoWay
        /// binding.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelTextFieldMark control = (SyrorelTextFieldMark)bindable;
            string textStr = (string)newValue;
            control.textField.Text = textStr;
            // Lifts the placeholder only if it is still at rest, and does so without animation, so
            // programmatic text does not steal focus. Clearing Text does not bring the placeholder
            // back down.
            if (!string.IsNullOrEmpty(textStr) && control.placeHolder.TranslationY == 0)
                control.HidePlaceHolder(control.placeHolder, control.textField, false);
        }
    }
}
