/*
 * Builds a floating-label text input on a Grid, with a placeholder Label in row 0, a
 * NoPaddingEntry that stays hidden until the field is tapped in row 1, an underline BoxView in row
 * 2 and a message Label in row 3. Tapping the grid shrinks the placeholder to size 12 and reveals
 * the entry. Losing focus with empty text, or being disabled while empty, brings the large
 * placeholder back. Each text edit passes a character filter picked by FilterData, then, when a
 * ValidatableObject is set as ValidationContext, a delayed validation runs. Its IsValid result
 * recolours the underline through ModeLineColor and shows the first error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Helpers;
using BrasaRex.ViewModels.Validations;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    public class SwiftTextField : Grid
    {
        /// <summary>
        /// These colours are read from the application's resource dictionary each time a control is
        /// constructed, so Application.Current and these keys must exist before any SwiftTextField
        /// is created.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        /// <summary>
        /// Static starting values for the colour bindable properties below; each instance can
        /// override them by setting or binding the property.
        /// </summary>
        private static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        private static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        private static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        private static Color defaultErrorLineColor = Color.FromHex("#F62529");

        /// <summary>
        /// Bound to the placeholder label's FontFamily in the constructor; the entry's font comes
        /// from its style instead.
        /// </summary>
        public static readonly BindableProperty PlaceHolderFontFamilyProperty =
                BindableProperty.Create(propertyName: nameof(PlaceHolderFontFamily),
                    returnType: typeof(string),
                    declaringType: typeof(SwiftTextField),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty FontFamilyProperty =
             BindableProperty.Create(propertyName: nameof(FontFamily),
                returnType: typeof(string),
                declaringType: typeof(SwiftTextField),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PlaceHolderColorProperty =
                BindableProperty.Create(propertyName: nameof(PlaceHolderColor),
                    returnType: typeof(Color),
                    declaringType: typeof(SwiftTextField),
                    defaultValue: defaultPlaceHolderLineColor,
                    defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsRequiredProperty =
        BindableProperty.Create(propertyName: nameof(IsRequired),
            returnType: typeof(bool),
            declaringType: typeof(SwiftTextField),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create(propertyName: nameof(PlaceHolder),
                returnType: typeof(string),
                declaringType: typeof(SwiftTextField),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// This is the placeholder's large, uncollapsed size. HidePlaceHolder animates the label
        /// from this value down to 12, and ShowPlaceHolder animates it back up.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(propertyName: nameof(FontSize),
                returnType: typeof(double),
                declaringType: typeof(SwiftTextField),
                defaultValue: 20.0,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Every change that reaches this property, whether from the entry's two-way binding or
        /// from outside, runs OnTextChanged and so the filter, validation and TextChanged path in
        /// ValidateTextChanged.
        /// </summary>
        public static readonly BindableProperty TextProperty =
        BindableProperty.Create(propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(SwiftTextField),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextChanged);

        /// <summary>
        /// 0 turns filtering off. Values 1 to 4 select a character set in CheckFilterData, and any
        /// other value lets all text through because no case matches and the status stays true.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty =
            BindableProperty.Create(propertyName: nameof(FilterData),
                returnType: typeof(int),
                declaringType: typeof(SwiftTextField),
                defaultValue: 0,
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty NormalLineColorProperty =
            BindableProperty.Create(propertyName: nameof(NormalLineColor),
                returnType: typeof(Color),
                declaringType: typeof(SwiftTextField),
                defaultValue: defaultNormalLineColor,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty FocusLineColorProperty =
            BindableProperty.Create(propertyName: nameof(FocusLineColor),
                returnType: typeof(Color),
                declaringType: typeof(SwiftTextField),
                defaultValue: defaultFocusLineColor,
                defaultBindingMode: BindingMode.OneWay);


        public static readonly BindableProperty ErrorLineColorProperty =
            BindableProperty.Create(propertyName: nameof(ErrorLineColor),
                returnType: typeof(Color),
                declaringType: typeof(SwiftTextField),
                defaultValue: defaultErrorLineColor,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(propertyName: nameof(Keyboard),
                returnType: typeof(Keyboard),
                declaringType: typeof(SwiftTextField),
                defaultValue: Keyboard.Text,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The property name string is "ValidationContextProperty", and the constructor's
        /// PropertyChanged handler compares against ValidationContextProperty.PropertyName, so both
        /// sides use this same string.
        /// </summary>
        public static readonly BindableProperty ValidationContextProperty =
            BindableProperty.Create(propertyName: "ValidationContextProperty",
                returnType: typeof(object),
                declaringType: typeof(SwiftTextField),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Registered under the name "IsPasswordProperty"; the constructor matches changes through
        /// IsPasswordProperty.PropertyName, so that handler sees this name.
        /// </summary>
        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(propertyName: "IsPasswordProperty",
                returnType: typeof(bool),
                declaringType: typeof(SwiftTextField),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Bound to the entry's MaxLength. With the int.MaxValue default, length is effectively
        /// unlimited until a caller sets a value.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(propertyName: "MaxLength",
                returnType: typeof(int),
                declaringType: typeof(SwiftTextField),
                defaultValue: int.MaxValue,
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EntryTypeProperty =
            BindableProperty.Create(propertyName: "EntryType",
                returnType: typeof(int),
                declaringType: typeof(SwiftTextField),
                defaultValue: 0,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default is read from the resource dictionary when the type's static fields
        /// initialize, so the LightGrayColor resource must be loaded before the class is first
        /// touched. ModeLineColorChanged paints every later value onto the underline.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create(propertyName: nameof(ModeLineColor),
                returnType: typeof(Color),
                declaringType: typeof(SwiftTextField),
                defaultValue: (Color)Application.Current.Resources["LightGrayColor"],
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: ModeLineColorChanged);

        /// <summary>
        /// The change callback enables or disables the entry and may restore the placeholder, see
        /// IsEntryEnabledChanged.
        /// </summary>
        public static readonly BindableProperty IsEntryEnabledProperty =
            BindableProperty.Create(propertyName: nameof(IsEntryEnabled),
                returnType: typeof(bool),
                declaringType: typeof(SwiftTextField),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: IsEntryEnabledChanged);

        /// <summary>
        /// During HidePlaceHolder the entry's height animates from CollapsedHeight (0 by default)
        /// to ExpandedHeight (25). ShowPlaceHolder animates expandBox between the same two values
        /// in reverse.
        /// </summary>
        public double CollapsedHeight = default;
        public NoPaddingEntry textField;
        public Label placeHolder;
        /// <summary>
        /// Set while a delayed validation is pending. Text changes that arrive during those 300 ms
        /// skip starting another validation.
        /// </summary>
        public bool isValidating = false;
        /// <summary>
        /// Caches the last IsValid result from the validation context. The focus handlers read it
        /// to choose between the error colour and the focus or normal colour.
        /// </summary>
        private bool isValid = true;
        public double ExpandedHeight = 25;
        /// <summary>
        /// True while the placeholder is large and the entry hidden. IsEntryEnabledChanged checks
        /// it so it only restores a placeholder that is actually collapsed.
        /// </summary>
        public bool IsShowPlaceHolder = true;

        /// <summary>
        /// line is the one-unit underline. expandBox starts 36 high and is the target of
        /// ShowPlaceHolder's height animation.
        /// </summary>
        public BoxView line, expandBox;

        public Color ModeLineColor
        {
            get => (Color)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }

        public bool IsEntryEnabled
        {
            get => (bool)GetValue(IsEntryEnabledProperty);
            set => SetValue(IsEntryEnabledProperty, value);
        }

        public string PlaceHolderFontFamily
        {
            get => (string)GetValue(PlaceHolderFontFamilyProperty);
            set => SetValue(PlaceHolderFontFamilyProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color PlaceHolderColor
        {
            get => (Color)GetValue(PlaceHolderColorProperty);
            set => SetValue(PlaceHolderColorProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public Color NormalLineColor
        {
            get => (Color)GetValue(NormalLineColorProperty);
            set => SetValue(NormalLineColorProperty, value);
        }

        public Color FocusLineColor
        {
            get => (Color)GetValue(FocusLineColorProperty);
            set => SetValue(FocusLineColorProperty, value);
        }

        public Color ErrorLineColor
        {
            get => (Color)GetValue(ErrorLineColorProperty);
            set => SetValue(ErrorLineColorProperty, value);
        }

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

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

        public object ValidationContext
        {
            get => (object)GetValue(ValidationContextProperty);
            set => SetValue(ValidationContextProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// TextChanged is raised with the control as sender after filtering and any validation. The
        /// focus events pass on the entry's own sender and arguments.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> UnFocused;

        public SwiftTextField()
        {
            // Only two auto rows are declared, yet children are placed in rows 0 to 3 below.
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowSpacing = 0;

            // BindingContext = this lets the string paths in the bindings below resolve against
            // this control's bindable properties.
            placeHolder = new Label
            {
                BindingContext = this,
                VerticalTextAlignment = TextAlignment.Start,
            };

            placeHolder.SetBinding(Label.TextColorProperty, new Binding("PlaceHolderColor", BindingMode.Default));
            placeHolder.SetBinding(Label.TextProperty, new Binding("PlaceHolder", BindingMode.Default));
            placeHolder.SetBinding(Label.FontSizeProperty, new Binding("FontSize", BindingMode.Default));
            placeHolder.SetBinding(Label.FontFamilyProperty, new Binding("PlaceHolderFontFamily", BindingMode.Default));
            placeHolder.Margin = new Thickness(0, 0, 5, 5);

            // The colour is set directly here because ModeLineColorChanged only runs when
            // ModeLineColor changes, not for the starting value.
            line = new BoxView() { HeightRequest = 1 };
            line.BackgroundColor = NormalLineColor;

            expandBox = new BoxView() { HeightRequest = 36 };

            // The message label starts hidden and is filled only from the validation handler
            // further down.
            var messageLabel = new Label { TextColor = Color.Red, FontSize = 12, IsVisible = false };
            messageLabel.BindingContext = this;
            messageLabel.SetBinding(Label.TextProperty, new Binding("Text", BindingMode.Default));
            messageLabel.Style = (Style)Application.Current.Resources["Style-Medium-11-Label-Gray"];
            // Showing or hiding the message grows or shrinks the requested height by 20 from the
            // current rendered height. For example, a rendered height of 80 becomes a request of
            // 100 when the message appears, and 80 again when it hides.
            messageLabel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == Label.IsVisibleProperty.PropertyName)
                {
                    if (messageLabel.IsVisible)
                    {
                        this.HeightRequest = this.Height + 20;
                    }
                    else
                    {
                        this.HeightRequest = this.Height - 20;
                    }
                }
            };

            // The entry starts invisible; HidePlaceHolder makes it visible.
            textField = new NoPaddingEntry
            {
                IsVisible = false,
                BindingContext = this
            };
            textField.Style = (Style)Application.Current.Resources["Style-Swift-Entry-17"];
            textField.VerticalOptions = LayoutOptions.Start;
            // The two-way binding means typing updates Text, which in turn runs OnTextChanged.
            textField.SetBinding(Entry.TextProperty, new Binding("Text", BindingMode.TwoWay));
            textField.SetBinding(InputView.MaxLengthProperty, new Binding("MaxLength", BindingMode.Default));
            textField.SetBinding(InputView.KeyboardProperty, new Binding("Keyboard", BindingMode.Default));
            textField.Margin = new Thickness(0, 0, 0, 8);
            textField.Focused += TextField_Focused;
            textField.Unfocused += TextField_Unfocused;

            this.Children.Add(placeHolder, 0, 0);
            this.Children.Add(textField, 0, 1);
            this.Children.Add(line, 0, 2);
            this.Children.Add(messageLabel, 0, 3);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // A placeholder font size of 12 marks the collapsed state, so tapping an already
                // open or a disabled field does nothing.
                if (!IsEntryEnabled || placeHolder.FontSize == 12) { return; }
                HidePlaceHolder(placeHolder, textField, line);
            };
            this.GestureRecognizers.Add(tapGestureRecognizer);

            PropertyChanged += (sender, e) =>
            {
                // Setting a non-null ValidationContext rebinds the entry to it, adds the required
                // rule when IsRequired is set, and subscribes to IsValid changes.
                if (e.PropertyName == ValidationContextProperty.PropertyName)
                {
                    // A null value is ignored. Any other value that is not a ValidatableObject
                    // throws.
                    if (ValidationContext == null)
                    {
                        return;
                    }
                    if (!(ValidationContext is ValidatableObject))
                    {
                        throw new Exception("Incorrect object type. object isn't implement ValidatableObject");
                    }

                    var browsableObject = ValidationContext as ValidatableObject;

                    // From here on the entry edits ValidationContext.Value instead of Text, and
                    // TextField_TextChanged handles its edits.
                    textField.SetBinding(Entry.TextProperty, new Binding("ValidationContext.Value", BindingMode.Default));
                    // Detaching before attaching keeps a single TextField_TextChanged subscription
                    // even when ValidationContext is assigned more than once.
                    textField.TextChanged -= TextField_TextChanged;
                    textField.TextChanged += TextField_TextChanged;

                    // IsRequired is read only at the moment the context is assigned, so it must be
                    // set before ValidationContext to take effect. Each assignment of a context
                    // adds another IsNotNullOrEmptyRule to that object.
                    if (IsRequired)
                    {
                        browsableObject.Validations.Add(new IsNotNullOrEmptyRule());
                    }

                    browsableObject.PropertyChanged += (s, ev) =>
                    {
                        if (ev.PropertyName == "IsValid")
                        {
                            isValid = browsableObject.IsValid;
                            // When invalid, the underline switches to ErrorLineColor and the
                            // message shows only the first error. Otherwise the colour returns to
                            // focus or normal depending on whether the entry has focus, and the
                            // message is cleared and hidden.
                            if (!browsableObject.IsValid)
                            {
                                ModeLineColor = ErrorLineColor;
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                messageLabel.Text = browsableObject.Errors.FirstOrDefault();
                                messageLabel.IsVisible = true;
                            }
                            else
                            {
                                ModeLineColor = textField.IsFocused ? FocusLineColor : NormalLineColor;
                                messageLabel.Text = "";
                                messageLabel.IsVisible = false;
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 0));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                            }
                        }
                    };
                }
                else if (e.PropertyName == NormalLineColorProperty.PropertyName)
                {
                    // A new NormalLineColor is pushed onto the underline at once, even while the
                    // field is focused or showing an error.
                    ModeLineColor = NormalLineColor;
                }
                else if (e.PropertyName == IsPasswordProperty.PropertyName)
                {
                    // The keyboard is reset to Keyboard.Default before the password flag is
                    // applied to the entry.
                    textField.Keyboard = Keyboard.Default;
                    textField.IsPassword = IsPassword;
                }
            };
        }

        /// <summary>
        /// Leaving the field keeps the error colour while the last validation failed. On Android
        /// the entry's SetSelection delegate, if one is set, is called with 0. The placeholder is
        /// restored only when the entry is empty.
        /// </summary>
        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            ModeLineColor = !isValid ? ErrorLineColor : NormalLineColor;
            UnFocused?.Invoke(sender, e);
            if (Device.RuntimePlatform == "Android")
            {
                textField.SetSelection?.Invoke(0);
            }

            if (!string.IsNullOrEmpty(textField.Text)) { return; }
            ShowPlaceHolder(placeHolder, textField, line);
        }

        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            // Focusing shows FocusLineColor unless the last validation failed, in which case the
            // error colour stays.
            ModeLineColor = !isValid ? ErrorLineColor : FocusLineColor;
            EntryFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Only subscribed once a ValidationContext is set. A rejected edit is rolled back to the
        /// old text and returns early, before validation and before TextChanged is raised.
        /// </summary>
        private async void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newValue = e.NewTextValue;
            var oldValue = e.OldTextValue;

            if (FilterData != 0 && !string.IsNullOrEmpty(newValue) && !CheckFilterData(FilterData, newValue))
            {
                textField.Text = oldValue;
                return;
            }
            else
            {
                textField.Text = newValue;
            }

            // Text that arrives while the entry has no focus, such as a value set from code,
            // collapses the placeholder without animation and without moving focus.
            if (!textField.IsFocused && !String.IsNullOrEmpty(textField.Text))
            {
                HidePlaceHolder(placeHolder, textField, line, false);
            }

            // Validation waits 300 ms, then calls Validate(false) and stores its result in
            // isValid. The await means TextChanged below is raised only after validation has
            // finished.
            if (ValidationContext is ValidatableObject v && !isValidating)
            {
                isValidating = true;
                await Task.Delay(300);
                if (v != null)
                {
                    isValid = await v.Validate(false);
                }
                isValidating = false;
            }

            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));

            // A disabled field whose text was cleared gets its large placeholder back.
            if (!IsEntryEnabled && string.IsNullOrEmpty(textField.Text))
            {
                ShowPlaceHolder(placeHolder, textField, line);
            }
        }

        /// <summary>
        /// This is the Text-property counterpart of TextField_TextChanged. It writes the accepted
        /// or restored value to both the entry and Text, then follows the same placeholder,
        /// debounced validation and event steps.
        /// </summary>
        private async void ValidateTextChanged(string newValue, string oldValue)
        {
            if (FilterData != 0 && !string.IsNullOrEmpty(newValue) && !CheckFilterData(FilterData, newValue))
            {
                textField.Text = Text = oldValue;
                return;
            }
            else
            {
                textField.Text = Text = newValue;
            }

            if (!textField.IsFocused && !String.IsNullOrEmpty(textField.Text))
            {
                HidePlaceHolder(placeHolder, textField, line, false);
            }

            if (ValidationContext is ValidatableObject v && !isValidating)
            {
                isValidating = true;
                await Task.Delay(300);
                isValid = await v.Validate(false);
                isValidating = false;
            }

            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));

            if (!IsEntryEnabled && string.IsNullOrEmpty(textField.Text))
            {
                ShowPlaceHolder(placeHolder, textField, line);
            }
        }


        /// <summary>
        /// The animated path runs the placeholder font from FontSize to 12 and the entry height
        /// from CollapsedHeight to ExpandedHeight over 200 ms at 16 ms steps. It waits 100 ms after
        /// finishing and then focuses the entry. For example, with FontSize 20 the label goes from
        /// 20 to 12 while the entry grows from 0 to 25. The non-animated path jumps straight to the
        /// end values and does not focus. Exceptions are swallowed.
        /// </summary>
        private void HidePlaceHolder(Label placeHolder, Entry entry, BoxView line, bool isAnimated = true)
        {
            try
            {
                var endValue = 12.0;

                if (isAnimated)
                {
                    var animation = new Animation(v => placeHolder.FontSize = v, FontSize, endValue);
                    entry.HeightRequest = CollapsedHeight;
                    animation.Add(0, 1, new Animation(h => entry.HeightRequest = h, CollapsedHeight, ExpandedHeight));
                    entry.IsVisible = true;
                    // Animations are committed on this control under a fixed name, so committing
                    // again with the same name replaces the one still running.
                    animation.Commit(this, "HidePlaceHolder", 16, 200, null, async (v, b) =>
                    {
                        await Task.Delay(100);
                        entry.Focus();
                    });
                }
                else
                {
                    placeHolder.FontSize = endValue;
                    entry.HeightRequest = ExpandedHeight;
                    entry.IsVisible = true;
                }
                IsShowPlaceHolder = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Animates the placeholder font from 12 back to FontSize and expandBox from ExpandedHeight
        /// to CollapsedHeight over 250 ms, then hides the entry when the animation finishes.
        /// IsShowPlaceHolder becomes true straight away, before the animation ends.
        /// </summary>
        private void ShowPlaceHolder(Label placeHolder, Entry entry, BoxView line)
        {
            try
            {
                var targetSize = FontSize;
                var animation = new Animation(v => placeHolder.FontSize = v, 12, targetSize);
                animation.Add(0, 1, new Animation(h => expandBox.HeightRequest = h, ExpandedHeight, CollapsedHeight));
                animation.Commit(this, "ShowPlaceHolder", 16, 250, null, async (v, b) =>
                {
                    entry.IsVisible = false;
                });
                IsShowPlaceHolder = true;
            }
            catch (Exception)
            {
            }
        }

        #region event

        /// <summary>
        /// Returns true only when every character of the text is in the set chosen by modeFilter.
        /// The loop does not stop at the first miss, so the whole string is scanned. An unknown
        /// mode returns true and any exception returns false. For example, mode 1 with "12a" fails
        /// on 'a', so the caller restores the previous text.
        /// </summary>
        private bool CheckFilterData(int modeFilter, string text)
        {
            bool status = true;
            try
            {
                string filterStr = "";
                switch (modeFilter)
                {
                    // Numeric
                    case 1:
                        filterStr = "0123456789";
                        foreach (char c in text.ToCharArray())
                        {
                            // Contains is called on a one-character string, so this is a plain
                            // membership test against filterStr.
                            if (!filterStr.Contains(c.ToString()))
                            {
                                status = false;
                            }
                        }
                        break;

                    // Alphanumeric
                    case 2:
                        filterStr = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!filterStr.Contains(c.ToString()))
                            {
                                status = false;
                            }
                        }
                        break;

                    // Alphanumeric-Thai
                    case 3:
                        filterStr = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";

                        foreach (char c in text.ToCharArray())
                        {
                            if (!filterStr.Contains(c.ToString()))
                            {
                                status = false;
                            }
                        }
                        break;

                    //Name
                    case 4:
                        // Digits, Latin letters, space and a few punctuation marks pass. For
                        // example, "Smith-Jones" is accepted, while "Smith_1" is rejected because
                        // of the underscore.
                        filterStr = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ /,’'.()-";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!filterStr.Contains(c.ToString()))
                            {
                                status = false;
                            }
                        }
                        break;

                }
            }
            catch (Exception)
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// The values are cast with 'as', so a non-string value reaches ValidateTextChanged as
        /// null.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SwiftTextField)bindable;
            var newValueString = newValue as string;
            var oldValueString = oldValue as string;

            control.ValidateTextChanged(newValueString, oldValueString);
        }

        private static void ModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SwiftTextField)bindable;
            var value = (Color)newValue;

            // ModeLineColor is the single property through which the underline colour changes
            // after construction.
            control.line.BackgroundColor = value;
        }

        private static void IsEntryEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SwiftTextField)bindable;
            var value = (bool)newValue;

            // The entry's IsEnabled follows the property directly.
            control.textField.IsEnabled = value;

            // Disabling an empty field whose placeholder is collapsed animates the large
            // placeholder back.
            if (!value && control.textField.Text.IsNullOrEmpty() && !control.IsShowPlaceHolder)
            {
                control.ShowPlaceHolder(control.placeHolder, control.textField, control.line);
            }
        }

        #endregion event
    }
}
