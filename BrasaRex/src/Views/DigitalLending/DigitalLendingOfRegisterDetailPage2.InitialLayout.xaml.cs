/*
 * Moves the second registration page's data between the shared RegisterDetailModel.Current.Page2
 * and the page's pickers and entries. SetLayoutInitial fills the address status picker, loads the
 * province picker, attaches a handler to each location picker and then restores the saved
 * selections and entry texts. The four location pickers form a cascade, province to district to
 * sub-district to zip code: each handler resolves its picker's text to an object in a SelectObj
 * field and reloads the pickers below it. SetRegisterModel reads those SelectObj fields and the
 * entry texts back into Page2.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
	public partial class DigitalLendingOfRegisterDetailPage2 : ContentPage
	{
        /// <summary>
        /// Builds each location option from the SelectObj field its picker handler last resolved,
        /// not from the picker text, so the model holds whatever object the cascade resolved.
        /// </summary>
        private void SetRegisterModel()
        {
            // Any exception is passed to Helper.DebugError and not rethrown, so Page2 values
            // assigned before the failing step stay updated and the later ones keep their old
            // values.
            try
            {
                // The address status is found by mapping the wrapper's SelectedItem back to an
                // ADDRESS_STATUS entry of the LOV list.
                DTO.DigitalLending.DGLLovEntity SelectLovAddressStatus = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "ADDRESS_STATUS", Helper.ObjToStr(picker_address_status.SelectedItem));
                // A null mapping stores a null option, and a found entry uses its DglLovId as both
                // Key and Value.
                RegisterDetailModel.Current.Page2.AddressStatusOption = (SelectLovAddressStatus == null ? null : new SelectOptionModel { Key = SelectLovAddressStatus.DglLovId, Value = SelectLovAddressStatus.DglLovId, NameTh = SelectLovAddressStatus.NameTh, NameEn = SelectLovAddressStatus.NameEn });
                RegisterDetailModel.Current.Page2.ProvinceOption = (SelectObjProvince == null ? null : new SelectOptionModel { Key = SelectObjProvince.ProvinceId, Value = SelectObjProvince.ProvinceId, NameTh = SelectObjProvince.NameTh, NameEn = SelectObjProvince.NameEn });
                RegisterDetailModel.Current.Page2.DistrictOption = (SelectObjDistrict == null ? null : new SelectOptionModel { Key = SelectObjDistrict.DistrictId, Value = SelectObjDistrict.DistrictId, NameTh = SelectObjDistrict.NameTh, NameEn = SelectObjDistrict.NameEn });
                RegisterDetailModel.Current.Page2.SubDistrictOption = (SelectObjSubDistrict == null ? null : new SelectOptionModel { Key = SelectObjSubDistrict.SubDistrictId, Value = SelectObjSubDistrict.SubDistrictId, NameTh = SelectObjSubDistrict.NameTh, NameEn = SelectObjSubDistrict.NameEn });
                // Zip codes use ZipcodeId only as the Key, and the zip code text fills Value and
                // both names, since a zip code has no separate Thai or English name.
                RegisterDetailModel.Current.Page2.ZipCodeOption = (SelectObjZipCode == null ? null : new SelectOptionModel { Key = SelectObjZipCode.ZipcodeId, Value = SelectObjZipCode.Zipcode, NameTh = SelectObjZipCode.Zipcode, NameEn = SelectObjZipCode.Zipcode });

                // Every entry text is stored trimmed as a string, so pay per month, years and
                // months of stay are not parsed or range checked here.
                RegisterDetailModel.Current.Page2.PayPerMonth = Helper.Trim(entry_pay_monthly.Text);
                RegisterDetailModel.Current.Page2.AddressNumber = Helper.Trim(entry_address_number.Text);
                RegisterDetailModel.Current.Page2.AddressFloor = Helper.Trim(entry_address_floor.Text);
                RegisterDetailModel.Current.Page2.AddressGroup = Helper.Trim(entry_address_group.Text);
                RegisterDetailModel.Current.Page2.AddressVillage = Helper.Trim(entry_address_village.Text);
                RegisterDetailModel.Current.Page2.AddressSoi = Helper.Trim(entry_address_alley.Text);
                RegisterDetailModel.Current.Page2.AddressRoad = Helper.Trim(entry_address_road.Text);
                RegisterDetailModel.Current.Page2.DurationStayOfYear = Helper.Trim(entry_current_home_duration_time.Text);
                RegisterDetailModel.Current.Page2.DurationStayOfMonth = Helper.Trim(entry_current_home_duration_month_time.Text);
                RegisterDetailModel.Current.Page2.AddressPhoneNumber = Helper.Trim(entry_address_phone_number.Text);
                RegisterDetailModel.Current.Page2.AddressPhoneNumberExt = Helper.Trim(entry_address_phone_serial_number.Text);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Fills the controls from Page2, and its order matters: each handler is attached before
        /// any selected index is restored, so restoring the province can rebuild the lower pickers
        /// through their handlers.
        /// </summary>
        private void SetLayoutInitial()
        {
            // =====================================================================

            AddressStatusList.Clear();
            // The picker shows only NameDisplay strings, which SetRegisterModel later maps back to
            // a LOV entry.
            foreach (DTO.DigitalLending.DGLLovEntity Lov in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "ADDRESS_STATUS", true))
            {
                AddressStatusList.Add(Lov.NameDisplay);
            }

            // Clearing ItemsSource first makes the picker reread the list, because assigning the
            // same list instance again would not count as a change.
            picker_address_status.ctrPicker.ItemsSource = null;
            picker_address_status.ctrPicker.ItemsSource = AddressStatusList;
            picker_address_status.lblDisplayData.Text = "";
            // Restores the saved address status by finding its option among the picker items just
            // loaded.
            picker_address_status.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_status.ctrPicker.Items, RegisterDetailModel.Current.Page2.AddressStatusOption, 0);

            // =====================================================================

            SelectObjProvince = null;
            // The province list is loaded before the handler is attached, so loading it does not
            // run the cascade.
            Helper.LoadPickerOfProvince(picker_address_province.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);

            // Province handler: resolves the selected text to a province, then reloads the three
            // lower pickers and sets their enabled state.
            picker_address_province.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string pvValue = "";
                try
                {
                    PickerPatching picker = sender as PickerPatching;
                    // An index of -1 or one past the item count means no selection, which gives an
                    // empty string and so a lookup with no text.
                    pvValue = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "");
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, pvValue, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    // Everything in finally runs even when the lookup throws, and
                    // SelectObjProvince then keeps its previous value.
                    picker_address_province.lblDisplayData.Text = pvValue;

                    // Each reload is followed by restoring the saved Page2 option, and when that
                    // changes the index, the lower picker's handler runs and updates the SelectObj
                    // field that the next reload reads.
                    Helper.LoadPickerOfDistrict(picker_address_district.ctrPicker, SelectObjProvince, true);
                    picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page2.DistrictOption, 0);
                    Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict, true);
                    picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page2.SubDistrictOption, 0);
                    Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                    picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page2.ZipCodeOption, 0);

                    // Each lower picker is enabled only while the level above it resolved to an
                    // object.
                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            SelectObjDistrict = null;
            // SelectObjProvince is still null here because the province handler has not run yet.
            Helper.LoadPickerOfDistrict(picker_address_district.ctrPicker, SelectObjProvince, true);

            // District handler: same steps as the province handler one level down, reloading only
            // the sub-district and zip code pickers.
            picker_address_district.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string pvValue = "";
                try
                {
                    PickerPatching picker = sender as PickerPatching;
                    pvValue = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "");
                    // The district is looked up only within the currently resolved province.
                    SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, pvValue, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    picker_address_district.lblDisplayData.Text = pvValue;

                    Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict, true);
                    picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page2.SubDistrictOption, 0);
                    Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                    picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page2.ZipCodeOption, 0);

                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            SelectObjSubDistrict = null;
            // SelectObjDistrict was just reset, so the sub-district picker is loaded without a
            // district.
            Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict, true);

            // Sub-district handler: resolves within SelectObjDistrict and reloads only the zip
            // code picker.
            picker_address_canton.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string pvValue = "";
                try
                {
                    PickerPatching picker = sender as PickerPatching;
                    pvValue = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "");
                    SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, pvValue, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    picker_address_canton.lblDisplayData.Text = pvValue;

                    Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                    picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page2.ZipCodeOption, 0);

                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            SelectObjZipCode = null;
            // Loaded with the null SelectObjSubDistrict from the reset above.
            Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);

            // Zip code handler: last level, so it only resolves SelectObjZipCode, updates its
            // label and refreshes the enabled flags.
            picker_address_postcode.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string pvValue = "";
                try
                {
                    PickerPatching picker = sender as PickerPatching;
                    pvValue = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "");
                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, pvValue, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    picker_address_postcode.lblDisplayData.Text = pvValue;

                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            // Province is restored first so its handler can rebuild the lower lists before their
            // saved indices are set again directly below.
            picker_address_province.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_province.ctrPicker.Items, RegisterDetailModel.Current.Page2.ProvinceOption, 0);
            picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page2.DistrictOption, 0);
            picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page2.SubDistrictOption, 0);
            picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page2.ZipCodeOption, 0);

            // The initial enabled state comes from the saved Page2 options, not from the resolved
            // SelectObj fields the handlers use.
            picker_address_district.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page2.ProvinceOption);
            picker_address_canton.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page2.DistrictOption);
            picker_address_postcode.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page2.SubDistrictOption);

            // Entries take the saved strings unchanged, and SetRegisterModel trims them on the way
            // back.
            entry_pay_monthly.Text = RegisterDetailModel.Current.Page2.PayPerMonth;
            entry_address_number.Text = RegisterDetailModel.Current.Page2.AddressNumber;
            entry_address_floor.Text = RegisterDetailModel.Current.Page2.AddressFloor;
            entry_address_group.Text = RegisterDetailModel.Current.Page2.AddressGroup;
            entry_address_village.Text = RegisterDetailModel.Current.Page2.AddressVillage;
            entry_address_alley.Text = RegisterDetailModel.Current.Page2.AddressSoi;
            entry_address_road.Text = RegisterDetailModel.Current.Page2.AddressRoad;

            entry_current_home_duration_time.Text = RegisterDetailModel.Current.Page2.DurationStayOfYear;
            entry_current_home_duration_month_time.Text = RegisterDetailModel.Current.Page2.DurationStayOfMonth;
            entry_address_phone_number.Text = RegisterDetailModel.Current.Page2.AddressPhoneNumber;
            entry_address_phone_serial_number.Text = RegisterDetailModel.Current.Page2.AddressPhoneNumberExt;

            // Runs last, after every picker and entry holds its restored value.
            SetUI_SelectAddressStatusOf();
        }
    }
}
