/*
 * Event handlers for the identity fields of the e-signature ID card page: the laser ID, the title
 * picker, and Thai and English first and last names. There are also handlers that open the laser
 * hint page, start ID card OCR, and react to scrolling. Each unfocus handler for an entry first
 * calls IFinHelper.TagPostElement with the field's key and "Y", then validates the text and shows
 * the result as a gray or red line with an error message. Each TextChanged handler runs
 * CheckLanguageName on the input. Nearly every handler ends by calling CheckEnableButton, so the
 * page's button state follows the latest field state. Every handler catches its own exceptions and
 * passes them to Helper.DebugError, so no UI event throws out of the page.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.PageBase;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureIDCardScanAndInfoPage : ContentPage
    {
        private void LaserEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The field is tagged before validation, so the tag is set even when the value
                // turns out to be empty or invalid.
                IFinHelper.TagPostElement("12DigitLaserID", "Y");

                // An empty value gets the "please specify" message and skips the formatting below.
                if (IFinHelper.IsNoValue(LaserEntry.Text))
                {
                    LaserEntry.ModeLineColor = ColorLineEntry.Red;
                    LaserEntry.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else
                {
                    // The limit is raised to 14 before the dashes go in, leaving room for them on
                    // top of the typed characters.
                    LaserEntry.MaxLength = 14;

                    // The dash at position 10 is inserted before the one at 3, because inserting
                    // at 3 first would shift the later position by one. For example,
                    // "ABCDEFGHIJKL" (12 characters) becomes "ABCDEFGHIJ-KL" and then
                    // "ABC-DEFGHIJ-KL" (14 characters).
                    if (LaserEntry.Text.Length > 10)
                    {
                        LaserEntry.Text = LaserEntry.Text.Insert(10, "-");
                    }

                    if (LaserEntry.Text.Length > 3)
                    {
                        LaserEntry.Text = LaserEntry.Text.Insert(3, "-");
                    }

                    // The pattern check runs on the dashed text, so ValidateLaserIDPattern sees
                    // the value in its displayed form.
                    if (IFinHelper.ValidateLaserIDPattern(LaserEntry.Text))
                    {
                        LaserEntry.ModeLineColor = ColorLineEntry.Gray;
                        // An empty message clears any earlier error once the value passes.
                        LaserEntry.ErrorMessage = "";
                    }
                    else
                    {
                        LaserEntry.ModeLineColor = ColorLineEntry.Red;
                        LaserEntry.ErrorMessage = IFinResources.esig_field_validation_msg_idcard_incorrect;
                    }
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// A new title selection only tags the field and re-checks the button. Showing the value or
        /// the red line is left to the unfocus handler.
        /// </summary>
        private void PickerTitleName_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("Title", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerTitleName_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The data label is shown only when ValidateNotNullWithoutRedLine accepts the
                // picker. Its visibility then drives the line color (gray if shown, red if not),
                // and the placeholder is shown exactly when the data label is hidden.
                PickerTitleName.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
                PickerTitleName.ModeLineColor = PickerTitleName.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerTitleName.lblDisplayPlaceholder.IsVisible = !PickerTitleName.lblDisplayData.IsVisible;

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryFirstNameTH_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // CheckLanguageName gets the current FirstNameTH, the text from before this change
                // and true for the Thai check. Its ResultValue replaces FirstNameTH.
                var name = IFinHelper.CheckLanguageName(FirstNameTH, e.OldTextValue, true).ResultValue;
                FirstNameTH = name;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryFirstNameTH_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("NameTH", "Y");

                // The empty check comes first, so a blank field gets "please specify" rather than
                // the Thai-only message.
                if (IFinHelper.IsNoValue(EntryFirstNameTH.Text))
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
                    EntryFirstNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsLanguageName(EntryFirstNameTH.Text, true))
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Gray;
                    EntryFirstNameTH.ErrorMessage = "";
                }
                else
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
                    EntryFirstNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_thai_language_only;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryLastNameTH_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same filtering as the Thai first name, applied to LastNameTH with the Thai flag.
                var name = IFinHelper.CheckLanguageName(LastNameTH, e.OldTextValue, true).ResultValue;
                LastNameTH = name;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryLastNameTH_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The surname follows the same three outcomes as the Thai first name: empty, valid
                // Thai, or wrong language.
                IFinHelper.TagPostElement("SurnameTH", "Y");

                if (IFinHelper.IsNoValue(EntryLastNameTH.Text))
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
                    EntryLastNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsLanguageName(EntryLastNameTH.Text, true))
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Gray;
                    EntryLastNameTH.ErrorMessage = "";
                }
                else
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
                    EntryLastNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_thai_language_only;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryFirstNameEN_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The false flag selects the English check, so English names are filtered by the
                // same helper that filters the Thai ones.
                var name = IFinHelper.CheckLanguageName(FirstNameEN, e.OldTextValue, false).ResultValue;
                FirstNameEN = name;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryFirstNameEN_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("NameEN", "Y");

                // Blank text is tested before language, so an empty English name shows "please
                // specify" and not the English-only message.
                if (IFinHelper.IsNoValue(EntryFirstNameEN.Text))
                {
                    EntryFirstNameEN.ModeLineColor = ColorLineEntry.Red;
                    EntryFirstNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsLanguageName(EntryFirstNameEN.Text, false))
                {
                    EntryFirstNameEN.ModeLineColor = ColorLineEntry.Gray;
                    EntryFirstNameEN.ErrorMessage = "";
                }
                else
                {
                    EntryFirstNameEN.ModeLineColor = ColorLineEntry.Red;
                    EntryFirstNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_eng_language_only;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryLastNameEN_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // LastNameEN is filtered with the English flag, and the result replaces the
                // property before the button state is re-checked.
                var name = IFinHelper.CheckLanguageName(LastNameEN, e.OldTextValue, false).ResultValue;
                LastNameEN = name;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryLastNameEN_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("SurnameEN", "Y");

                // Same three outcomes as the English first name, with the English-only message for
                // text that fails IsLanguageName.
                if (IFinHelper.IsNoValue(EntryLastNameEN.Text))
                {
                    EntryLastNameEN.ModeLineColor = ColorLineEntry.Red;
                    EntryLastNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsLanguageName(EntryLastNameEN.Text, false))
                {
                    EntryLastNameEN.ModeLineColor = ColorLineEntry.Gray;
                    EntryLastNameEN.ErrorMessage = "";
                }
                else
                {
                    EntryLastNameEN.ModeLineColor = ColorLineEntry.Red;
                    EntryLastNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_eng_language_only;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// This handler is async void, so the catch block is the only place where a failed page
        /// push is caught.
        /// </summary>
        private async void LaserEntry_IconImageClicked(object sender, EventArgs e)
        {
            try
            {
                // The hint page is pushed without the tab bar. The method returns to its caller at
                // the await, before the push finishes.
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintLaserPage());
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void ScanIDCard_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The OCR service is resolved through DependencyService each time the card is
                // tapped. It receives the app's current language and
                // HandleIDCardOCRServiceDelegate as the callback for the scan result.
                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView scrollView = sender as ScrollView;

                // Content height minus viewport height minus ScrollY is the distance left to the
                // bottom. For example, with content 1000, viewport 600 and ScrollY 385, the
                // distance is 15, which is under 21, so the button is re-checked. At ScrollY 370
                // the distance is 30 and nothing happens.
                if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
                {
                    CheckEnableButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
