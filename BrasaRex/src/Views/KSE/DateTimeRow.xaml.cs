/*
 * A Grid-based row control that exposes a date and a time as bindable string properties, both
 * defaulting to an empty string, so a page can bind them both ways to its own values.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimeRow : Grid
    {
        /// <summary>
        /// With TwoWay as the default mode, a binding on Date that names no mode of its own also
        /// pushes values set on this control back to the bound source.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create("Date", typeof(string), typeof(DateTimeRow), "", BindingMode.TwoWay,
                propertyChanged: OnDateChanged);
        public string Date
        {
            set { SetValue(DateProperty, value); }
            get { return (string)GetValue(DateProperty); }
        }
        public static readonly BindableProperty TimeProperty =
            BindableProperty.Create("Time", typeof(string), typeof(DateTimeRow), "", BindingMode.TwoWay,
                propertyChanged: OnTimeChanged);
        public string Time
        {
            set { SetValue(TimeProperty, value); }
            get { return (string)GetValue(TimeProperty); }
        }
        /// <summary>
        /// Writes the new value back through the Date setter, which already holds that value, so
        /// the row's state stays as it is.
        /// </summary>
        private static void OnDateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as DateTimeRow).Date = (string)newvalue;
        }
        private static void OnTimeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as DateTimeRow).Time = (string)newvalue;
        }
        public DateTimeRow()
        {
            // Builds the child elements declared in the matching XAML, which the XamlCompilation
            // attribute compiles at build time.
            InitializeComponent();
        }
    }
}
