/*
 * Handles selection changes for two cascading address picker chains, each running province,
 * amphur, district and zip code, where the second chain uses the members suffixed 2. Each handler
 * reads the trimmed text of the chosen item and, except for zip code, resolves it to an address
 * object with GetProvince, GetDistrict or GetSubDistrict against the object chosen one level up.
 * It stores that object in a shared SelectObj field. Its finally block then shows the text on the
 * custom picker's label, refills the pickers below and resets them to index 0, enables each lower
 * picker only while the object above it is set, and calls ChangeColorButton last.
 */
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Extensions;
using BrasaRex.Models;
using BrasaRex.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton5 : ContentPage
    {
        /// <summary>
        /// Province step of the first chain: the province is looked up in MasterAddress.Provinces,
        /// and the amphur list below is rebuilt from it.
        /// </summary>
        void OnPickerAddressProvinceSelectedIndexChangedIndexChanged(object sender, EventArgs e)
        {
            // Starts empty so that, if anything in the try block throws, the finally block still
            // runs and writes an empty label instead of stale text.
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                // The range check turns "no selection" and out-of-range indexes into an empty
                // string. For example, SelectedIndex -1, or 3 with Items.Count 3, both give ""
                // instead of indexing past the list.
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // If this lookup throws, the exception is swallowed and SelectObjProvince keeps
                // its previous value. The finally block still runs with that value.
                SelectObjProvince = GetProvince(MasterAddress.Provinces, v_value, false);
            }
            catch (Exception) { }
            finally
            {
                // Runs whether or not the lookup succeeded, so the label always matches v_value.
                PickerAddressProvince.lblDisplayData.Text = v_value;
                // Lower levels are refilled top-down: amphur from the new province, then district
                // from whatever SelectObjAmphur holds at this point. Each refill is followed by
                // setting its index to 0.
                LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                // Each refilled picker is moved to its first item rather than left at -1.
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                // These three checks gate the chain. A picker accepts input only when the level
                // above it has resolved to a non-null object. For example, a province lookup that
                // returns null disables the amphur picker.
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                // Called after every selection field and enabled state has been updated, so it
                // sees the final state of this change.
                ChangeColorButton();
            }
        }

        /// <summary>
        /// Amphur step of the first chain: it resolves against SelectObjProvince, so it relies on
        /// the province having been chosen first.
        /// </summary>
        void OnPickerAddressAmphurSelectedIndexChanged(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // Passing a null SelectObjProvince goes to GetDistrict as-is. Any exception is
                // caught, and SelectObjAmphur is then left unchanged.
                SelectObjAmphur = GetDistrict(SelectObjProvince, v_value, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressAmphur.lblDisplayData.Text = v_value;
                // Only the levels below amphur are refilled. The province picker and
                // SelectObjProvince are left untouched.
                LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// District step of the first chain: it resolves the chosen text against SelectObjAmphur
        /// and refills the zip code picker from the result.
        /// </summary>
        void OnPickerAddressDistrictSelectedIndexChanged(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // The result decides whether the zip code picker is enabled in the finally block.
                SelectObjDistrict = GetSubDistrict(SelectObjAmphur, v_value, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressDistrict.lblDisplayData.Text = v_value;
                // The zip code list is rebuilt from the newly resolved district, then reset to its
                // first item.
                LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// Zip code step of the first chain: it is the last level, so nothing below it is reloaded.
        /// </summary>
        void OnPickerAddressZipCodeSelectedIndexChanged(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // Stores only whether the text parses as an Int32, not the code itself. For
                // example, "12345" gives true, while "" from an empty selection gives false.
                SelectObjZipCode = Int32.TryParse(v_value, out int number) ? true : false;
            }
            catch (Exception) { }
            finally
            {
                // The enable checks are repeated here even though this handler changes no parent
                // object, so every handler leaves the same consistent enabled state.
                PickerAddressZipCode.lblDisplayData.Text = v_value;
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// Same flow as the first province handler, but it reads and writes only the members
        /// suffixed 2, so the two chains never share selection state.
        /// </summary>
        void OnPickerAddressProvinceSelectedIndexChangedIndexChanged2(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // It resolves against the same MasterAddress.Provinces list as the first chain.
                SelectObjProvince2 = GetProvince(MasterAddress.Provinces, v_value, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressProvince2.lblDisplayData.Text = v_value;
                LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// Amphur step of the second chain: it resolves against SelectObjProvince2 and refills the
        /// district and zip code pickers of that chain.
        /// </summary>
        void OnPickerAddressAmphurSelectedIndexChanged2(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                SelectObjAmphur2 = GetDistrict(SelectObjProvince2, v_value, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressAmphur2.lblDisplayData.Text = v_value;
                LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// District step of the second chain: it resolves against SelectObjAmphur2, then rebuilds
        /// PickerAddressZipcode2 from the result.
        /// </summary>
        void OnPickerAddressDistrictSelectedIndexChanged2(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, v_value, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressDistrict2.lblDisplayData.Text = v_value;
                LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// Zip code step of the second chain: it records only whether the chosen text is numeric.
        /// </summary>
        void OnPickerAddressZipCodeSelectedIndexChanged2(object sender, EventArgs e)
        {
            string v_value = "";
            try
            {
                Picker picker = (Picker)sender;
                v_value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // Same rule as the first chain: true only when Int32.TryParse succeeds on the
                // trimmed text.
                SelectObjZipCode2 = Int32.TryParse(v_value, out int number) ? true : false;
            }
            catch (Exception) { }
            finally
            {
                PickerAddressZipcode2.lblDisplayData.Text = v_value;
                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }

    }
}
