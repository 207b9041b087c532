/*
 * A Picker whose SelectedItem property hides the base one. Reading it yields an empty string
 * instead of null. Assigning it selects the entry of Items whose text matches, or the first entry
 * when nothing matches.
 */
using System;

using Xamarin.Forms;

namespace BrasaRex.Views.Custom.UIPatching
{
    public class PickerPatching : Picker
    {
        public PickerPatching()
        {
        }
        /// <summary>
        /// True for null, for text that trims to empty, and for a value whose ToString throws.
        /// </summary>
        public static bool IsNoValue(object str)
        {
            try { return str == null || str.ToString().Trim() == ""; }
            catch
            {
                return true;
            }
        }
        public Object SelectedItem
        {
            get
            {
                object o = GetValue(Picker.SelectedItemProperty);
                if (o == null)
                {
                    return "";
                }
                return o;
            }
            set
            {
                try
                {
                    object val = value;
                    int indx = -1;
                    if (Items != null && Items.Count > 0 && val != null && Items.Count > 0)
                    {
                        indx = Items.IndexOf(val.ToString());
                        // An unmatched value selects the first entry: with Items ["A","B"],
                        // assigning "C" gives index 0 and stores "A".
                        if (indx < 0)
                        {
                            indx = 0;
                        }
                        val = Items[indx];
                    }
                    // With no items or a null value, indx stays -1, so the picker is cleared and
                    // no SetValue call follows.
                    this.SelectedIndex = indx;
                    if (indx != -1 && !IsNoValue(val))
                    {
                        SetValue(Picker.SelectedItemProperty, val);
                    }
                }
                catch (Exception ex)
                {
                }

            }
        }
    }
}
