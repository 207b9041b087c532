/*
 * Handles two events on the account info page: when the payment due date picker loses focus, it
 * shows either the chosen value or the placeholder and colours the underline, then reruns
 * CheckEnableButton; tapping the edit-loan label only reruns that check. Exceptions from both go
 * to Helper.DebugError.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class AccountInfoPage
    {
        private void PickerPaymentDueDate_PickerUnfocused(object sender, FocusEventArgs e) 
        {
            try
            {
                PickerPaymentDueDate.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDueDate);
                // The underline turns gray when the value label is shown and red when it is
                // hidden.
                PickerPaymentDueDate.ModeLineColor = PickerPaymentDueDate.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;

                PickerPaymentDueDate.lblDisplayPlaceholder.IsVisible = !PickerPaymentDueDate.lblDisplayData.IsVisible;

                // Runs after the labels and line colour are updated.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private void LabelEditLoan_Tapped(object sender, EventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
