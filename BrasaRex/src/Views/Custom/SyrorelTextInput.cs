/*
 * Floating-label text input: a placeholder label sits over a hidden Entry, and the first tap
 * slides the label up, shrinks it and then shows and focuses the Entry. Losing focus with empty
 * text slides the label back and hides the Entry. Typed text is checked against an optional
 * character filter and pushed back into the bindable Text property. When a ValidatableObject is
 * supplied as ValidationContext, its Value drives the Entry, each edit triggers a delayed
 * validation, and its IsValid changes recolour the underline and show or hide the first error
 * under it. The isValid field is shared by the validation handler and the focus handlers, so the
 * underline colour always reflects the last known validity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.ViewModels.Validations;

namespace BrasaRex.Views.Custom
{
    public class SyrorelTextInput : AbsoluteLayout
    {
        /// <summary>
        /// The inner Entry; it starts invisible and is shown only once the placeholder has been
        /// raised.
        /// </summary>
        public Xamarin.Forms.Entry textField;
        /// <summary>
        /// Floating label; a TranslationY of 0 means it is resting over the empty field, and -20
        /// means it is raised above the text.
        /// </summary>
        public Label placeHolder;
        /// <summary>
        /// Set while a delayed validation is pending; edits made during that wait start no second
        /// validation.
        /// </summary>
        public bool isValidating;

        static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        static Color defaultErrorLineColor = Color.FromHex("#F62529");

        /// <summary>
        /// Underline whose colour shows the normal, focus or error state.
        /// </summary>
        private BoxView line;

        public static readonly BindableProperty PlaceHolderFontFamilyProperty = BindableProperty.Create(nameof(PlaceHolderFontFamily), typeof(string), typeof(SyrorelTextInput), null, BindingMode.OneWay);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SyrorelTextInput), null, BindingMode.OneWay);
        public static readonly BindableProperty PlaceHolderColorProperty = BindableProperty.Create(nameof(PlaceHolderColor), typeof(Color), typeof(SyrorelTextInput), defaultPlaceHolderLineColor, BindingMode.OneWay);
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(SyrorelTextInput), false, BindingMode.OneWay);
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(SyrorelTextInput), null, BindingMode.OneWay);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SyrorelTextInput), 20.0, BindingMode.OneWay);
        /// <summary>
        /// OnTextChanged copies every new value straight into the inner Entry, so setting Text from
        /// code or a binding updates the field.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SyrorelTextInput), null, BindingMode.TwoWay, propertyChanged: OnTextChanged);
        /// <summary>
        /// Selects the character filter used by CheckFilterData; 0 turns filtering off.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(nameof(FilterData), typeof(int), typeof(SyrorelTextInput), 0, BindingMode.TwoWay);

        public static readonly BindableProperty NormalLineColorProperty = BindableProperty.Create(nameof(NormalLineColor), typeof(Color), typeof(SyrorelTextInput), defaultNormalLineColor, BindingMode.OneWay);
        public static readonly BindableProperty FocusLineColorProperty = BindableProperty.Create(nameof(FocusLineColor), typeof(Color), typeof(SyrorelTextInput), defaultFocusLineColor, BindingMode.OneWay);
        public static readonly BindableProperty ErrorLineColorProperty = BindableProperty.Create(nameof(ErrorLineColor), typeof(Color), typeof(SyrorelTextInput), defaultErrorLineColor, BindingMode.OneWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(SyrorelTextInput), Keyboard.Text, BindingMode.OneWay);

        /// <summary>
        /// Expects a ValidatableObject or null; the constructor's PropertyChanged handler enforces
        /// this when the value is set.
        /// </summary>
        public static readonly BindableProperty ValidationContextProperty = BindableProperty.Create(nameof(ValidationContextProperty), typeof(object), typeof(SyrorelTextInput), default(object), BindingMode.OneWay, null, null);
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPasswordProperty), typeof(bool), typeof(SyrorelTextInput), false, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to int.MaxValue, which in practice leaves the Entry without a length limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(SyrorelTextInput), int.MaxValue, BindingMode.TwoWay);
        public static readonly BindableProperty EntryTypeProperty = BindableProperty.Create(nameof(EntryType), typeof(int), typeof(SyrorelTextInput), default(int), BindingMode.TwoWay);

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> UnFocused;

        #region Properties
        public string PlaceHolderFontFamily
        {
            get { return (string)GetValue(PlaceHolderFontFamilyProperty); }
            set { SetValue(PlaceHolderFontFamilyProperty, value); }
        }
        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
        public Color PlaceHolderColor
        {
            get { return (Color)GetValue(PlaceHolderColorProperty); }
            set { SetValue(PlaceHolderColorProperty, value); }
        }
        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }
        public Color NormalLineColor
        {
            get { return (Color)GetValue(NormalLineColorProperty); }
            set { SetValue(NormalLineColorProperty, value); }
        }
        public Color FocusLineColor
        {
            get { return (Color)GetValue(FocusLineColorProperty); }
            set { SetValue(FocusLineColorProperty, value); }
        }
        public Color ErrorLineColor
        {
            get { return (Color)GetValue(ErrorLineColorProperty); }
            set { SetValue(ErrorLineColorProperty, value); }
        }
        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }
        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }
        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public int EntryType
        {
            get { return (int)GetValue(EntryTypeProperty); }
            set { SetValue(EntryTypeProperty, value); }
        }
        public int FilterData
        {
            get { return (int)GetValue(FilterDataProperty); }
            set { SetValue(FilterDataProperty, value); }
        }
        public object ValidationContext
        {
            get { return GetValue(ValidationContextProperty); }
            set { SetValue(ValidationContextProperty, value); }
        }
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        #endregion

        /// <summary>
        /// Last validation result; it starts true so a field that has never been validated is drawn
        /// with the normal and focus colours.
        /// </summary>
        bool isValid = true;

        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];

        public SyrorelTextInput()
        {
            #region PlaceHolder
            placeHolder = new Label();
            placeHolder.BindingContext = this;
            placeHolder.VerticalTextAlignment = TextAlignment.Center;
            // The label's binding context is this control, so these paths resolve against its own
            // bindable properties.
            placeHolder.SetBinding(Label.TextColorProperty, new Binding(nameof(PlaceHolderColor), BindingMode.Default));
            placeHolder.SetBinding(Label.TextProperty, new Binding(nameof(PlaceHolder), BindingMode.Default));
            placeHolder.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), BindingMode.Default));
            placeHolder.SetBinding(Label.FontFamilyProperty, new Binding(nameof(PlaceHolderFontFamily), BindingMode.Default));
            #endregion
            #region Line between labels
            line = new BoxView { HeightRequest = 1 };
            // Only the initial colour is read here; later NormalLineColor changes reach the line
            // through the PropertyChanged handler below.
            line.BackgroundColor = NormalLineColor;
            #endregion
            #region MessageLabel
            Label messageLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                IsVisible = true
            };
            messageLabel.BindingContext = this;
            messageLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), BindingMode.Default));
            messageLabel.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), BindingMode.Default));
            // Grows or shrinks the whole control by 20 units when the message label's visibility
            // flips, so the error text has room below the underline.
            messageLabel.PropertyChanged += (sender, e) => {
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
            #region Entry
            // Kept hidden until HidePlaceHolder reveals it, so the placeholder label gets the
            // first tap.
            textField = new Entry
            {
                IsVisible = false
            };

            // Entry bindingcontext
            textField.BindingContext = this;
            // Two-way link between the Entry and Text; it is replaced by a binding to
            // ValidationContext.Value once a validation context is assigned.
            textField.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay));
            textField.SetBinding(Entry.FontSizeProperty, new Binding(nameof(FontSize), BindingMode.Default));
            textField.SetBinding(Entry.FontFamilyProperty, new Binding(nameof(FontFamily), BindingMode.Default));
            textField.SetBinding(Entry.MaxLengthProperty, new Binding(nameof(MaxLength), BindingMode.Default));
            textField.SetBinding(Entry.KeyboardProperty, new Binding(nameof(Keyboard), BindingMode.Default));
            #endregion
            //Register event handling methods for Entry
            textField.TextChanged += TextField_TextChanged;
            textField.Focused += TextField_Focused;
            textField.Unfocused += TextField_Unfocused;
            //Set position of child elements of the AbsoluteLayout
            this.Children.Add(placeHolder, new Rectangle(0, 0, 1, 50), AbsoluteLayoutFlags.All);
            this.Children.Add(line, new Rectangle(0, 55, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            this.Children.Add(messageLabel, new Rectangle(0, 60, 1, 0), AbsoluteLayoutFlags.WidthProportional);
            // The Entry shares the placeholder's area, so when it becomes visible the raised label
            // sits above the typed text.
            this.Children.Add(textField, new Rectangle(0, 1, 1, 50), AbsoluteLayoutFlags.All);

            //tap action

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The placeholder's TranslationY doubles as a flag: any value other than 0 means it is
            // already raised, so repeated taps do not restart the animation.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                if (placeHolder.TranslationY != 0)
                    return;
                HidePlaceHolder(placeHolder, textField);
            };
            this.GestureRecognizers.Add(tapGestureRecognizer);

            //Event handling when the binding property conten has been changed
            this.PropertyChanged += (sender, e) =>
            {
                // Runs each time ValidationContext is set to a non-null ValidatableObject.
                if (e.PropertyName == ValidationContextProperty.PropertyName)
                {
                    // Setting ValidationContext to anything other than a ValidatableObject throws.
                    // Clearing it to null is ignored.
                    if (ValidationContext == null)
                        return;
                    if (!(ValidationContext is ValidatableObject))
                    {
                        throw new Exception($"Incorrect object type. object isn't implement ValidatableObject");
                    }
                    // The IsRequired rule is added only at this moment, so IsRequired must already
                    // be true before ValidationContext is assigned for the rule to apply.
                    ValidatableObject validatableObject = ValidationContext as ValidatableObject;
                    // Rebinding through ValidationContext.Value makes the Entry edit the
                    // validatable object's value instead of Text.
                    textField.SetBinding(Xamarin.Forms.Entry.TextProperty, new Binding(path: $"{nameof(ValidationContext)}.Value", mode: BindingMode.Default));
                    if (IsRequired)
                    {
                        validatableObject.Validations.Add(new IsNotNullOrEmptyRule());
                    }
                    // Listens only for IsValid notifications; other property changes on the
                    // validatable object are ignored.
                    validatableObject.PropertyChanged += (s, ev) =>
                    {
                        if(ev.PropertyName == $"IsValid")
                        {
                            isValid = validatableObject.IsValid;
                            if (!validatableObject.IsValid)
                            {                                
                                line.BackgroundColor = ErrorLineColor;
                                // A height of 20 reveals the message label below the underline;
                                // the valid branch resets it to 0 to collapse it again.
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                messageLabel.Text = validatableObject.Errors.FirstOrDefault();
                            }
                            else
                            {
                                // On becoming valid, the underline returns to the focus colour if
                                // the user is still typing, otherwise to the normal colour.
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
                    // The keyboard is reset to Default whenever IsPassword changes, replacing any
                    // Keyboard value bound earlier.
                    textField.Keyboard = Keyboard.Default;
                    textField.IsPassword = IsPassword;
                }
            };
        }

        #region Event and propery handling
        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            // Validity is read from the shared isValid field, so an invalid field keeps the error
            // colour even after losing focus.
            line.BackgroundColor = isValid ? NormalLineColor : ErrorLineColor;
            UnFocused?.Invoke(sender, e);
            // A field that still holds text keeps its raised label; only an empty field gets the
            // placeholder back.
            if (!string.IsNullOrEmpty(textField.Text)) return;
            ShowPlaceHolder(placeHolder, textField);
        }
        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            line.BackgroundColor = isValid ? FocusLineColor : ErrorLineColor;
            EntryFocused?.Invoke(sender, e);
        }
        /// <summary>
        /// Filters the edit, keeps the placeholder in line with text set from code, runs a
        /// debounced validation and then raises this control's TextChanged.
        /// </summary>
        private async void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            string newValue = e.NewTextValue;
            string oldValue = e.OldTextValue;

            // An empty value is never filtered, so clearing the field is always allowed.
            if (FilterData != 0 && !string.IsNullOrEmpty(newValue))
            {
                if (!CheckFilterData(FilterData, newValue))
                {
                    // Rejecting an edit restores the previous text and returns early, so
                    // subscribers to TextChanged never see the rejected value.
                    textField.Text = oldValue;
                    return;
                }
            }
            textField.Text = newValue;

            // Text that arrives while the Entry is not focused, such as a bound value, raises the
            // label at once without animation so it does not overlap the text.
            if (!textField.IsFocused)
            {
                if (!string.IsNullOrEmpty(textField.Text))
                {
                    HidePlaceHolder(placeHolder, textField, false);
                }
            }


            //validate realtime

            if (ValidationContext != null)
            {
                if (ValidationContext is ValidatableObject validatableObject)
                {
                    // Debounce: the first edit waits 300 ms and then validates, and edits made
                    // during that wait are not validated separately.
                    if (!isValidating)
                    {
                        isValidating = true;
                        await Task.Delay(300);
                        // Validate(false) is awaited and its result is stored in isValid, which
                        // the focus handlers read to choose the underline colour.
                        isValid = await validatableObject.Validate(false);                        
                        isValidating = false;
                    }
                }
            }

            // Raised after the awaited validation when one ran, so in that case subscribers are
            // notified about 300 ms after the edit.
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
        }
        #endregion
        #region Support methods
        /// <summary>
        /// Raises the label by 20 units and shrinks its font from FontSize to 12; the animated path
        /// shows and focuses the Entry only after the 200 ms animation ends.
        /// </summary>
        private void HidePlaceHolder(Label placeHolder, Entry entry, bool isAnimated = true)
        {
            double initSize = 12;
            if (isAnimated)
            {
                placeHolder.TranslateTo(0, -20, length: 200);

                Animation animation = new Animation(v => placeHolder.FontSize = v, FontSize, initSize);
                animation.Commit(this, "HidePlaceHolder", rate: 16, length: 200, finished: async (v, b) =>
                {
                    entry.IsVisible = true;
                    entry.Focus();
                });
            }
            else
            {
                // The non-animated path sets the final position and size directly and shows the
                // Entry without focusing it.
                placeHolder.TranslationY = -20;
                placeHolder.FontSize = initSize;
                entry.IsVisible = true;
            }
        }
        /// <summary>
        /// Reverses HidePlaceHolder over 250 ms, growing the font from 12 back to FontSize, and
        /// hides the Entry when the animation finishes.
        /// </summary>
        private void ShowPlaceHolder(Label placeHolder, Entry entry)
        {
            double initSize = FontSize;
            placeHolder.TranslateTo(0, 0, length: 250);
            Animation animation = new Animation(v => placeHolder.FontSize = v, 12, initSize);
            animation.Commit(this, "ShowPlaceHolder", rate: 16, length: 250, finished: async (v, b) =>
            {
                entry.IsVisible = false;
            });
        }
        /// <summary>
        /// Returns false if any character of text is outside the allow-list for modeFilter; for
        /// example, mode 1 with "12a" fails on 'a'. A mode other than 1, 2 or 3 accepts everything.
        /// </summary>
        private bool CheckFilterData(int modeFilter, string text)
        {
            bool result = true;
            try
            {
                String allow = "";
                switch (modeFilter)
                {
                    case 1:
                        // Mode 1 accepts ASCII digits only.
                        allow = "0123456789";
                        foreach (char c in text.ToCharArray())
                        {
                            if (allow.Contains(c.ToString()) == false)
                            {
                                result = false;
                            }
                        }
                        break;
                    case 2:
                        // Mode 2 accepts ASCII digits and ASCII letters in both cases.
                        allow = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char c in text.ToCharArray())
                        {
                            if (allow.Contains(c.ToString()) == false)
                            {
                                result = false;
                            }
                        }
                        break;
                    case 3:
                        // Mode 3 widens mode 2 with the further characters listed here, plus
                        // space, hyphen and underscore.
                        allow = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (char c in text.ToCharArray())
                        {
                            if (allow.Contains(c.ToString()) == false)
                            {
                                result = false;
                            }
                        }
                        break;
                }

            }
            catch (Exception)
            {
                // Any exception during the check counts as a rejection, so the edit is undone.
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Static callback for TextProperty; it casts the bindable back to this control and copies
        /// the new value into the Entry.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelTextInput syrorelEditor = (SyrorelTextInput)bindable;
            string text = (string)newValue;
            syrorelEditor.textField.Text = text;
        }
        #endregion
    }
}
