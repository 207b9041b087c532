/*
 * Shows a header, a formatted date and a status line as one reusable layout. Callers set the three
 * bindable properties, and the change callbacks turn the date and the status into the display
 * strings that bindings read.
 */
using BrasaRex.Custom;
using BrasaRex.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripleLabel : StackLayout
    {
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TripleLabel), default(string), BindingMode.TwoWay, propertyChanged: OnHeaderTextChanged);
        /// <summary>
        /// The nullable date defaults to null, so the date text stays unset until a date arrives.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(TripleLabel), default(string), BindingMode.TwoWay, propertyChanged: OnDateChanged);
        public static readonly BindableProperty StatusTextProperty = BindableProperty.Create(nameof(StatusText), typeof(string), typeof(TripleLabel), default(string), BindingMode.TwoWay, propertyChanged: OnStatusTextChanged);
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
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

        private string _dateTimeDisplay;
        /// <summary>
        /// A plain property, not a bindable one; raising the change notification is what refreshes
        /// bindings to it.
        /// </summary>
        public string DateTimeDisplay
        {
            get { return _dateTimeDisplay; }
            set
            {
                _dateTimeDisplay = value;
                OnPropertyChanged("DateTimeDisplay");
            }
        }

        private string _statusDisplay;
        /// <summary>
        /// Holds the status with its localized prefix, built only in OnStatusTextChanged.
        /// </summary>
        public string StatusDisplay
        {
            get { return _statusDisplay; }
            set
            {
                _statusDisplay = value;
                OnPropertyChanged("StatusDisplay");
            }
        }

        private static void OnHeaderTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            TripleLabel control = bindable as TripleLabel;
            control.HeaderText = (string)newvalue;
        }
        /// <summary>
        /// Only a date with a value rewrites DateTimeDisplay; a null date leaves the previous text
        /// in place.
        /// </summary>
        private static void OnDateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            TripleLabel control = bindable as TripleLabel;
            control.Date = (DateTime?)newvalue;
            if (control.Date.HasValue)
            {
                control.DateTimeDisplay = control.Date
                    .ToDateTimeStringFormat();
            }
        }
        private static void OnStatusTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            TripleLabel control = bindable as TripleLabel;
            control.StatusText = (string)newvalue;
            // String concatenation turns a null status into an empty one, so null gives the prefix
            // and a trailing space. For "Approved" it gives the prefix, a space, then "Approved".
            control.StatusDisplay = DigitalLendingResources.digital_lending_status + " " + control.StatusText;
        }

        public TripleLabel()
        {
            // Builds the layout from the compiled XAML, so it must run before the control is used.
            InitializeComponent();
        }
    }
}
