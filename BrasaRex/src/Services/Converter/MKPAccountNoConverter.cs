using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// An account's number in its masked display form (AccountUtils.GetDisplayAccountNoMask) for the
    /// marketplace account list.
    /// Anything that is not an account gives nothing.
    /// </summary>
    public class MKPAccountNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? AccountUtils.GetDisplayAccountNoMask(account.AccNo) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
