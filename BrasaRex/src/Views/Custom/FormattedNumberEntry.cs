using System.Text;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Entry for a whole number shown with thousand separators; the Android renderer formats the
    /// text and keeps Value in step with it.
    /// </summary>
    public class FormattedNumberEntry : Entry
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof(Value), returnType: typeof(int),
                                                    declaringType: typeof(FormattedNumberEntry), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Most digits the entry keeps; defaults to 8.
        /// </summary>
        public static readonly BindableProperty LengthProperty = BindableProperty.Create(propertyName: nameof(Length), returnType: typeof(int),
                                                declaringType: typeof(FormattedNumberEntry), defaultValue: 8, defaultBindingMode: BindingMode.TwoWay);
        public int Length
        {
            get => (int)GetValue(LengthProperty);
            set => SetValue(LengthProperty, value);
        }

        public bool ShouldReactToTextChanges { get; set; }

        public FormattedNumberEntry()
        {
            ShouldReactToTextChanges = true;
        }

        /// <summary>
        /// Reads the digits of text (separators and other characters dropped), keeps the first
        /// length of them and returns their value; 0 when there is none.
        /// </summary>
        public static int DumbParse(string text, int length)
        {
            var digits = new StringBuilder();
            foreach (var c in text ?? string.Empty)
            {
                if (c >= '0' && c <= '9' && digits.Length < length)
                    digits.Append(c);
            }
            int value;
            return int.TryParse(digits.ToString(), out value) ? value : 0;
        }
    }
}
