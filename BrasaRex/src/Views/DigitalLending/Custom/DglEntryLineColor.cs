/*
 * Builds an underlined text input as a Grid. The top row holds an Entry or a read-only Label, with
 * an optional tappable icon beside it. The second row holds a one-unit solid line or an
 * image-based dashed line, and the third a wrapping error label. Bindable properties are pushed
 * into the child views through static change callbacks, and the Entry's events flow back out:
 * typed text is checked against MaxLength and the FilterData character set, rejected edits are
 * rolled back, and accepted text is copied to Text, the label and the TextChanged event. Focus
 * turns the line yellow, losing focus turns it gray, and a ModeLineColor of Red paints line and
 * text red until the next focus change or reset.
 */
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class DglEntryLineColor : Grid
    {
        #region Property

        /// <summary>
        /// Has no change callback, so a value set here is stored but not applied to the inner Entry
        /// or either label.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(DglEntryLineColor), default(string));

        /// <summary>
        /// Theme colors are read once, in field initializers that run before the constructor body,
        /// so Application.Current must exist and hold the YellowColor, LineSeparatorColor, RedColor
        /// and BlackColor keys when the control is created. Later changes to those resources are
        /// not picked up by these fields.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];

        public Color LineGray = (Color)Application.Current.Resources["LineSeparatorColor"];

        public Color LineRed = (Color)Application.Current.Resources["RedColor"];

        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// Error text sits 5 units below the line and 5 units in from the right edge.
        /// </summary>
        private Thickness _marginLabelErrorMessage = new Thickness(0, 5, 5, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// Keeps 20 units between the icon and the control's right edge.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        //*******MODE LINE XAML PROPERTY

        public static readonly BindableProperty ModeLineColorProperty =
        BindableProperty.Create(nameof(ModeLineColor), typeof(ColorLineEntry), typeof(DglEntryLineColor), ColorLineEntry.Gray, BindingMode.TwoWay, null, OnModeLineColorChanged);



        /// <summary>
        /// True shows the editable Entry, and false hides it and shows lbData instead; the two
        /// always swap visibility together.
        /// </summary>
        public static readonly BindableProperty IsEnableEntryProperty =
        BindableProperty.Create(nameof(IsEnableEntry), typeof(bool), typeof(DglEntryLineColor), true, BindingMode.TwoWay, null, OnIsEnableEntryChanged);


        //TextProperty
        public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(DglEntryLineColor), default(string), BindingMode.TwoWay, null, OnTextChanged);


        //MaxLengthProperty
        public static readonly BindableProperty MaxLengthProperty =
        BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(DglEntryLineColor), int.MaxValue, BindingMode.TwoWay);

        //IsVisibleIconProperty
        public static readonly BindableProperty IsVisibleIconProperty =
        BindableProperty.Create(nameof(IsVisibleIcon), typeof(bool), typeof(DglEntryLineColor), true, BindingMode.TwoWay, null, OnIsVisibleIconChanged);

        //IsVisibleLineProperty
        public static readonly BindableProperty IsVisibleLineProperty =
        BindableProperty.Create(nameof(IsVisibleLine), typeof(bool), typeof(DglEntryLineColor), true, BindingMode.TwoWay, null, OnIsVisibleLineChanged);


        //IsDashLineProperty
        public static readonly BindableProperty IsDashLineProperty =
        BindableProperty.Create("IsDashLine", typeof(bool), typeof(DglEntryLineColor), false, BindingMode.TwoWay, null, OnIsDashLineChanged);

        //IconImageProperty 
        public static readonly BindableProperty IconImageProperty =
       BindableProperty.Create(nameof(IconImage), typeof(ImageSource), typeof(DglEntryLineColor), null, BindingMode.TwoWay, null, OnIconImageChanged);
     
        //IconImageWidthRequestProperty
        public static readonly BindableProperty IconImageWidthRequestProperty =
       BindableProperty.Create(nameof(IconImageWidthRequest), typeof(double), typeof(DglEntryLineColor), 18D, BindingMode.TwoWay, null, OnIconImageWidthRequestChanged);

        //IconImageHeightRequestProperty
        public static readonly BindableProperty IconImageHeightRequestProperty =
       BindableProperty.Create(nameof(IconImageHeightRequest), typeof(double), typeof(DglEntryLineColor), 18D, BindingMode.TwoWay, null, OnIconImageHeightRequestChanged);




        /// <summary>
        /// Selects the allowed character set that CHeckFilterData applies on each edit; 0, the
        /// default, turns filtering off.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty =
        BindableProperty.Create(nameof(FilterData), typeof(int), typeof(DglEntryLineColor), 0, BindingMode.TwoWay);



        /// <summary>
        /// The default of 50 matches the first row height the constructor creates. Change callbacks
        /// only fire on a new value, so the constructor has to build that row itself.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty =
        BindableProperty.Create(nameof(HeightRequestEntry), typeof(double), typeof(DglEntryLineColor), 50D, BindingMode.TwoWay, null, OnHeightRequestEntryChanged);


        /// <summary>
        /// One-way only: the Entry's placeholder is updated from here and never written back.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty =
        BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(DglEntryLineColor), "", BindingMode.OneWay, null, OnPlaceholderChanged);

        /// <summary>
        /// Registered under the name AutomationIDInside; its value is forwarded to the inner
        /// Entry's AutomationId, so the Entry, not the Grid, carries the id.
        /// </summary>
        public static readonly BindableProperty AutomationIDProperty =
        BindableProperty.Create(nameof(AutomationIDInside), typeof(string), typeof(DglEntryLineColor), "", BindingMode.TwoWay, null, AutomationIDInsideEntryChanged);

        /// <summary>
        /// A value that Helper.IsNoValue rejects keeps the error label hidden; any other value is
        /// shown below the line.
        /// </summary>
        public static readonly BindableProperty ErrorMessageProperty =
        BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(DglEntryLineColor), "", BindingMode.TwoWay, null, OnErrorMessageChanged);

        public static readonly BindableProperty EntryKeyboardProperty =
       BindableProperty.Create(nameof(EntryKeyboard), typeof(Keyboard), typeof(DglEntryLineColor), Keyboard.Text, BindingMode.TwoWay, null, OnEntryKeyboardChanged);


        // XAML VARIABLE 

        public BoxView lineColorEntry;

        /// <summary>
        /// Image-based dashed line placed in the same cell as lineColorEntry; it is shown only when
        /// IsVisibleLine and the dash flag are both true.
        /// </summary>
        public Image dashLine;

        public Entry txtBoxData;

        public Image iconImage = null;

        /// <summary>
        /// Read-only mirror of the text, shown instead of the Entry when IsEnableEntry is false;
        /// TxtBoxData_TextChanged keeps it in step.
        /// </summary>
        public Label lbData = null;
        public CustomLabel lbErrorMessage = null;
        #endregion
        //**********xaml property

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
        public double IconImageWidthRequest
        {
            get { return (double)GetValue(IconImageWidthRequestProperty); }
            set { SetValue(IconImageWidthRequestProperty, value); }
        }
        public double IconImageHeightRequest
        {
            get { return (double)GetValue(IconImageHeightRequestProperty); }
            set { SetValue(IconImageHeightRequestProperty, value); }
        }
        public bool IsVisibleLine
        {
            get { return (bool)GetValue(IsVisibleLineProperty); }
            set { SetValue(IsVisibleLineProperty, value); }
        }
        /// <summary>
        /// Reads and writes the property registered under the name IsDashLine.
        /// </summary>
        public bool IsDashleLine
        {
            get { return (bool)GetValue(IsDashLineProperty); }
            set { SetValue(IsDashLineProperty, value); }
        }
        public bool IsVisibleIcon
        {
            get { return (bool)GetValue(IsVisibleIconProperty); }
            set { SetValue(IsVisibleIconProperty, value); }
        }
        /// <summary>
        /// Not a bindable property: it reads and writes the inner Entry directly, so it cannot be
        /// the target of a binding.
        /// </summary>
        public bool IsPassword
        {
            get
            {
                return txtBoxData.IsPassword;
            }
            set
            {
                txtBoxData.IsPassword = value;
            }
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
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }
        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set { SetValue(EntryKeyboardProperty, value); }
        }

        /// <summary>Run, besides IconImageClicked, when the icon is tapped.</summary>
        public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DglEntryLineColor), null);

        /// <summary>Template the caller gives the entry; kept on the control.</summary>
        public static readonly BindableProperty ControlTemplateProperty =
        BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(DglEntryLineColor), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public ControlTemplate ControlTemplate
        {
            get { return (ControlTemplate)GetValue(ControlTemplateProperty); }
            set { SetValue(ControlTemplateProperty, value); }
        }
        #region Event
        /// <summary>
        /// Raised only for edits that pass the length and filter checks, with this control as
        /// sender and the accepted old and new text.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<FocusEventArgs> EntryFocused;

        /// <summary>
        /// Raised after the line has been reset to gray; the sender passed on is the inner Entry,
        /// not this control.
        /// </summary>
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Raised before Command runs on each icon tap.
        /// </summary>
        public event EventHandler<EventArgs> IconImageClicked;
        #endregion
        public DglEntryLineColor()
        {

            #region Prop
            // Zero spacing keeps the line directly under the input row and the error label
            // directly under the line.
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            // Rows are the input (50 units, rebuilt later by HeightRequestEntry), the line (1
            // unit) and the error message (sized to content). Columns are the input (takes the
            // remaining width) and the icon (sized to content).
            this.RowDefinitions.Add(new RowDefinition() { Height = 50 });
            this.RowDefinitions.Add(new RowDefinition() { Height = 1 });
            this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            #endregion
            #region Set XAML Properties
            //Lineview
            lineColorEntry = new BoxView() { Color = LineGray, HeightRequest = 1, Margin = _marginLine, IsVisible = IsVisibleLine };


            // Property getters here return the bindable defaults, since no caller value has been
            // applied yet. For example, the dash flag is false, so the dashed line starts hidden.
            dashLine = new Image { Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.dashline.png"), Aspect = Aspect.Fill, IsVisible = IsVisibleLine && IsDashleLine, };

            //iconImage
            iconImage = new Image { Source = IconImage, WidthRequest = 18, HeightRequest = 18, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit, Margin = _marginIcon, IsVisible = IsVisibleIcon };
            // Taps go through OnIconImageClick, so the event and then the Command fire for each
            // tap.
            TapGestureRecognizer tap_Icon = new TapGestureRecognizer();
            tap_Icon.Tapped += (s, e) =>
            {
                OnIconImageClick();
            };
            iconImage.GestureRecognizers.Add(tap_Icon);


            //txtBoxData
            txtBoxData = new Entry() { IsVisible = IsEnableEntry, Margin = _marginEntry, Placeholder = PlaceHolder, VerticalOptions = LayoutOptions.Fill };
            // Dynamic resource styles follow the resource if it is replaced later, unlike the
            // color fields read at construction.
            txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            txtBoxData.TextColor = BlackColor;
            // These three handlers carry the Entry's edits and focus changes out to this control's
            // properties, line color and events.
            txtBoxData.TextChanged += TxtBoxData_TextChanged;
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;
            //lbData
            lbData = new Label() { IsVisible = !IsEnableEntry, Margin = _marginLabel, VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
            lbData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            lbData.TextColor = BlackColor;



            //lbErrorMessage

            lbErrorMessage = new CustomLabel() { IsVisible = !Helper.IsNoValue(ErrorMessage), Margin = _marginLabelErrorMessage, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center, IsEllipsize = false, MaxLines = 3, LineBreakMode = LineBreakMode.WordWrap };

            lbErrorMessage.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodySmall");


            lbErrorMessage.TextColor = LineRed;


            // The Entry and the label share cell (0,0), and only one of them is visible at a time.
            // The icon takes column 1 of the top row.
            Children.Add(txtBoxData, 0, 0);
            Children.Add(lbData, 0, 0);
            Children.Add(iconImage, 1, 0);
            Children.Add(lineColorEntry, 0, 1);
            Grid.SetColumnSpan(lineColorEntry, 2);
            // Added after the solid line in the same cell, so when both are visible the dashed
            // image is drawn on top.
            Children.Add(dashLine, 0, 1);
            Grid.SetColumnSpan(dashLine, 2);
            // Spans both columns so long error text can wrap under the icon as well, up to three
            // lines.
            Children.Add(lbErrorMessage, 0, 2);
            Grid.SetColumnSpan(lbErrorMessage, 2);
            #endregion
        }

        #region Public Methord
        public void SetLabelStyle(string styleName)
        {
            lbData.SetDynamicResource(VisualElement.StyleProperty, styleName);
        }
        public void SetLabelErrorMessageStyle(string styleName)
        {
            lbErrorMessage.SetDynamicResource(VisualElement.StyleProperty, styleName);
        }
        /// <summary>
        /// Returns text to black and the line to gray. The colors are set directly because
        /// OnModeLineColorChanged does nothing for Gray; setting Gray only clears a stored Red
        /// state.
        /// </summary>
        public void ResetColor()
        {
            txtBoxData.TextColor = BlackColor;
            lineColorEntry.Color = LineGray;
            ModeLineColor = ColorLineEntry.Gray;
        }
        /// <summary>
        /// Performs the same reset as ResetColor, but any exception is swallowed.
        /// </summary>
        public void ClearError()
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineGray;
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception ex)
            {

            }

        }
        public int GetCursorPosition()
        {
            var cursorPosition = txtBoxData.CursorPosition;

            return cursorPosition;

        }
        /// <summary>
        /// Moves the inner Entry's cursor; any exception from the assignment is swallowed, and the
        /// cursor is left as it was.
        /// </summary>
        public void SetCursorPosition(int newCursorPosition)
        {
            try
            {
                txtBoxData.CursorPosition = newCursorPosition;
            }
            catch (Exception ex)
            {

            }

        }

        #endregion
        #region event
        /// <summary>
        /// Losing focus always returns the text to black and the line to gray, so a red state set
        /// through ModeLineColor is cleared too.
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
            catch (Exception ex)
            {


            }

        }

        /// <summary>
        /// Focus always switches to a yellow line and black text, clearing any red state. The color
        /// is set directly because OnModeLineColorChanged only acts on Red.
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
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Re-entry guard. Writing Text fires OnTextChanged, which writes the Entry's text and
        /// raises this handler again; while the flag is true, those nested calls return at once.
        /// </summary>
        bool _textChanging;

        void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_textChanging)
            {

                return;
            }
            _textChanging = true;
            // The old value is captured up front because both rejection paths roll back to it.
            string oldTextValue = e.OldTextValue;
            string newTextValue = e.NewTextValue;

            // With MaxLength 5, typing a sixth character into "abcde" gives "abcdef". All three
            // targets are set back to "abcde", and no TextChanged event is raised. The default
            // int.MaxValue means no limit.
            if (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0 && e.NewTextValue.Length > MaxLength)
            {

                // Rolling back Text re-enters this handler through OnTextChanged. The guard stops
                // that call, so the reverted text is not checked again.
                Text = oldTextValue;
                lbData.Text = oldTextValue;
                ((Entry)sender).Text = oldTextValue;
                _textChanging = false;


                return;
            }
            // Empty text skips the filter, so clearing the field is always accepted. The whole new
            // text is checked, not only the inserted characters, so pasted text must meet the same
            // rule.
            if (FilterData != 0 && !string.IsNullOrEmpty(newTextValue))
            {
                // With FilterData 1 and old text "12", typing "a" makes "12a". The check fails on
                // 'a', and the field goes back to "12".
                if (!CHeckFilterData(FilterData, newTextValue))
                {
                    Text = oldTextValue;
                    lbData.Text = oldTextValue;
                    ((Entry)sender).Text = oldTextValue;
                    _textChanging = false;

                    return;
                }
            }
            // Accepted text is copied to the bindable Text, which fires no callback when it equals
            // the current value, and to the read-only label.
            Text = newTextValue;
            lbData.Text = newTextValue;
            // Alignment is set to Start and then back to Center, so it ends where it began after
            // two property changes.
            lbData.VerticalTextAlignment = TextAlignment.Start;
            lbData.VerticalTextAlignment = TextAlignment.Center;
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldTextValue, newTextValue));
            _textChanging = false;

        }

        /// <summary>
        /// Returns true when every character of text is in the set chosen by modeFilter, and stops
        /// at the first character outside it. Modes 3, 4 and 5 and any unlisted value leave isCheck
        /// true, so all text passes. Any exception makes the check fail, which rolls the edit back.
        /// </summary>
        private bool CHeckFilterData(int modeFilter, string text)
        {
            var isCheck = true;
            try
            {

                string str = "";
                switch (modeFilter)
                {
                    case 1:

                        // Digits only.
                        str = "0123456789";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!str.Contains(Helper.ObjToStr(item)))
                            {
                                isCheck = false;
                                break;
                            }
                        }
                        break;
                    case 2:
                        // ASCII letters and digits.
                        str = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!str.Contains(Helper.ObjToStr(item)))
                            {
                                isCheck = false;
                                break;
                            }
                        }
                        break;

                    case 3:
                        str = "";
                        break;
                    case 4:
                        str = "";
                        break;
                    case 5:
                        str = "";
                        break;
                    case 6:
                        // Digits, ASCII letters, the Thai digits and characters listed, space,
                        // hyphen and underscore.
                        str = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (var item in text.ToCharArray())
                        {
                             if (!str.Contains(Helper.ObjToStr(item)))
                            {
                                isCheck = false;
                                break;
                            }
                        }
                        break;
                    case 7:
                        // The same set as mode 2 plus a space.
                        str = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ ";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!str.Contains(Helper.ObjToStr(item)))
                            {
                                isCheck = false;
                                break;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                isCheck = false;
            }

            return isCheck;
        }
        #endregion
        #region mode change 




        /// <summary>
        /// Only the Entry gets the placeholder; the read-only label shows none.
        /// </summary>
        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var placeHolder = (string)newValue;
            view.txtBoxData.Placeholder = placeHolder;
        }

        /// <summary>
        /// Pushes an outside Text value into the Entry. If that changes the Entry's text,
        /// TxtBoxData_TextChanged runs, applies MaxLength and the filter and updates lbData. A
        /// bound value that fails those checks is therefore reverted to the previous one.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var text = (string)newValue;


            view.txtBoxData.Text = text;

        }
        /// <summary>
        /// Only Red has an effect here: the line and the text turn red. ResetColor and the focus
        /// handlers paint Gray and Yellow themselves before setting this property, so setting Gray
        /// or Yellow from outside leaves the current colors as they are.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedModeLineColor = (ColorLineEntry)newValue;
            if (selectedModeLineColor == ColorLineEntry.Red)
            {
                view.lineColorEntry.Color = view.LineRed;
                view.txtBoxData.TextColor = view.LineRed;
            }
        }
        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {

            var view = (DglEntryLineColor)bindable;
            var selectedIsEnableEntry = (bool)newValue;
            view.txtBoxData.IsVisible = selectedIsEnableEntry;
            view.lbData.IsVisible = !selectedIsEnableEntry;
        }
        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedIsVisibleIcon = (bool)newValue;
            view.iconImage.IsVisible = selectedIsVisibleIcon;

        }
        /// <summary>
        /// Changes only the solid line. The dashed image's visibility is worked out when the dash
        /// flag changes, from the IsVisibleLine value at that moment.
        /// </summary>
        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedIsVisibleLine = (bool)newValue;
            view.lineColorEntry.IsVisible = selectedIsVisibleLine;

        }

        private static void OnIsDashLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedIsDashLine = (bool)newValue;
            // The non-short-circuit & on two bools gives the same result as &&: the dash shows
            // only when both are true.
            view.dashLine.IsVisible = view.IsVisibleLine & selectedIsDashLine;

        }


        /// <summary>
        /// Applies a Style straight to the Entry, replacing the dynamic style set in the
        /// constructor.
        /// </summary>
        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedStyle = (Style)newValue;
            view.txtBoxData.Style = selectedStyle;
        }

        /// <summary>
        /// All three rows are rebuilt with the new input height. For example, 60 gives rows of 60,
        /// 1 and auto, and the Entry and the label both get a height request of 60.
        /// </summary>
        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedValue = (double)newValue;
            view.RowDefinitions.Clear();
            view.RowDefinitions.Add(new RowDefinition() { Height = selectedValue });
            view.RowDefinitions.Add(new RowDefinition() { Height = 1 });
            view.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });


            view.txtBoxData.HeightRequest = selectedValue;
            view.lbData.HeightRequest = selectedValue;

        }


        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;

            var newIconImage = (ImageSource)newValue;
            view.iconImage.Source = newIconImage;
        }

        /// <summary>
        /// The default of 18 matches the size the constructor gives the icon, so this callback only
        /// matters for other values. The same holds for the height below.
        /// </summary>
        private static void OnIconImageWidthRequestChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var newIconImageWidthRequest = (double)newValue;
            if (view != null)
            {
                view.iconImage.WidthRequest = newIconImageWidthRequest;
            }
        }

        private static void OnIconImageHeightRequestChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var newIconImageHeightRequest = (double)newValue;
            if (view != null)
            {
                view.iconImage.HeightRequest = newIconImageHeightRequest;
            }
        }
        /// <summary>
        /// IconImageClicked subscribers run first, then Command with a null parameter; CanExecute
        /// is not consulted.
        /// </summary>
        public void OnIconImageClick()
        {

            IconImageClicked?.Invoke(this, new EventArgs());
            Command?.Execute(null);

        }
        private static void AutomationIDInsideEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedValue = (string)newValue;
            view.txtBoxData.AutomationId = selectedValue;
        }

        public string AutomationIDInside
        {
            get
            {
                return (string)GetValue(AutomationIDProperty);
            }
            set
            {
                SetValue(AutomationIDProperty, value);
            }
        }
        /// <summary>
        /// Text and visibility are updated together. The third row is sized to its content, so it
        /// collapses when the label is hidden.
        /// </summary>
        private static void OnErrorMessageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedValue = (string)newValue;
            view.lbErrorMessage.Text = selectedValue;
            view.lbErrorMessage.IsVisible = !Helper.IsNoValue(selectedValue);
        }

        /// <summary>
        /// Forwards the keyboard to the Entry; the callback runs only when the value differs from
        /// the current one, starting from the default Keyboard.Text.
        /// </summary>
        private static void OnEntryKeyboardChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglEntryLineColor)bindable;
            var selectedValue = (Keyboard)newValue;
            view.txtBoxData.Keyboard = selectedValue;
        }
        #endregion
    }
}
