/*
 * Extends the picker so that its inner ctrPicker losing focus is raised again as
 * CtrPickerUnfocused on this control.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public class SyrorelBindablePickerCustomLineColor : SyrorelBindablePicker
    {
        public event EventHandler<FocusEventArgs> CtrPickerUnfocused;

        public SyrorelBindablePickerCustomLineColor() : base()
        {
            ctrPicker.Unfocused += CtrPicker_Unfocused;
        }

        /// <summary>
        /// The raised event names this control as sender and carries the inner picker together with
        /// its IsFocused value read when the unfocus fired.
        /// </summary>
        private void CtrPicker_Unfocused(object sender, FocusEventArgs e)
        {
            Picker p = (Picker)sender;
            var isFocused = p.IsFocused;
            CtrPickerUnfocused?.Invoke(this, new FocusEventArgs(p, isFocused));
        }
    }
}
