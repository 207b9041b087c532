/*
 * Builds a text input from a Grid: the top row stacks a spacer BoxView, a placeholder Label and an
 * Editor in one cell, with an underline BoxView and an error Label in the rows below. Tapping the
 * control animates the placeholder down to font size 12 and the spacer from 36 to 60, then shows
 * and focuses the editor; losing focus with empty text reverses this. Text arrives through the
 * bindable Text property (OnTextChanged calls ValidateTextChanged) or through the editor's
 * TextChanged, which is hooked only once ValidationContext is set. Both paths apply the FilterData
 * allowlist, run the ValidatableObject's Validate after a 300 ms delay and raise TextChanged. The
 * underline colour is driven only through ModeLineColor, which reflects focus and the cached
 * isValid result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.ViewModels.Validations;
using Xamarin.Forms;
namespace BrasaRex.Views.TransferSwift
{
    /// <summary>
    /// The control's own Text, placeholder and colour properties are the BindingContext for its
    /// child views, so setting any of these bindable properties updates the children through
    /// bindings set in the constructor.
    /// </summary>
    public class SwiftTextEditor : Grid
    {
        /// <summary>
        /// Bound to the placeholder label's FontFamily in the constructor.
        /// </summary>
        public static readonly BindableProperty PlaceHolderFontFamilyProperty = BindableProperty.Create(
            propertyName: "PlaceHolderFontFamily",
            returnType: typeof(string),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Bound only to the message label's font family; the editor's font comes from the
        /// Style-Swift-Editor-17 resource style.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            propertyName: "FontFamily",
            returnType: typeof(string),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
        static Color defaultPlaceHolderLineColor = Color.FromHex("#B2B2B2");
        /// <summary>
        /// Bound to the placeholder label's text colour.
        /// </summary>
        public static readonly BindableProperty PlaceHolderColorProperty = BindableProperty.Create(
            propertyName: "PlaceHolderColor",
            returnType: typeof(Color),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: defaultPlaceHolderLineColor,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Read only when ValidationContext is assigned; if true at that moment, an
        /// IsNotNullOrEmptyRule is appended to the object's Validations.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
            propertyName: "IsRequired",
            returnType: typeof(bool),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            propertyName: "PlaceHolder",
            returnType: typeof(string),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The placeholder's resting font size: HidePlaceHolder animates from this value down to 12
        /// and ShowPlaceHolder animates back up to it.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            propertyName: "FontSize",
            returnType: typeof(double),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: 20.0,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Each change runs OnTextChanged, which passes the old and new strings to
        /// ValidateTextChanged for filtering and validation.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            declaringType: typeof(SwiftTextEditor),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextChanged);
        /// <summary>
        /// Zero turns filtering off; any other value is matched against FilterDataMode members cast
        /// to int in CheckFilterData, and a value that matches none lets all text through.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(
            propertyName: "FilterData",
            returnType: typeof(int),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);
        static Color defaultNormalLineColor = Color.FromHex("#DDD5D5");
        public static readonly BindableProperty NormalLineColorProperty = BindableProperty.Create(
            propertyName: "NormalLineColor",
            returnType: typeof(Color),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: defaultNormalLineColor,
            defaultBindingMode: BindingMode.OneWay);
        static Color defaultFocusLineColor = Color.FromHex("#F9CD00");
        public static readonly BindableProperty FocusLineColorProperty = BindableProperty.Create(
            propertyName: "FocusLineColor",
            returnType: typeof(Color),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: defaultFocusLineColor,
            defaultBindingMode: BindingMode.OneWay);
        static Color defaultErrorLineColor = Color.FromHex("#F62529");
        public static readonly BindableProperty ErrorLineColorProperty = BindableProperty.Create(
            propertyName: "ErrorLineColor",
            returnType: typeof(Color),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: defaultErrorLineColor,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Bound to the editor's Keyboard, but a change to IsPassword overwrites the editor's
        /// keyboard with Keyboard.Default.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
            propertyName: "Keyboard",
            returnType: typeof(Keyboard),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: Keyboard.Text,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Assigning this runs the constructor's PropertyChanged handler, which rebinds the editor
        /// to ValidationContext.Value and hooks validation results into the underline and message
        /// label.
        /// </summary>
        public static readonly BindableProperty ValidationContextProperty = BindableProperty.Create(
            propertyName: "ValidationContextProperty",
            returnType: typeof(object),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Its change handler only resets the editor's keyboard to Keyboard.Default.
        /// </summary>
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
           propertyName: "IsPasswordProperty",
           returnType: typeof(bool),
           declaringType: typeof(SwiftTextEditor),
           defaultValue: default(bool),
           defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Bound to the editor's MaxLength; the int.MaxValue default leaves input length unlimited.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
            propertyName: "MaxLength",
            returnType: typeof(int),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: int.MaxValue,
            defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty EditorTypeProperty = BindableProperty.Create(
            propertyName: "EditorType",
            returnType: typeof(int),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Created as a NoPaddingEditor and kept hidden until HidePlaceHolder makes it visible.
        /// </summary>
        public Editor textField;

        public Label placeHolder;
        /// <summary>
        /// True while a delayed validation is pending; text changes in that window skip starting
        /// their own validation but still raise TextChanged.
        /// </summary>
        public bool isValidating = false;
        public BoxView line;
        public BoxView expandBox;
        /// <summary>
        /// Looked up in the application resources when the control is constructed, so these
        /// resource keys must already exist at that point.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        /// <summary>
        /// End points of the spacer animation; expandBox starts at 36, matching CollapsedHeight.
        /// </summary>
        public double ExpandedHeight = 60;
        public double CollapsedHeight = 36;
        /// <summary>
        /// The underline's actual colour: its change callback copies every new value to
        /// line.BackgroundColor. The default is read from application resources when the type is
        /// first initialised.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(
            propertyName: "ModeLineColor",
            returnType: typeof(Color),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: (Color)Application.Current.Resources["LightGrayColor"],
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ModeLineColorChanged);

        /// <summary>
        /// Forwarded to the editor's IsEnabled, and also checked by the tap gesture so a disabled
        /// control never expands.
        /// </summary>
        public static readonly BindableProperty IsEntryEnabledProperty = BindableProperty.Create(
            propertyName: "IsEntryEnabled",
            returnType: typeof(bool),
            declaringType: typeof(SwiftTextEditor),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsEntryEnabledChanged);
        /// <summary>
        /// Raised only after the filter accepts the new text and, when validation runs, only after
        /// it finishes, carrying the old and new strings from the triggering change.
        /// </summary>
        public event EventHandler<Xamarin.Forms.TextChangedEventArgs> TextChanged;
        public event EventHandler<Xamarin.Forms.FocusEventArgs> EditorFocused;
        public event EventHandler<Xamarin.Forms.FocusEventArgs> UnFocused;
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
        public int EditorType
        {
            get => (int)GetValue(EditorTypeProperty);
            set => SetValue(EditorTypeProperty, value);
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
        /// <summary>
        /// Last result from ValidatableObject, starting as true; the focus handlers read it so an
        /// invalid field keeps the error colour whether focused or not.
        /// </summary>
        bool isValid = true;
        public SwiftTextEditor()
        {
            // Row 0 stacks the height box, the placeholder and the editor in one cell. Row 1 holds
            // the underline, row 2 the validation message.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // All three rows size to content, and with zero spacing the underline sits directly
            // under the tallest child of row 0.
            RowSpacing = 0;
            placeHolder = new Label();
            // With this control as BindingContext, the bindings below track the control's own
            // bindable properties by name.
            placeHolder.BindingContext = this;
            placeHolder.VerticalTextAlignment = TextAlignment.Center;
            placeHolder.SetBinding(Label.TextColorProperty, new Binding("PlaceHolderColor"));
            placeHolder.SetBinding(Label.TextProperty, new Binding("PlaceHolder"));
            placeHolder.SetBinding(Label.FontSizeProperty, new Binding("FontSize"));
            placeHolder.SetBinding(Label.FontFamilyProperty, new Binding(nameof(PlaceHolderFontFamily)));
            placeHolder.VerticalOptions = LayoutOptions.Start;
            line = new BoxView
            {
                HeightRequest = 1,
            };
            // Only the starting colour; later underline changes go through ModeLineColor and its
            // change callback.
            line.BackgroundColor = NormalLineColor;
            // Because the spacer shares row 0 with the placeholder and editor, its height sets
            // that row's minimum; growing it from 36 to 60 pushes the underline down to make room
            // for the editor.
            expandBox = new BoxView
            {
                HeightRequest = 36,
            };
            Label messageLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 12,
                IsVisible = false,
            };
            messageLabel.BindingContext = this;
            // Follows the control's Text until a validation result writes error text directly into
            // this label.
            messageLabel.SetBinding(Label.TextProperty, new Binding("Text"));
            messageLabel.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily)));
            messageLabel.HeightRequest = 20;
            // The control's requested height grows or shrinks by the label's 20 each time the
            // message label is shown or hidden.
            messageLabel.PropertyChanged += (sender, e) =>
            {
                // Uses the rendered Height, not HeightRequest: a control 97 tall becomes 117 when
                // the message appears and drops back by 20 when it is hidden.
                if (e.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (messageLabel.IsVisible)
                        HeightRequest = Height + 20;
                    else
                        HeightRequest = Height - 20;
                }
            };
            textField = new Custom.NoPaddingEditor
            {
                IsVisible = false,
            };
            textField.BindingContext = this;
            // The editor's font and look come from this application style, which must exist in the
            // resources.
            textField.Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Swift-Editor-17"];

            // The editor's text is first bound two-way to this control's Text; assigning
            // ValidationContext later replaces this binding with one to ValidationContext.Value.
            textField.SetBinding(Editor.TextProperty, new Binding("Text", BindingMode.TwoWay)); textField.SetBinding(Editor.MaxLengthProperty, new Binding("MaxLength"));
            textField.SetBinding(Editor.KeyboardProperty, new Binding("Keyboard"));
            // The 27 top margin keeps the editor below the top of the shared cell where the
            // placeholder sits; the platforms differ only in the left inset, 0 on Android and -5
            // elsewhere.
            textField.Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 27, 0, 13) : new Thickness(-5, 27, 0, 13);
            textField.HorizontalOptions = LayoutOptions.FillAndExpand;
            textField.VerticalOptions = LayoutOptions.Start;
            // The editor grows with its text, so row 0 can become taller than the spacer's 60.
            textField.AutoSize = EditorAutoSizeOption.TextChanges;
            textField.Focused += TextField_Focused;
            textField.Unfocused += TextField_Unfocused;
            // Children added later draw on top, so in the shared cell the editor covers the
            // placeholder and the placeholder covers the spacer.
            Children.Add(expandBox, 0, 0);
            Children.Add(placeHolder, 0, 0);
            Children.Add(textField, 0, 0);
            Children.Add(line, 0, 1);
            Children.Add(messageLabel, 0, 2);
            TapGestureRecognizer gesture = new TapGestureRecognizer();
            gesture.Tapped += (sender, e) =>
            {
                // A placeholder already at font size 12 means it is shrunk, so repeat taps do not
                // restart the hide animation.
                if (!IsEntryEnabled || placeHolder.FontSize == 12)
                    return;
                HidePlaceHolder(placeHolder, textField, expandBox);
            };
            GestureRecognizers.Add(gesture);
            // Reacts to three property changes: ValidationContext, NormalLineColor and IsPassword.
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == SwiftTextEditor.ValidationContextProperty.PropertyName)
                {
                    // A null context fails this type test too, so clearing ValidationContext also
                    // throws.
                    if (!(ValidationContext is ValidatableObject))
                        throw new Exception("Incorrect object type. object isn't implement ValidatableObject");
                    var obj = ValidationContext as ValidatableObject;
                    // The path is resolved against this control, so the editor now reads and
                    // writes the context object's Value directly instead of the control's Text.
                    textField.SetBinding(Editor.TextProperty, new Binding("ValidationContext.Value", BindingMode.TwoWay));
                    // Removing the handler first means repeated assignments leave only one
                    // TextField_TextChanged subscription on the editor.
                    textField.TextChanged -= TextField_TextChanged;
                    textField.TextChanged += TextField_TextChanged;
                    // Each assignment made while IsRequired is true appends one more rule to the
                    // object's Validations.
                    if (IsRequired)
                    {
                        obj.Validations.Add(new IsNotNullOrEmptyRule());
                    }
                    obj.PropertyChanged += (s, ev) =>
                    {
                        // Only IsValid notifications matter here; the result is cached in isValid
                        // for the focus handlers.
                        if (ev.PropertyName == "IsValid")
                        {
                            isValid = obj.IsValid;
                            if (!obj.IsValid)
                            {

                                ModeLineColor = ErrorLineColor;
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 20));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                                // Shows only the first error; FirstOrDefault yields null when the
                                // list is empty.
                                messageLabel.Text = obj.Errors.FirstOrDefault();
                                messageLabel.IsVisible = true;
                            }
                            else
                            {
                                // On becoming valid, the underline returns to the focus or normal
                                // colour, depending on whether the editor currently has focus.
                                ModeLineColor = textField.IsFocused ? FocusLineColor : NormalLineColor;
                                messageLabel.Text = "";
                                messageLabel.IsVisible = false;
                                AbsoluteLayout.SetLayoutBounds(messageLabel, new Rectangle(0, 60, 1, 0));
                                AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.WidthProportional);
                            }
                        }
                    };
                }
                else if (e.PropertyName == SwiftTextEditor.NormalLineColorProperty.PropertyName)
                {
                    // A new NormalLineColor is applied at once, replacing the current colour even
                    // while focused or in error.
                    ModeLineColor = NormalLineColor;
                }
                else if (e.PropertyName == SwiftTextEditor.IsPasswordProperty.PropertyName)
                {
                    textField.Keyboard = Keyboard.Default;
                }
            };
        }
        /// <summary>
        /// The underline colour is updated and UnFocused is raised before the check, so listeners
        /// are notified whether or not the placeholder returns.
        /// </summary>
        void TextField_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ModeLineColor = !isValid ? ErrorLineColor : NormalLineColor;
            UnFocused?.Invoke(sender, e);
            // The placeholder only grows back when the editor is empty; with text present it stays
            // shrunk above the text.
            if (!String.IsNullOrEmpty(textField.Text))
                return;
            ShowPlaceHolder(placeHolder, textField, expandBox);
        }
        void TextField_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // The error colour takes precedence over the focus colour while the last validation
            // failed.
            ModeLineColor = !isValid ? ErrorLineColor : FocusLineColor;
            EditorFocused?.Invoke(sender, e);
        }
        /// <summary>
        /// Runs only after ValidationContext is assigned. A rejected change writes oldValue back,
        /// which raises this handler again with the previous text as the new value. For example,
        /// with the NUMBER filter, "12" becoming "12a" is rejected and the editor goes back to
        /// "12".
        /// </summary>
        async void TextField_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            string newValue = e.NewTextValue;
            string oldValue = e.OldTextValue;
            if (FilterData != 0 && !String.IsNullOrEmpty(newValue) && !CheckFilterData(FilterData, newValue))
            {
                textField.Text = oldValue;
                return;
            }
            else
            {
                textField.Text = newValue;
            }
            // Text that arrives while the editor is not focused, such as a value set from the
            // model, shrinks the placeholder without animation so it does not overlap the text.
            if (!textField.IsFocused && !String.IsNullOrEmpty(textField.Text))
            {
                HidePlaceHolder(placeHolder, textField, expandBox, false);
            }
            // The 300 ms delay groups quick typing: a key pressed within that window finds
            // isValidating true and starts no validation of its own.
            if (ValidationContext != null && ValidationContext is ValidatableObject vobj && !isValidating)
            {
                isValidating = true;
                await Task.Delay(300);
                isValid = await vobj.Validate();
                isValidating = false;
            }
            // Raised after the awaited validation, so listeners hear of a change about 300 ms
            // later whenever validation runs.
            TextChanged?.Invoke(this, new Xamarin.Forms.TextChangedEventArgs(oldValue, newValue));
        }

        /// <summary>
        /// Called from the Text property's change callback. It writes the accepted or restored
        /// value to both Text and the editor; writing the old value back to Text on rejection runs
        /// the callback again with that value.
        /// </summary>
        async void ValidateTextChanged(string newValue, string oldValue)
        {
            if (FilterData != 0 && !String.IsNullOrEmpty(newValue) && !CheckFilterData(FilterData, newValue))
            {
                Text = oldValue;
                textField.Text = oldValue;
                return;
            }
            else
            {
                Text = newValue;
                textField.Text = newValue;
            }
            // As in TextField_TextChanged, text set while unfocused snaps the placeholder to its
            // small state.
            if (!textField.IsFocused && !String.IsNullOrEmpty(textField.Text))
            {
                HidePlaceHolder(placeHolder, textField, expandBox, false);
            }
            if (ValidationContext != null && ValidationContext is ValidatableObject vobj && !isValidating)
            {
                isValidating = true;
                await Task.Delay(300);
                isValid = await vobj.Validate();
                isValidating = false;
            }
            TextChanged?.Invoke(this, new Xamarin.Forms.TextChangedEventArgs(oldValue, newValue));
        }
        /// <summary>
        /// The animated path runs for 200 ms at a 16 ms rate, scaling the placeholder from FontSize
        /// to 12 while growing the spacer from 36 to 60. When it finishes, the editor is shown and,
        /// after 100 ms, focused. The non-animated path jumps to the end values and shows the
        /// editor without focusing it. Exceptions are caught and dropped.
        /// </summary>
        void HidePlaceHolder(Label placeHolder, Editor editor, BoxView expandBox, bool isAnimated = true)
        {
            try
            {
                double toScale = 12;
                if (isAnimated)
                {
                    var animation = new Animation(v => placeHolder.FontSize = v, FontSize, toScale, null, null);
                    animation.Add(0, 1, new Animation(h => expandBox.HeightRequest = h, CollapsedHeight, ExpandedHeight));
                    animation.Commit(this, "HidePlaceHolder", 16, 200, null, async (double v, bool b) =>
                    {
                        editor.IsVisible = true;
                        await Task.Delay(100);
                        editor.Focus();
                    });
                }
                else
                {
                    placeHolder.FontSize = toScale;
                    expandBox.HeightRequest = ExpandedHeight; 
                    editor.IsVisible = true;
                }

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Reverses HidePlaceHolder over 250 ms: the font grows from 12 back to FontSize, the
        /// spacer shrinks from 60 to 36, and the editor is hidden only when the animation
        /// completes.
        /// </summary>
        void ShowPlaceHolder(Label placeHolder, Editor editor, BoxView expandBox)
        {
            try
            {
                double toScale = FontSize;
                var animation = new Animation(v => placeHolder.FontSize = v, 12, toScale, null, null);
                animation.Add(0, 1, new Animation(h => expandBox.HeightRequest = h, ExpandedHeight, CollapsedHeight));
                animation.Commit(this, "ShowPlaceHolder", 16, 250, null, async (double v, bool b) =>
                {
                    editor.IsVisible = false;
                });
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Returns true only when every character of text appears in the mode's allowlist string; a
        /// mode with no matching case leaves the result true. For example, NUMBER accepts "2024"
        /// but rejects "20a4" at the 'a'. Empty text passes because the loop never runs.
        /// </summary>
        bool CheckFilterData(int modeFilter, String text)
        {
            bool IsValid = true;
            try
            {
                // This local string shadows the FilterData property inside the method.
                String FilterData = "";
                switch (modeFilter)
                {
                    case (int)FilterDataMode.NUMBER:
                        {
                            FilterData = "0123456789";
                            foreach (char c in text.ToCharArray())
                            {
                                if (!FilterData.Contains(c.ToString()))
                                    IsValid = false;
                            }
                            break;
                        }
                    case (int)FilterDataMode.NORMAL:
                        {
                            // Digits and ASCII letters only, so spaces and punctuation fail.
                            FilterData = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                            foreach (char c in text.ToCharArray())
                            {
                                if (!FilterData.Contains(c.ToString()))
                                    IsValid = false;
                            }
                            break;
                        }
                    case (int)FilterDataMode.THAI_ENGLISH_NUMBER:
                        {
                            FilterData = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                            foreach (char c in text.ToCharArray())
                            {
                                if (!FilterData.Contains(c.ToString()))
                                    IsValid = false;
                            }
                            break;
                        }
                    case (int)FilterDataMode.THAI_ENGLISH_NUMBER_ADD:
                        {
                            // Digits, ASCII letters, space and the punctuation listed at the end
                            // of the string.
                            FilterData = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ /,’'.()-";
                            foreach (char c in text.ToCharArray())
                            {
                                if (!FilterData.Contains(c.ToString()))
                                    IsValid = false;
                            }
                            break;
                        }

                }
            }
            catch (Exception e)
            {
                // Any exception during the check counts as rejection, so the caller restores the
                // previous text.
                IsValid = false;
            }
            return IsValid;
        }
        /// <summary>
        /// Both values go through as-casts, so a null Text arrives here as a null string.
        /// </summary>
        static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftTextEditor editor = (SwiftTextEditor)bindable;
            String newItem = newValue as String;
            String oldItem = oldValue as String;
            editor.ValidateTextChanged(newItem, oldItem);
        }
        /// <summary>
        /// The only place the underline's colour changes after construction, so setting
        /// ModeLineColor is how every focus and validation state is shown.
        /// </summary>
        static void ModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftTextEditor editor = (SwiftTextEditor)bindable;
            Color color = (Color)newValue;
            editor.line.BackgroundColor = color;
        }

        /// <summary>
        /// The editor's enabled state follows this property; the control itself stays tappable, but
        /// the tap handler checks the same flag.
        /// </summary>
        static void IsEntryEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftTextEditor editor = (SwiftTextEditor)bindable;
            bool value = (bool)newValue;
            editor.textField.IsEnabled = value;
        }
    }
}
