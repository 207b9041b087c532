using SkiaSharp;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Shares the look of SyrorelRadioButton but removes its tap handling, so Checked changes only
    /// when set from outside, for example from a command that receives CommandParameter.
    /// </summary>
    public class SyrorelRadioImageButton : SyrorelRadioButton
    {
        /// <summary>
        /// Registered with SyrorelRadioButton as the declaring type; the default is an empty
        /// string, not null.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
BindableProperty.Create(
nameof(CommandParameter),
typeof(string),
typeof(SyrorelRadioButton),
"", BindingMode.TwoWay, null, null, null, null, null);

        public string CommandParameter
        {
            get { return (string)GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public SyrorelRadioImageButton() : base()
        {
            // Drops the tap recognizer added by the base constructor, which always runs first.
            GestureRecognizers.Clear();
        }


    }
}
