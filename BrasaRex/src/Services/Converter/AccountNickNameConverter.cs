using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// Shows an account by its nickname, or by its type label when it has none
    /// (AccountUtils.GetDisplayAccountNickName). Anything that is not an account shows nothing.
    /// </summary>
    public class AccountNickNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? AccountUtils.GetDisplayAccountNickName(account) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
