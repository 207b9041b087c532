using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Shows an amount as it is being typed with group separators on the whole part and the
    /// decimals kept as typed, at most MaximumFractionDigits of them: "1234.5" shows as "1,234.5"
    /// and "1234." as "1,234.". An empty amount shows as "0"; text that is not a number is shown
    /// unchanged.
    /// </summary>
    public class TransferAmountConverter : IValueConverter
    {
        public int MaximumFractionDigits { get; set; } = 2;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString();
            if (string.IsNullOrEmpty(text))
            {
                return "0";
            }

            string plain = text.Replace(",", "");
            int separatorPos = plain.IndexOf('.');
            string wholePart = separatorPos >= 0 ? plain.Substring(0, separatorPos) : plain;
            string fractionPart = separatorPos >= 0 ? plain.Substring(separatorPos + 1) : null;

            if (wholePart.Length == 0)
            {
                wholePart = "0";
            }
            if (!decimal.TryParse(wholePart, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out decimal whole))
            {
                return text;
            }

            string result = whole.ToString("#,##0", CultureInfo.InvariantCulture);
            if (fractionPart != null && MaximumFractionDigits > 0)
            {
                if (fractionPart.Length > MaximumFractionDigits)
                {
                    fractionPart = fractionPart.Substring(0, MaximumFractionDigits);
                }
                result += "." + fractionPart;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString()?.Replace(",", "");
        }
    }
}
