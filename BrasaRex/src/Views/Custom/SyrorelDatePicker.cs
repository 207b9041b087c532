/*
 * Builds a date field from a nearly transparent DatePicker laid over labels, an icon and an
 * underline, and keeps a nullable bindable Date in step with that picker. A pick in the dialog
 * flows through DateDialog_DateSelected into the labels and the Date property, then out through
 * the public DateSelected event. Setting Date from outside flows through OnDateChanged back into
 * the dialog and the labels. Private flags are raised around dialog writes made by the Date,
 * MinDate and MaxDate handlers, so the selection handler can tell those writes apart from a user
 * pick. Focus changes switch ModeLineColor, whose handler recolors the underline and the visible
 * date text.
 */
using Xamarin.Forms;
using System;
using BrasaRex.Helpers;
using System.Globalization;
using BrasaRex.Services;
namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// <c>SyrorelDatePicker</c> is a View that allow a user to pick a date.
    /// </summary>
    public class SyrorelDatePicker : Grid
    {
        /// <summary>
        /// Underline shown in row 1. Its color is set both through ModeLineColor and directly by
        /// OnDateChanged, so it can differ from what ModeLineColor reports.
        /// </summary>
        public BoxView lineColorEntry;
        /// <summary>
        /// Holds a copy of the date written with cultureInfo. OnDateFormatChanged parses it back
        /// with the old format to redraw the visible label.
        /// </summary>
        Label lblDateData;
        /// <summary>
        /// Visible date text, written without a format provider and so with the thread's current
        /// culture. It is shown in place of the placeholder once a date is set.
        /// </summary>
        public Label lblDateDisplay;
        Label lblPlaceHolderData;
        Image iconImage;
        public DatePicker DateDialog;
        /// <summary>
        /// Read and reset to false in OnDateChanged; while it is true, a non-null Date is not
        /// copied into the dialog or the labels.
        /// </summary>
        private bool _isClear = false;
        /// <summary>
        /// Raised by OnDateChanged around its write to the dialog. While it is set,
        /// DateDialog_DateSelected skips the public event unless
        /// IsDatePropertyRaiseDateSelectedEvent is true.
        /// </summary>
        private bool _isDialogDateChangeByDateProperty = false;
        /// <summary>
        /// This flag and the next are raised while OnMaxDateChanged and OnMinDateChanged write the
        /// dialog's limits. A DateSelected the dialog raises then still updates the labels and
        /// Date, but not the public event.
        /// </summary>
        private bool _isDateChangedByMaxDateProperty = false;
        private bool _isDateChangedByMinDateProperty = false;

        static readonly DateTime DefaultMinDate = new DateTime(1900, 1, 1);
        static readonly DateTime DefaultMaxDate = new DateTime(2100, 12, 31);

        /// <summary>
        /// Culture used to write the hidden label and to parse it back; it is read once per
        /// instance.
        /// </summary>
        CultureInfo cultureInfo = CultureInfo.DefaultThreadCurrentCulture;
        /// <summary>
        /// These color fields are looked up in Application.Current.Resources as field initializers.
        /// The application and these keys must therefore exist before any instance is built.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        Color PlaceHolderGrayColor = (Color)Application.Current.Resources["BlackTwoColor"];
        Thickness _marginLine = new Xamarin.Forms.Thickness(0, 0, 0, 0);
        Thickness _marginLabel = new Xamarin.Forms.Thickness(0, 0, 0, 0);
        Thickness _marginEntry = new Xamarin.Forms.Thickness(0, 0, 0, 0);
        /// <summary>
        /// Only the icon margin is nonzero, which keeps 20 units between the icon and the right
        /// edge.
        /// </summary>
        Thickness _marginIcon = new Xamarin.Forms.Thickness(0, 0, 20, 0);
        /// <summary>
        /// Raised when a date is selected and when the picker gets the focus.
        /// </summary>
        /// 
        public event EventHandler<DateChangedEventArgs> DateSelected;
        /// <summary>
        /// Raised from DateDialog_Focused with the inner DatePicker as sender, after the underline
        /// has been switched to yellow.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        #region Binding Properties
        /// <summary>
        /// Defaults to Gray. Focus moves it to Yellow and unfocus moves it back to Gray, while a
        /// binding can set Red or KSEGray for other looks.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create("ModeLineColor", typeof(ColorLineEntry), typeof(SyrorelDatePicker), ColorLineEntry.Gray, propertyChanged: OnModeLineColorChanged, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsEnableDatePickerProperty =
            BindableProperty.Create("IsEnableDatePicker", typeof(bool), typeof(SyrorelDatePicker), true, propertyChanged: OnIsEnableDatePickerChanged, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsVisibleIconProperty =
            BindableProperty.Create("IsVisibleIcon", typeof(bool), typeof(SyrorelDatePicker), true, propertyChanged: OnIsVisibleIconChanged, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsVisibleLineProperty =
            BindableProperty.Create("IsVisibleLine", typeof(bool), typeof(SyrorelDatePicker), true, propertyChanged: OnIsVisibleLineChanged, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default image source is created once with the property and is shared by every
        /// instance that does not set its own.
        /// </summary>
        public static readonly BindableProperty IconImageProperty =
            BindableProperty.Create("IconImage", typeof(ImageSource), typeof(SyrorelDatePicker), ImageSource.FromResource("BrasaRex.Images.Common.utility_select_date.png"), propertyChanged: OnIconImageChanged, defaultBindingMode: BindingMode.OneWay);

        #region Date

        /// <summary>
        /// TwoWay, so a date picked in the dialog is written back to a bound source. Null means no
        /// date, and the placeholder is shown.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create("Date", typeof(DateTime?), typeof(SyrorelDatePicker), null, propertyChanged: OnDateChanged, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Custom .NET format string applied to every date shown. With the default, 5 March 2021 is
        /// written as 05/03/2021 where the culture's date separator is a slash.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty =
            BindableProperty.Create("DateFormat", typeof(string), typeof(SyrorelDatePicker), "dd/MM/yyyy", propertyChanged: OnDateFormatChanged);

        /// <summary>
        /// Only a change to true has an effect: OnIsShowDefaultDateChanged then copies the dialog's
        /// current date into Date.
        /// </summary>
        public static readonly BindableProperty IsShowDefaultDateProperty =
            BindableProperty.Create("IsShowDefaultDate", typeof(bool), typeof(SyrorelDatePicker), false, propertyChanged: OnIsShowDefaultDateChanged);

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
        /// Not bindable; it writes straight to the placeholder label, which the constructor has
        /// already built.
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
        /// Plain property, false by default. When it is true, a dialog change made by OnDateChanged
        /// also raises DateSelected.
        /// </summary>
        public bool IsDatePropertyRaiseDateSelectedEvent
        {
            get;
            set;
        }
        #endregion

        #region AutomationId Properties
        /// <summary>
        /// Only the visible date label takes this id; the placeholder and the icon get fixed ids in
        /// the constructor.
        /// </summary>
        public static readonly BindableProperty LabelDisplayAutomationIdProperty =
            BindableProperty.Create("LabelDisplayAutomationId", typeof(string), typeof(SyrorelDatePicker), "", propertyChanged: OnLabelDisplayAutomationIdChanged);

        public string LabelDisplayAutomationId
        {
            get { return (string)GetValue(LabelDisplayAutomationIdProperty); }
            set { SetValue(LabelDisplayAutomationIdProperty, value); }
        }
        #endregion

        #region Limit Date Properties

        /// <summary>
        /// Property-changed handlers run only when a value actually changes. Until MaxDate or
        /// MinDate is set, the dialog keeps its own limits.
        /// </summary>
        public static readonly BindableProperty MaxDateProperty =
            BindableProperty.Create("MaxDate", typeof(DateTime), typeof(SyrorelDatePicker), DefaultMaxDate, propertyChanged: OnMaxDateChanged);

        public static readonly BindableProperty MinDateProperty =
            BindableProperty.Create("MinDate", typeof(DateTime), typeof(SyrorelDatePicker), DefaultMinDate, propertyChanged: OnMinDateChanged);

        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }
        #endregion

        #endregion
        public SyrorelDatePicker()
        {

            // Use a grid for laying out the label and image
            RowSpacing = 0;
            ColumnSpacing = 0;
            // Row 0 holds the labels with the picker lying over them; the auto-sized row 1 holds
            // the underline.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Create a horizontal separator line
            lineColorEntry = new BoxView
            {
                IsVisible = IsVisibleLine,
                Color = LineGray,
                HeightRequest = 1,
                Margin = _marginLine
            };

            // Make an image that can optionally be displayed to the right of the label
            iconImage = new Image
            {
                IsVisible = IsVisibleIcon,
                Source = IconImage,
                WidthRequest = 24,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = _marginIcon
            };

            // DatePicker is nearly transparent and lies over the labels; tapping it opens the dialog
            DateDialog = new DatePicker
            {
                IsVisible = true,
                IsEnabled = true,
                TextColor = Color.Transparent,
                Opacity = 0.1
            };

            // Label to hold the text of the picker
            lblDateDisplay = new Label
            {
                Margin = _marginLabel,
                IsVisible = false
            };

            // The handlers change this label's text but never its visibility.
            lblDateData = new Label
            {
                Margin = _marginLabel,
                IsVisible = false
            };

            lblPlaceHolderData = new Label
            {
                Margin = _marginLabel,
                IsVisible = true,
            };
            // The labels take Style-Label-MainBody as a dynamic resource, so they follow later
            // changes to that resource. The text colors set next are local values and override the
            // style's color.
            lblDateData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            lblDateDisplay.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            lblPlaceHolderData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            lblDateData.TextColor = BlackColor;
            lblDateDisplay.TextColor = BlackColor;
            lblPlaceHolderData.TextColor = PlaceHolderGrayColor;
            // The placeholder uses the BlackTwoColor resource at 30% opacity, so it reads lighter
            // than a real date.
            lblPlaceHolderData.Opacity = 0.3;

            // Inner grid: the three labels share column 0 and the icon takes the auto-sized column
            // 1, so the text fills whatever width the icon leaves.
            var syrorelDatePickerGridLayout = new Grid();
            syrorelDatePickerGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            syrorelDatePickerGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });


            syrorelDatePickerGridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            // Date picker is taking into account only the date portion
            DateDialog.DateSelected += DateDialog_DateSelected;

            // Set the vertical text alignment        
            lblDateDisplay.VerticalTextAlignment = TextAlignment.Center;            
            lblPlaceHolderData.VerticalTextAlignment = TextAlignment.Center;
            // Both swappable labels ask for the same height, so switching between the placeholder
            // and the date does not change the control's height.
            lblDateDisplay.HeightRequest = 50;
            lblPlaceHolderData.HeightRequest = 50;

            // If we had a date we can put it on the label
            if (Date.HasValue)
            {
                lblPlaceHolderData.IsVisible = false;
                lblDateData.IsVisible = true;
                // At construction Date still holds its null default, so the placeholder starts out
                // visible. This branch shows lblDateData rather than lblDateDisplay.
                lblDateData.Text = Date.Value.ToString(DateFormat, cultureInfo);
                lblDateDisplay.Text = Date.Value.ToString(DateFormat);
            }
            // Focus events drive ModeLineColor through the two handlers below.
            DateDialog.Focused += DateDialog_Focused;
            DateDialog.Unfocused += DateDialog_Unfocused;
            lblPlaceHolderData.AutomationId = "lbl_specifyExpDate";
            iconImage.AutomationId = "img_calendarIconExpDate";
            syrorelDatePickerGridLayout.Children.Add(lblDateData, 0, 0);
            syrorelDatePickerGridLayout.Children.Add(lblDateDisplay, 0, 0);
            syrorelDatePickerGridLayout.Children.Add(lblPlaceHolderData, 0, 0);
            syrorelDatePickerGridLayout.Children.Add(iconImage, 1, 0);
            // The picker is added after the inner grid in the same cell, so it is drawn on top and
            // takes the taps that open the dialog. For that it must stay visible and enabled,
            // which is why it is hidden through opacity and transparent text rather than
            // IsVisible.
            Children.Add(syrorelDatePickerGridLayout, 0, 0);
            Children.Add(DateDialog, 0, 0);

            // The underline goes in the auto-height row 1, and its 1-unit HeightRequest sets that
            // row's height.
            Children.Add(lineColorEntry, 0, 1);

        }

        void DateDialog_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Setting the property rather than the line color lets OnModeLineColorChanged also
                // restore the black text color.
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception)
            {
            }
        }

        void DateDialog_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Yellow;
                EntryFocused?.Invoke(sender, e);
            }
            catch (Exception)
            {
            }
        }

        void DateDialog_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Runs for user picks and for programmatic writes to DateDialog.Date or its limits;
            // the flags checked below tell these cases apart.
            string date_format = DateFormat;
            var mySender = (DatePicker)sender;

            // Both labels are refreshed first, whatever the source of the change.
            lblDateData.Text = e.NewDate.ToString(date_format, cultureInfo);
            lblDateDisplay.Text = e.NewDate.ToString(date_format);
            if (!string.IsNullOrEmpty(lblDateDisplay.Text))
            {
                lblDateDisplay.IsVisible = true;
                lblPlaceHolderData.IsVisible = false;
                // Writing Date runs OnDateChanged, which copies the same date into the dialog and
                // the labels and turns the underline yellow.
                Date = e.NewDate;
            }

            // The event is skipped while OnDateChanged's flag is up unless
            // IsDatePropertyRaiseDateSelectedEvent allows it. It is always skipped while a limit
            // is being applied.
            if (!_isDialogDateChangeByDateProperty || IsDatePropertyRaiseDateSelectedEvent)
            {
                if (!_isDateChangedByMaxDateProperty && !_isDateChangedByMinDateProperty)
                {
                    DateSelected?.Invoke(sender, e);
                }
            }
        }

        /// <summary>
        /// Builds day, localized month name, year and 24-hour time. For example, 5 March 2021 14:07
        /// becomes 5, then the month_march resource string, then 2021, 14:07. The day has no
        /// leading zero.
        /// </summary>
        string ConvertDateTime(DateTime datetime)
        {
            int index = datetime.Month;
            string month;
            switch (index)
            {
                case 1:
                    month = BrasaRex.Resources.LandingResources.month_january;
                    break;
                case 2:
                    month = BrasaRex.Resources.LandingResources.month_february;
                    break;
                case 3:
                    month = BrasaRex.Resources.LandingResources.month_march;
                    break;
                case 4:
                    month = BrasaRex.Resources.LandingResources.month_april;
                    break;
                case 5:
                    month = BrasaRex.Resources.LandingResources.month_may;
                    break;
                case 6:
                    month = BrasaRex.Resources.LandingResources.month_june;
                    break;
                case 7:
                    month = BrasaRex.Resources.LandingResources.month_july;
                    break;
                case 8:
                    month = BrasaRex.Resources.LandingResources.month_august;
                    break;
                case 9:
                    month = BrasaRex.Resources.LandingResources.month_september;
                    break;
                case 10:
                    month = BrasaRex.Resources.LandingResources.month_october;
                    break;
                case 11:
                    month = BrasaRex.Resources.LandingResources.month_november;
                    break;
                case 12:
                    month = BrasaRex.Resources.LandingResources.month_december;
                    break;
                default:
                    // DateTime.Month is always between 1 and 12, so this branch is not reached.
                    month = "";
                    break;
            }

            return datetime.Day.ToString() + " " + month + " " + datetime.Year.ToString() + ", " + datetime.ToString("HH:mm");
        }

        /// <summary>
        /// Maps the mode to underline and date-text colors. Yellow gives a yellow line with black
        /// text, Red makes both red, KSEGray makes both gray, and Gray or any other value gives a
        /// gray line with black text.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var enumconvert = (ColorLineEntry)newValue;
            switch (enumconvert)
            {
                case ColorLineEntry.Yellow:
                    datepickerbox.lineColorEntry.Color = datepickerbox.LineYellow;
                    datepickerbox.lblDateDisplay.TextColor = datepickerbox.BlackColor;
                    break;
                case ColorLineEntry.Red:
                    datepickerbox.lineColorEntry.Color = datepickerbox.LineRed;
                    datepickerbox.lblDateDisplay.TextColor = datepickerbox.LineRed;
                    break;
                case ColorLineEntry.KSEGray:
                    datepickerbox.lineColorEntry.Color = datepickerbox.LineGray;
                    datepickerbox.lblDateDisplay.TextColor = datepickerbox.LineGray;
                    break;
                // The handler only runs on a real change. Setting Gray while the mode is already
                // Gray therefore does not undo a yellow line that OnDateChanged painted directly.
                default:
                    datepickerbox.lineColorEntry.Color = datepickerbox.LineGray;
                    datepickerbox.lblDateDisplay.TextColor = datepickerbox.BlackColor;
                    break;
            }

        }

        private static void OnIsEnableDatePickerChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var enumconvert = (bool)newValue;
            // Only the overlaid picker is disabled, so taps stop opening the dialog while the
            // labels keep showing the date.
            datepickerbox.DateDialog.IsEnabled = enumconvert;
        }

        static private void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var datepickerboxvalue = (DateTime?)newValue;

            if (datepickerboxvalue != null)
            {
                // The clear path below parks the dialog with DateSelected unsubscribed, so every
                // non-null value, also the first after a clear, is copied to the dialog and the labels.
                if (!datepickerbox._isClear)
                {
                    datepickerbox.DateDialog.Date = datepickerboxvalue.Value;
                    // The hidden label uses cultureInfo and the visible label the current culture,
                    // as in DateDialog_DateSelected.
                    datepickerbox.lblDateData.Text = datepickerboxvalue.Value.ToString(datepickerbox.DateFormat, datepickerbox.cultureInfo);
                    datepickerbox.lblDateDisplay.Text = datepickerboxvalue.Value.ToString(datepickerbox.DateFormat);
                    // While this flag is up, a DateSelected from the dialog updates the labels and
                    // Date, but raises the public event only if
                    // IsDatePropertyRaiseDateSelectedEvent is true.
                    datepickerbox._isDialogDateChangeByDateProperty = true;
                    datepickerbox.DateDialog.Date = datepickerboxvalue.Value;
                    datepickerbox._isDialogDateChangeByDateProperty = false;
                    if (!string.IsNullOrEmpty(datepickerbox.lblDateDisplay.Text))
                    {
                        datepickerbox.lblDateDisplay.IsVisible = true;
                        datepickerbox.lblPlaceHolderData.IsVisible = false;
                        // The line is colored directly, without touching ModeLineColor. A set date
                        // therefore keeps a yellow underline until focus moves the mode to Yellow
                        // and unfocus moves it back to Gray.
                        datepickerbox.lineColorEntry.Color = datepickerbox.LineYellow;
                    }
                    else
                    {
                        datepickerbox.lblDateDisplay.IsVisible = false;
                        datepickerbox.lblPlaceHolderData.IsVisible = true;
                        datepickerbox.lineColorEntry.Color = datepickerbox.LineGray;
                    }
                }
                datepickerbox._isClear = false;
            }
            else
            {
                // The handler is detached while the dialog is reset to now. Otherwise the reset
                // would run DateDialog_DateSelected, which would write a date back into Date, undo
                // the clear and raise DateSelected.
                datepickerbox.DateDialog.DateSelected -= datepickerbox.DateDialog_DateSelected;
                datepickerbox.DateDialog.Date = System.DateTime.Now;
                datepickerbox.DateDialog.DateSelected += datepickerbox.DateDialog_DateSelected;
                datepickerbox.lblDateDisplay.IsVisible = false;
                datepickerbox.lblPlaceHolderData.IsVisible = true;
                // Emptying both labels also leaves OnDateFormatChanged nothing to reformat.
                datepickerbox.lblDateDisplay.Text = "";
                datepickerbox.lblDateData.Text = "";
                datepickerbox.lineColorEntry.Color = datepickerbox.LineGray;
            }
        }

        /// <summary>
        /// Redraws the visible date by parsing the hidden label with the old format and
        /// cultureInfo. With a slash date separator, 05/03/2021 under dd/MM/yyyy becomes 2021-03-05
        /// under yyyy-MM-dd. An empty or unparsable hidden label leaves the visible text as it was.
        /// </summary>
        private static void OnDateFormatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var oldDateFormat = (string)oldValue;
            var newDateFormat = (string)newValue;

            DateTime resultValue;
            if (!string.IsNullOrEmpty(datepickerbox.lblDateData.Text) &&
                DateTime.TryParseExact(datepickerbox.lblDateData.Text, oldDateFormat, datepickerbox.cultureInfo, DateTimeStyles.None, out resultValue))
            {
                datepickerbox.lblDateDisplay.Text = resultValue.ToString(newDateFormat);
            }
        }
        static private void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var datepickerboxvalue = (bool)newValue;
            datepickerbox.iconImage.IsVisible = datepickerboxvalue;
        }

        static private void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var datepickerboxvalue = (bool)newValue;

            datepickerbox.lineColorEntry.IsVisible = datepickerboxvalue;
        }

        /// <summary>
        /// A null style is ignored, so the visible label keeps its current style.
        /// </summary>
        static private void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var datepickerboxvalue = (Style)newValue;
            if (datepickerboxvalue != null)
            {
                datepickerbox.lblDateDisplay.Style = datepickerboxvalue;
            }
        }
        static private void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datepickerbox = (SyrorelDatePicker)bindable;
            var datepickerboxvalue = (ImageSource)newValue;
            datepickerbox.iconImage.Source = datepickerboxvalue;
        }
        /// <summary>
        /// Setting false does not clear Date. Setting true overwrites any date already set with the
        /// dialog's date, which after a clear is the date taken at that clear.
        /// </summary>
        private static void OnIsShowDefaultDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var syrorelDatePicker = (SyrorelDatePicker)bindable;
            var isShowDefaultDate = (bool)newValue;
            if (isShowDefaultDate)
            {
                syrorelDatePicker.Date = syrorelDatePicker.DateDialog.Date;
            }
        }

        private static void OnLabelDisplayAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var syrorelDatePicker = (SyrorelDatePicker)bindable;
            var labelDisplayAutomationId = (string)newValue;

            syrorelDatePicker.lblDateDisplay.AutomationId = labelDisplayAutomationId;
        }
        private static void OnMaxDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var syrorelDatePicker = (SyrorelDatePicker)bindable;
            var newMaxDate = (DateTime)newValue;
            // Keeps the dialog's maximum no earlier than its current minimum. With a minimum of 1
            // March 2020, a MaxDate of 1 January 2020 is applied as 1 March 2020, leaving a
            // one-day range. The MaxDate property itself keeps the value that was set.
            if (newMaxDate < syrorelDatePicker.DateDialog.MinimumDate)
            {
                newMaxDate = syrorelDatePicker.DateDialog.MinimumDate;
            }

            // set this flag to prevent raising DateSelected event.
            syrorelDatePicker._isDateChangedByMaxDateProperty = true;
            // If the dialog moves its date to fit the new limit, the resulting DateSelected still
            // updates the labels and Date, but the flag keeps the public event from firing.
            syrorelDatePicker.DateDialog.MaximumDate = newMaxDate;
            syrorelDatePicker._isDateChangedByMaxDateProperty = false;
        }

        private static void OnMinDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var syrorelDatePicker = (SyrorelDatePicker)bindable;
            var newMinDate = (DateTime)newValue;
            // Mirrors OnMaxDateChanged: a minimum later than the dialog's maximum is lowered to
            // that maximum, so this path never sets a minimum past the maximum.
            if (newMinDate > syrorelDatePicker.DateDialog.MaximumDate)
            {
                newMinDate = syrorelDatePicker.DateDialog.MaximumDate;
            }

            // set this flag to prevent raising DateSelected event.
            syrorelDatePicker._isDateChangedByMinDateProperty = true;
            // The flag is set just before this write and cleared right after it, so only events
            // raised during this assignment are muted.
            syrorelDatePicker.DateDialog.MinimumDate = newMinDate;
            syrorelDatePicker._isDateChangedByMinDateProperty = false;
        }
    }   
}
