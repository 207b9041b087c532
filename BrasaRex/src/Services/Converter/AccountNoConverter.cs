using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// Shows an account's number in its display form (AccountUtils.GetDisplayAccountNo).
    /// Anything that is not an account shows nothing.
    /// </summary>
    public class AccountNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? AccountUtils.GetDisplayAccountNo(account.AccNo) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
