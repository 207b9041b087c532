/*
 * Handles the focus, selection and text events of a personal-info form's fields: marital status,
 * education and occupation pickers, plus email, company name and telephone entries. Handlers that
 * validate a field set its line to Gray or Red, and the entries also get an error message from
 * IFinResources. Each handler then calls CheckEnableButton, so that call runs after every change
 * or focus loss. Each body is wrapped in a try/catch that passes any exception to
 * Helper.DebugError, so a failing handler does not throw back into the UI event. The email and
 * education handlers also call IFinHelper.TagPostElement with the field name and "Y".
 */
using System;
using Newtonsoft.Json;
using BrasaRex.Api;
using BrasaRex.Common;
using BrasaRex.Common.PageMain;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Common;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Model;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignaturePersonalInfoPage : ContentPage
    {
        #region Events

        private void PickerMarital_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The data label is shown only when ValidateNotNullWithoutRedLine returns true.
                // The next two lines key off that label, so this assignment must come first.
                PickerMarital.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerMarital);

                // A true result gives a Gray line and a false one gives Red.
                PickerMarital.ModeLineColor = PickerMarital.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                // The placeholder is always the inverse of the data label, so exactly one of the
                // two labels is visible.
                PickerMarital.lblDisplayPlaceholder.IsVisible = !PickerMarital.lblDisplayData.IsVisible;

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The second parameter is typed object rather than a specific EventArgs type, as in the
        /// occupation handler.
        /// </summary>
        private void PickerEducation_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                // Education is tagged on each selection change, before the button check runs.
                IFinHelper.TagPostElement("Education", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerEducation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Same pattern as the marital picker: the validation result drives the data label,
                // the line colour and the placeholder.
                PickerEducation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerEducation);

                PickerEducation.ModeLineColor = PickerEducation.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerEducation.lblDisplayPlaceholder.IsVisible = !PickerEducation.lblDisplayData.IsVisible;

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Typing only re-runs the button check; the email's line colour and error message
                // are set on unfocus.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryEmail_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // This tag is posted on every unfocus, whether or not the address is valid.
                IFinHelper.TagPostElement("Email", "Y");

                // An empty email is left Gray with no message, unlike company name and telephone,
                // where empty input turns the line Red.
                if (IFinHelper.IsNoValue(EntryEmail.Text))
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Gray;
                    EntryEmail.ErrorMessage = "";
                }
                else if (IFinHelper.ValidateEmail(EntryEmail))
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Gray;
                    EntryEmail.ErrorMessage = "";
                }
                else
                {
                    // Only a non-empty value that fails ValidateEmail gets the format error.
                    EntryEmail.ModeLineColor = ColorLineEntry.Red;
                    EntryEmail.ErrorMessage = IFinResources.esig_field_validation_msg_email_incorrect_format;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryCompanyName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Typing only re-runs the button check; the company name's styling is set on
                // unfocus.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryCompanyName_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Empty company name is flagged Red with the please-specify message; any other
                // text clears the error.
                if (IFinHelper.IsNoValue(EntryCompanyName.Text))
                {
                    EntryCompanyName.ModeLineColor = ColorLineEntry.Red;
                    EntryCompanyName.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else
                {
                    EntryCompanyName.ModeLineColor = ColorLineEntry.Gray;
                    EntryCompanyName.ErrorMessage = "";
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerOccupation_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                // Unlike the education picker, a selection change here posts no tag and only
                // re-runs the button check.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerOccupation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Same validation pattern as the other pickers.
                PickerOccupation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupation);

                PickerOccupation.ModeLineColor = PickerOccupation.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerOccupation.lblDisplayPlaceholder.IsVisible = !PickerOccupation.lblDisplayData.IsVisible;

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryTelephone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Telephone is replaced with the ResultValue that CheckNumberOnly derives from it
                // and the previous text, before the button check runs.
                Telephone = IFinHelper.CheckNumberOnly(Telephone, e.OldTextValue).ResultValue;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryTelephone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Checks run in order: empty gives the please-specify message, digits-only text
                // goes on to the format check, and anything else gets the number-only message. For
                // example, text with a letter in it never reaches IFin_ValidateBothPhoneNumber.
                if (IFinHelper.IsNoValue(EntryTelephone.Text))
                {
                    EntryTelephone.ModeLineColor = ColorLineEntry.Red;
                    EntryTelephone.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsNumberOnly(EntryTelephone.Text))
                {
                    // A digits-only value is styled Gray only when IFin_ValidateBothPhoneNumber
                    // accepts the entry; otherwise it gets the phone-format message.
                    if (IFinHelper.IFin_ValidateBothPhoneNumber(EntryTelephone))
                    {
                        EntryTelephone.ModeLineColor = ColorLineEntry.Gray;
                        EntryTelephone.ErrorMessage = "";
                    }
                    else
                    {
                        EntryTelephone.ModeLineColor = ColorLineEntry.Red;
                        EntryTelephone.ErrorMessage = IFinResources.esig_field_validation_msg_phone_number_incorrect_format;
                    }
                }
                else
                {
                    EntryTelephone.ModeLineColor = ColorLineEntry.Red;
                    EntryTelephone.ErrorMessage = IFinResources.esig_field_validation_msg_number_only;
                }

                // The button check runs after the colour and message are set, whichever branch was
                // taken.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
    }
}
