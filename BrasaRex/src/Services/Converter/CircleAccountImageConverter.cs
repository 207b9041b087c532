using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// The round account icon (AccountUtils.GetCircleAccountImage: a saved favourite photo, the
    /// card, e-wallet or bank logo). Anything that is not an account gets no image.
    /// </summary>
    public class CircleAccountImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AccountEntity account ? AccountUtils.GetCircleAccountImage(account) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
