/*
 * Keeps four cascading address pickers (province, district, sub-district shown in the canton
 * control, and zip code) in step. Each handler trims the chosen item's text and looks up the
 * matching object under the level above. Its finally block then updates the display label. It also
 * reloads each lower picker from the current selections and re-selects the option saved in
 * RegisterDetailModel.Current.Page3. Changing a lower picker's SelectedIndex raises that picker's
 * SelectedIndexChanged event when the index actually changes. Every handler ends by recomputing
 * which pickers are enabled.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRegisterDetailPage3 : ContentPage
    {
        private void OnProvinceSelectedIndexChanged(object sender, EventArgs e)
        {
            string value = "";
            try
            {
                var raw = sender as PickerPatching;
                // SelectedIndex is -1 when nothing is chosen. The bounds check turns that, or a
                // stale index past the end of Items, into an empty string instead of throwing.
                // Example: with 3 items and an index of 3, value becomes "".
                value = raw.SelectedIndex > -1 && raw.SelectedIndex < raw.Items.Count ? Helper.Trim(raw.Items[raw.SelectedIndex]) : "";

                // The province is resolved against the province list of the currently loaded
                // address response.
                SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, value, false);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. SelectObjProvince then keeps its previous
                // value, and the finally block still runs with whatever value was read.
                Helper.DebugError(this, ex);
            }
            finally
            {
                // This sits in finally so the label and the lower pickers are refreshed even after
                // a failed lookup.
                picker_address_province.lblDisplayData.Text = value;

                Helper.LoadPickerOfDistrict(picker_address_district.ctrPicker, SelectObjProvince, true);
                // Looks up the previously saved district option among the freshly loaded items,
                // passing 0 as the last argument.
                picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page3.DistrictOption, 0);

                // This reads SelectObjDistrict after the district picker was reset above. The
                // reloads must stay in top-down order so each level builds on the one just
                // refreshed.
                Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict, true);
                picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page3.SubDistrictOption, 0);

                Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption, 0);

                // Each picker is enabled only when the level above it resolved. Example: a null
                // province disables the district picker.
                picker_address_district.IsEnabled = SelectObjProvince != null;
                picker_address_canton.IsEnabled = SelectObjDistrict != null;
                picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }

        private void OnDistrictSelectedIndexChanged(object sender, EventArgs e)
        {
            string value = "";
            try
            {
                var raw = sender as PickerPatching;
                value = raw.SelectedIndex > -1 && raw.SelectedIndex < raw.Items.Count ? Helper.Trim(raw.Items[raw.SelectedIndex]) : "";

                // The district is searched only within the currently selected province, so it
                // depends on the province handler having run first.
                SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, value, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                picker_address_district.lblDisplayData.Text = value;

                // The province picker is untouched here, because only the levels below the
                // district depend on it.
                Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict, true);
                picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page3.SubDistrictOption, 0);

                Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption, 0);

                picker_address_district.IsEnabled = SelectObjProvince != null;
                picker_address_canton.IsEnabled = SelectObjDistrict != null;
                picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }

        private void OnSubDistrictSelectedIndexChanged(object sender, EventArgs e)
        {
            string value = "";
            try
            {
                var raw = sender as PickerPatching;
                value = raw.SelectedIndex > -1 && raw.SelectedIndex < raw.Items.Count ? Helper.Trim(raw.Items[raw.SelectedIndex]) : "";

                // The sub-district is resolved within SelectObjDistrict.
                SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, value, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                picker_address_canton.lblDisplayData.Text = value;

                // Only the zip code level lies below a sub-district, so only that picker is
                // reloaded.
                Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption, 0);

                picker_address_district.IsEnabled = SelectObjProvince != null;
                picker_address_canton.IsEnabled = SelectObjDistrict != null;
                picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }

        private void OnZipCodeSelectedIndexChanged(object sender, EventArgs e)
        {
            string value = "";
            try
            {
                var raw = sender as PickerPatching;
                value = raw.SelectedIndex > -1 && raw.SelectedIndex < raw.Items.Count ? Helper.Trim(raw.Items[raw.SelectedIndex]) : "";

                // Zip code is the last level, so there are no lower pickers to reload.
                SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, value, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                picker_address_postcode.lblDisplayData.Text = value;

                // The same enable rule is repeated here so every handler leaves the four controls
                // consistent with the selection objects.
                picker_address_district.IsEnabled = SelectObjProvince != null;
                picker_address_canton.IsEnabled = SelectObjDistrict != null;
                picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }
    }
}
