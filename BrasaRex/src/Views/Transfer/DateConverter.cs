using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Shows a schedule date (TransferSchedulePage start/end rows) in the app's full-month date
    /// format. Values that are not dates pass through unchanged. One-way only.
    /// (Written for this build from its use in TransferSchedulePage.)
    /// </summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date)
            {
                return date.ToDateString_FullMonthFormat();
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
