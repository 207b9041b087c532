/*
 * Exposes the base date picker's ModeLineColor as the bindable DatePickerModeLineColor, so
 * bindings can set the underline colour. The change callback copies each new value into
 * ModeLineColor, and the copy only goes that way.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Statement.FSS.Custom
{
    /// <summary>
    /// Date Picker with Line Color
    /// </summary>
    public class FSSDatePicker : SyrorelDatePicker
    {
        /// <summary>
        /// Gray by default. The callback runs only on a change, so the default itself is never
        /// copied into ModeLineColor.
        /// </summary>
        public static readonly BindableProperty DatePickerModeLineColorProperty =
            BindableProperty.Create("DatePickerModeLineColor", typeof(ColorLineEntry), typeof(FSSDatePicker), ColorLineEntry.Gray, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnDatePickerModeLineColorChanged);

        private static void OnDatePickerModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (bindable is FSSDatePicker pic && newValue is ColorLineEntry val)
                {
                    pic.ModeLineColor = val;
                }
            }
            catch
            {
                ;
            }
        }

        public ColorLineEntry DatePickerModeLineColor { get { return (ColorLineEntry)GetValue(DatePickerModeLineColorProperty); } set { SetValue(DatePickerModeLineColorProperty, value); } }
    }
}
