/*
 * Handles selection changes in two separate chains of cascading address pickers, each running
 * province, amphur, district, zip code. Each handler reads the trimmed text of the chosen item and
 * resolves it against the level above, or against MasterAddress.Provinces for a province. It
 * stores the result in a SelectObj field that the other handlers read, and the zip code handlers
 * store only whether the text parses as an integer. Its finally block then shows the text, reloads
 * the pickers below and resets them to index 0, and enables each lower picker only when the level
 * above it resolved to an object. The second chain mirrors the first using the fields and controls
 * suffixed 2.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resource;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System.Linq.Expressions;
using BrasaRex.Models;
using BrasaRex.Services.Melody;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton4 : ContentPage
    {
        /// <summary>
        /// Top of the first chain: a new province rebuilds the amphur list from it and clears the
        /// district and zip selections under it.
        /// </summary>
        private void PickerAddressProvince_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                // For any sender that is not a Picker, senderForm is null and the next line
                // throws; the catch swallows it, so getsenderValue stays "" and SelectObjProvince
                // keeps its previous value.
                Picker senderForm = sender as Picker;
                // SelectedIndex is -1 when nothing is chosen, and the upper check covers an index
                // beyond the current Items; both give "" instead of an out-of-range error.
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                SelectObjProvince = GetProvince(MasterAddress.Provinces,getsenderValue, false);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                // Runs whether or not the lookup succeeded, so the label and the lower pickers
                // follow getsenderValue and the stored objects even after an exception.
                this.PickerAddressProvince.lblDisplayData.Text = getsenderValue;
                LoadPickerOfDistrict(this.PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                // Setting SelectedIndex raises this picker's SelectedIndexChanged when the index
                // actually changes, so if the amphur handler is attached it can update
                // SelectObjAmphur before the next line reads it.
                this.PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                LoadPickerOfSubDistrict(this.PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                // Enabling follows the chain: amphur needs a province, district needs an amphur,
                // zip needs a district; e.g. with a province set and SelectObjAmphur null, only
                // the amphur picker is enabled.
                this.PickerAddressAmphur.IsEnabled = SelectObjProvince == null ? false : true;
                this.PickerAddressDistrict.IsEnabled = SelectObjAmphur == null ? false : true;
                this.PickerAddressZipCode.IsEnabled = SelectObjDistrict == null ? false : true;
                // Called last so it sees the selections and enabled states set above.
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Second level: the amphur is resolved within SelectObjProvince, so it relies on the
        /// province handler having stored that object first.
        /// </summary>
        private void PickerAddressAmphur_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                SelectObjAmphur = GetDistrict(SelectObjProvince, getsenderValue, false);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressAmphur.lblDisplayData.Text = getsenderValue;
                // Only the levels below the amphur are reloaded; the amphur list itself is left as
                // it is.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                // The zip picker is only reset here, not reloaded; its items are rebuilt by the
                // district handler.
                this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                // The amphur flag depends only on the province, which this handler does not
                // change, so it keeps its current value.
                this.PickerAddressAmphur.IsEnabled = SelectObjProvince == null ? false : true;
                this.PickerAddressDistrict.IsEnabled = SelectObjAmphur == null ? false : true;
                this.PickerAddressZipCode.IsEnabled = SelectObjDistrict == null ? false : true;
                this.ChangeColorButton();
            }
        }

        /// <summary>
        /// Third level: resolves the district within SelectObjAmphur and fills the zip code list
        /// from it.
        /// </summary>
        private void PickerAddressDistrict_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                SelectObjDistrict = GetSubDistrict(SelectObjAmphur, getsenderValue, false);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressDistrict.lblDisplayData.Text = getsenderValue;
                // Zip items are built from SelectObjDistrict as just resolved in the try block, or
                // from its previous value if the lookup threw.
                LoadPickerOfZipCode(this.PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur.IsEnabled = SelectObjProvince == null ? false : true;
                this.PickerAddressDistrict.IsEnabled = SelectObjAmphur == null ? false : true;
                this.PickerAddressZipCode.IsEnabled = SelectObjDistrict == null ? false : true;
                this.ChangeColorButton();
            }
        }

        /// <summary>
        /// Last level of the first chain: nothing is loaded below it, so the finally block only
        /// updates the label, the enabled flags and the button.
        /// </summary>
        private void PickerAddressZipCode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                // parsedZipCode only receives the parsed number, which is not used. Only the success
                // flag is kept.
                int parsedZipCode = 0;
                // E.g. "12345" sets SelectObjZipCode true, while the "" from an empty selection or
                // any non-numeric text sets it false.
                SelectObjZipCode = int.TryParse(getsenderValue, out parsedZipCode);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressZipCode.lblDisplayData.Text = getsenderValue;
                this.PickerAddressAmphur.IsEnabled = SelectObjProvince == null ? false : true;
                this.PickerAddressDistrict.IsEnabled = SelectObjAmphur == null ? false : true;
                this.PickerAddressZipCode.IsEnabled = SelectObjDistrict == null ? false : true;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Same steps as the first province handler, but it touches only the fields and controls
        /// suffixed 2, so the two chains never share selections.
        /// </summary>
        private void PickerAddressProvince2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                SelectObjProvince2 = GetProvince(MasterAddress.Provinces, getsenderValue, false);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressProvince2.lblDisplayData.Text = getsenderValue;
                LoadPickerOfDistrict(this.PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                this.PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                // Reads SelectObjAmphur2 after the amphur index was reset on the line above, so
                // any update caused by that reset is used here.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                this.PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur2.IsEnabled = SelectObjProvince2 == null ? false : true;
                this.PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 == null ? false : true;
                this.PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 == null ? false : true;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Second level of the second chain; it mirrors the first amphur handler.
        /// </summary>
        private void PickerAddressAmphur2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";

                // Depends on SelectObjProvince2 as stored by the province handler above.
                SelectObjAmphur2 = GetDistrict(SelectObjProvince2, getsenderValue, false);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressAmphur2.lblDisplayData.Text = getsenderValue;
                // Only the district and zip pickers of this chain are reset; the amphur list is
                // kept.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                this.PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur2.IsEnabled = SelectObjProvince2 == null ? false : true;
                this.PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 == null ? false : true;
                this.PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 == null ? false : true;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Third level of the second chain: resolves the district within SelectObjAmphur2 and loads
        /// the zip list of Zipcode2.
        /// </summary>
        private void PickerAddressDistrict2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, getsenderValue, false);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressDistrict2.lblDisplayData.Text = getsenderValue;
                // Zip items follow SelectObjDistrict2 as just resolved, or its previous value if
                // the lookup threw.
                LoadPickerOfZipCode(this.PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur2.IsEnabled = SelectObjProvince2 == null ? false : true;
                this.PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 == null ? false : true;
                this.PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 == null ? false : true;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Last level of the second chain; it stores only the parse result, as in the first zip
        /// handler.
        /// </summary>
        private void PickerAddressZipcode2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string getsenderValue = "";
            try
            {
                Picker senderForm = sender as Picker;
                getsenderValue = senderForm.SelectedIndex > -1 && senderForm.SelectedIndex < senderForm.Items.Count ? DigitalLending.Helper.Trim(senderForm.Items[senderForm.SelectedIndex]) : "";
                int parsedZipCode = 0;
                // A blank entry or text such as "-" gives false; only integer text gives true.
                SelectObjZipCode2 = int.TryParse(getsenderValue, out parsedZipCode);
            }
            catch (Exception ex)
            {
                // do nothing
            }
            finally
            {
                this.PickerAddressZipcode2.lblDisplayData.Text = getsenderValue;
                this.PickerAddressAmphur2.IsEnabled = SelectObjProvince2 == null ? false : true;
                this.PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 == null ? false : true;
                this.PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 == null ? false : true;
                // ChangeColorButton runs at the end of every handler in both chains, so any single
                // selection change refreshes the button.
                this.ChangeColorButton();
            }
        }
    }
}
