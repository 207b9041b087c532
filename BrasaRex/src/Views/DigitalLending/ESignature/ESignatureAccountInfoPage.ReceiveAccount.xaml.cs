/*
 * Handles the payment-method radio buttons and the receiving-account entry on the e-signature
 * account info page. The radio handler keeps the pay-by-myself and deduct options mutually
 * exclusive, and keeps the PaymentType flag in step with them. That flag decides whether the
 * deduct-account grid and the term section are shown. The account entry strips every character
 * that is not a digit and keeps at most 13 of them; when the entry loses focus it counts as
 * correct only at 10 or 12 digits. After each change the handlers call CheckEnableButton, and each
 * one catches its exceptions and passes them to Helper.DebugError.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.HomePage.Menu.Accessory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureAccountInfoPage : ContentPage
    {
        /// <summary>
        /// PaymentType true means pay by myself and false means deduct. The branches resolve all
        /// six combinations of the two check states, using the previous PaymentType to break ties.
        /// </summary>
        private void OnRadioButtonReturnMethod_CheckChanged(object sender, EventArgs e)
        {
            try
            {

                // Only by-myself is checked, so it is adopted and the deduct-account grid and term
                // section are hidden.
                if (RadioButtonByMySelf.Checked && !RadioButtonDeduct.Checked)
                {
                    IFinHelper.TagPostElement("OfflinePayment", "Y");
                    this.PaymentType = true;
                    GridDeductAccount.IsVisible = !this.PaymentType;
                    StackLayoutTerm.IsVisible = !this.PaymentType;
                    this.CheckEnableButton();
                }
                else if (!RadioButtonByMySelf.Checked && RadioButtonDeduct.Checked)
                {
                    IFinHelper.TagPostElement("AutoDebitPayment", "Y");
                    this.PaymentType = false;
                    GridDeductAccount.IsVisible = !this.PaymentType;
                    StackLayoutTerm.IsVisible = !this.PaymentType;
                    this.CheckEnableButton();
                }
                else if (RadioButtonByMySelf.Checked && RadioButtonDeduct.Checked && this.PaymentType)
                {
                    IFinHelper.TagPostElement("AutoDebitPayment", "Y");
                    RadioButtonByMySelf.Checked = false;
                    RadioButtonDeduct.Checked = true;
                    this.PaymentType = false;
                    GridDeductAccount.IsVisible = !this.PaymentType;
                    StackLayoutTerm.IsVisible = !this.PaymentType;
                    this.CheckEnableButton();
                }
                else if (RadioButtonByMySelf.Checked && RadioButtonDeduct.Checked && !this.PaymentType)
                {
                    IFinHelper.TagPostElement("OfflinePayment", "Y");
                    RadioButtonByMySelf.Checked = true;
                    RadioButtonDeduct.Checked = false;
                    this.PaymentType = true;
                    GridDeductAccount.IsVisible = !this.PaymentType;
                    StackLayoutTerm.IsVisible = !this.PaymentType;
                    this.CheckEnableButton();
                }
                else if (!RadioButtonByMySelf.Checked && !RadioButtonDeduct.Checked && this.PaymentType)
                {
                    IFinHelper.TagPostElement("OfflinePayment", "Y");
                    RadioButtonByMySelf.Checked = true;
                    RadioButtonDeduct.Checked = false;
                    this.PaymentType = true;
                    GridDeductAccount.IsVisible = !this.PaymentType;
                    StackLayoutTerm.IsVisible = !this.PaymentType;
                    this.CheckEnableButton();
                }
                else if (!RadioButtonByMySelf.Checked && !RadioButtonDeduct.Checked && !this.PaymentType)
                {
                    IFinHelper.TagPostElement("AutoDebitPayment", "Y");
                    RadioButtonByMySelf.Checked = false;
                    RadioButtonDeduct.Checked = true;
                    this.PaymentType = false;
                    GridDeductAccount.IsVisible = !this.PaymentType;
                    StackLayoutTerm.IsVisible = !this.PaymentType;
                    this.CheckEnableButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void ImageHintByMySelf_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The waiting sign covers the hint page navigation and is removed once the push
                // completes.
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.PaymentByMySelf));
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryInstallmentPeriod_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Installment period edits only re-evaluate whether the button is enabled.
                this.CheckEnableButton();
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
                // Tapping edit loan only re-checks the button state.
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryReceiveAccount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Resetting the line to gray on each keystroke clears a red error left by a
                // previous unfocus while the user types.
                EntryReceiveAccount.ModeLineColor = ColorLineEntry.Gray;

                // On empty input the handler returns early without a red line, so
                // CheckEnableButton is not reached in that case.
                if (!IFinHelper.ValidateNotNullWithoutRedLine(EntryReceiveAccount))
                    return;

                // Only the characters 0 to 9 are kept; for example "12-34 5" becomes "12345".
                StringBuilder accountStringBuilder = new StringBuilder();
                foreach (char newChar in EntryReceiveAccount.Text)
                    if (newChar >= '0' && newChar <= '9')
                        accountStringBuilder.Append(newChar);

                string oldText = accountStringBuilder.ToString();

                // The text is reassigned only when something was removed. Reassigning raises
                // TextChanged again, and the second pass finds nothing to strip, which stops the
                // repetition.
                if (EntryReceiveAccount.Text.Length != oldText.Length)
                    EntryReceiveAccount.Text = oldText;

                // Remove(13) keeps the first 13 digits, so a 14-digit paste is cut down to 13.
                if (EntryReceiveAccount.Text.Length > 13)
                    EntryReceiveAccount.Text = EntryReceiveAccount.Text.Remove(13);

                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryReceiveAccount_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Empty text gets the please-specify message. A length of 10 or 12 is accepted;
                // any other length, such as 11 or 13, gets the incorrect-account message.
                if (IFinHelper.IsNoValue(EntryReceiveAccount.Text))
                {
                    EntryReceiveAccount.ModeLineColor = ColorLineEntry.Red;
                    EntryReceiveAccount.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (EntryReceiveAccount.Text.Length == 10 || EntryReceiveAccount.Text.Length == 12)
                {
                    EntryReceiveAccount.ModeLineColor = ColorLineEntry.Gray;
                    EntryReceiveAccount.ErrorMessage = "";
                }
                else
                {
                    EntryReceiveAccount.ModeLineColor = ColorLineEntry.Red;
                    EntryReceiveAccount.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_message_account_number_incorrect;
                }

                // The button is re-evaluated after the error state is set, so the button check
                // runs with the validation result already shown.
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
