/*
 * A picker subclass with a bindable placeholder text. Setting non-empty text marks the picker as
 * having a placeholder and puts the text at the head of the inner picker's items. If the resource
 * entry txtAddSelected is present, that entry is removed first. Clearing the text removes a
 * leading item that starts with the fixed Thai prefix and blanks the display label when it shows
 * such text.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    internal class SyrorelBindablePickerCusPlsSelect : SyrorelBindablePicker
    {
        private static void OnAddPleaseSelectTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelBindablePicker picker = (SyrorelBindablePicker)bindable;
            string newTitle = (string)newValue;
            // Null and empty text both take the removal branch.
            if (!string.IsNullOrEmpty(newTitle))
            {
                picker.IsAddPleaseSelect = true;


                if (picker.ctrPicker.Items.Contains(Car4CashResources.txtAddSelected))
                {
                    // The resource entry is removed where it was found, but the title always goes
                    // to the front; for example, [A, txtAddSelected, B] with title T becomes [T,
                    // A, B].
                    int index = picker.ctrPicker.Items.IndexOf(Car4CashResources.txtAddSelected);
                    picker.ctrPicker.Items.RemoveAt(index);
                    picker.ctrPicker.Items.Insert(0, newTitle);
                }
                else
                {
                    picker.ctrPicker.Items.Insert(0, newTitle);
                }

            }
            else
            {
                // Skipped if the list is empty.
                if (picker.ctrPicker.Items.Count > 0 && picker.ctrPicker.Items[0].StartsWith("เลือก"))
                {
                    picker.ctrPicker.Items.RemoveAt(0);
                }

                // Clears the shown text only when it still shows a placeholder, so a real chosen
                // value stays visible.
                if (picker.lblDisplayData.Text.StartsWith("เลือก"))
                {
                    picker.lblDisplayData.Text = "";
                }
            }
        }

        /// <summary>
        /// Changes run OnAddPleaseSelectTextChanged; the default is null, so no placeholder is
        /// present until a value is set.
        /// </summary>
        public static readonly BindableProperty AddPleaseSelectTextProperty =
            BindableProperty.Create("AddPleaseTextSelect", typeof(string), typeof(SyrorelBindablePicker), null, BindingMode.TwoWay, null, OnAddPleaseSelectTextChanged);

        public string AddPleaseSelectText
        {
            get { return (string)GetValue(AddPleaseSelectTextProperty); }
            set { SetValue(AddPleaseSelectTextProperty, value); }
        }
    }
}
