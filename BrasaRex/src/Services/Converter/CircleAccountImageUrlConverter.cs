using System;
using System.Globalization;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// Like CircleAccountImageConverter, but an account that carries an image URL (ImagePath,
    /// for example a shop's logo) shows that image.
    /// </summary>
    public class CircleAccountImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is AccountEntity account))
            {
                return null;
            }
            if (Uri.TryCreate(account.ImagePath, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return ImageSource.FromUri(uri);
            }
            return AccountUtils.GetCircleAccountImage(account);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
