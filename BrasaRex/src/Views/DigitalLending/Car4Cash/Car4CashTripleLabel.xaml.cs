/*
 * A layout control that holds bindable header text, header color, date and status values. When
 * Date or StatusText changes through binding, static callbacks derive the plain properties
 * DateTimeDisplay and StatusDisplay. Those properties raise their own change notifications so
 * bound elements in the XAML refresh. Header text and color are only stored and read back.
 */
using System;
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashTripleLabel : StackLayout
    {
        /// <summary>
        /// Backing value for DateTimeDisplay, holding the formatted date and time without the
        /// resource prefix.
        /// </summary>
        private string _dateTimeDisplay;
        private string _statusDisplay;

        public string HeaderText
        {
            get
            {
                return (string)GetValue(HeaderTextProperty);
            }
            set
            {
                SetValue(HeaderTextProperty, value);
            }
        }

        public Color HeaderTextColor
        {
            get
            {
                return (Color)GetValue(HeaderTextColorProperty);
            }
            set
            {
                SetValue(HeaderTextColorProperty, value);
            }
        }

        public DateTime? Date
        {
            get
            {
                return (DateTime?)GetValue(DateProperty);
            }
            set
            {
                SetValue(DateProperty, value);
            }
        }

        public string StatusText
        {
            get
            {
                return (string)GetValue(StatusTextProperty);
            }
            set
            {
                SetValue(StatusTextProperty, value);
            }
        }

        /// <summary>
        /// A null or empty backing value is returned unchanged, so no prefix shows when there is no
        /// date. Otherwise the localized prefix from Car4CashResources goes directly before the
        /// text: prefix "P" and value "V" give "PV".
        /// </summary>
        public string DateTimeDisplay
        {
            get
            {
                if (string.IsNullOrEmpty(_dateTimeDisplay))
                {
                    return _dateTimeDisplay;
                }
                else
                {
                    return string.Format("{0}{1}", Car4CashResources.car4cashtriplelabel_date, _dateTimeDisplay);
                }
            }
            set
            {
                _dateTimeDisplay = value;
                // DateTimeDisplay is an ordinary property rather than a BindableProperty, so
                // bindings learn of the change only through this notification.
                OnPropertyChanged(nameof(DateTimeDisplay));
            }
        }

        public string StatusDisplay { get => _statusDisplay; set { _statusDisplay = value; OnPropertyChanged(nameof(StatusDisplay)); } }

        public Car4CashTripleLabel()
        {
            // Loads the XAML-defined children, whose bindings may target the display properties.
            InitializeComponent();
        }

        /// <summary>
        /// Each of the four properties defaults to null, binds TwoWay by default, and has a
        /// callback that runs after the stored value changes.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create("HeaderText", typeof(string), typeof(Car4CashTripleLabel), null, BindingMode.TwoWay, propertyChanged: OnHeaderTextChanged);

        public static readonly BindableProperty HeaderTextColorProperty =
            BindableProperty.Create("HeaderTextColor", typeof(Color), typeof(Car4CashTripleLabel), null, BindingMode.TwoWay, propertyChanged: OnHeaderTextColorChanged);

        public static readonly BindableProperty DateProperty =
            BindableProperty.Create("Date", typeof(DateTime?), typeof(Car4CashTripleLabel), null, BindingMode.TwoWay, propertyChanged: OnDateChanged);

        public static readonly BindableProperty StatusTextProperty =
            BindableProperty.Create("StatusText", typeof(string), typeof(Car4CashTripleLabel), null, BindingMode.TwoWay, propertyChanged: OnStatusTextChanged);


        private static void OnHeaderTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentControl = bindable as Car4CashTripleLabel;
            currentControl.HeaderText = newvalue as string;
        }

        private static void OnHeaderTextColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentControl = bindable as Car4CashTripleLabel;
            currentControl.HeaderTextColor = (Color)newvalue;
        }

        /// <summary>
        /// Only a non-null date rewrites DateTimeDisplay, joining the date string and the time
        /// string from extension methods with one space. Setting Date to null leaves the previous
        /// display text in place.
        /// </summary>
        private static void OnDateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentControl = bindable as Car4CashTripleLabel;
            currentControl.Date = newvalue as DateTime?;
            if (currentControl.Date.HasValue)
                currentControl.DateTimeDisplay = currentControl.Date.ToDateStringFormatDisplayOnlyThaiBE() + " " + currentControl.Date.ToTimeStringFormat(true, false);
        }

        /// <summary>
        /// Copies the new status into StatusDisplay so that property's change notification fires.
        /// </summary>
        private static void OnStatusTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentControl = bindable as Car4CashTripleLabel;
            currentControl.StatusText = newvalue as string;
            currentControl.StatusDisplay = currentControl.StatusText;
        }
    }
}
