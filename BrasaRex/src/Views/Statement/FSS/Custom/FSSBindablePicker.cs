/*
 * Wraps the base picker's inner ctrPicker so its selected index can be bound two-way. Setting
 * PickerSelectedIndex pushes the value into ctrPicker, and a user pick in ctrPicker is copied back
 * into the property, so bindings see both directions.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Statement.FSS.Custom
{
    /// <summary>
    /// Picker with bindable selected index
    /// </summary>
    public class FSSBindablePicker : SyrorelBindablePicker
    {
        /// <summary>
        /// Defaults to -1 for no selection, and binds TwoWay by default so a user pick reaches the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty PickerSelectedIndexProperty =
            BindableProperty.Create("PickerSelectedIndex", typeof(int), typeof(SyrorelBindablePicker), -1, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnPickerSelectedIndexChanged);

        private static void OnPickerSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Any exception raised while applying the index is swallowed.
            try
            {
                if (bindable is FSSBindablePicker pic && newValue is int val)
                {
                    pic.ctrPicker.SelectedIndex = val;
                }
            }
            catch
            {
                ;
            }
        }

        public int PickerSelectedIndex { get { return (int)GetValue(PickerSelectedIndexProperty); } set { SetValue(PickerSelectedIndexProperty, value); } }

        public FSSBindablePicker()
        {
            // Copies the pick back into the property. Setting an equal value raises no change, so
            // the round trip through OnPickerSelectedIndexChanged stops.
            ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                this.PickerSelectedIndex = ctrPicker.SelectedIndex;
            };
        }
    }
}
