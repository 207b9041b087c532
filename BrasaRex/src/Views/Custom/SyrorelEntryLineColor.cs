/*
 * Builds an underlined text input on a Grid: an Entry and a read-only Label share the top-left
 * cell, an optional icon sits to their right, and a one-unit BoxView line runs under both.
 * Bindable properties push new values into these child views through static change callbacks. The
 * entry's TextChanged handler works the other way: it checks MaxLength and FilterData, then copies
 * accepted text into Text and the label. Focus, unfocus, ModeLineColor, ShowErrorCommand and the
 * reset methods all repaint the line and the entry text, so whichever of them runs last decides
 * the colours. A caption row is inserted above everything on first use, and the row rebuilds keep
 * room for it.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BrasaRex.Constants;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// IsEnableEntry decides whether the entry or the label is shown. The label only displays the
    /// same text and is never edited directly.
    /// </summary>
    public class SyrorelEntryLineColor : Grid
    {
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(SyrorelEntryLineColor), defaultValue: null, BindingMode.OneWay);
        /// <summary>
        /// Setting a mode repaints through OnModeLineColorChanged. Setting the value it already
        /// holds fires no callback, which is why the colour methods below also paint directly.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create("ModeLineColor", typeof(ColorLineEntry), typeof(SyrorelEntryLineColor), defaultValue: ColorLineEntry.Gray, BindingMode.TwoWay, propertyChanged: OnModeLineColorChanged);
        /// <summary>
        /// True shows the editable entry; false hides it and shows lblData in its place.
        /// </summary>
        public static readonly BindableProperty IsEnableEntryProperty = BindableProperty.Create("IsEnableEntry", typeof(bool), typeof(SyrorelEntryLineColor), defaultValue: true, BindingMode.TwoWay, propertyChanged: OnIsEnableEntryChanged);
        /// <summary>
        /// A change is pushed into the entry, and the entry's TextChanged handler may then write
        /// Text back, for example to undo a value longer than MaxLength.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SyrorelEntryLineColor), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnTextChanged);
        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create("LabelColor", typeof(Color), typeof(SyrorelEntryLineColor), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnLabelColorChanged);
        /// <summary>
        /// int.MaxValue sets no practical limit. The limit is enforced only in
        /// TxtBoxData_TextChanged, by reverting the text, and not by the entry itself.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(SyrorelEntryLineColor), defaultValue: int.MaxValue, BindingMode.TwoWay);
        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create("IsVisibleIcon", typeof(bool), typeof(SyrorelEntryLineColor), defaultValue: true, BindingMode.TwoWay, propertyChanged: OnIsVisibleIconChanged);
        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create("IsVisibleLine", typeof(bool), typeof(SyrorelEntryLineColor), defaultValue: true, BindingMode.TwoWay, propertyChanged: OnIsVisibleLineChanged);
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create("IconImage", typeof(ImageSource), typeof(SyrorelEntryLineColor), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnIconImageChanged);

        
        /// <summary>
        /// 0 turns filtering off; any other value picks a character set in CHeckFilterData.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create("FilterData", typeof(int), typeof(SyrorelEntryLineColor), defaultValue: 0, BindingMode.TwoWay);
        /// <summary>
        /// The default of 50 matches the row built in the constructor. Changing it rebuilds all
        /// rows.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty = BindableProperty.Create("HeightRequestEntry", typeof(double), typeof(SyrorelEntryLineColor), defaultValue: 50.0, BindingMode.TwoWay, propertyChanged: OnHeightRequestEntryChanged);
        /// <summary>
        /// Forwarded to the entry's Placeholder on change. The Placeholder property below also
        /// writes here.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder", typeof(string), typeof(SyrorelEntryLineColor), defaultValue: "", BindingMode.OneWay, propertyChanged: OnPlaceholderChanged);
        public static readonly BindableProperty EntryAutomationIdProperty = BindableProperty.Create("EntryAutomationId", typeof(string), typeof(SyrorelEntryLineColor), "", BindingMode.OneWay, propertyChanged: OnEntryAutomationIdPropertyChanged);
        public static readonly BindableProperty LabelAutomationIdProperty = BindableProperty.Create("LabelAutomationId", typeof(string), typeof(SyrorelEntryLineColor), "", BindingMode.OneWay, propertyChanged: OnLabelAutomationIdPropertyChanged);
        /// <summary>
        /// With OneWayToSource, the control creates the command in its constructor and the binding
        /// hands it out to the source, which then executes it with a bool.
        /// </summary>
        public static readonly BindableProperty ShowErrorCommandProperty = BindableProperty.Create("ShowErrorCommand", typeof(ICommand), typeof(SyrorelEntryLineColor), null, BindingMode.OneWayToSource);
        /// <summary>
        /// Extra space between the entry row and the line. It is added to the line row's height and
        /// becomes the line's top margin.
        /// </summary>
        public static readonly BindableProperty LineTopMarginProperty = BindableProperty.Create("LineTopMargin", typeof(double), typeof(SyrorelEntryLineColor), 0.0, BindingMode.TwoWay, propertyChanged: OnLineTopMarginPropertyChanged);
        public static readonly BindableProperty IconImageAutomationIdProperty = BindableProperty.Create("IconImageAutomationId", typeof(string), typeof(SyrorelEntryLineColor), "", BindingMode.TwoWay, propertyChanged: OnIconImageAutomationIdChanged);

        
        /// <summary>
        /// These are read from application resources each time an instance is built, so the keys
        /// must exist in Application.Current.Resources beforehand; a missing key makes construction
        /// fail.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        /// <summary>
        /// The child views are public, but changes made to them from outside are overwritten the
        /// next time the matching bindable property or a focus event runs.
        /// </summary>
        public BoxView lineColorEntry;
        public Entry txtBoxData;
        public Image iconImage;
        public Label lblData;
        /// <summary>
        /// These margins are read only in the constructor. Later line margins come from
        /// LineTopMargin.
        /// </summary>
        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);
        /// <summary>
        /// Set while TxtBoxData_TextChanged writes text back, so the nested TextChanged events
        /// raised by those writes return at once.
        /// </summary>
        bool _textChanging;

        /// <summary>
        /// Raised only for accepted text, with this control as the sender rather than the inner
        /// entry.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// EntryFocused and Unfocused are raised after the colours change, with the entry as
        /// sender.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> Unfocused;

        public SyrorelEntryLineColor()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;

            // Row 0 holds the entry, label and icon, and row 1 holds the underline. Column 0
            // stretches and column 1 sizes to fit the icon.
            RowDefinitions.Add(new RowDefinition { Height = 50 });
            RowDefinitions.Add(new RowDefinition { Height = 1 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            #region Line Color
            // Property values read here are still their defaults, since nothing can be set before
            // the constructor returns; later values arrive through the change callbacks.
            lineColorEntry = new BoxView
            {
                Color = LineGray,
                HeightRequest = 1,
                Margin = _marginLine,
                IsVisible = IsVisibleLine,
            };
            #endregion

            #region Image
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
            #endregion

            #region Entry
            // With the default IsEnableEntry of true, the entry starts visible and the label
            // starts hidden.
            txtBoxData = new RefEntry
            {
                IsVisible = IsEnableEntry,
                Placeholder = PlaceHolder,
                VerticalOptions = LayoutOptions.Fill,
                Margin = _marginEntry,
            };
            txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBody");
            #endregion

            #region Label
            lblData = new Label
            {
                IsVisible = !IsEnableEntry,
                Margin = _marginLabel,
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
            };
            #endregion Label

            #region Setting
            // Every text change on the entry, whether typed or pushed from Text, goes through the
            // length and filter checks in this handler.
            txtBoxData.TextChanged += TxtBoxData_TextChanged;
            lblData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            lblData.TextColor = BlackColor;

            txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBody");
            // Focus, unfocus and ClearError also write BlackColor back to the entry, which
            // overrides any TextColor value.
            txtBoxData.TextColor = BlackColor;
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;
            #endregion

            #region Add Children
            // The entry and label share cell (0,0), and only one of them is visible at a time.
            Children.Add(txtBoxData, 0, 0);
            Children.Add(lblData, 0, 0);
            Children.Add(iconImage, 1, 0);
            Children.Add(lineColorEntry, 0, 1);

            // Spanning both columns makes the line run under the icon as well.
            SetColumnSpan(lineColorEntry, 2);
            #endregion

            InitializeCommand();
        }

        private void InitializeCommand()
        {
            // A true parameter paints the line and entry text red without changing ModeLineColor.
            // False calls ClearError, and any non-bool parameter does nothing.
            ShowErrorCommand = new Command((showErrorValue) =>
            {
                if (showErrorValue is bool)
                {
                    var isShowError = (bool)showErrorValue;
                    if (isShowError)
                    {
                        lineColorEntry.Color = LineRed;
                        txtBoxData.TextColor = LineRed;
                    }
                    else
                    {
                        this.ClearError();
                    }
                }
            });
        }

        #region Property

        /// <summary>
        /// Placeholder under the spelling Xamarin's Entry uses; sets the same entry placeholder as
        /// PlaceHolder.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(SyrorelEntryLineColor), null,
            propertyChanged: (b, o, n) => ((SyrorelEntryLineColor)b).PlaceHolder = (string)n);
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Caption shown above the field. The caption row is added the first time a caption is
        /// set, so controls without one keep their two-row layout.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(string), typeof(SyrorelEntryLineColor), null,
            propertyChanged: (b, o, n) => ((SyrorelEntryLineColor)b).Caption.Text = (string)n);
        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Changing this, like LabelText, FontSizeLabel or StyleLabel, goes through Caption, so it
        /// adds the caption row even when no caption text has been set.
        /// </summary>
        public static readonly BindableProperty TextColorLabelProperty = BindableProperty.Create("TextColorLabel", typeof(Color), typeof(SyrorelEntryLineColor), Color.Default,
            propertyChanged: (b, o, n) => ((SyrorelEntryLineColor)b).Caption.TextColor = (Color)n);
        public Color TextColorLabel
        {
            get { return (Color)GetValue(TextColorLabelProperty); }
            set { SetValue(TextColorLabelProperty, value); }
        }

        /// <summary>
        /// The callback does not fire for the default of -1, so the caption keeps its own font size
        /// until a value is set.
        /// </summary>
        public static readonly BindableProperty FontSizeLabelProperty = BindableProperty.Create("FontSizeLabel", typeof(double), typeof(SyrorelEntryLineColor), -1d,
            propertyChanged: (b, o, n) => ((SyrorelEntryLineColor)b).Caption.FontSize = (double)n);
        public double FontSizeLabel
        {
            get { return (double)GetValue(FontSizeLabelProperty); }
            set { SetValue(FontSizeLabelProperty, value); }
        }

        /// <summary>
        /// Style of the caption; a style made for another view type is not applied.
        /// </summary>
        public static readonly BindableProperty StyleLabelProperty = BindableProperty.Create("StyleLabel", typeof(Style), typeof(SyrorelEntryLineColor), null,
            propertyChanged: (b, o, n) =>
            {
                // TargetType.IsAssignableFrom(typeof(Label)) is true for a style aimed at Label or
                // at a base type such as View. A null style passes through and clears the
                // caption's style.
                var style = n as Style;
                if (style == null || style.TargetType.IsAssignableFrom(typeof(Label)))
                {
                    ((SyrorelEntryLineColor)b).Caption.Style = style;
                }
            });
        public Style StyleLabel
        {
            get { return (Style)GetValue(StyleLabelProperty); }
            set { SetValue(StyleLabelProperty, value); }
        }

        /// <summary>
        /// Colour of the underline in its normal state.
        /// </summary>
        public static readonly BindableProperty ColorLineProperty = BindableProperty.Create("ColorLine", typeof(Color), typeof(SyrorelEntryLineColor), Color.Default,
            propertyChanged: (b, o, n) => ((SyrorelEntryLineColor)b).lineColorEntry.Color = (Color)n);
        /// <summary>
        /// This colour lasts only until focus, unfocus, ClearError, ResetColor, ShowErrorCommand or
        /// a ModeLineColor change repaints the line.
        /// </summary>
        public Color ColorLine
        {
            get { return (Color)GetValue(ColorLineProperty); }
            set { SetValue(ColorLineProperty, value); }
        }

        /// <summary>
        /// Text colour of both the entry and the read-only label.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(SyrorelEntryLineColor), Color.Default,
            propertyChanged: (b, o, n) =>
            {
                var control = (SyrorelEntryLineColor)b;
                control.txtBoxData.TextColor = (Color)n;
                control.lblData.TextColor = (Color)n;
            });
        /// <summary>
        /// Focus and unfocus write BlackColor to the entry, so a colour set here on the entry is
        /// lost at the first focus change. The label keeps it until LabelColor changes.
        /// </summary>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create("IsReadOnly", typeof(bool), typeof(SyrorelEntryLineColor), false,
            propertyChanged: (b, o, n) => ((SyrorelEntryLineColor)b).txtBoxData.IsReadOnly = (bool)n);
        /// <summary>
        /// Only the entry is affected; the label is already display-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        private Label _caption;
        /// <summary>
        /// The caption label, created with its own top row on first use.
        /// </summary>
        private Label Caption
        {
            get
            {
                // The caption is built on first access. _caption also tells the row-rebuild
                // callbacks whether to keep a top Auto row.
                if (_caption == null)
                {
                    _caption = new Label { VerticalTextAlignment = TextAlignment.End };
                    // Every existing child moves down one row before the new row 0 is inserted.
                    // For example, the line moves from row 1 to row 2.
                    foreach (var child in Children)
                    {
                        SetRow(child, GetRow(child) + 1);
                    }
                    RowDefinitions.Insert(0, new RowDefinition { Height = GridLength.Auto });
                    // The caption is added after the loop, so it is not shifted itself.
                    Children.Add(_caption, 0, 0);
                    SetColumnSpan(_caption, 2);
                }
                return _caption;
            }
        }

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
        /// EntryKeyborad and IsPassword write straight to the entry and are not bindable
        /// properties, so they can be set but cannot be binding targets.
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
        /// <summary>
        /// After a rejected edit, Text holds the old text again, because the TextChanged handler
        /// writes it back.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorProperty); }
            set { SetValue(LabelColorProperty, value); }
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

        public string EntryAutomationId
        {
            get { return (string)GetValue(EntryAutomationIdProperty); }
            set { SetValue(EntryAutomationIdProperty, value); }
        }

        public string LabelAutomationId
        {
            get { return (string)GetValue(LabelAutomationIdProperty); }
            set { SetValue(LabelAutomationIdProperty, value); }
        }

        public ICommand ShowErrorCommand
        {
            get { return (ICommand)GetValue(ShowErrorCommandProperty); }
            set { SetValue(ShowErrorCommandProperty, value); }
        }

        public double LineTopMargin
        {
            get { return (double)GetValue(LineTopMarginProperty); }
            set { SetValue(LineTopMarginProperty, value); }
        }

        public string IconImageAutomationId
        {
            get { return (string)GetValue(IconImageAutomationIdProperty); }
            set { SetValue(IconImageAutomationIdProperty, value); }
        }

        #endregion Property

        /// <summary>
        /// Uses a dynamic resource, so the label follows later changes to the resource with that
        /// key. Only the label is restyled.
        /// </summary>
        public void SetLabelStyle(string styleName)
        {
            lblData.SetDynamicResource(StyleProperty, styleName);
        }

        /// <summary>
        /// Paints directly before setting ModeLineColor to Gray, because the Gray callback repaints
        /// nothing when the mode is already Gray or was Yellow.
        /// </summary>
        public void ResetColor()
        {
            this.txtBoxData.TextColor = this.BlackColor;
            this.lineColorEntry.Color = this.LineGray;
            this.ModeLineColor = ColorLineEntry.Gray;
        }

        /// <summary>
        /// Same effect as ResetColor; the colours are written directly before ModeLineColor is set
        /// to Gray.
        /// </summary>
        public void ClearError()
        {
            // Exceptions from any step are swallowed, so a failure partway through leaves the
            // colours partly reset.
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
        public int GetCursorPosition()
        {
            return txtBoxData.CursorPosition;
        }
        /// <summary>
        /// Any exception the entry throws for the given position is swallowed, and the call returns
        /// normally.
        /// </summary>
        public void SetCursorPosition(int newCursorPosition)
        {
            try
            {
                txtBoxData.CursorPosition = newCursorPosition;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Paints gray directly because a mode change from Yellow to Gray repaints nothing, then
        /// raises Unfocused. Exceptions, including those thrown by Unfocused subscribers, are
        /// swallowed.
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
        /// Also sets the text back to BlackColor, so focusing clears a red error text. Exceptions,
        /// including those thrown by EntryFocused subscribers, are swallowed.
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
        /// Checks each entry change in order: over-length text is rejected, then text failing the
        /// filter, otherwise the change is accepted. A rejection writes oldText to Text, the label
        /// and the entry. For example, with MaxLength 4, old "1234" and typed "12345", all three go
        /// back to "1234" and TextChanged is not raised.
        /// </summary>
        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_textChanging)
                return;

            _textChanging = true;
            string oldText = e.OldTextValue;
            string newText = e.NewTextValue;

            // max length is exceeded and force shrink the new value.
            if (!string.IsNullOrEmpty(e.NewTextValue) &&
             e.NewTextValue.Length > 0 &&
             e.NewTextValue.Length > MaxLength)
            {
                // Writing Text runs OnTextChanged, which sets the entry text again; the nested
                // event that this raises returns at the guard.
                this.Text = oldText;
                this.lblData.Text = oldText;
                ((Entry)sender).Text = oldText;
                // The guard is cleared on every return path; if it stayed set, every later edit
                // would be ignored.
                this._textChanging = false;
                return;
            }

            // max check filter
            if (FilterData != 0 &&
                !string.IsNullOrEmpty(newText) &&
                !this.CHeckFilterData(this.FilterData, newText))
            {
                this.Text = oldText;
                this.lblData.Text = oldText;
                ((Entry)sender).Text = oldText;
                this._textChanging = false;
                return;
            }

            // Everything is allowed
            this.Text = newText;
            this.lblData.Text = newText;
            this.lblData.VerticalTextAlignment = TextAlignment.Start;
            this.lblData.VerticalTextAlignment = TextAlignment.Center;
            // Passes the same old and new values the entry reported, with this control as the
            // sender.
            this.TextChanged?.Invoke(this, new TextChangedEventArgs(oldText, newText));

            this._textChanging = false;
        }
        /// <summary>
        /// truthy starts as true and turns false at the first character outside the mode's set,
        /// although the loop keeps going. For example, mode 1 with "12a" returns false because of
        /// 'a'. Any exception also returns false.
        /// </summary>
        private bool CHeckFilterData(int modeFilter, string text)
        {
            bool truthy = true;
            try
            {
                string valFilter = "";
                switch (modeFilter)
                {
                    //---> Integer Only
                    case 1:
                        // Contains is called with each character as a one-character string, so a
                        // match is an exact character match.
                        valFilter = "0123456789";
                        foreach (char letter in text.ToCharArray())
                        {
                            if (!valFilter.Contains(letter.ToString()))
                                truthy = false;
                        }
                        break;
                    //---> Alphanumeric
                    case 2:
                        // ASCII letters and digits only, so accented letters, spaces and
                        // punctuation fail.
                        valFilter = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char letter in text.ToCharArray())
                        {
                            if (!valFilter.Contains(letter.ToString()))
                                truthy = false;
                        }
                        break;
                    //---> Decimal
                    case 3:
                        valFilter = "";
                        break;
                    //---> INTEGER WITH SPACE
                    case 4:
                        valFilter = "";
                        break;
                    //---> Float
                    case 5:
                        valFilter = "";
                        break;
                    //---> Password
                    case 6:
                        // Besides letters and digits, this set also allows space, hyphen and
                        // underscore.
                        valFilter = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (char letter in text.ToCharArray())
                        {
                            if (!valFilter.Contains(letter.ToString()))
                                truthy = false;
                        }
                        break;
                    //---> Password with space
                    case 7:
                        // The same set as mode 2, plus a space.
                        valFilter = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ ";
                        foreach (char letter in text.ToCharArray())
                        {
                            if (!valFilter.Contains(letter.ToString()))
                                truthy = false;
                        }
                        break;

                }
            }
            catch (Exception)
            {
                truthy = false;
            }
            return truthy;
        }

        #region BindableProperty

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var text = (string)newValue;
            line.txtBoxData.Placeholder = text;
        }

        
        /// <summary>
        /// Pushes the value to the entry only; the label and the checks are reached through the
        /// entry's TextChanged event. For example, with MaxLength 4 and old "ab", setting Text to
        /// "abcdef" is rejected there and Text ends as "ab".
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var text = (string)newValue;
            line.txtBoxData.Text = text;
        }

        /// <summary>
        /// Red, RedBlack and Gray change colours here. Yellow is set by the focus handler, which
        /// also paints the line before setting this property, so leaving it out does not lose a
        /// colour.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            switch ((ColorLineEntry)newValue)
            {
                // Red paints both the line and the text red, while RedBlack keeps the text black.
                case ColorLineEntry.Red:
                    line.lineColorEntry.Color = line.LineRed;
                    line.txtBoxData.TextColor = line.LineRed;
                    break;
                case ColorLineEntry.RedBlack:
                    line.lineColorEntry.Color = line.LineRed;
                    line.txtBoxData.TextColor = line.BlackColor;
                    break;
                // Gray after Yellow repaints nothing, so a focused entry keeps its yellow line.
                case ColorLineEntry.Gray when (ColorLineEntry)oldValue != ColorLineEntry.Yellow:
                    line.lineColorEntry.Color = line.LineGray;
                    line.txtBoxData.TextColor = line.BlackColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Affects only the label; the entry's colour comes from TextColor and the focus handlers.
        /// </summary>
        private static void OnLabelColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var text = (Color)newValue;
            line.lblData.TextColor = text;
        }

        /// <summary>
        /// Both children keep their text; this only swaps which one is shown.
        /// </summary>
        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var boo = (bool)newValue;
            line.txtBoxData.IsVisible = boo;
            line.lblData.IsVisible = !boo;
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var boo = (bool)newValue;
            line.iconImage.IsVisible = boo;
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var boo = (bool)newValue;
            line.lineColorEntry.IsVisible = boo;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var style = (Style)newValue;
            line.txtBoxData.Style = style;
        }
        /// <summary>
        /// Rebuilds the rows from scratch: a top Auto row if the caption exists, the entry row,
        /// then a line row of 1 plus LineTopMargin. For example, height 40 with margin 4 and a
        /// caption gives Auto, 40, 5. Children keep their row indexes, which still match.
        /// </summary>
        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var height = (double)newValue;

            line.RowDefinitions.Clear();
            if (line._caption != null) line.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            line.RowDefinitions.Add(new RowDefinition { Height = height });
            line.RowDefinitions.Add(new RowDefinition { Height = 1 + line.LineTopMargin });

            // Both the entry and the label get the height, so whichever is shown fills the row.
            line.txtBoxData.HeightRequest = height;
            line.lblData.HeightRequest = height;
        }

        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var line = (SyrorelEntryLineColor)bindable;
            var data = (ImageSource)newValue;
            line.iconImage.Source = data;

        }

        private static void OnEntryAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryLine = (SyrorelEntryLineColor)bindable;
            var automationId = (string)newValue;
            entryLine.txtBoxData.AutomationId = automationId;
        }
        private static void OnLabelAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryLine = (SyrorelEntryLineColor)bindable;
            var automationId = (string)newValue;
            entryLine.lblData.AutomationId = automationId;
        }

        /// <summary>
        /// The same row rebuild as OnHeightRequestEntryChanged, using the new margin. With a margin
        /// of 4, the line row is 5 high and the line is pushed down 4, leaving one unit for the
        /// line.
        /// </summary>
        private static void OnLineTopMarginPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryLine = (SyrorelEntryLineColor)bindable;
            var lineTopMargin = (double)newValue;

            entryLine.RowDefinitions.Clear();
            if (entryLine._caption != null) entryLine.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            entryLine.RowDefinitions.Add(new RowDefinition { Height = entryLine.HeightRequestEntry });
            entryLine.RowDefinitions.Add(new RowDefinition { Height = 1 + lineTopMargin });
            entryLine.lineColorEntry.Margin = new Thickness(0, lineTopMargin, 0, 0);
        }

        private static void OnIconImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entryLine = (SyrorelEntryLineColor)bindable;
            var newValueText = (string)newValue;

            entryLine.iconImage.AutomationId = newValueText;
        }

        #endregion BindableProperty
    }
}
