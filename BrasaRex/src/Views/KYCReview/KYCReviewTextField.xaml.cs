/*
 * Builds a floating-label text field: a placeholder label sits over a thin line until the user
 * taps, then it shrinks and the row grows to reveal an entry. The field's Text is pushed to the
 * entry and, when editing is off, to a read-only label that replaces the entry. Typed text can be
 * limited by a character filter chosen by FilterData, and it can be checked by a ValidatableObject
 * given through ValidationContext. Results of that check recolor the line and show the first error
 * under the field. Focus, validation and line color share the cached isValid flag, so the line
 * color always reflects the last validation result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.ViewModels.Validations;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.KYCReview
{
    public class KYCReviewTextField : AbsoluteLayout
    {

        /// <summary>
        /// Raised after filtering and any validation, with this control as sender and the entry's
        /// old and new text.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> UnFocused;
        /// <summary>
        /// Editable entry, shown only once the placeholder has floated up; it is taken out of the
        /// layout while IsEditable is false.
        /// </summary>
        public NoPaddingEntry textField;
        /// <summary>
        /// Read-only text shown in place of textField when IsEditable is false; OnTextChanged keeps
        /// it equal to Text.
        /// </summary>
        public Label infoLabel;
        public Label placeHolder;
        /// <summary>
        /// Set while a delayed validation run is pending, so that text changes in that window don't
        /// start a second run.
        /// </summary>
        public bool isValidating = false;

        /// <summary>
        /// Result of the last validation run, read by the focus handlers to choose between the
        /// error color and the normal or focus color.
        /// </summary>
        private bool isValid = true;

        public BoxView line;
        /// <summary>
        /// Kept in a field so that OnIsEditableChanged can remove it and add it back.
        /// </summary>
        public TapGestureRecognizer tapped;

        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color LabelGray = (Color)Application.Current.Resources["WarmGrayColor"];
        /// <summary>
        /// Height used while the placeholder is floated and the entry is shown; HidePlaceHolder and
        /// ShowPlaceHolder animate between this and CollapsedHeight.
        /// </summary>
        public double ExpandedHeight = 60;
        public double CollapsedHeight = 36;
        private static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        private static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        private static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        private static Color defaultErrorLineColor = Color.FromHex("#F62529");

        #region Attribute
        public static readonly BindableProperty PlaceHolderFontFamilyProperty =
            BindableProperty.Create(nameof(PlaceHolderFontFamily), typeof(string), typeof(KYCReviewTextField), default, BindingMode.OneWay, null);
        public static readonly BindableProperty FontFamilyProperty =
             BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(KYCReviewTextField), default, BindingMode.OneWay, null);
        public static readonly BindableProperty PlaceHolderColorProperty =
            BindableProperty.Create(nameof(PlaceHolderColor), typeof(Color), typeof(KYCReviewTextField), defaultPlaceHolderLineColor, BindingMode.OneWay, null);
        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(KYCReviewTextField), false, BindingMode.OneWay, null);
        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(KYCReviewTextField), null, BindingMode.OneWay, null);
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(KYCReviewTextField), 20.0, BindingMode.OneWay, null);
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(KYCReviewTextField), null, BindingMode.TwoWay, null, OnTextChanged);
        public static readonly BindableProperty FilterDataProperty =
            BindableProperty.Create(nameof(FilterData), typeof(int), typeof(KYCReviewTextField), 0, BindingMode.TwoWay, null);
        public static readonly BindableProperty NormalLineColorProperty =
            BindableProperty.Create(nameof(NormalLineColor), typeof(Color), typeof(KYCReviewTextField), defaultNormalLineColor, BindingMode.OneWay, null);
        public static readonly BindableProperty FocusLineColorProperty =
            BindableProperty.Create(nameof(FocusLineColor), typeof(Color), typeof(KYCReviewTextField), defaultFocusLineColor, BindingMode.OneWay, null);
        public static readonly BindableProperty ErrorLineColorProperty =
            BindableProperty.Create(nameof(ErrorLineColor), typeof(Color), typeof(KYCReviewTextField), defaultErrorLineColor, BindingMode.OneWay, null);
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(KYCReviewTextField), Keyboard.Text, BindingMode.OneWay, null);
        public static readonly BindableProperty ValidationContextProperty =
            BindableProperty.Create("ValidationContextProperty", typeof(Object), typeof(KYCReviewTextField), null, BindingMode.OneWay);
        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create("IsPasswordProperty", typeof(bool), typeof(KYCReviewTextField), false, BindingMode.TwoWay, null);
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(KYCReviewTextField), int.MaxValue, BindingMode.TwoWay, null);
        public static readonly BindableProperty EntryTypeProperty =
            BindableProperty.Create(nameof(EntryType), typeof(int), typeof(KYCReviewTextField), 0, BindingMode.TwoWay, null);
        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create("ModeLineColor", typeof(Color), typeof(KYCReviewTextField), (Color)Application.Current.Resources["LightGrayColor"], BindingMode.TwoWay, null, ModeLineColorChanged);
        public static readonly BindableProperty IsEditableProperty =
            BindableProperty.Create("IsEditable", typeof(bool), typeof(KYCReviewTextField), true, BindingMode.OneWay, null, OnIsEditableChanged);
        public static readonly BindableProperty IsBoldHeaderProperty = BindableProperty.Create(nameof(IsBoldHeader), typeof(bool), typeof(KYCReviewTextField), true, BindingMode.OneWay, null);
        #endregion

        #region Accessors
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
            set
            {
                SetValue(TextProperty, value);
            }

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
        public Object ValidationContext
        {
            get => (Object)GetValue(ValidationContextProperty);
            set => SetValue(ValidationContextProperty, value);
        }
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }
        public Color ModeLineColor
        {
            get => (Color)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }
        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }
        public bool IsBoldHeader
        {
            get => (bool)GetValue(IsBoldHeaderProperty);
            set => SetValue(IsBoldHeaderProperty, value);
        }
        #endregion
        public KYCReviewTextField()
        {
            // One more than CollapsedHeight, so the line at y 36 fits inside the control before
            // any animation runs.
            HeightRequest = 37;

            {
                // Place HolderLabel
                placeHolder = new Label
                {
                    
                    BindingContext = this,
                    
                    VerticalTextAlignment = TextAlignment.Start,
                };
                // Each label and entry gets this control as BindingContext, so the paths are names
                // of this control's own properties.
                placeHolder.SetBinding(Label.TextColorProperty, "PlaceHolderColor");
                placeHolder.SetBinding(Label.TextProperty, "PlaceHolder");
                placeHolder.SetBinding(Label.FontSizeProperty, "FontSize");
                placeHolder.SetBinding(Label.FontFamilyProperty, "PlaceHolderFontFamily");



                // init line
                line = new BoxView { HeightRequest = 1 };
                // Set directly once here; from now on the line's color changes only through
                // ModeLineColor.
                line.BackgroundColor = NormalLineColor;








                // message Label
                var messageLabel = new Label
                {
                    
                    TextColor = Color.Red,
                    FontSize = 12,
                    IsVisible = true,
                    
                
                };
                messageLabel.BindingContext = this;
                // The message label starts bound to Text; the validation handler later writes the
                // first error into it, or an empty string when valid.
                messageLabel.SetBinding(Label.TextProperty, "Text");
                messageLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"];
                messageLabel.TextColor = LabelGray;
                messageLabel.PropertyChanged += (sender, e) => {

                    // Keeps room for the message: each change of visibility adds or removes 20
                    // units of height from the current height.
                    if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
                    {
                        //while isVisible property on lable is change and lable is visible, set height this element plus 
                        if (messageLabel.IsVisible == true) HeightRequest = Height + 20;
                        else HeightRequest = Height - 20;
                    }
                };

                // manual binding for many configuration
                textField = new NoPaddingEntry
                {
                    IsVisible = false,
                    BindingContext = this,
                    
                };
                textField.Style = (Style)Application.Current.Resources["Style-Entry-MainBody"];
                textField.VerticalOptions = LayoutOptions.Start;
                // Two-way, so typing in the entry writes back to Text, and Text set from outside
                // reaches the entry as well.
                textField.SetBinding(Entry.TextProperty, "Text", BindingMode.TwoWay);
                textField.SetBinding(Entry.MaxLengthProperty, "MaxLength");
                textField.SetBinding(Entry.KeyboardProperty, "Keyboard");

                // All typed text passes through TextField_TextChanged, where it is filtered and
                // validated before TextChanged is raised.
                textField.TextChanged += TextField_TextChanged;

                textField.Focused += TextField_Focused;
                textField.Unfocused += TextField_Unfocused;


                infoLabel = new Label
                {
                    
                    BindingContext = this,
                   
                };
                infoLabel.Style = (Style)Application.Current.Resources["Style-Label-Navigation"];
                infoLabel.TextColor = LabelGray;
                infoLabel.VerticalOptions = LayoutOptions.Start;
                // infoLabel isn't added to the layout here; it only appears once IsEditable
                // becomes false.
                infoLabel.SetBinding(Label.TextProperty, "Text", BindingMode.TwoWay);

                // init view
                Children.Add(placeHolder, new Rectangle(0, 0, 1, AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                Children.Add(line, new Rectangle(0, 36, 1, 1), AbsoluteLayoutFlags.WidthProportional);
                Children.Add(textField, new Rectangle(0, 24, 1, AutoSize), AbsoluteLayoutFlags.WidthProportional);

                tapped = new TapGestureRecognizer();
                tapped.Tapped += (sender, e) =>
                {
                    // A placeholder font size of 12 means it has already floated up, so a second
                    // tap does nothing.
                    if (placeHolder.FontSize == 12)
                        return;
                    HidePlaceHolder(placeHolder, textField, line);
                };
                GestureRecognizers.Add(tapped);



                // The closure below reuses this rectangle, changing only Y and Height to show or
                // hide the message.
                var messageBounds = new Rectangle(0, 60, 1, 20);
                messageBounds.X = 0; // set location x 
                messageBounds.Y = 60; // set location y
                messageBounds.Height = 20; 
                // Added with zero height, so no message takes space until a validation fails.
                Children.Add(messageLabel, new Rectangle(0, 60, 1, 0), AbsoluteLayoutFlags.WidthProportional);


                // Reacts to changes of this control's own bindable properties. The
                // ValidationContext branch must run after IsRequired is set, because the required
                // rule is added only at that moment.
                this.PropertyChanged += (sender, e) =>
                {
                    //wait for validationContext property to be set
                    if (e.PropertyName == ValidationContextProperty.PropertyName)
                    {
                        // check the valid
                        if (ValidationContext == null)
                            return;
                        // Any context that isn't a ValidatableObject stops construction of the
                        // binding with an exception, while null is just ignored.
                        if (!(ValidationContext is ValidatableObject))
                        {
                            throw new Exception("Incorrect object type. object isn't implement ValidatableObject");
                        }
                        ValidatableObject v = ValidationContext as ValidatableObject;
                        // Rebinds the entry straight to the context's Value, so typed text goes
                        // into the validated object and not only into Text.
                        textField.SetBinding(Entry.TextProperty, "ValidationContext.Value");

                        if (IsRequired)
                        {
                            // Example: with IsRequired true, clearing the entry makes the next
                            // validation fail with the non-empty rule's error.
                            v.Validations.Add(new IsNotNullOrEmptyRule());
                        }

                        // Listens for IsValid on the context, caches it in isValid, and shows or
                        // hides the error line under the field.
                        v.PropertyChanged += (s, ev) =>
                        {
                            if (ev.PropertyName == "IsValid")
                            {
                                isValid = v.IsValid;
                                if (v.IsValid == false)
                                {
                                    // An invalid state always wins over focus or normal color.
                                    ModeLineColor = ErrorLineColor;
                                    
                                    messageBounds.Y = 60; 
                                    messageBounds.Height = 20;
                                    AbsoluteLayout.SetLayoutBounds(messageLabel, messageBounds);
                                    AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                    // Only the first error is shown; with an empty error list the
                                    // message becomes null.
                                    messageLabel.Text = v.Errors.FirstOrDefault();
                                }
                                else
                                {
                                    // When the value becomes valid again, the color depends on
                                    // whether the entry still has focus.
                                    ModeLineColor = (textField.IsFocused) ? FocusLineColor : NormalLineColor;
                                    messageLabel.Text = "";

                                    messageBounds.Y = 60;
                                    // Zero height collapses the message area again without
                                    // removing the label.
                                    messageBounds.Height = 0;
                                    AbsoluteLayout.SetLayoutBounds(messageLabel, messageBounds);
                                    AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                }
                            }
                        };
                    }

                    else if (e.PropertyName == NormalLineColorProperty.PropertyName)
                    {
                        // A new normal color is applied at once, even if the field is focused or
                        // in error.
                        ModeLineColor = NormalLineColor;
                    }
                    else if (e.PropertyName == IsPasswordProperty.PropertyName)
                    {
                        // The keyboard is reset to the default before turning masking on or off.
                        textField.Keyboard = Keyboard.Default;
                        textField.IsPassword = IsPassword;

                    }
                };
            }
        }

        /// <summary>
        /// Restores the line color for the cached validation state, forwards the event, and
        /// collapses the placeholder again only if the entry is empty.
        /// </summary>
        private void TextField_Unfocused(object sender, FocusEventArgs e)
        {
            ModeLineColor = (!isValid) ? ErrorLineColor : NormalLineColor;
            UnFocused?.Invoke(sender, e);
            if (Device.RuntimePlatform == "Android")
            {
                // On Android this calls the entry's SetSelection delegate with 0, if one is
                // attached.
                textField.SetSelection?.Invoke(0);
            }

            // A non-empty entry keeps the placeholder floated above the text.
            if (!string.IsNullOrEmpty(textField.Text))
                return;

            ShowPlaceHolder(placeHolder, textField, line);
        }
        private void TextField_Focused(object sender, FocusEventArgs e)
        {
            // Focus shows the focus color unless the last validation failed.
            ModeLineColor = (!isValid) ? ErrorLineColor : FocusLineColor;
            EntryFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs for every change of the entry's text, whether typed or set from a binding. Rejected
        /// text is reverted, text set while not focused floats the placeholder, and validation is
        /// debounced before the event is raised.
        /// </summary>
        private async void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newValue = e.NewTextValue;
            string oldValue = (string)e.OldTextValue;

            // Example: with FilterData 1 and "12" changed to "12a", the check fails and the entry
            // is set back to "12". That change runs this handler again with "12", which passes and
            // raises the event. An empty value is never filtered.
            if (FilterData != 0 && !String.IsNullOrEmpty(newValue) && !CheckFilterData(FilterData, newValue))
            {
                textField.Text = oldValue;
                return;
            }
            else
            {
                // Writes back the value just received.
                textField.Text = newValue;
            }


            // Text that arrives while the entry isn't focused, such as a bound value, floats the
            // placeholder at once without animation so it doesn't cover the text.
            if (!textField.IsFocused && !String.IsNullOrEmpty(textField.Text))
                HidePlaceHolder(placeHolder, textField, line, false);


            // Only one validation can be pending: the first change waits 300 ms, then validates.
            // Changes during that wait skip validation but still raise TextChanged.
            if (ValidationContext != null && ValidationContext is ValidatableObject v && !isValidating)
            {
                isValidating = true;
                await Task.Delay(300);
                // The result is cached for the focus handlers; the IsValid listener does the
                // recoloring.
                isValid = await v.Validate(false);
                isValidating = false;
            }
            // Raised after the awaits, so a validated change reaches subscribers about 300 ms
            // later than a change made while a run was pending.
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
        }

        /// <summary>
        /// animate to hide place holder, animate to expanded height of this element
        /// </summary>
        private void HidePlaceHolder(Label placeHolder, Entry entry, BoxView line, bool isAnimated = true)
        {
            try
            {
                double toFontSize = 12; // set to fontsize
                if (isAnimated)
                {
                    // animate line
                    line.TranslateTo(0, 24, length: 200);

                    // animate fontsize of placeholder
                    Animation animateFont = new Animation(
                    (v) =>  // set fontsize
                    {
                        placeHolder.FontSize = v;
                    }, FontSize, toFontSize);

                    // animate size of this element
                    animateFont.Add(0, 1,
                    new Animation((h) =>  // set height
                    {
                        HeightRequest = h;
                    }, CollapsedHeight, ExpandedHeight));

                    // The animation is named after the method, so it is attached to this control
                    // under that name.
                    animateFont.Commit(this, "HidePlaceHolder", length: 200, finished: async (v, b) =>
                    {
                        entry.IsVisible = true;
                        entry.Focus();
                    });
                }
                else
                {

                    // The non-animated path jumps to the same end state but doesn't focus the
                    // entry.
                    placeHolder.FontSize = toFontSize;
                    HeightRequest = ExpandedHeight;
                    line.TranslationY = 24;
                    entry.IsVisible = true;
                }
                // When IsBoldHeader is on, the floated placeholder uses the bold font family, and
                // ShowPlaceHolder switches back to the regular one.
                if (IsBoldHeader) placeHolder.FontFamily = "DalviroCondensedBold";
                //change font to bold
            }
            catch (Exception)
            {
                // ignored
            }

        }

        /// <summary>
        /// animate to show placeholder, animate to collapsed height of this element
        /// </summary>
        private void ShowPlaceHolder(Label placeHolder, Entry entry, BoxView line)
        {
            try
            {
                // Reads FontSize once, so the animation ends at the size set at the moment it
                // starts.
                var fontSize = FontSize;

                // animate line
                line.TranslateTo(0, 0, length: 200);

                // animate fontsize of placeholder
                Animation animateFont = new Animation(
                (v) =>  // set fontsize
                {
                    placeHolder.FontSize = v;
                }, 12, fontSize);

                // animate size of this element
                animateFont.Add(0, 1,
                new Animation((h) => // set height
                {
                    HeightRequest = h;
                }, ExpandedHeight, CollapsedHeight));

                animateFont.Commit(this, "ShowPlaceHolder", length: 250, finished: async (v, b) =>
                {
                    entry.IsVisible = false;
                });

                if (IsBoldHeader) placeHolder.FontFamily = "DalviroCondensed";
            }
            catch (Exception)
            {
                // ignored
            }

        }

        /// <summary>
        /// Returns true when every character of text belongs to the set chosen by modeFilter, and
        /// any other mode accepts everything. Modes 1 to 4 check every character before returning,
        /// while 5 and 6 stop at the first bad one.
        /// </summary>
        private bool CheckFilterData(int modeFilter, string text)
        {
            bool valid = true;
            try
            {
                string validText = "";
                switch (modeFilter)
                {
                    // Digits only, so "123" passes and "12 3" fails because of the space.
                    case 1: // filterData = number
                        validText = "0123456789";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!validText.Contains(c.ToString()))
                                valid = false;
                        }
                        break;
                    // ASCII letters and digits only, with no spaces or punctuation.
                    case 2: // filterData = EngNumber
                        validText = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!validText.Contains(c.ToString()))
                                valid = false;
                        }
                        break;
                    // This set also allows space, hyphen and underscore.
                    case 3: // filterData = ThaiEngNumber
                        validText = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!validText.Contains(c.ToString()))
                                valid = false;
                        }
                        break;
                    // Letters, digits, space and the punctuation listed in the string.
                    case 4: // filterData = Register
                        validText = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ /,’'.()";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!validText.Contains(c.ToString()))
                                valid = false;
                        }
                        break;
                    // Digits, hyphen and slash: "12/05" passes, while "12.05" fails at the dot.
                    case 5:
                        validText = "0123456789-/";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!validText.Contains(c.ToString()))
                            {
                                valid = false;
                                break;
                            }
                        }
                        break;
                    case 6:
                        foreach (char c in text.ToCharArray())
                        {
                            // Each character is compared by its UTF-16 code; both ranges are
                            // inclusive.
                            if ((c >= 3585) && (c <= 3660))//Thai char
                            {
                                continue;
                            }
                            else if ((c >= 32) && (c <= 122))//EN char
                            {
                                continue;
                            }
                            else
                            {
                                valid = false;
                                break;
                            }
                        }
                        break;
                }

            }
            catch (Exception)
            {
                // Any exception during the scan counts as rejected input.
                valid = false;
            }
            return valid;

        }

        /// <summary>
        /// Static callback for TextProperty: copies the new value into the entry and infoLabel, so
        /// both views show Text whichever one is in the layout.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            KYCReviewTextField control = (KYCReviewTextField)bindable;
            string value = (string)newValue;
            control.textField.Text = value;
            control.infoLabel.Text = value;
        }

        /// <summary>
        /// Static callback for ModeLineColorProperty; it is the only place after construction that
        /// paints the line.
        /// </summary>
        private static void ModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            KYCReviewTextField control = (KYCReviewTextField)bindable;
            Color value = (Color)newValue;
            control.line.BackgroundColor = value;
        }
        /// <summary>
        /// Swaps the editable entry for the read-only infoLabel at the same position, and back.
        /// Turning editing off also removes the tap recognizer, so the placeholder can't be floated
        /// by tapping.
        /// </summary>
        private static void OnIsEditableChanged(BindableObject bindable, object oldValue, object newValue)
        {
            KYCReviewTextField control = (KYCReviewTextField)bindable;
            if ((bool)newValue == false)
            {
                control.GestureRecognizers.Remove(control.tapped);
                control.Children.Remove(control.textField);

                control.Children.Add(control.infoLabel, new Rectangle(0, 24, 1, AutoSize), AbsoluteLayoutFlags.WidthProportional);
                // Read-only height is ExpandedHeight minus 3, 57 with the default values.
                control.HeightRequest = control.ExpandedHeight - 3;
            }
            else
            {
                // Runs only when the value changes from false to true, so the recognizer is added
                // back once. The height is left as it was.
                control.GestureRecognizers.Add(control.tapped);
                control.Children.Remove(control.infoLabel);
                control.Children.Add(control.textField, new Rectangle(0, 24, 1, AutoSize), AbsoluteLayoutFlags.WidthProportional);
            }
        }
    }
}
