/*
 * Inverts a boolean for data binding in both directions, so one flag can drive its opposite; the
 * cast throws when the value is null or not a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    public class NotConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        #endregion

    }
}
