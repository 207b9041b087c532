/*
 * Provides a layout control with four bindable properties (header text, header color, date and
 * status text) that feed two display strings. Each property-changed callback writes the new value
 * back through its CLR property. The date and status callbacks then recompute DateTimeDisplay and
 * StatusDisplay, whose setters raise PropertyChanged so bindings on those names refresh. The two
 * display strings are set only from these callbacks, so they stay null until Date or StatusText is
 * first assigned.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class C4CTrippleLabel : StackLayout
    {
        // dependency property

        public static readonly BindableProperty HeaderTextProperty =
    BindableProperty.Create("HeaderText",
                            typeof(string),
                            typeof(C4CTrippleLabel),
                            propertyChanged: OnHeaderTextChanged);

        public static readonly BindableProperty HeaderTextColorProperty =
    BindableProperty.Create("HeaderTextColor",
                            typeof(Color),
                            typeof(C4CTrippleLabel),
                            propertyChanged: OnHeaderTextColorChanged);

        /// <summary>
        /// Nullable, so a binding can clear the date; the change callback ignores the null case.
        /// </summary>
        public static readonly BindableProperty DateProperty =
BindableProperty.Create("Date",
                        typeof(DateTime?),
                        typeof(C4CTrippleLabel),
                        propertyChanged: OnDateChanged);

        public static readonly BindableProperty StatusTextProperty =
    BindableProperty.Create("StatusText",
                            typeof(string),
                            typeof(C4CTrippleLabel),
                            propertyChanged: OnStatusTextChanged);


        // properties


        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public Color HeaderTextColor
        {
            get { return (Color)GetValue(HeaderTextColorProperty); }
            set { SetValue(HeaderTextColorProperty, value); }
        }

        public DateTime? Date
        {
            get { return (DateTime?)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }

        /// <summary>
        /// Plain backing field rather than a bindable property, so it changes only through the
        /// setter below, which is what raises the notification.
        /// </summary>
        private string _dateTimeDisplay;
        public string DateTimeDisplay
        {
            get => _dateTimeDisplay;
            set
            {
                _dateTimeDisplay = value;
                // Needed because this is not a BindableProperty; without it, bindings to
                // DateTimeDisplay would never see new values.
                this.OnPropertyChanged(nameof(DateTimeDisplay));
            }
        }

        private string _statusDisplay;
        public string StatusDisplay
        {
            get => _statusDisplay;
            set
            {
                _statusDisplay = value;
                this.OnPropertyChanged(nameof(StatusDisplay));
            }
        }

        // dependency events
        private static void OnHeaderTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as C4CTrippleLabel;
            control.HeaderText = (string)newvalue;
        }

        private static void OnHeaderTextColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as C4CTrippleLabel;
            control.HeaderTextColor = (Color)newvalue;
        }
        private static void OnDateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as C4CTrippleLabel;
            control.Date = (DateTime?)newvalue;

            // When Date becomes null, DateTimeDisplay is left untouched and keeps the text from
            // the last non-null date.
            if (control.Date.HasValue)
            {
                // Builds the display as the date string, a single space, then the time string,
                // from two extension methods on the nullable date; true is passed to the time
                // formatter.
                control.DateTimeDisplay = $"{control.Date.ToDateStringFormatDisplayOnlyThaiBE()} { control.Date.ToTimeStringFormat(true)}";
            }
        }

        private static void OnStatusTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as C4CTrippleLabel;
            control.StatusText = (string)newvalue;
            // Mirrors StatusText into StatusDisplay on every change, so the two hold the same
            // string.
            control.StatusDisplay = control.StatusText;
        }

        public C4CTrippleLabel()
        {
            // Loads the XAML-defined children; it must run before any of them are used.
            InitializeComponent();
        }
    }
}
