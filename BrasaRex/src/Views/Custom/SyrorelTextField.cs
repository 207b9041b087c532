/*
 * Builds a text input whose placeholder label floats above an underline and shrinks when the field
 * is tapped or filled, and whose underline colour and an error line show focus and validation
 * state. The placeholder label, a hidden Entry, a one-unit BoxView and a message label are stacked
 * in an AbsoluteLayout. The Entry is two-way bound to the Text property, and its TextChanged
 * handler filters characters, lifts the placeholder, raises this control's TextChanged event and,
 * when a ValidatableObject is set as ValidationContext, validates after a 300 ms pause. Validation
 * results reach the control through the object's IsValid change notification, which recolours the
 * line and shows or collapses the first error message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.ViewModels.Validations;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// The layout holds four children at fixed offsets: placeholder and Entry share the top 50
    /// units, the line sits at y 55, and the message label at y 60 has height 0 until an error
    /// expands it to 20.
    /// </summary>
    public class SyrorelTextField : AbsoluteLayout
    {
        /// <summary>
        /// Defaults for the bindable colour properties below, used when a page sets no value of its
        /// own.
        /// </summary>
        private static readonly Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        private static readonly Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        private static readonly Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        private static readonly Color defaultErrorLineColor = Color.FromHex("#F62529");

        /// <summary>
        /// Exposed as public fields so outside code can reach the inner Entry and Label directly.
        /// </summary>
        public Entry textField;
        public Label placeHolder;
        /// <summary>
        /// Set while a delayed validation is pending, so keystrokes arriving during the 300 ms
        /// pause start no second validation.
        /// </summary>
        public bool isValidating;
        private BoxView line;

        public static readonly BindableProperty PlaceHolderFontFamilyProperty =
            BindableProperty.Create(propertyName: nameof(PlaceHolderFontFamily),
                returnType: typeof(string),
                declaringType: typeof(SyrorelTextField),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public string PlaceHolderFontFamily
        {
            get => (string)GetValue(PlaceHolderFontFamilyProperty);
            set => SetValue(PlaceHolderFontFamilyProperty, value);
        }

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(propertyName: nameof(FontFamily),
            returnType: typeof(string),
            declaringType: typeof(SyrorelTextField),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public static readonly BindableProperty PlaceHolderColorProperty = BindableProperty.Create(propertyName: nameof(PlaceHolderColor),
           returnType: typeof(Color),
           declaringType: typeof(SyrorelTextField),
           defaultValue: defaultPlaceHolderLineColor,
           defaultBindingMode: BindingMode.OneWay);

        public Color PlaceHolderColor
        {
            get => (Color)GetValue(PlaceHolderColorProperty);
            set => SetValue(PlaceHolderColorProperty, value);
        }

        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(propertyName: nameof(IsRequired),
           returnType: typeof(bool),
           declaringType: typeof(SyrorelTextField),
           defaultValue: false,
           defaultBindingMode: BindingMode.OneWay);

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(propertyName: nameof(PlaceHolder),
            returnType: typeof(string),
            declaringType: typeof(SyrorelTextField),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        /// <summary>
        /// The default of 20 is also the size the placeholder grows back to in ShowPlaceHolder and
        /// shrinks from in HidePlaceHolder.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(propertyName: nameof(FontSize),
            returnType: typeof(double),
            declaringType: typeof(SyrorelTextField),
            defaultValue: (double)20,
            defaultBindingMode: BindingMode.OneWay);

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// Two-way so edits in the inner Entry flow out to a bound view model; OnTextChanged pushes
        /// values set from outside into the Entry.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(SyrorelTextField),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextChanged);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty NormalLineColorProperty = BindableProperty.Create(propertyName: nameof(NormalLineColor),
            returnType: typeof(Color),
            declaringType: typeof(SyrorelTextField),
            defaultValue: defaultNormalLineColor,
            defaultBindingMode: BindingMode.OneWay);

        public Color NormalLineColor
        {
            get => (Color)GetValue(NormalLineColorProperty);
            set => SetValue(NormalLineColorProperty, value);
        }

        public static readonly BindableProperty FocusLineColorProperty = BindableProperty.Create(
            propertyName: nameof(FocusLineColor),
            returnType: typeof(Color),
            declaringType: typeof(SyrorelTextField),
            defaultValue: defaultFocusLineColor,
            defaultBindingMode: BindingMode.OneWay);

        public Color FocusLineColor
        {
            get => (Color)GetValue(FocusLineColorProperty);
            set => SetValue(FocusLineColorProperty, value);
        }

        public static readonly BindableProperty ErrorLineColorProperty = BindableProperty.Create(
            propertyName: nameof(ErrorLineColor),
            returnType: typeof(Color),
            declaringType: typeof(SyrorelTextField),
            defaultValue: defaultErrorLineColor,
            defaultBindingMode: BindingMode.OneWay);

        public Color ErrorLineColor
        {
            get => (Color)GetValue(ErrorLineColorProperty);
            set => SetValue(ErrorLineColorProperty, value);
        }

        /// <summary>
        /// Selects a character set in CheckFilterData; 0 or any value without a case there lets
        /// every character through.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(
            propertyName: nameof(FilterData),
            returnType: typeof(int),
            declaringType: typeof(SyrorelTextField), defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);


        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(propertyName: nameof(Keyboard),
           returnType: typeof(Keyboard),
           declaringType: typeof(SyrorelTextField),
           defaultValue: Keyboard.Text,
           defaultBindingMode: BindingMode.OneWay);

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        /// <summary>
        /// Read in the constructor's PropertyChanged handler, which swaps the Entry's text binding
        /// over to this object's Value.
        /// </summary>
        public static readonly BindableProperty ValidationContextProperty = BindableProperty.Create(
            propertyName: nameof(ValidationContextProperty),
            returnType: typeof(object),
            declaringType: typeof(SyrorelTextField),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
            propertyName: nameof(IsPasswordProperty),
            returnType: typeof(bool),
            declaringType: typeof(SyrorelTextField),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

        public object ValidationContext
        {
            get => GetValue(ValidationContextProperty);
            set => SetValue(ValidationContextProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// int.MaxValue as the default puts no practical limit on the Entry's length.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(propertyName: nameof(MaxLength),
           returnType: typeof(int),
           declaringType: typeof(SyrorelTextField),
           defaultValue: int.MaxValue,
           defaultBindingMode: BindingMode.TwoWay
          );

        public static readonly BindableProperty EntryTypeProperty = BindableProperty.Create(
            propertyName: nameof(EntryType),
            returnType: typeof(int),
            declaringType: typeof(SyrorelTextField),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);

        public int EntryType
        {
            get => (int)GetValue(EntryTypeProperty);
            set => SetValue(EntryTypeProperty, value);
        }


        public int FilterData
        {
            get => (int)GetValue(FilterDataProperty);
            set => SetValue(FilterDataProperty, value);
        }

        /// <summary>
        /// Raised with this control as sender, only after a change has passed the character filter.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Read from the application's resource dictionary each time an instance is constructed, so
        /// Application.Current must be set with these keys before the control is created.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];

        /// <summary>
        /// Every child binds to this control through BindingContext = this, so the bindable
        /// properties above drive their text, colours, fonts and limits.
        /// </summary>
        public SyrorelTextField()
        {
            placeHolder = new Label();
            placeHolder.BindingContext = this;
            placeHolder.VerticalTextAlignment = TextAlignment.Center;
            placeHolder.SetBinding(Label.TextColorProperty, new Binding(nameof(PlaceHolderColor), BindingMode.OneWay));
            placeHolder.SetBinding(Label.TextProperty, new Binding(nameof(PlaceHolder), BindingMode.OneWay));
            placeHolder.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), BindingMode.OneWay));
            placeHolder.SetBinding(Label.FontFamilyProperty, new Binding(nameof(PlaceHolderFontFamily), BindingMode.OneWay));
            // The underline's colour is set by code rather than by binding: the focus and
            // validation handlers and a NormalLineColor change each assign it.
            line = new BoxView { HeightRequest = 1 };
            line.BackgroundColor = NormalLineColor;

            // Starts with height 0 in the layout, so it takes no space until a validation error
            // sets its bounds to a height of 20.
            var messageLabel = new Label { TextColor = Color.Red, FontSize = 12, IsVisible = true };
            messageLabel.BindingContext = this;
            messageLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), BindingMode.OneWay));
            messageLabel.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), BindingMode.OneWay));
            // When the label's visibility flips, the control's requested height moves by the same
            // 20 units the message row occupies.
            messageLabel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (messageLabel.IsVisible)
                        HeightRequest = Height + 20;
                    else
                        HeightRequest = Height - 20;
                }
            };

            // Hidden at first so taps reach the layout's gesture recognizer; it is shown only once
            // the placeholder has moved up.
            textField = new Entry { IsVisible = false };
            textField.BindingContext = this;
            textField.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay));
            textField.SetBinding(Entry.FontSizeProperty, new Binding(nameof(FontSize), BindingMode.OneWay));
            textField.SetBinding(Entry.FontFamilyProperty, new Binding(nameof(FontFamily), BindingMode.OneWay));
            textField.SetBinding(InputView.MaxLengthProperty, new Binding(nameof(MaxLength), BindingMode.OneWay));
            textField.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), BindingMode.OneWay));
            textField.TextChanged += TextField_TextChanged;
            textField.Focused += TextField_Focused;
            textField.Unfocused += TextField_Unfocused;

            Children.Add(placeHolder, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            Children.Add(line, new Rectangle(0, 55, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            Children.Add(messageLabel, new Rectangle(0, 60, 1, 0), AbsoluteLayoutFlags.WidthProportional);
            // Added after the placeholder at the same bounds, so once visible the Entry draws over
            // the label area.
            Children.Add(textField, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            // TranslationY of 0 means the placeholder is still resting in the input area; once
            // lifted to -25, further taps do nothing here.
            var tapGestureLayout = new TapGestureRecognizer();
            tapGestureLayout.Tapped += (sender, e) =>
            {
                if (placeHolder.TranslationY == 0)
                    HidePlaceHolder(placeHolder, textField, true);
            };
            GestureRecognizers.Add(tapGestureLayout);

            // Reacts to changes of this control's own properties: a validation context, the normal
            // line colour and the password flag.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ValidationContextProperty.PropertyName)
                {
                    // ValidationContext may only be a ValidatableObject. Any other value throws
                    // here; setting it back to null is ignored.
                    if (ValidationContext == null)
                        return;
                    if (!(ValidationContext is ValidatableObject))
                        throw new Exception("Incorrect object type. object isn't implement ValidatableObject");
                    var validatableObject = ValidationContext as ValidatableObject;

                    // From here the Entry edits ValidationContext.Value directly, replacing the
                    // binding to Text set earlier.
                    textField.SetBinding(Entry.TextProperty, new Binding("ValidationContext.Value", BindingMode.Default));

                    // IsRequired is read only at this moment, so it must be set before
                    // ValidationContext for the non-empty rule to be added.
                    if (IsRequired)
                        validatableObject.Validations.Add(new IsNotNullOrEmptyRule());
                    // The handler stays attached to the object and records each IsValid result in
                    // isValid, which the focus handlers read later.
                    validatableObject.PropertyChanged += (s, ev) =>
                    {
                        if (ev.PropertyName == nameof(validatableObject.IsValid))
                        {
                            isValid = validatableObject.IsValid;
                            if (!validatableObject.IsValid)
                            {
                                line.BackgroundColor = ErrorLineColor;
                                // Expanding the message row from height 0 to 20 is what makes the
                                // first error text take space below the line.
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                messageLabel.Text = validatableObject.Errors.FirstOrDefault();
                            }
                            else
                            {
                                // On becoming valid the line returns to the colour matching
                                // current focus, not always the normal colour.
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
                    // Applying the password flag also puts the Entry on the default keyboard.
                    textField.Keyboard = Keyboard.Default;
                    textField.IsPassword = IsPassword;
                }
            };
        }

        /// <summary>
        /// Starts true so the line shows normal and focus colours until a validation reports
        /// otherwise.
        /// </summary>
        private bool isValid = true;

        /// <summary>
        /// An invalid result keeps the line red after focus leaves; the placeholder drops back only
        /// when the Entry is empty.
        /// </summary>
        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            line.BackgroundColor = !isValid ? ErrorLineColor : NormalLineColor;
            UnFocused?.Invoke(sender, e);
            // With text present the placeholder stays lifted and small, so label and value do not
            // overlap.
            if (!string.IsNullOrEmpty(textField.Text))
                return;
            ShowPlaceHolder(placeHolder, textField);
        }

        /// <summary>
        /// Forwards the Entry's focus event with the Entry as sender.
        /// </summary>
        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            line.BackgroundColor = !isValid ? ErrorLineColor : FocusLineColor;
            EntryFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs for every Entry text change, including changes caused by this method's own
        /// assignments and by OnTextChanged.
        /// </summary>
        private async void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            string newValue = e.NewTextValue;
            string oldValue = e.OldTextValue;

            // Empty text is never filtered, so clearing the field always succeeds.
            if (FilterData != 0 && !string.IsNullOrEmpty(newValue))
            {
                if(!CheckFilterData(FilterData, newValue))
                {
                    // With FilterData 1 and "12" becoming "12a", 'a' fails the check, the Entry
                    // goes back to "12", and no event or validation runs for the rejected text.
                    textField.Text = oldValue;
                    return;
                }          
            }

            // Text that arrives while the Entry is not focused, such as a value set from a view
            // model, lifts the placeholder at once without animation.
            textField.Text = newValue;
            if (!textField.IsFocused && !string.IsNullOrEmpty(textField.Text))
                HidePlaceHolder(placeHolder, textField, false);

            // Fires before validation begins, so listeners see the new text whether or not it is
            // valid.
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
            if (ValidationContext != null && ValidationContext is ValidatableObject v && !isValidating)
            {
                isValidating = true;
                // The 300 ms pause lets quick typing settle; Validate then runs once on whatever
                // value the object holds after the pause.
                await Task.Delay(300);
                isValid = await v.Validate(false);
                isValidating = false;
            }
        }

        /// <summary>
        /// Lifts the placeholder 25 units and shrinks it to size 12; only the animated path moves
        /// focus into the Entry.
        /// </summary>
        private void HidePlaceHolder(Label placeHolder, Entry entry, bool isAnimated = true)
        {
            const int labelSmallSize = 12;
            
            if (isAnimated)
            {
                // TranslateTo is not awaited, so the move and the font-size animation below run
                // together over the same 200 ms.
                placeHolder.TranslateTo(0, -25, 200);
                var animation = new Animation(v => placeHolder.FontSize = v, FontSize, labelSmallSize);

                // Ticks every 16 ms for 200 ms, stepping the font from FontSize down to 12; the
                // Entry appears and takes focus only when the animation finishes.
                animation.Commit(this, "HidePlaceHolder", 16, 200, Easing.Linear, async (v, b) =>
                {
                    entry.IsVisible = true;
                    entry.Focus();
                });
            }
            else
            {
                // Same end state as the animation but applied at once and without focusing the
                // Entry, used when text is set while the Entry is not focused.
                placeHolder.TranslationY = -25;
                placeHolder.FontSize = labelSmallSize;
                entry.IsVisible = true;
            }

        }

        /// <summary>
        /// Reverses HidePlaceHolder over 250 ms and hides the Entry once the label is back in
        /// place, so the next tap on the layout lifts it again.
        /// </summary>
        private void ShowPlaceHolder(Label placeHolder, Entry entry)
        {
            double oldfontSize = FontSize;
            placeHolder.TranslateTo(0, 0, 250);
            // Grows the font from 12 back to the current FontSize, read at the moment the
            // animation is created.
            var animation = new Animation(v => placeHolder.FontSize = v, 12, oldfontSize);

            animation.Commit(this, "ShowPlaceHolder", 16, 250, Easing.Linear, async (v, b) =>
            {
                entry.IsVisible = false;
            });

        }

        /// <summary>
        /// Returns false as soon as any character of the text is missing from the mode's allowed
        /// set; a mode without a case leaves the result true.
        /// </summary>
        private bool CheckFilterData(int modeFilter, string text)
        {
            bool isPass = true;
            try
            {
                string check = "";
                // Mode 1 allows digits only, and mode 2 adds the ASCII letters to them.
                switch (modeFilter)
                {
                    case 1://number
                        check = "0123456789";
                        foreach (var c in text.ToCharArray())
                        {
                            if (!check.Contains(c.ToString()))
                                isPass = false;
                        }
                        break;
                    case 2:
                        check = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var c in text.ToCharArray())
                        {
                            if (!check.Contains(c.ToString()))
                                isPass = false;
                        }
                        break;
                    case 3:
                        // Mode 3 allows the characters in this string, among them digits, ASCII
                        // letters, a space, '-' and '_'.
                        check = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (var c in text.ToCharArray())
                        {
                            if (!check.Contains(c.ToString()))
                                isPass = false;
                        }
                        break;
                    case 4:
                        // Mode 4 allows digits, ASCII letters, a space and the characters '/',
                        // ',', an apostrophe, a backslash and '.'.
                        check = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ /,'\\.";
                        foreach (var c in text.ToCharArray())
                        {
                            if (!check.Contains(c.ToString()))
                                isPass = false;
                        }
                        break;
                }
            }
            catch(Exception e)
            {
                isPass = false;
            }
            return isPass;   
        }

        /// <summary>
        /// Copies a Text value set on the control into the inner Entry, whose TextChanged handler
        /// then filters it and lifts the placeholder.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var textField = (SyrorelTextField)bindable;
            string text = (string)newValue;
            textField.textField.Text = text;
        }

        /// <summary>
        /// Both focus events pass through the Entry's FocusEventArgs and use the Entry as sender.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> UnFocused;
    }
}
