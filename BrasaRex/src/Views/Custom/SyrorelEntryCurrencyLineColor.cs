/*
 * A composite text-input control built on a two-column, two-row Grid: an Entry and a Label share
 * the top-left cell, an icon sits in an auto-width right column, and a thin BoxView underline
 * spans the bottom row. Bindable properties forward their values into these child views through
 * static property-changed callbacks. Focus turns the underline yellow and unfocus turns it gray,
 * while setting ModeLineColor to Red turns both the underline and the text red. Each edit passes
 * through TxtBoxData_TextChanged, which restores the old text when the new text breaks MaxLength
 * or the FilterData character rule. Otherwise it mirrors the text into Text and the label and
 * raises TextChanged.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// The constructor reads bindable-property defaults when it builds the child views. Later
    /// changes reach the children only through the propertyChanged callbacks registered below.
    /// </summary>
    public class SyrorelEntryCurrencyLineColor : Grid
    {
        // Customer Color Line
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];

        /// <summary>
        /// Like LineYellow, each of these colors is looked up in Application.Current.Resources when
        /// the instance is created, before the constructor body runs. Each key must already exist
        /// there, or creating the control fails.
        /// </summary>
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];

        public Color LineRed = (Color)Application.Current.Resources["RedColor"];

        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        /// <summary>
        /// The underline sits in the bottom grid row and spans both columns. Its Color is set
        /// directly by the focus handlers, ResetColor, ClearError and the Red branch of
        /// OnModeLineColorChanged.
        /// </summary>
        public BoxView lineColorEntry;

        /// <summary>
        /// Declared as Entry but created as a RefEntry in the constructor. It is public, so outside
        /// code can reach the inner entry directly.
        /// </summary>
        public Entry txtBoxData;

        /// <summary>
        /// Only the entry (3 units from the top) and the icon (20 units from the right) get
        /// non-zero margins; the line and label have none.
        /// </summary>
        Thickness _marginLine = new Thickness(0, 0, 0, 0);
        Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        Thickness _marginEntry = new Thickness(0, 3, 0, 0);
        Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        ///------------------------------- For Event ----------------------------------
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// The sender forwarded with this event, and with Unfocused, is the inner Entry rather than
        /// this control.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;

        public event EventHandler<FocusEventArgs> Unfocused;

        ///------------------------------- For Property ----------------------------------
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(propertyName: "FontFamily", returnType: typeof(string), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: default(string));

        /// <summary>
        /// The default is an empty string, and the callback copies every later value into the inner
        /// entry's Placeholder.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(propertyName: "PlaceHolder", returnType: typeof(string), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: "", propertyChanged: OnPlaceholderChanged);

        /// <summary>
        /// TwoWay by default with Gray as the starting mode. Its callback only reacts to Red, so
        /// Gray and Yellow carry no visual effect of their own. Because a BindableProperty raises
        /// propertyChanged only when the value actually changes, Red shows again only after the
        /// mode has moved away from Red.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(propertyName: "ModeLineColor", returnType: typeof(ColorLineEntry), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: ColorLineEntry.Gray, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnModeLineColorChanged);

        /// <summary>
        /// True shows the editable Entry; false hides it and shows lblData in the same cell, which
        /// displays the last accepted text.
        /// </summary>
        public static readonly BindableProperty IsEnableEntryProperty = BindableProperty.Create(propertyName: "IsEnableEntry", returnType: typeof(bool), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: true, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnIsEnableEntryChanged);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: "Text", returnType: typeof(string), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTextChanged);

        /// <summary>
        /// There is no callback; the value is read on every edit. The default int.MaxValue means no
        /// practical length limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(propertyName: "MaxLength", returnType: typeof(int), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: int.MaxValue, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create(propertyName: "IsVisibleIcon", returnType: typeof(bool), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: true, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnIsVisibleIconChanged);

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(propertyName: "IsVisibleLine", returnType: typeof(bool), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: true, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnIsVisibleLineChanged);

        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(propertyName: "IconImage", returnType: typeof(ImageSource), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: default(ImageSource), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnIconImageChanged);

        /// <summary>
        /// The value is compared against ChecKFilterData members in CHeckFilterData. Zero skips
        /// filtering entirely, and any value not matched by a case accepts all text.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(propertyName: "FilterData", returnType: typeof(int), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default of 50 matches the first row height the constructor hard-codes, since the
        /// callback does not run for the default value.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty = BindableProperty.Create(propertyName: "HeightRequestEntry", returnType: typeof(double), declaringType: typeof(SyrorelEntryCurrencyLineColor), defaultValue: (double)50, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHeightRequestEntryChanged);

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public ImageSource IconImage
        {
            get { return (ImageSource)GetValue(IconImageProperty); }
            set { SetValue(IconImageProperty, value); }
        }

        public bool IsVisibleLine
        {
            get { return (bool)GetValue(IsVisibleLineProperty); }
            set { SetValue(IsVisibleLineProperty, value); }
        }

        public bool IsVisibleIcon
        {
            get { return (bool)GetValue(IsVisibleIconProperty); }
            set { SetValue(IsVisibleIconProperty, value); }
        }

        /// <summary>
        /// Not bindable: the getter and setter read and write the inner entry's Keyboard directly,
        /// so nothing is stored on this control. IsPassword below works the same way.
        /// </summary>
        public Keyboard EntryKeyborad
        {
            get { return txtBoxData.Keyboard; }
            set { txtBoxData.Keyboard = value; }
        }

        public bool IsPassword
        {
            get { return txtBoxData.IsPassword; }
            set { txtBoxData.IsPassword = value; }
        }

        public ColorLineEntry ModeLineColor
        {
            get { return (ColorLineEntry)GetValue(ModeLineColorProperty); }
            set { SetValue(ModeLineColorProperty, value); }
        }

        public bool IsEnableEntry
        {
            get { return (bool)GetValue(IsEnableEntryProperty); }
            set { SetValue(IsEnableEntryProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public int FilterData
        {
            get { return (int)GetValue(FilterDataProperty); }
            set { SetValue(FilterDataProperty, value); }
        }

        public double HeightRequestEntry
        {
            get { return (double)GetValue(HeightRequestEntryProperty); }
            set { SetValue(HeightRequestEntryProperty, value); }
        }

        ///------------------------------- For Init View ----------------------------------
        Image iconImage;
        Label lblData;
        /// <summary>
        /// Set while TxtBoxData_TextChanged runs. Writing Text calls OnTextChanged, which writes
        /// txtBoxData.Text and can raise the entry's TextChanged again; this flag makes that nested
        /// call return at once.
        /// </summary>
        bool _textChanging;

        public SyrorelEntryCurrencyLineColor()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;

            // Top row holds the entry, label and icon; the 1-unit bottom row holds the underline.
            // OnHeightRequestEntryChanged replaces both rows.
            RowDefinitions.Add(new RowDefinition { Height = 50 });
            RowDefinitions.Add(new RowDefinition { Height = 1 });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            lineColorEntry = new BoxView
            {
                Color = LineGray,
                HeightRequest = 1,
                Margin = _marginLine,
                IsVisible = IsVisibleLine,
            };

            iconImage = new Image
            {
                Source = IconImage,
                WidthRequest = 18,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = _marginIcon,
                IsVisible = IsVisibleIcon
            };

            // Initial visibility and placeholder come from the property defaults at construction,
            // visible with an empty placeholder.
            txtBoxData = new RefEntry
            {
                IsVisible = IsEnableEntry,
                Margin = _marginEntry,
                Placeholder = PlaceHolder,
                VerticalOptions = LayoutOptions.CenterAndExpand,
               
            };
            txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBody");

            // Visible only when IsEnableEntry is false. Its text is kept in step with accepted
            // edits in TxtBoxData_TextChanged.
            lblData = new Label
            {
                IsVisible=!IsEnableEntry,
                Margin = _marginLabel,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            txtBoxData.TextChanged += TxtBoxData_TextChanged;

            ///------------------------------- Set Color ----------------------------------
            lblData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            lblData.TextColor = BlackColor;
            txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBody");
            txtBoxData.TextColor = BlackColor;
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;

            // Grid.Children.Add takes the column and then the row, so the entry and label overlap
            // in column 0 of row 0, with the icon in column 1 of row 0.
            Children.Add(txtBoxData, 0, 0);
            Children.Add(lblData, 0, 0);
            Children.Add(iconImage, 1, 0);
            Children.Add(lineColorEntry, 0, 1);
            SetColumnSpan(lineColorEntry, 2);
        }

        /// <summary>
        /// เช็ค Focus ออก
        /// </summary>
        public void ResetColor()
        {
            // Setting the mode to Gray also means a later assignment of Red is a real change and
            // fires the red styling again.
            txtBoxData.TextColor = BlackColor;
            lineColorEntry.Color = LineGray;
            ModeLineColor = ColorLineEntry.Gray;
        }

        public void ClearError()
        {
            // Same three steps as ResetColor, but any exception is caught and ignored.
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineGray;
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Colors are reset before the outer Unfocused event fires, so handlers that set
        /// ModeLineColor to Red, for example after validation, win over the reset.
        /// </summary>
        public void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineGray;
                ModeLineColor = ColorLineEntry.Gray;

                Unfocused?.Invoke(sender, e);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Moving the mode to Yellow clears any red error state the moment the user focuses the
        /// field.
        /// </summary>
        public void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineYellow;
                ModeLineColor = ColorLineEntry.Yellow;

                EntryFocused?.Invoke(sender, e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks length and filter of the typed text and raises the TextChanged event
        /// </summary>
        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-entry guard; see _textChanging.
            if (_textChanging)
            {
                return;
            }

            _textChanging = true;
            string OldTextValue = e.OldTextValue;
            string NewTextValue = e.NewTextValue;

            // Empty or null new text skips both checks, so clearing the field is always accepted.
            // Example: MaxLength 5, text "12345", typing "6" gives "123456", length 6 > 5, so
            // Text, the label and the entry all go back to "12345".
            if (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0)
            {
                if (e.NewTextValue.Length > MaxLength)
                {
                    Text = OldTextValue;
                    lblData.Text = OldTextValue;
                    ((Entry)sender).Text = OldTextValue;
                    _textChanging = false;
                    return;
                }
            }

            // A rejected edit is rolled back the same way as an over-length one; the outer
            // TextChanged event is not raised for rejected edits.
            if (FilterData != 0 && !string.IsNullOrEmpty(NewTextValue))
            {
                if (!CHeckFilterData(FilterData, NewTextValue))
                {
                    Text = OldTextValue;
                    lblData.Text = OldTextValue;
                    ((Entry)sender).Text = OldTextValue;
                    _textChanging = false;
                    return;
                }
            }

            // Accepted text is copied into the bindable Text, which pushes it back into the entry
            // through OnTextChanged, and into the label shown in read-only mode.
            Text = NewTextValue;
            lblData.Text = NewTextValue;
            lblData.VerticalTextAlignment = TextAlignment.Start;
            lblData.VerticalTextAlignment = TextAlignment.Center;
            // The event is raised with this control as sender and fresh arguments holding the old
            // and new text.
            TextChanged?.Invoke(this, new TextChangedEventArgs(OldTextValue, NewTextValue));
            _textChanging = false;
        }

        /// <summary>
        /// Checks the characters allowed in the Entry
        /// </summary>
        private bool CHeckFilterData(int modeFilter, string text)
        {


            char[] textArray;
            string filterText;
            bool result = true;
            try
            {
                // Each branch checks every character against an allowed list. One miss sets result
                // to false, and the loop keeps going without changing it back. Example with
                // Number: "12a" fails on 'a'.
                switch (modeFilter)
                {
                    case (int)ChecKFilterData.Number:
                        filterText = "0123456789";
                        textArray = text.ToCharArray();
                        foreach (var item in textArray)
                        {
                            if (!filterText.Contains(item.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    case (int)ChecKFilterData.NumberAndText:
                        filterText = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        textArray = text.ToCharArray();
                        foreach (var item in textArray)
                        {
                            if (!filterText.Contains(item.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    // Digits, dots and commas are allowed, with at most one dot and any number of
                    // commas. Example: "1.2.3" splits into three parts, which is more than 2, so
                    // it returns false at once; "1,234.5" passes.
                    case (int)ChecKFilterData.NumberDot:
                        filterText = "0123456789.,";

                        if (text.Split('.').Length > 2)
                        {
                            return false;
                        }
                        textArray = text.ToCharArray();
                        foreach (var item in textArray)
                        {
                            if (!filterText.Contains(item.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    // These two modes only assign filterText and never clear result, so they
                    // accept any text.
                    case (int)ChecKFilterData.NumberAndDash:
                        filterText = "";
                        break;
                    case (int)ChecKFilterData.NumberAndDashAndDot:
                        filterText = "";
                        break;
                    // A fixed list of allowed characters, including digits, Latin letters, space,
                    // dash and underscore.
                    case (int)ChecKFilterData.AllNoSpecialText:
                        filterText = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        textArray = text.ToCharArray();
                        foreach (var item in textArray)
                        {
                            if (!filterText.Contains(item.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception during checking counts as a failed filter, so the edit is rolled
                // back.
                result = false;
            }
            return result;
        }

        ///------------------------------- For Property Changing ----------------------------------
        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            string text = (string)newValue;
            control.txtBoxData.Placeholder = text;
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Runs both for outside assignments to Text and for the handler's own writes. Writing
            // the entry is what can fire TxtBoxData_TextChanged again, and that nested call is
            // guarded by _textChanging.
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            string text = (string)newValue;
            control.txtBoxData.Text = text;
        }

        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            ColorLineEntry color = (ColorLineEntry)newValue;
            // Only Red changes colors here. Gray and Yellow rely on the callers that set them to
            // have already recolored the line and text.
            if (color == ColorLineEntry.Red)
            {
                control.lineColorEntry.Color = control.LineRed;
                control.txtBoxData.TextColor = control.LineRed;
            }
        }

        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            bool value = (bool)newValue;
            // The entry and label always hold opposite visibility, so exactly one occupies the
            // shared cell.
            control.txtBoxData.IsVisible = value;
            control.lblData.IsVisible = !value;
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            bool value = (bool)newValue;
            control.iconImage.IsVisible = value;
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            bool value = (bool)newValue;
            control.lineColorEntry.IsVisible = value;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            Style style = (Style)newValue;
            control.txtBoxData.Style = style;
        }

        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            double valueRequest = (double)newValue;
            // Both rows are rebuilt rather than only the first being edited. The 1-unit underline
            // row must be added back second to stay below the input.
            control.RowDefinitions.Clear();
            control.RowDefinitions.Add(new RowDefinition { Height = valueRequest });
            control.RowDefinitions.Add(new RowDefinition { Height = 1 });
            control.txtBoxData.HeightRequest = valueRequest;
            control.lblData.HeightRequest = valueRequest;
        }

        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryCurrencyLineColor control = (SyrorelEntryCurrencyLineColor)bindable;
            ImageSource iconImage = (ImageSource)newValue;
            // A null source is passed through and leaves the icon empty; its visibility is
            // controlled separately by IsVisibleIcon.
            control.iconImage.Source = iconImage;
        }

    }
}
