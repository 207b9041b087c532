using System;
using System.Globalization;
using BrasaRex.DTO;
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// An account's currency code, "THB" (transfer_thb) when the account has none, as the
    /// marketplace payment page shows it.
    /// Anything that is not an account gives nothing.
    /// </summary>
    public class AccountCurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? (object)(string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
