/*
 * Builds a floating-label text input out of an absolute layout: a placeholder label, a one-unit
 * underline, an error-message label and an Entry that stays hidden until the control is tapped or
 * given text. Tapping floats the placeholder up and shrinks it, then reveals and focuses the
 * entry, and losing focus with empty text reverses this. Entry edits are scanned for digits: text
 * with no digit is cleared, and once the digit count is one below MaxLength the text becomes the
 * first two digits, a slash and the next two. Assigning a ValidatableObject as ValidationContext
 * rebinds the entry to its Value and drives the underline color and message from its IsValid and
 * Errors. IsValidExpiration separately checks mm/yyyy strings against the current month.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrasaRex.ViewModels.Validations;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Child views and isValid are fields so the constructor's handlers, the focus and text
    /// handlers and the animation methods all act on the same instances.
    /// </summary>
    public class SyrorelTextInputMark : AbsoluteLayout
    {
        #region Attributes

        // Colors
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        /// <summary>
        /// These are read from Application.Current.Resources as the instance is built, so
        /// Application.Current and these keys must exist before the control is constructed.
        /// </summary>
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        /// <summary>
        /// Last IsValid reported by the validation context; it starts true so the focus handlers
        /// pick the focus or normal color until a context reports an error.
        /// </summary>
        Boolean isValid = true;
        /// <summary>
        /// Starts hidden and is shown by HidePlaceHolder; its Text is bound to this control's Text,
        /// or to the context's Value once a ValidationContext is set.
        /// </summary>
        public Entry textField;
        /// <summary>
        /// Its TranslationY doubles as the state flag: 0 means the label rests in the input area,
        /// any other value means it has floated up and the entry is showing.
        /// </summary>
        public Label placeHolder;
        public Boolean isValidating;
        /// <summary>
        /// Underline whose BackgroundColor is assigned directly by the focus, validation and
        /// NormalLineColor handlers instead of through a binding.
        /// </summary>
        public BoxView line;

        #region Colors for lines
        /// <summary>
        /// Defaults for the bindable color properties: the first is the placeholder text color, the
        /// other three the underline's resting, focused and error colors.
        /// </summary>
        static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        static Color defaultErrorLineColor = Color.FromHex("#F62529");
        #endregion

        #region BindableProperty

        #region Text for Custom Xmarin Class SyrorelInputText
        /// <summary>
        /// fontFamily
        /// </summary>
        public static readonly BindableProperty PlaceHolderFontFamilyProperty = BindableProperty.Create(
            "PlaceHolderFontFamily",
            typeof(string),
            typeof(SyrorelTextInputMark),
            default(string),
            BindingMode.OneWay);
        /// <summary>
        /// separateSymbol
        /// </summary>
        public static readonly BindableProperty SeparateSymbolProperty = BindableProperty.Create(
            "SeparateSymbol",
            typeof(string),
            typeof(SyrorelTextInputMark),
            default(string),
            BindingMode.TwoWay);
        /// <summary>
        /// formatter
        /// </summary>
        public static readonly BindableProperty FormatterProperty = BindableProperty.Create(
            "Formatter",
            typeof(string),
            typeof(SyrorelTextInputMark),
            default(string),
            BindingMode.TwoWay);
        /// <summary>
        /// fontFamily
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            "FontFamily",
            typeof(string),
            typeof(SyrorelTextInputMark),
            default(string),
            BindingMode.OneWay);
        /// <summary>
        /// placeHolderColor
        /// </summary>
        public static readonly BindableProperty PlaceHolderColorProperty = BindableProperty.Create(
            "PlaceHolderColor",
            typeof(Color),
            typeof(SyrorelTextInputMark),
            defaultPlaceHolderLineColor,
            BindingMode.OneWay);
        /// <summary>
        /// isRequired
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
            "IsRequired",
            typeof(Boolean),
            typeof(SyrorelTextInputMark),
            false,
            BindingMode.OneWay);
        /// <summary>
        /// placeHolder
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            "PlaceHolder",
            typeof(string),
            typeof(SyrorelTextInputMark),
            default(string),
            BindingMode.OneWay);
        /// <summary>
        /// fontSize
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            "FontSize",
            typeof(double),
            typeof(SyrorelTextInputMark),
            20d,
            BindingMode.OneWay);
        /// <summary>
        /// text
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            "Text",
            typeof(string),
            typeof(SyrorelTextInputMark),
            default(string),
            BindingMode.TwoWay,
            propertyChanged: OnTextChanged);
        /// <summary>
        /// filterData
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(
            "FilterData",
            typeof(int),
            typeof(SyrorelTextInputMark),
            (int)0,
            BindingMode.TwoWay);
        /// <summary>
        /// normalLineColor
        /// </summary>
        public static readonly BindableProperty NormalLineColorProperty = BindableProperty.Create(
            "NormalLineColor",
            typeof(Color),
            typeof(SyrorelTextInputMark),
            defaultNormalLineColor,
            BindingMode.OneWay);
        /// <summary>
        /// focusLineColor
        /// </summary>
        public static readonly BindableProperty FocusLineColorProperty = BindableProperty.Create(
            "FocusLineColor",
            typeof(Color),
            typeof(SyrorelTextInputMark),
            defaultFocusLineColor,
            BindingMode.OneWay);
        /// <summary>
        /// errorLineColor
        /// </summary>
        public static readonly BindableProperty ErrorLineColorProperty = BindableProperty.Create(
            "ErrorLineColor",
            typeof(Color),
            typeof(SyrorelTextInputMark),
            defaultErrorLineColor,
            BindingMode.OneWay);
        /// <summary>
        /// keyboard type
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
            "Keyboard",
            typeof(Keyboard),
            typeof(SyrorelTextInputMark),
            Keyboard.Text,
            BindingMode.OneWay);
        /// <summary>
        /// validation context
        /// </summary>
        public static readonly BindableProperty ValidationContextProperty = BindableProperty.Create(
            "ValidationContextProperty",
            typeof(object),
            typeof(SyrorelTextInputMark),
            default(object),
            BindingMode.OneWay,
            null);
        /// <summary>
        /// is password mode
        /// </summary>
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
            "IsPasswordProperty",
            typeof(Boolean),
            typeof(SyrorelTextInputMark),
            false,
            BindingMode.TwoWay,
            null);
        /// <summary>
        /// max length
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
            "MaxLength",
            typeof(Int32),
            typeof(SyrorelTextInputMark),
            int.MaxValue,
            BindingMode.TwoWay,
            null);
        #endregion

        #endregion

        /// <summary>
        /// Raised only by TextField_TextChanged when it reformats the text, with this control as
        /// sender, the old entry text, and the digits-only string as the new value.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// EntryFocused and UnFocused forward the entry's own focus events, passing the entry as
        /// sender, after the underline color has been updated.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> UnFocused;
        #endregion

        #region Property Get Set

        /// <summary>
        /// PlaceHolderFontFamily を取得または設定
        /// </summary>
        public String PlaceHolderFontFamily
        {
            get { return (String)GetValue(PlaceHolderFontFamilyProperty); }
            set { SetValue(PlaceHolderFontFamilyProperty, value); }
        }
        /// <summary>
        /// SeparateSymbol を取得または設定
        /// </summary>
        public String SeparateSymbol
        {
            get { return (String)GetValue(SeparateSymbolProperty); }
            set { SetValue(SeparateSymbolProperty, value); }
        }
        /// <summary>
        /// Formatter を取得または設定
        /// </summary>
        public String Formatter
        {
            get { return (String)GetValue(FormatterProperty); }
            set { SetValue(FormatterProperty, value); }
        }
        /// <summary>
        /// FontFamily を取得または設定
        /// </summary>
        public String FontFamily
        {
            get { return (String)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
        /// <summary>
        /// PlaceHolderColor を取得または設定
        /// </summary>
        public Color PlaceHolderColor
        {
            get { return (Color)GetValue(PlaceHolderColorProperty); }
            set { SetValue(PlaceHolderColorProperty, value); }
        }
        /// <summary>
        /// KeyBoard を取得または設定
        /// </summary>
        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }
        /// <summary>
        /// NormalLineColor を取得または設定
        /// </summary>
        public Color NormalLineColor
        {
            // The constructor reads it once for the initial underline color; later changes reach
            // the line through the PropertyChanged handler.
            get { return (Color)GetValue(NormalLineColorProperty); }
            set { SetValue(NormalLineColorProperty, value); }
        }
        /// <summary>
        /// FocusLineColor を取得または設定
        /// </summary>
        public Color FocusLineColor
        {
            get { return (Color)GetValue(FocusLineColorProperty); }
            set { SetValue(FocusLineColorProperty, value); }
        }
        /// <summary>
        /// ErrorLineColor を取得または設定
        /// </summary>
        public Color ErrorLineColor
        {
            // Used when the context reports invalid, and by both focus handlers while isValid is
            // false.
            get { return (Color)GetValue(ErrorLineColorProperty); }
            set { SetValue(ErrorLineColorProperty, value); }
        }
        /// <summary>
        /// IsRequired を取得または設定
        /// </summary>
        public Boolean IsRequired
        {
            // Read only at the moment a ValidationContext is assigned, so IsRequired must be set
            // before the context for the non-empty rule to be added.
            get { return (Boolean)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }
        /// <summary>
        /// IsPassword を取得または設定
        /// </summary>
        public Boolean IsPassword
        {
            // Changing it also switches the entry to the default keyboard, whichever way it
            // changes.
            get { return (Boolean)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }
        /// <summary>
        /// PlaceHolder を取得または設定
        /// </summary>
        public String PlaceHolder
        {
            get { return (String)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }
        /// <summary>
        /// FontSize を取得または設定
        /// </summary>
        public Double FontSize
        {
            // Also the size the placeholder starts shrinking from in HidePlaceHolder and grows
            // back to in ShowPlaceHolder.
            get { return (Double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        /// <summary>
        /// Text を取得または設定
        /// </summary>
        public String Text
        {
            // Setting Text runs OnTextChanged, which pushes the value into the entry and may float
            // the placeholder.
            get { return (String)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// FilterData を取得または設定
        /// </summary>
        public int FilterData
        {
            get { return (int)GetValue(FilterDataProperty); }
            set { SetValue(FilterDataProperty, value); }
        }
        /// <summary>
        /// ValidationContext を取得または設定
        /// </summary>
        public object ValidationContext
        {
            // Setting this runs the constructor's PropertyChanged handler, which accepts null or a
            // ValidatableObject and throws for anything else.
            get { return GetValue(ValidationContextProperty); }
            set { SetValue(ValidationContextProperty, value); }
        }
        /// <summary>
        /// MaxLength を取得または設定
        /// </summary>
        public Int32 MaxLength
        {
            // Bound to the entry's MaxLength and also used by TextField_TextChanged, which formats
            // when the digit count equals this value minus one; the default int.MaxValue gives a
            // count the field cannot realistically reach.
            get { return (Int32)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Builds the children, places them, then wires the tap and property handlers; each child
        /// gets this control as BindingContext so the string binding paths resolve against the
        /// properties above.
        /// </summary>
        public SyrorelTextInputMark()
        {
            #region PlaceHolder
            placeHolder = new Label
            {
                BindingContext = this,
                VerticalTextAlignment = TextAlignment.Center
            };

            // Placeholder text, color, size and font follow the control's properties, though the
            // hide and show animations also assign the label's FontSize directly.
            placeHolder.SetBinding(Label.TextColorProperty, new Binding("PlaceHolderColor"));
            placeHolder.SetBinding(Label.TextProperty, new Binding("PlaceHolder"));
            placeHolder.SetBinding(Label.FontSizeProperty, new Binding("FontSize"));
            placeHolder.SetBinding(Label.FontFamilyProperty, new Binding("PlaceHolderFontFamily"));
            #endregion
            #region Line of Component
            line = new BoxView()
            {
                HeightRequest = 1,
            };

            // Read once here, so it holds the default color until the NormalLineColor handler
            // below applies a later value.
            line.BackgroundColor = NormalLineColor;
            #endregion
            #region MessageLabel
            // Placed with zero height below, so it takes no space until a validation error gives
            // it 20 units.
            Label messageLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                IsVisible = true
            };

            messageLabel.BindingContext = this;
            // Until validation writes a message, the label shows the control's Text through this
            // binding.
            messageLabel.SetBinding(Label.TextProperty, new Binding("Text"));
            messageLabel.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily"));
            messageLabel.PropertyChanged += (sender, e) =>
            {
                // When the label's visibility flips, the control's requested height grows or
                // shrinks by 20 from its current Height to make room for one message line.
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
            #region TextField
            // Hidden until HidePlaceHolder reveals it, so an empty control shows only the
            // placeholder and underline.
            textField = new Entry()
            {
                IsVisible = false,
            };

            textField.BindingContext = this;
            // Two-way, so typing updates Text and setting Text updates the entry; this binding is
            // replaced if a ValidationContext is assigned.
            textField.SetBinding(Entry.TextProperty, new Binding("Text", mode: BindingMode.TwoWay));
            textField.SetBinding(Entry.FontSizeProperty, new Binding("FontSize"));
            textField.SetBinding(Entry.FontFamilyProperty, new Binding("FontFamily"));
            textField.SetBinding(InputView.MaxLengthProperty, new Binding("MaxLength"));
            textField.SetBinding(InputView.KeyboardProperty, new Binding("Keyboard"));

            textField.TextChanged += TextField_TextChanged;
            textField.Focused += TextField_Focused;
            textField.Unfocused += TextField_Unfocused;
            #endregion
            #region SetChildConstrain
            // The placeholder is 50 high at the top; the underline sits at y 55 and the message
            // label at y 60, both in absolute units with proportional width.
            Children.Add(placeHolder, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            Children.Add(line, new Rectangle(0, 55, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            Children.Add(messageLabel, new Rectangle(0, 60, 1, 0), AbsoluteLayoutFlags.WidthProportional);
            // A proportional y of 1 puts the entry's bottom edge at the layout's bottom edge,
            // where the placeholder's y of 0 puts it at the top.
            Children.Add(textField, new Rectangle(0, 1, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            #endregion
            #region TapGestureOnPlaceHolder
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // Taps only act while the placeholder rests at its original position; once it has
                // floated up the tap does nothing.
                if (placeHolder.TranslationY != 0) return;
                HidePlaceHolder(placeHolder, textField);
            };
            GestureRecognizers.Add(tapGestureRecognizer);
            #endregion
            #region Binding Field Validations
            // One handler serves three properties; changes to any other property are ignored here.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ValidationContextProperty.PropertyName)
                {
                    // Clearing the context to null is ignored. Assigning any other value that is
                    // not a ValidatableObject throws immediately.
                    if (ValidationContext == null)
                        return;
                    if (!(ValidationContext is ValidatableObject))
                        throw new Exception("Incorrect object type. object isn't implement ValidatableObject");
                    var context = ValidationContext as ValidatableObject;
                    // Replaces the earlier Text binding, so from here the entry shows and edits
                    // the context's Value, with the path resolved through this control.
                    textField.SetBinding(Entry.TextProperty, new Binding("ValidationContext.Value"));
                    // IsRequired is read only at this moment; each assignment of a context adds
                    // another rule and another IsValid handler to it.
                    if (IsRequired)
                        context.Validations.Add(new IsNotNullOrEmptyRule());
                    context.PropertyChanged += (s, ev) =>
                    {
                        // Only IsValid changes matter; isValid is copied first so the focus
                        // handlers agree with the latest state.
                        if (ev.PropertyName == "IsValid")
                        {
                            isValid = context.IsValid;
                            if (!context.IsValid)
                            {
                                // Invalid: the underline turns ErrorLineColor, and the message
                                // label gets 20 units of height and shows the first error, or null
                                // if the list is empty.
                                line.BackgroundColor = ErrorLineColor;
                                SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                messageLabel.Text = context.Errors.FirstOrDefault();
                            }
                            else
                            {
                                // Valid: the underline returns to the focus or normal color
                                // depending on whether the entry has focus right now, and the
                                // message label collapses to zero height.
                                line.BackgroundColor = textField.IsFocused ? FocusLineColor : NormalLineColor;
                                messageLabel.Text = "";
                                SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 0));
                                SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                            }
                        }
                    };
                }
                else if (e.PropertyName == NormalLineColorProperty.PropertyName)
                {
                    // Applies a new NormalLineColor at once, even while the entry is focused or in
                    // error.
                    line.BackgroundColor = NormalLineColor;
                }
                else if (e.PropertyName == IsPasswordProperty.PropertyName)
                {
                    // The keyboard is forced to default on any IsPassword change, overriding
                    // whatever the Keyboard property supplied.
                    this.textField.Keyboard = Xamarin.Forms.Keyboard.Default;
                    this.textField.IsPassword = IsPassword;
                }
            };
            #endregion
        }
        #endregion

        // FocusOut Event
        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the entry restores the normal color unless the last validation failed; the
            // event is raised before the text check.
            line.BackgroundColor = isValid ? NormalLineColor : ErrorLineColor;
            UnFocused?.Invoke(sender, e);
            // Non-empty text keeps the placeholder floated; only an empty entry gets its
            // placeholder back and is hidden again.
            if (!String.IsNullOrEmpty(textField.Text))
                return;
            ShowPlaceHolder(placeHolder, textField);
        }

        // FocusIn Event
        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            // The focus color is used only while valid, so an error stays visible while the user
            // edits.
            line.BackgroundColor = isValid ? FocusLineColor : ErrorLineColor;
            EntryFocused?.Invoke(sender, e);
        }

        // text change event
        private void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            #region Argument of EventArgs

            var newText = e.NewTextValue;
            var oldText = e.OldTextValue;
            var textEntry = sender as Entry;
            #endregion
            #region Variables
            string StrippedText = String.Empty;
            String dd = String.Empty;
            #endregion
            #region Filter Data by get numbers
            // Keeps only the digits of the new text; a null new value counts as empty.
            var getOnlyDigit = String.Join("", (newText ?? String.Empty).ToCharArray().Where(Char.IsDigit));
            #endregion

            // With no digits at all, such as after deleting the last one or typing only letters,
            // the else branch clears the entry.
            if (!String.IsNullOrEmpty(getOnlyDigit) && !String.IsNullOrWhiteSpace(getOnlyDigit))
            {
                // Example with MaxLength 5: typing 1225 gives four digits and 5 - 1 = 4, so the
                // entry becomes 12/25, which fits the five-character limit. Any other count leaves
                // the text as typed, letters included.
                if (getOnlyDigit.Length == MaxLength - 1)
                {
                    // Only the first four digits are used, as two two-digit groups around a slash.
                    var mm = getOnlyDigit.Substring(0, 2);
                    dd = getOnlyDigit.Substring(2, 2);
                    var output = $"{mm}/{dd}";
                    // Writing the entry runs this handler again; the formatted text still holds
                    // the same four digits, so it formats to the same value.
                    textEntry.Text = output;
                    // Subscribers receive the digits without the slash as the new value.
                    TextChanged?.Invoke(this, new TextChangedEventArgs(oldText, getOnlyDigit));
                }
            }
            else
            {
                // Here getOnlyDigit is empty, so this clears the entry.
                textEntry.Text = getOnlyDigit;
            }
        }

        /// <summary>
        /// Valid expire date is in mm/yyyy format, with mm between 01 and 12,
        /// and later than the current month.
        /// </summary>
        public Boolean IsValidExpiration(string expireDate)
        {
            // An input without "/" yields a single element and is rejected before index 1 is
            // read.
            var arrExpireDate = Regex.Split(expireDate, "/");
            if (arrExpireDate.Length < 2)
                return false;
            // The current month and year as text in the same mm/yyyy shape, so both sides split
            // into matching parts.
            var arrCurDate = Regex.Split(DateTime.Now.ToString("MM/yyyy"), "/");

            // Year and month are compared as text; for strings of equal digit count that order
            // matches numeric order, and the format check below requires two-digit months and
            // four-digit years. With a current month of 03, month 04 of the same year passes, 03
            // of the same year fails, and any month of a later year passes.
            var intCompareYear = string.Compare(arrExpireDate[1], arrCurDate[1]);                       //compare year from mm/yyyy
            var intCompareMonth = string.Compare(arrExpireDate[0], arrCurDate[0]);                      // compare month from mm/yyyy

            var valid = Regex.Match(expireDate, "^\\d{2}/\\d{4}$");                                                // checking valid 
            var checkValidMonthSized = Regex.Match(arrExpireDate[0], "^[0][1-9]|[1][0-2]$");
            if (valid.Success && checkValidMonthSized.Success)                                                           // valid with mm/yyyy formatter and mm is between 01 to 12
            {
                // checkout expire date is later than curdate
                if (intCompareYear == 1 || (intCompareYear == 0 && intCompareMonth == 1))
                    return true;
            }
            // Any input that fails the format, the month check or the later-than-now test ends
            // here; the current month itself is rejected because an equal month compares as 0.
            return false;
        }

        // hide place holder with animation
        private void HidePlaceHolder(Label placeHolder, Entry entry, Boolean isAnimated = true)
        {
            // 12 is the floated font size; ShowPlaceHolder animates back from the same 12.
            var newFontSize = 12d;
            if (isAnimated)
            {
                placeHolder.TranslateTo(0, -20, 200, null);  // translate from origin 0 to -20 it should be minus
                Animation animation = new Animation(
                    (Action<double>)((v) => placeHolder.FontSize = v),
                    FontSize, // current font size
                    newFontSize); // font size the place holder shrinks to
                // The move and the font change both last 200 ms; only after the font animation
                // finishes is the entry shown and focused.
                animation.Commit(this, "HidePlaceHolder", 16, 200, null, async (v, b) =>
                {
                    entry.IsVisible = true;
                    entry.Focus();
                }, null);
            }
            else
            {
                // Without animation the end state is set at once and the entry is shown but not
                // focused; OnTextChanged uses this path for text assigned in code or through a
                // binding.
                placeHolder.TranslationY = -20;
                placeHolder.FontSize = newFontSize;
                entry.IsVisible = true;
            }
        }

        // show place holder with animation
        private void ShowPlaceHolder(Label placeHolder, Entry entry)
        {
            // FontSize should return to origin state
            var newFontSize = this.FontSize;
            // to ensure that if this is still in hidden mode , return the place holder to original posotion
            placeHolder.TranslateTo(0, 0, 250, null);
            // Reverse of HidePlaceHolder over 250 ms: the font grows from 12 back to FontSize
            // while the label slides to 0, and the entry is hidden only when the animation
            // finishes.
            Animation animation = new Animation(
                (Action<double>)((v) => placeHolder.FontSize = v), 12,/* shrunken font size of the place holder*/
                newFontSize /* original font size following the attribute*/);
            animation.Commit(this, "ShowPlaceHolder", 16, 250, null, async (v, b) =>
            {
                entry.IsVisible = false;
            }, null);
        }

        // check Filter Data
        private bool CheckFilterData(int modeFilter, string text)
        {
            // Starts true, so any mode other than 1, 2 or 3, including 0, passes every text, as
            // does empty text in any mode.
            bool passed = true;
            // A null text throws on ToCharArray, and the catch turns that into false.
            try
            {
                string filterdData = "";
                // Every character must be in the mode's allowed set; one miss sets passed to
                // false, though the loop keeps scanning.
                switch (modeFilter)
                {
                    case (1):
                        // Mode 1 allows only the ten ASCII digits.
                        filterdData = "0123456789";
                        foreach (var c in text.ToCharArray()) { if (!filterdData.Contains(c.ToString())) { passed = false; } }
                        break;
                    case (2):
                        // Mode 2 allows ASCII digits and upper- and lower-case Latin letters.
                        filterdData = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var c in text.ToCharArray()) { if (!filterdData.Contains(c.ToString())) { passed = false; } }
                        break;
                    case (3):
                        // Mode 3 allows exactly the characters in this longer set.
                        filterdData = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (var c in text.ToCharArray()) { if (!filterdData.Contains(c.ToString())) { passed = false; } }
                        break;
                }
            }
            catch (Exception) { passed = false; }
            return passed;
        }
        /// <summary>
        /// Passes the new Text value on to the entry.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Runs on every Text change, including those coming back from the two-way entry
            // binding.
            SyrorelTextInputMark control = (SyrorelTextInputMark)bindable;

            #region Set new value
            String newText = (string)newValue;
            // Pushes the value into the entry directly, which runs TextField_TextChanged when the
            // value differs.
            control.textField.Text = newText;
            // Text arriving while the placeholder rests floats it at once without focusing, so
            // bound or coded values become visible; empty text leaves the placeholder where it is.
            if (!String.IsNullOrEmpty(newText) && control.placeHolder.TranslationY == 0)
                control.HidePlaceHolder(control.placeHolder, control.textField, false);
            #endregion
        }
    }
}
