using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// An account's ledger balance with two decimals, as the marketplace payment page shows it
    /// (e.g. 1234.5 gives "1,234.50").
    /// Anything that is not an account gives nothing.
    /// </summary>
    public class AccountBalanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? string.Format("{0:N2}", account.LedgerBal) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
