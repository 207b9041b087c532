/*
 * Validates the fields of a personal-information form as the user edits them, and decides after
 * each edit whether the form's button should be enabled. Text entries are checked when they lose
 * focus: an empty, invalid or valid value gives a red line with a message or a gray line with no
 * message. Pickers only toggle between their data label and placeholder, with a gray or blue line.
 * Every handler ends by calling CheckEnableButton, so the button state follows the latest field
 * state. Each handler catches any exception and passes it to Helper.DebugError instead of letting
 * it leave the UI event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Configurations;
using BrasaRex.Models.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Resources;
using Newtonsoft.Json;
using BrasaRex.Models.RESTModel;
using System.Net.Http;
using BrasaRex.Models.DigitalLending.IFin;
using BrasaRex.Utils;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom.SelectionPopupPage;
using DigitalLending.Models.IFin;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{  
    public partial class PersonalInfoPage : ContentPage
    { 
        /// <summary>
        /// Gives three outcomes on losing focus. An empty value gets a red line and the
        /// please-specify message. A value passing IsLanguageName(text, true) gets a gray line and
        /// no message. Anything else gets a red line and the Thai-only message.
        /// </summary>
        void EntryLastNameTH_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // The empty check runs first, so a blank field shows please-specify rather than
                // the language message.
                if (IFinHelper.IsNoValue(EntryLastNameTH.Text))
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
                    EntryLastNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsLanguageName(EntryLastNameTH.Text, true))
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Gray;
                    // The empty string clears any error left by an earlier failed unfocus, so the
                    // message disappears once the value is corrected.
                    EntryLastNameTH.ErrorMessage = "";
                }
                else
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
                    EntryLastNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_thai_language_only;
                }
                // Runs after the line color and message are set, so any check on the entry's error
                // state sees the new result.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the page stays usable, but the button
                // state may not be recomputed for this event.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// A new selection only re-evaluates the button; the picker's label and line are restyled
        /// only on unfocus.
        /// </summary>
        void PickerRelation_SelectedIndexChanged(System.Object sender, System.Object e)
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
        void PickerRelation_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // The data label is shown only when ValidateNotNullWithoutRedLine returns true,
                // and the placeholder takes the opposite visibility. With a value the line is
                // gray, without one it is blue, never red. For example, no selection gives false,
                // so the placeholder shows over a blue line.
                PickerRelation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerRelation);
                PickerRelation.ModeLineColor = PickerRelation.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Blue;
                PickerRelation.lblDisplayPlaceholder.IsVisible = !PickerRelation.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerMarital_SelectedIndexChanged(System.Object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Tags MaritalStatus with "Y" on every selection change, before the button check.
                IFinHelper.TagPostElement("MaritalStatus", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerMarital_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // Uses the same label, placeholder and line rule as the relation picker.
                PickerMarital.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerMarital);
                PickerMarital.ModeLineColor = PickerMarital.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Blue;
                PickerMarital.lblDisplayPlaceholder.IsVisible = !PickerMarital.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerEducation_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                // Tags Education with "Y" on every selection change, as the marital picker does
                // for its own tag.
                IFinHelper.TagPostElement("Education", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerEducation_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // Uses the same visibility and color toggle as the other pickers.
                PickerEducation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerEducation);
                PickerEducation.ModeLineColor = PickerEducation.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Blue;
                PickerEducation.lblDisplayPlaceholder.IsVisible = !PickerEducation.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Typing only re-evaluates the button, so format errors appear only after focus leaves the
        /// entry.
        /// </summary>
        void EntryEmail_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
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
        void EntryEmail_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            { 
                // The Email tag is set on every unfocus, before validation, even when the field is
                // empty or malformed.
                IFinHelper.TagPostElement("Email", "Y");
                if (IFinHelper.IsNoValue(EntryEmail.Text))
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Red;
                    EntryEmail.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.ValidateEmail(EntryEmail))
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Gray;
                    EntryEmail.ErrorMessage = "";
                }
                else
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Red;
                    EntryEmail.ErrorMessage = IFinResources.esig_field_validation_msg_email_incorrect_format;
                }
                // Runs after the message is set, whichever of the three branches was taken.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void EntryCompanyName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // Re-evaluates the button on each keystroke; there is no message while typing.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Checks only that a value is present; any non-empty company name passes with a gray line.
        /// </summary>
        void EntryCompanyName_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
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

        void PickerOccupation_SelectedIndexChanged(System.Object sender, System.Object e)
        { 
            try
            {
                // Like the other pickers, a selection change only re-evaluates the button.
                CheckEnableButton(); 
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        void PickerOccupation_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // Uses the same data label, placeholder and gray-or-blue line rule as the other
                // pickers.
                PickerOccupation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupation);
                PickerOccupation.ModeLineColor = PickerOccupation.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Blue;
                PickerOccupation.lblDisplayPlaceholder.IsVisible = !PickerOccupation.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void EntryTelephone_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            { 
                // Passes the current Telephone value and the entry's previous text to
                // CheckNumberOnly, then writes the returned ResultValue back into Telephone before
                // the button check.
                Telephone = IFinHelper.CheckNumberOnly(Telephone, e.OldTextValue).ResultValue;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Gives four outcomes on losing focus. Empty gives please-specify. Digits that pass
        /// IFin_ValidateBothPhoneNumber give a gray line. Digits that fail it give the
        /// incorrect-format message. Any non-digit content gives the number-only message.
        /// </summary>
        void EntryTelephone_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(EntryTelephone.Text))
                {
                    EntryTelephone.ModeLineColor = ColorLineEntry.Red;
                    EntryTelephone.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsNumberOnly(EntryTelephone.Text))
                {
                    // IFin_ValidateBothPhoneNumber receives the entry control, not its text, as
                    // ValidateEmail does.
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
                // Re-evaluates the button after every telephone outcome, so a red telephone field
                // is already marked before the check runs.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
