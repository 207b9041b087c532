using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// The circle image of a source account in the marketplace account list, the image the page shows
    /// for the chosen account (AccountUtils.GetCircleAccountImage).
    /// Anything that is not an account gives no image.
    /// </summary>
    public class MKPFromAccountImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? (object)AccountUtils.GetCircleAccountImage(account) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
