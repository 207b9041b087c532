/*
 * Provides a date field laid out as a Grid: a numeric Entry that reformats typed digits into
 * dd/MM/yyyy, a transparent DatePicker laid over a calendar icon, a read-only Label shown instead
 * when input is disabled, and an underline whose colour tracks focus and validity. Typed text
 * flows through Entry_TextChanged, which rebuilds the string, parses it, sets the validity flags
 * and pushes the result into Date. Picker selections and outside Date assignments flow through
 * OnDateChanged back into Text and the picker. Private boolean flags mark which side started a
 * change, so each handler can skip writing back to its source and no feedback loop forms.
 */
using System;
using System.Text;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public class SyrorelEntryWithDatePicker : Grid
    {
        #region Constants

        /// <summary>
        /// Layout sizes in device-independent units. The picker column is DatePickerWidthRequest +
        /// DatePickerRightMargin = 51 wide, and MaxLengthDateString is the length of a full
        /// dd/MM/yyyy string.
        /// </summary>
        private const int CustomHeightRequest = 50;
        private const int DatePickerWidthRequest = 40;
        private const int CalendarIconWidthRequest = 24;
        private const int CalendarIconHeightRequest = 20;

        private const int DatePickerRightMargin = 11;
        private const int LabelDataTopMargin = 10;
        private const int MaxLengthDateString = 10;

        /// <summary>
        /// Used both to parse typed text and to render Date back into Text, so the two directions
        /// agree on field order.
        /// </summary>
        private const string DefaultDateFormat = @"dd/MM/yyyy";
        private const char DateDelimiterCharacter = '/';

        /// <summary>
        /// Fixed bounds that decide IsTextValidDateFormat whatever MinDate and MaxDate are; they
        /// are also the initial picker limits and the defaults of MinDate and MaxDate.
        /// </summary>
        private static readonly DateTime DefaultMinDate = new DateTime(1900, 01, 01);
        private static readonly DateTime DefaultMaxDate = new DateTime(2100, 01, 01);
        /// <summary>
        /// Parsing and formatting use this fixed culture rather than the device culture, so the
        /// result does not change with the user's locale settings.
        /// </summary>
        private static readonly DateTimeFormatInfo DefaultDateFormatInfo = new CultureInfo("en-AU").DateTimeFormat;

        #endregion

        #region Static

        /// <summary>
        /// These values are read from application resources during type initialization, so the keys
        /// must exist before this type is first used; a missing key makes type initialization fail.
        /// </summary>
        private static readonly Style DefaultEntryStyle = (Style)Application.Current.Resources["Style-Entry-MainBody"];
        private static readonly ImageSource DefaultCalendarImageSource = ImageSource.FromResource("BrasaRex.Images.Common.utility_select_date.png");

        private static readonly Color YellowColor = (Color)Application.Current.Resources["YellowColor"];
        private static readonly Color GrayColor = (Color)Application.Current.Resources["LightGrayColor"];
        private static readonly Color RedColor = (Color)Application.Current.Resources["RedColor"];
        private static readonly Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        #endregion

        #region Properties

        public ColorLineEntry ModeLineColor
        {
            get => (ColorLineEntry)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        /// <summary>
        /// Parsed from the text when it is a real date between DefaultMinDate and DefaultMaxDate,
        /// otherwise null. Unlike Date it ignores MinDate and MaxDate, and only the control writes
        /// it; bindings just receive it.
        /// </summary>
        public DateTime? TextDate
        {
            get => (DateTime?)GetValue(TextDateProperty);
            private set => SetValue(TextDateProperty, value);
        }

        public DateTime MaxDate
        {
            get => (DateTime)GetValue(MaxDateProperty);
            set => SetValue(MaxDateProperty, value);
        }

        public DateTime MinDate
        {
            get => (DateTime)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        public ImageSource CalendarImageSource
        {
            get => (ImageSource)GetValue(CalendarImageSourceProperty);
            set => SetValue(CalendarImageSourceProperty, value);
        }

        /// <summary>
        /// True when the text parses as dd/MM/yyyy and falls within DefaultMinDate..DefaultMaxDate.
        /// </summary>
        public bool IsTextValidDateFormat
        {
            get => (bool)GetValue(IsTextValidDateFormatProperty);
            private set => SetValue(IsTextValidDateFormatProperty, value);
        }

        /// <summary>
        /// True when the text parses and lies within MinDate..MaxDate inclusive. It is computed
        /// apart from the format flag, so the two can disagree when MinDate or MaxDate lie outside
        /// the default bounds.
        /// </summary>
        public bool IsTextValidDateRange
        {
            get => (bool)GetValue(IsTextValidDateRangeProperty);
            private set => SetValue(IsTextValidDateRangeProperty, value);
        }

        /// <summary>
        /// When true, an unfocused field with non-blank invalid text gets a red line and red text;
        /// when false the line stays gray.
        /// </summary>
        public bool IsShowValidateColorOnUnfocused
        {
            get => (bool)GetValue(IsShowValidateColorOnUnfocusedProperty);
            set => SetValue(IsShowValidateColorOnUnfocusedProperty, value);
        }

        /// <summary>
        /// Switches between editable mode, with entry, icon and picker visible, and display mode,
        /// with only the label visible.
        /// </summary>
        public bool IsEnableInput
        {
            get => (bool)GetValue(IsEnableInputProperty);
            set => SetValue(IsEnableInputProperty, value);
        }

        public string EntryAutomationId
        {
            get => (string)GetValue(EntryAutomationIdProperty);
            set => SetValue(EntryAutomationIdProperty, value);
        }

        public string CalendarImageAutomationId
        {
            get => (string)GetValue(CalendarImageAutomationIdProperty);
            set => SetValue(CalendarImageAutomationIdProperty, value);
        }

        public string LabelAutomationId
        {
            get => (string)GetValue(LabelAutomationIdProperty);
            set => SetValue(LabelAutomationIdProperty, value);
        }

        #endregion

        #region BindableProperties

        /// <summary>
        /// TwoWay, so bindings also see the colours the control sets itself on focus and blur.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create("ModeLineColor", typeof(ColorLineEntry), typeof(SyrorelEntryWithDatePicker), ColorLineEntry.Gray, BindingMode.TwoWay, propertyChanged: OnModeLineColorChanged);

        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SyrorelEntryWithDatePicker), null, BindingMode.TwoWay, propertyChanged: OnTextChanged);

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder", typeof(string), typeof(SyrorelEntryWithDatePicker), null, BindingMode.TwoWay, propertyChanged: OnPlaceHolderChanged);

        public static readonly BindableProperty DateProperty = BindableProperty.Create("Date", typeof(DateTime?), typeof(SyrorelEntryWithDatePicker), null, BindingMode.TwoWay, propertyChanged: OnDateChanged);

        public static readonly BindableProperty TextDateProperty = BindableProperty.Create("TextDate", typeof(DateTime?), typeof(SyrorelEntryWithDatePicker), null, BindingMode.OneWayToSource);

        public static readonly BindableProperty IsTextValidDateFormatProperty = BindableProperty.Create("IsTextValidDateFormat", typeof(bool), typeof(SyrorelEntryWithDatePicker), false, BindingMode.OneWayToSource);

        public static readonly BindableProperty IsTextValidDateRangeProperty = BindableProperty.Create("IsTextValidDateRange", typeof(bool), typeof(SyrorelEntryWithDatePicker), false, BindingMode.OneWayToSource);

        public static readonly BindableProperty IsShowValidateColorOnUnfocusedProperty = BindableProperty.Create("IsShowValidateColorOnUnfocused", typeof(bool), typeof(SyrorelEntryWithDatePicker), false, BindingMode.OneWay, propertyChanged: OnIsShowValidateColorOnUnfocusedChanged);

        public static readonly BindableProperty IsEnableInputProperty = BindableProperty.Create("IsEnableInput", typeof(bool), typeof(SyrorelEntryWithDatePicker), true, BindingMode.OneWay, propertyChanged: OnIsEnableInputChanged);

        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create("MaxDate", typeof(DateTime), typeof(SyrorelEntryWithDatePicker), DefaultMaxDate, BindingMode.OneWay, propertyChanged: OnMaxDateChanged);

        public static readonly BindableProperty MinDateProperty = BindableProperty.Create("MinDate", typeof(DateTime), typeof(SyrorelEntryWithDatePicker), DefaultMinDate, BindingMode.OneWay, propertyChanged: OnMinDateChanged);

        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create("TextStyle", typeof(Style), typeof(SyrorelEntryWithDatePicker), DefaultEntryStyle, BindingMode.OneWay, propertyChanged: OnTextStyleChanged);

        public static readonly BindableProperty CalendarImageSourceProperty = BindableProperty.Create("CalendarImageSource", typeof(ImageSource), typeof(SyrorelEntryWithDatePicker), DefaultCalendarImageSource, BindingMode.OneWay, propertyChanged: OnCalendarImageSourceChanged);

        public static readonly BindableProperty EntryAutomationIdProperty = BindableProperty.Create("EntryAutomationId", typeof(string), typeof(SyrorelEntryLineColor), "", propertyChanged: OnEntryAutomationIdPropertyChanged);

        public static readonly BindableProperty CalendarImageAutomationIdProperty = BindableProperty.Create("CalendarImageAutomationId", typeof(string), typeof(SyrorelEntryLineColor), "", propertyChanged: OnCalendarImageAutomationIdPropertyChanged);

        public static readonly BindableProperty LabelAutomationIdProperty = BindableProperty.Create("LabelAutomationId", typeof(string), typeof(SyrorelEntryLineColor), "", propertyChanged: OnLabelAutomationIdPropertyChanged);
        #endregion

        #region EventHandlers

        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> EntryUnfocused;


        public event EventHandler<NullableDateChangedEventArgs> DateChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        #endregion

        #region Variables

        private readonly Entry entry;
        private readonly Image imgCalendar;
        private readonly DatePicker datePicker;
        private readonly BoxView line;
        private readonly Label lblData;

        /// <summary>
        /// Re-entrancy guards. Each is raised around a property assignment, so the change callback
        /// that runs synchronously can tell where the change came from and not echo it back.
        /// </summary>
        private bool isDateChangedByPickerEvent = false;
        private bool isDateChangedByEntryEvent = false;
        private bool isDateChangedByMaxDateEvent = false;
        private bool isDateChangedByMinDateEvent = false;
        private bool isTextChangedByEntryEvent = false;
        /// <summary>
        /// State carried from a reformatting pass into the nested TextChanged call that it
        /// triggers: whether the user deleted, whether a reformat is in progress, and where the
        /// cursor was.
        /// </summary>
        private bool isTextDeleting = false;
        private bool isTextChanging = false;
        private bool isLastCursorAtTheEnd = false;
        private int lastCursorPosition = 0;
        /// <summary>
        /// Reused on every keystroke and cleared at the start of each pass.
        /// </summary>
        private readonly StringBuilder textChangedStringBuilder = new StringBuilder();
        #endregion

        #region Constructors

        public SyrorelEntryWithDatePicker()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // IsVisible reads the IsEnableInput default of true, because inside the constructor no
            // binding can have set it yet.
            entry = new Entry() { Style = DefaultEntryStyle, TextColor = BlackColor, Keyboard = Keyboard.Numeric, IsVisible = IsEnableInput };
            entry.Focused += Entry_Focused;
            entry.Unfocused += Entry_Unfocused;
            entry.TextChanged += Entry_TextChanged;

            imgCalendar = new Image() { Source = CalendarImageSource, Aspect = Aspect.AspectFit, IsVisible = IsEnableInput };

            // Its text is transparent, so only the calendar icon shows under it. Its limits start
            // at the defaults and follow MinDate and MaxDate afterwards.
            datePicker = new DatePicker() { TextColor = Color.Transparent, MaximumDate = DefaultMaxDate, MinimumDate = DefaultMinDate, IsVisible = IsEnableInput };
            datePicker.DateSelected += DatePicker_DateChanged;

            line = new BoxView() { Color = GrayColor, HeightRequest = 1 };

            // Shares the entry's grid cell and is hidden while input is enabled; InputTransparent
            // lets touches pass through it.
            lblData = new Label() { Style = DefaultEntryStyle, TextColor = BlackColor, InputTransparent = true, Margin = new Thickness(0, LabelDataTopMargin, 0, 0), IsVisible = !IsEnableInput };
            #region Children

            // The entry and label are stacked in the star column and the picker area sits in a
            // fixed 51-unit column, all in one 50-unit row. The outer grid puts the underline in
            // an auto-height row beneath.
            Grid entryGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,

                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(DatePickerWidthRequest + DatePickerRightMargin, GridUnitType.Absolute)}
                },
                RowDefinitions =
                {
                    new RowDefinition{ Height = CustomHeightRequest}
                },
                Children =
                {
                    {lblData, 0,0},
                    {entry, 0, 0},
                    {
                        new AbsoluteLayout
                        {
                            // The picker is added after the icon, so it sits on top of it and
                            // covers the icon's area.
                            Children =
                            {
                                {imgCalendar, new Rectangle(8, 15, CalendarIconWidthRequest, CalendarIconHeightRequest), AbsoluteLayoutFlags.None},
                                {datePicker, new Rectangle(0, 0, DatePickerWidthRequest, CustomHeightRequest), AbsoluteLayoutFlags.None}
                            }
                        }, 1,0
                    }
                }
            };
            Children.Add(entryGrid, 0, 0);
            Children.Add(line, 0, 1);
            #endregion
        }
        #endregion

        #region EventHandling

        /// <summary>
        /// Handles every change to the entry's text, including the changes this method makes
        /// itself. A normal pass rebuilds the digits into dd/MM/yyyy and updates the validity
        /// flags, TextDate and Date. If the rebuilt string differs from the entry's text, the pass
        /// writes it back; that raises this event again, and the nested call only moves the cursor.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The flag stops OnTextChanged from writing the same string back into the entry.
            isTextChangedByEntryEvent = true;
            Text = entry.Text;
            lblData.Text = Text;
            isTextChangedByEntryEvent = false;

            // Either value may be null, so both become empty strings before they are indexed or
            // measured.
            var oldValue = e.OldTextValue ?? "";
            var newValue = e.NewTextValue ?? "";

            // This is the nested call caused by the write at the end of the previous pass. It only
            // places the cursor and returns, because the text is already formatted.
            if (isTextChanging)
            {
                if (isTextDeleting)
                {
                    // After a deletion the cursor goes one left of the recorded position, clamped
                    // at 0.
                    entry.CursorPosition = Math.Max(0, lastCursorPosition - 1);
                }
                else if (!isLastCursorAtTheEnd)
                {
                    // After an insertion in the middle, the cursor moves one right, and one more
                    // if it would land on a slash. Example: with a recorded position of 4 and new
                    // text 12/05/3202, index 5 holds '/', so the cursor ends at 6. When typing at
                    // the end, the platform's own cursor placement is left alone.
                    entry.CursorPosition = lastCursorPosition + 1;
                    if ((newValue.Length > entry.CursorPosition && newValue[entry.CursorPosition] == DateDelimiterCharacter) || (oldValue.Length > entry.CursorPosition && oldValue[entry.CursorPosition] == DateDelimiterCharacter))
                    {
                        entry.CursorPosition++;
                    }
                }
                // Cleared here, so the next user edit takes the formatting path again.
                isTextChanging = false;
                return;
            }

            var builder = textChangedStringBuilder;
            builder.Clear();

            // Keeps only digit characters and appends a slash after the 2nd and 4th digit. Once 10
            // characters are built, further digits are dropped. Example: 1203 gives 12/03/, and
            // 120320245 gives 12/03/2024.
            foreach (var chr in newValue)
            {
                if ("01234564789".IndexOf(chr) > -1)
                {
                    builder.Append(chr);
                    // Lengths 2 and 5 come right after the day and month digits. The slash is
                    // appended at once, so typing the second day digit already shows the
                    // separator.
                    if (builder.Length == 2 || builder.Length == 5)
                    {
                        builder.Append(DateDelimiterCharacter);
                    }
                    else if (builder.Length == MaxLengthDateString)
                    {
                        break;
                    };
                }
            }

            var rawString = builder.ToString();
            // Partial strings such as 12/03/ fail the exact parse, as do impossible dates such as
            // day 31 in month 02.
            if (DateTime.TryParseExact(rawString, DefaultDateFormat, DefaultDateFormatInfo, DateTimeStyles.None, out DateTime allowDate))
            {
                // Format validity also requires the fixed default bounds, so a well-formed date
                // with a far-off year counts as an invalid format.
                if (allowDate >= DefaultMinDate && allowDate <= DefaultMaxDate)
                {
                    IsTextValidDateFormat = true;
                    TextDate = allowDate;
                }
                else
                {
                    IsTextValidDateFormat = false;
                    TextDate = null;
                }

                // Range validity and Date follow the configurable MinDate..MaxDate, inclusive at
                // both ends, apart from the check above.
                if (allowDate >= MinDate && allowDate <= MaxDate)
                {
                    IsTextValidDateRange = true;
                    SetDateByEntry(allowDate);
                }
                else
                {
                    IsTextValidDateRange = false;
                    SetDateByEntry(null);
                }
            }
            else
            {
                IsTextValidDateFormat = false;
                IsTextValidDateRange = false;
                TextDate = null;
                SetDateByEntry(null);
            }

            // Writes back only when formatting changed something. This is what ends the recursion:
            // the nested call sees isTextChanging and returns early.
            if (entry.Text != rawString)
            {
                lastCursorPosition = entry.CursorPosition;
                // Slashes are trimmed from both ends of the old text before comparing. With old
                // text 12/03/, the effective length is 5, so a recorded cursor of 5 or more counts
                // as at the end.
                isLastCursorAtTheEnd = lastCursorPosition >= oldValue.Trim(new char[] { DateDelimiterCharacter }).Length;
                isTextDeleting = newValue.Length < oldValue.Length;
                isTextChanging = true;
                // Setting the entry's text raises TextChanged synchronously, which re-enters this
                // method with isTextChanging set.
                entry.Text = rawString;
            }
        }

        /// <summary>
        /// Marks the assignment as coming from the entry, so OnDateChanged only moves the picker
        /// and does not rewrite the text being typed.
        /// </summary>
        private void SetDateByEntry(DateTime? date)
        {
            isDateChangedByEntryEvent = true;
            Date = date;
            isDateChangedByEntryEvent = false;
        }

        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            // Focus always shows the yellow line, whatever the validity.
            ModeLineColor = ColorLineEntry.Yellow;
            EntryFocused?.Invoke(sender, e);
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            UpdateUnfocusedLineColor();
            EntryUnfocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Picks the line colour for a field that has lost focus: gray for a valid date, and red
        /// only when IsShowValidateColorOnUnfocused is on and the text is not blank.
        /// </summary>
        private void UpdateUnfocusedLineColor()
        {
            if (IsTextValidDateFormat && IsTextValidDateRange)
            {
                ModeLineColor = ColorLineEntry.Gray;
            }
            else
            {
                if (IsShowValidateColorOnUnfocused)
                {
                    ModeLineColor = Text.IsNullOrWhiteSpace() ? ColorLineEntry.Gray : ColorLineEntry.Red;
                }
                else
                {
                    ModeLineColor = ColorLineEntry.Gray;
                }
            }
        }

        /// <summary>
        /// The picker-event flag lets OnDateChanged update the text without pushing the same date
        /// back into the picker.
        /// </summary>
        private void DatePicker_DateChanged(object sender, DateChangedEventArgs e)
        {
            // Selections raised while MinDate or MaxDate are being applied to the picker are
            // ignored, so adjusting the limits does not change Date.
            if (isDateChangedByMaxDateEvent || isDateChangedByMinDateEvent)
            {
                return;
            }

            isDateChangedByPickerEvent = true;
            Date = e.NewDate;
            isDateChangedByPickerEvent = false;
        }

        /// <summary>
        /// Raises the control's TextChanged for every Text change, whichever side made it, then
        /// copies outside changes into the entry. That write runs Entry_TextChanged, which
        /// reformats and revalidates the new text.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;

            own.TextChanged?.Invoke(own, new TextChangedEventArgs((string)oldValue, (string)newValue));

            if (!own.isTextChangedByEntryEvent)
            {
                own.entry.Text = (string)newValue;
            }
        }

        private static void OnPlaceHolderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            own.entry.Placeholder = (string)newValue;
        }

        /// <summary>
        /// Maps the mode to the underline colour and the entry text colour. Only Red also recolours
        /// the text, and any unlisted value is treated as Gray.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            switch ((ColorLineEntry)newValue)
            {
                case ColorLineEntry.Yellow:
                    own.line.Color = YellowColor;
                    own.entry.TextColor = BlackColor;
                    break;
                case ColorLineEntry.Red:
                    own.line.Color = RedColor;
                    own.entry.TextColor = RedColor;
                    break;
                default:
                case ColorLineEntry.Gray:
                    own.line.Color = GrayColor;
                    own.entry.TextColor = BlackColor;
                    break;
            }
        }

        /// <summary>
        /// DateChanged is raised before the child controls are synchronised. A change from the
        /// entry only moves the picker, and a null date leaves the picker where it was. Any other
        /// change with a value rewrites Text as dd/MM/yyyy and resets the line to gray; a null from
        /// outside leaves the text untouched.
        /// </summary>
        private static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;

            own.DateChanged?.Invoke(own, new NullableDateChangedEventArgs((DateTime?)oldValue, (DateTime?)newValue));

            if (own.isDateChangedByEntryEvent)
            {
                if (((DateTime?)newValue).HasValue)
                {
                    own.datePicker.Date = ((DateTime?)newValue).Value;
                }
            }
            else
            {
                if (own.Date.HasValue)
                {
                    // This assignment reaches Entry_TextChanged, which assigns the same date back
                    // to Date. An unchanged value raises no further callback, so the loop stops
                    // there. If the date lies outside MinDate..MaxDate, that pass sets Date to
                    // null instead.
                    own.Text = own.Date.Value.ToString(DefaultDateFormat, DefaultDateFormatInfo);
                    own.ModeLineColor = ColorLineEntry.Gray;
                    // Skipped for picker changes, because the picker already shows this date.
                    if (!own.isDateChangedByPickerEvent)
                    {
                        own.datePicker.Date = own.Date.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Only the picker's limit changes here; the validity flags and Date are not checked again
        /// until the text next changes.
        /// </summary>
        private static void OnMaxDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            own.isDateChangedByMaxDateEvent = true;
            own.datePicker.MaximumDate = (DateTime)newValue;
            own.isDateChangedByMaxDateEvent = false;
        }

        private static void OnMinDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            own.isDateChangedByMinDateEvent = true;
            own.datePicker.MinimumDate = (DateTime)newValue;
            own.isDateChangedByMinDateEvent = false;
        }

        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            own.entry.Style = (Style)newValue;
        }

        private static void OnCalendarImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            own.imgCalendar.Source = (ImageSource)newValue;
        }

        /// <summary>
        /// Recomputes the line colour at once, even while the entry has focus.
        /// </summary>
        private static void OnIsShowValidateColorOnUnfocusedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            own.UpdateUnfocusedLineColor();
        }

        /// <summary>
        /// The label replaces the entry in the same cell. Its text is kept current by
        /// Entry_TextChanged, which also runs while the entry is hidden.
        /// </summary>
        private static void OnIsEnableInputChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;
            var isEnable = (bool)newValue;

            own.entry.IsVisible = isEnable;
            own.imgCalendar.IsVisible = isEnable;
            own.datePicker.IsVisible = isEnable;
            own.lblData.IsVisible = !isEnable;
        }

        private static void OnEntryAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;

            own.entry.AutomationId = (string)newValue;
        }

        private static void OnCalendarImageAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;

            own.imgCalendar.AutomationId = (string)newValue;
        }

        private static void OnLabelAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var own = (SyrorelEntryWithDatePicker)bindable;

            own.lblData.AutomationId = (string)newValue;
        }
        #endregion
    }
}
