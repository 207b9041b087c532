/*
 * Builds a date field on a Grid: a nearly transparent Xamarin.Forms DatePicker is laid over labels
 * that show either a placeholder or the chosen date, with a thin line underneath whose color
 * reflects focus or error mode. Bindable properties push their values into these child views
 * through static change callbacks. The two-way nullable Date is kept in step with the picker in
 * both directions. Private flags mark when the picker is being moved by the Date property or reset
 * by a clear, so the picker's selection handler neither writes a reset date back nor raises
 * DateSelected to the parent unless IsDatePropertyRaiseDateSelectedEvent allows it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// Derives from Grid so the picker and the labels can share one cell; the constructor creates
    /// every child view and stores it in a field, which the static property callbacks reach by
    /// casting the bindable back to this type.
    /// </summary>
    public class MFDatePicker : Grid
    {
        #region Constructor

        /// <summary>
        /// Selects a ColorLineEntry mode that OnModeLineColorChanged turns into the underline color
        /// and the display label's text color. Change callbacks run only when a value changes, so
        /// the Gray default is not applied through this path; the constructor paints the gray line
        /// itself.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create(propertyName: "ModeLineColor", returnType: typeof(ColorLineEntry),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: ColorLineEntry.Gray,
                propertyChanged: OnModeLineColorChanged);

        /// <summary>
        /// Forwarded to the overlaid picker's IsEnabled, so false stops taps from opening the
        /// picker while the labels stay visible.
        /// </summary>
        public static readonly BindableProperty IsEnableDatePickerProperty =
            BindableProperty.Create(propertyName: "IsEnableDatePicker", returnType: typeof(bool),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: true,
                propertyChanged: OnIsEnableDatePickerChanged);

        public static readonly BindableProperty IsVisibleIconProperty =
            BindableProperty.Create(propertyName: "IsVisibleIcon", returnType: typeof(bool),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: true,
                propertyChanged: OnIsVisibleIconChanged);

        public static readonly BindableProperty IsVisibleLineProperty =
            BindableProperty.Create(propertyName: "IsVisibleLine", returnType: typeof(bool),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: true,
                propertyChanged: OnIsVisibleLineChanged);

        /// <summary>
        /// The default is an embedded resource image looked up by manifest name, created once with
        /// the static field and shared by every instance.
        /// </summary>
        public static readonly BindableProperty IconImageProperty =
            BindableProperty.Create(propertyName: "IconImage", returnType: typeof(ImageSource),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: ImageSource.FromResource("BrasaRex.Images.MutualFund.calendar.png"),
                propertyChanged: OnIconImageChanged);

        /// <summary>
        /// Nullable and two-way: null shows the placeholder, a value shows the formatted date, and
        /// picker selections are written back here so a bound source receives them.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(propertyName: "Date", returnType: typeof(DateTime?),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.TwoWay,
                defaultValue: null,
                propertyChanged: OnDateChanged);

        /// <summary>
        /// Applies only to the visible label; lblDateData always keeps the fixed dd/MM/yyyy text so
        /// OnDateFormatChanged can parse it back.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty =
            BindableProperty.Create(propertyName: "DateFormat", returnType: typeof(string),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: "dd/MM/yyyy",
                propertyChanged: OnDateFormatChanged);

        /// <summary>
        /// Only a change to true acts, copying the picker's current date into Date; a later change
        /// back to false leaves that date in place.
        /// </summary>
        public static readonly BindableProperty IsShowDefaultDateProperty =
            BindableProperty.Create(propertyName: "IsShowDefaultDate", returnType: typeof(bool),
                declaringType: typeof(MFDatePicker),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: false,
                propertyChanged: OnIsShowDefaultDateChanged);

        public DateTime? Date
        {
            get { return (DateTime?)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public bool IsEnableDatePicker
        {
            get { return (bool)GetValue(IsEnableDatePickerProperty); }
            set { SetValue(IsEnableDatePickerProperty, value); }
        }

        public string DateFormat
        {
            get { return (string)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// Not bindable: reads and writes the placeholder label's text directly, so it can be
        /// assigned in code or XAML but not data-bound.
        /// </summary>
        public string PlaceHolder
        {
            get { return lblPlaceHolderData.Text; }
            set { lblPlaceHolderData.Text = value; }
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

        public ColorLineEntry ModeLineColor
        {
            get { return (ColorLineEntry)GetValue(ModeLineColorProperty); }
            set { SetValue(ModeLineColorProperty, value); }
        }

        public bool IsShowDefaultDate
        {
            get { return (bool)GetValue(IsShowDefaultDateProperty); }
            set { SetValue(IsShowDefaultDateProperty, value); }
        }

        /// <summary>
        /// These lookups run as instance field initializers, before the constructor body, so the
        /// constructor can already use the colors; construction needs Application.Current with
        /// these keys present.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        private Color PlaceHolderGrayColor = (Color)Application.Current.Resources["BlackTwoColor"];
        public BoxView lineColorEntry;
        private Label lblDateData;
        public Label lblDateDisplay;
        private Label lblPlaceHolderData;
        private Image iconImage;
        /// <summary>
        /// Public, so callers can set the picker's date directly; such a write reaches
        /// DateDialog_DateSelected with no flag set and is handled like a user selection.
        /// </summary>
        public DatePicker DateDialog;
        /// <summary>
        /// DefaultThreadCurrentCulture is null unless the app assigns it, and a null provider makes
        /// ToString and TryParseExact fall back to the current culture.
        /// </summary>
        private System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
        

        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// Only the icon margin is non-zero, 20 on the right; the line and labels use the all-zero
        /// values.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        public MFDatePicker()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            // Row 0 (star) stacks the label grid and the picker in one cell; row 1 (auto) holds
            // the one-unit underline.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Property defaults are read here because change callbacks don't run for defaults:
            // IsVisibleLine and IsVisibleIcon yield true and IconImage yields the calendar image.
            lineColorEntry = new BoxView
            {
                IsVisible = IsVisibleLine,
                Color = LineGray,
                HeightRequest = 1,
                Margin = _marginLine
            };

            iconImage = new Image()
            {
                IsVisible = IsVisibleIcon,
                Source = IconImage,
                WidthRequest = 24,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = _marginIcon
            };

            // Placed over the labels in the same cell with transparent text and opacity 0.1, so
            // the picker takes the taps and opens its dialog while the labels beneath carry the
            // visible text.
            DateDialog = new DatePicker
            {
                IsVisible = true,
                IsEnabled = true,
                TextColor = Color.Transparent,
                Opacity = 0.1
            };

            // lblDateDisplay is the label the user sees once a date is set; lblDateData starts
            // hidden and holds the dd/MM/yyyy text used for reformatting.
            lblDateDisplay = new Label()
            {
                IsVisible = false,
                Margin = _marginLabel
            };

            lblDateData = new Label()
            {
                IsVisible = false,
                Margin = _marginLabel
            };

            lblPlaceHolderData = new Label()
            {
                IsVisible = true,
                Margin = _marginLabel
            };

            StackLayout StackEventDate = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
            };

            lblDateData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblDateDisplay.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblPlaceHolderData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblDateData.TextColor = BlackColor;
            lblDateDisplay.TextColor = BlackColor;
            lblPlaceHolderData.TextColor = PlaceHolderGrayColor;
            lblPlaceHolderData.Opacity = 0.3;
            

            Grid gridLabels = new Grid();
            gridLabels.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridLabels.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridLabels.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Subscribed here, so every later change of the picker's date, including the ones
            // OnDateChanged makes, passes through DateDialog_DateSelected.
            DateDialog.DateSelected += DateDialog_DateSelected;

            lblDateDisplay.VerticalTextAlignment = TextAlignment.Center;
            lblPlaceHolderData.VerticalTextAlignment = TextAlignment.Center;

            lblDateDisplay.HeightRequest = 50;
            lblPlaceHolderData.HeightRequest = 50;

            // Date still holds its null default while the constructor runs, so this branch is
            // skipped and the placeholder shows; a later Date goes through OnDateChanged instead.
            if (this.Date is DateTime date)
            {
                lblPlaceHolderData.IsVisible = false;
                lblDateData.IsVisible = true;
                lblDateData.Text = date.ToString(DateFormat, cultureInfo);
                lblDateDisplay.Text = date.ToString(DateFormat);
            }
            DateDialog.Focused += DateDialog_Focused;
            DateDialog.Unfocused += DateDialog_Unfocused;

            lblDateData.AutomationId = "";
            lblDateDisplay.AutomationId ="";
            lblPlaceHolderData.AutomationId = "lbl_specifyExpDate";
            DateDialog.AutomationId = "";
            iconImage.AutomationId = "img_calendarIconExpDate";

            // In a Grid cell later children are drawn on top, so the placeholder lies over both
            // date labels and visibility decides which one shows.
            gridLabels.Children.Add(lblDateData, 0, 0);
            gridLabels.Children.Add(lblDateDisplay, 0, 0);
            gridLabels.Children.Add(lblPlaceHolderData, 0, 0);
            gridLabels.Children.Add(iconImage, 1, 0);
            Children.Add(gridLabels, 0, 0);
            // Added after gridLabels so the picker lies above the labels and receives the taps.
            Children.Add(DateDialog, 0, 0);
            Children.Add(lineColorEntry, 0, 1);
        }

        #endregion

        #region Event To Parent View

        /// <summary>
        /// The date selected event
        /// </summary>
        public event EventHandler<DateChangedEventArgs> DateSelected;
        /// <summary>
        /// Raised when the picker gains focus, passing on the picker as sender together with its
        /// FocusEventArgs.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;

        #endregion Event To Parent View

        #region Event Handler
        /// <summary>
        /// Returns the underline mode to Gray; any exception thrown while doing so is caught and
        /// dropped.
        /// </summary>
        private void DateDialog_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                this.ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sets Yellow before forwarding the event to EntryFocused; an exception from either step,
        /// including one from a subscriber, is caught here and not rethrown.
        /// </summary>
        private void DateDialog_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                this.ModeLineColor = ColorLineEntry.Yellow;
                this.EntryFocused?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs for every change of the picker's date, whether from the user or from code. While a
        /// clear is resetting the picker it returns at once so the reset value never reaches Date.
        /// Otherwise it refreshes both labels, shows the display label, writes the date into Date
        /// and then decides whether to notify the parent.
        /// </summary>
        private void DateDialog_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (this._isResettingDialogDate)
            {
                return;
            }
            String newFormat = this.DateFormat;
            var datePicker = (Xamarin.Forms.DatePicker)sender;
            // lblDateData always receives the fixed dd/MM/yyyy form that OnDateFormatChanged
            // parses; only the display label follows DateFormat.
            this.lblDateData.Text = e.NewDate.ToString("dd/MM/yyyy", cultureInfo);
            this.lblDateDisplay.Text = e.NewDate.ToString(newFormat);
            this.lblDateDisplay.Text = e.NewDate.ToString(newFormat);

            //Display
            if (!String.IsNullOrEmpty(this.lblDateDisplay.Text))
            {
                this.lblDateDisplay.IsVisible = true;
                this.lblPlaceHolderData.IsVisible = false;
                this.Date = e.NewDate;
            }

            // A user pick leaves the flag false and raises the event; a change driven by the Date
            // property sets the flag, so the event is raised only when
            // IsDatePropertyRaiseDateSelectedEvent is true.
            if (!this._isDialogDateChangeByDateProperty || this.IsDatePropertyRaiseDateSelectedEvent)
            {
                this.DateSelected?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Joins the unpadded day, the month name from LandingResources, the year and the 24-hour
        /// time: day 7, month 1 at 14:05 gives "7 ", then month_january, then the year and ",
        /// 14:05". A DateTime month is always 1 to 12, so the default branch is not reached.
        /// </summary>
        private String ConvertDateTime(DateTime datetime)
        {
            String result = "";
            switch (datetime.Month)
            {
                case 1:
                    result = LandingResources.month_january;
                    break;
                case 2:
                    result = LandingResources.month_february;
                    break;
                case 3:
                    result = LandingResources.month_march;
                    break;
                case 4:
                    result = LandingResources.month_april;
                    break;
                case 5:
                    result = LandingResources.month_may;
                    break;
                case 6:
                    result = LandingResources.month_june;
                    break;
                case 7:
                    result = LandingResources.month_july;
                    break;
                case 8:
                    result = LandingResources.month_august;
                    break;
                case 9:
                    result = LandingResources.month_september;
                    break;
                case 10:
                    result = LandingResources.month_october;
                    break;
                case 11:
                    result = LandingResources.month_november;
                    break;
                case 12:
                    result = LandingResources.month_december;
                    break;
                default:
                    result = "";
                    break;
            }

            return datetime.Day.ToString() + " " + result + " " + datetime.Year.ToString() + ", " + datetime.ToString("HH:mm");
        }


        #endregion Event Handler

        #region ModeLineColor

        /// <summary>
        /// Event handler for changes made to the <see cref="ModeLineColorProperty"/>.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {

            // Each mode sets the underline and the display text color together: Red makes both
            // red, KSEGray makes both gray, and Gray, Yellow or any other value keeps the text
            // black.
            MFDatePicker control = (MFDatePicker)bindable;
            switch ((ColorLineEntry)newValue)
            {
                case ColorLineEntry.Gray:
                    control.lineColorEntry.Color = control.LineGray;
                    control.lblDateDisplay.TextColor = control.BlackColor;
                    break;
                case ColorLineEntry.Yellow:
                    control.lineColorEntry.Color = control.LineYellow;
                    control.lblDateDisplay.TextColor = control.BlackColor;
                    break;
                case ColorLineEntry.Red:
                    control.lineColorEntry.Color = control.LineRed;
                    control.lblDateDisplay.TextColor = control.LineRed;
                    break;
                case ColorLineEntry.KSEGray:
                    control.lineColorEntry.Color = control.LineGray;
                    control.lblDateDisplay.TextColor = control.LineGray;
                    break;
                default:
                    control.lineColorEntry.Color = control.LineGray;
                    control.lblDateDisplay.TextColor = control.BlackColor;
                    break;
            }
        }

        private static void OnIsEnableDatePickerChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            Boolean newValueBoolean = (Boolean)newValue;
            control.DateDialog.IsEnabled = newValueBoolean;
        }

        /// <summary>
        /// Set when Date becomes null, and reset by the next non-null Date.
        /// </summary>
        private Boolean _isClear = false;
        /// <summary>
        /// True only while the clear path moves the picker to now, which makes
        /// DateDialog_DateSelected return early and OnDateChanged skip its update.
        /// </summary>
        private Boolean _isResettingDialogDate = false;
        /// <summary>
        /// Set by OnDateChanged around its writes to the picker so DateDialog_DateSelected can tell
        /// a property-driven change from a user pick.
        /// </summary>
        private Boolean _isDialogDateChangeByDateProperty = false;

        /// <summary>
        /// Plain CLR property, default false: Date changes made in code update the view without
        /// raising DateSelected unless this is set to true.
        /// </summary>
        public Boolean IsDatePropertyRaiseDateSelectedEvent { get; set; } = false;

        /// <summary>
        /// Keeps the picker, labels and underline in step with Date. A value is copied into the
        /// picker and both labels and turns the line yellow; null resets the picker to now under
        /// the reset flag, blanks both labels, shows the placeholder and turns the line gray.
        /// </summary>
        private static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            if (newValue is DateTime date)
            {
                // The clear path parks the picker on now while DateSelected is ignored, so no
                // date is fed back into Date and every non-null value is shown.
                if (!control._isResettingDialogDate)
                {
                    control._isDialogDateChangeByDateProperty = true;
                    // If this date differs from the picker's, the picker raises DateSelected right
                    // away and DateDialog_DateSelected runs with the flag already set.
                    control.DateDialog.Date = date;
                    control.lblDateData.Text = date.ToString("dd/MM/yyyy", control.cultureInfo);
                    control.lblDateDisplay.Text = date.ToString(control.DateFormat);
                    // The flag is true only around these assignments, so DateDialog_DateSelected can
                    // tell that the change came from the Date property.
                    control._isDialogDateChangeByDateProperty = true;
                    control.DateDialog.Date = date;
                    control._isDialogDateChangeByDateProperty = false;

                    //Display
                    if (!String.IsNullOrEmpty(control.lblDateDisplay.Text))
                    {
                        control.lblDateDisplay.IsVisible = true;
                        control.lblPlaceHolderData.IsVisible = false;
                        // The line is painted directly, not through ModeLineColor, so the mode
                        // keeps its old value; a later focus or unfocus repaints the line only if
                        // it changes that mode.
                        control.lineColorEntry.Color = control.LineYellow;
                    }
                    else
                    {
                        control.lblDateDisplay.IsVisible = false;
                        control.lblPlaceHolderData.IsVisible = true;
                        control.lineColorEntry.Color = control.LineGray;
                    }
                }
                control._isClear = false;
            }
            else
            {
                control._isResettingDialogDate = true;
                // The DateSelected raised by this write is ignored while the flag is true, so Date
                // stays null instead of taking on the current date.
                control.DateDialog.Date = System.DateTime.Now;
                control._isResettingDialogDate = false;
                control.lblDateDisplay.IsVisible = false;
                control.lblPlaceHolderData.IsVisible = true;
                control.lblDateDisplay.Text = "";
                control.lblDateData.Text = "";
                control.lineColorEntry.Color = control.LineGray;
                control._isClear = true;
            }
        }

        /// <summary>
        /// Re-renders the visible date by parsing lblDateData's fixed dd/MM/yyyy text and
        /// formatting the result with DateFormat, which already holds the new value. When that
        /// label is empty, as before any date or after a clear, or the text fails to parse, the
        /// display stays as it is. With the new format "MMM yyyy", for example, the stored text is
        /// shown as a month abbreviation followed by the year.
        /// </summary>
        private static void OnDateFormatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            var newValueString = (string)newValue;
            DateTime result = DateTime.Now.Date;
            bool convertResult = (!String.IsNullOrEmpty(control.lblDateData.Text) && DateTime.TryParseExact (control.lblDateData.Text, "dd/MM/yyyy", control.cultureInfo, DateTimeStyles.None, out result));
            if (convertResult == true)
            {
                control.lblDateDisplay.Text = result.ToString(control.DateFormat);
            }
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            Boolean newValueBoolen = (Boolean)newValue;
            control.iconImage.IsVisible = newValueBoolen;
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            Boolean newValueBoolen = (Boolean)newValue;
            control.lineColorEntry.IsVisible = newValueBoolen;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            Style newValueStyle = (Style)newValue;
            if (newValueStyle != null)
            {
                control.lblDateDisplay.Style = newValueStyle;
            }
        }

        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            ImageSource imageSource = (ImageSource)newValue;
            control.iconImage.Source = imageSource;
        }

        private static void OnIsShowDefaultDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFDatePicker control = (MFDatePicker)bindable;
            Boolean newValueBool = (bool)newValue;
            // Copies the picker's own date, today unless the picker has already been moved, into
            // Date, so OnDateChanged shows it and colors the line.
            if (newValueBool == true)
            {
                control.Date = control.DateDialog.Date;
            }
        }
        #endregion
    }
}
