/*
 * These handlers keep a four-level address selection in step: province, district, subdistrict and
 * postcode pickers. Each focus handler reads the text of its picker's selected item and resolves
 * it into one of the shared fields SelectObjProvince, SelectObjDistrict, SelectObjSubDistrict or
 * SelectObjZipCode. It then reloads every picker below it from those fields, preselects the value
 * saved in RegisterDetailModel.Current.CreditCardPage2, and enables each lower picker only when
 * its parent object is set. The levels must resolve top-down, because each lookup takes the object
 * above it as input. UpdatePayMonthyBox shows or hides the monthly-payment box and sets its
 * placeholder from the selected address status.
 */
using BrasaRex.Controllers;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Graph;
using BrasaRex.Popup;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Views.DigitalLending.Nfc;
using Newtonsoft.Json;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage2 : ContentPage
    {
        #region Event
        private void PickerAddressProvinceFocused(object sender, EventArgs e)
        {
            string pickerText = "";
            try
            {
                PickerPatching picker = sender as PickerPatching;
                // If nothing is chosen (SelectedIndex -1), or the index is past the end of Items,
                // the text is "" rather than an indexing exception. If the sender is not a
                // PickerPatching, the cast yields null and the catch logs the error. The finally
                // block still runs with an empty label.
                pickerText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, pickerText, false);
            }
            catch (Exception error) { Helper.DebugError(this, error); }
            finally
            {
                // This sits in finally so the label and the dependent pickers are refreshed even
                // when the lookup above threw.
                PickerAddressProvince.lblDisplayData.Text = pickerText;
                // The lists are reloaded from the top level down. The subdistrict list below comes
                // from SelectObjDistrict as it stands, since this handler does not reassign that
                // field.
                Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince, true);
                // Looks up the saved district text among the freshly loaded items, passing 0 as
                // the default index.
                PickerAddressDistrict.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.DistrictOptionHr, 0);
                Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
                PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr, 0);
                Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr, 0);
                // Enablement follows the chain: when a level's object is null, the picker below it
                // is disabled. For example, an unresolved province leaves the district,
                // subdistrict and postcode pickers disabled, unless their own parents are still
                // set.
                PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }
        private void PickerAddressDistrictFocused(object sender, EventArgs e)
        {
            string pickerText = "";
            try
            {
                PickerPatching picker = sender as PickerPatching;
                pickerText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // The district is resolved inside SelectObjProvince, so it depends on the province
                // handler having run first.
                SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, pickerText, false);
            }
            catch (Exception error) { Helper.DebugError(this, error); }
            finally
            {
                PickerAddressDistrict.lblDisplayData.Text = pickerText;
                // Only the levels below district are reloaded; the province picker is left as it
                // is.
                Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
                PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr, 0);
                Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr, 0);
                PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }
        private void PickerAddressSubDistrictFocused(object sender, EventArgs e)
        {
            string pickerText = "";
            try
            {
                PickerPatching picker = sender as PickerPatching;
                pickerText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // The subdistrict is looked up within SelectObjDistrict.
                SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, pickerText, false);
            }
            catch (Exception error) { Helper.DebugError(this, error); }
            finally
            {
                // The subdistrict picker is the control named PickerAddressCanton, so its label is
                // updated here.
                PickerAddressCanton.lblDisplayData.Text = pickerText;
                Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr, 0);
                PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }
        private void PickerAddressZipCodeFocused(object sender, EventArgs e)
        {
            string pickerText = "";
            try
            {
                PickerPatching picker = sender as PickerPatching;
                pickerText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                // Postcode is the last level, so after resolving it only labels and enablement are
                // refreshed, and no picker is reloaded.
                SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, pickerText, false);
            }
            catch (Exception error) { Helper.DebugError(this, error); }
            finally
            {
                PickerAddressPostcode.lblDisplayData.Text = pickerText;
                PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
            }
        }
        private void UpdatePayMonthyBox()
        {
            // The first call keeps any amount already in the entry and clears the flag. Every
            // later call empties it, so changing the status discards the amount typed earlier.
            if (!IsFristLoad)
            {
                EntryPayMonthy.Text = "";
            }
            else
            {
                IsFristLoad = false;
            }

            string strValue = Helper.ObjToStr(PickerAddressStatus.SelectedItem);
            // The box is visible only when the selected status matches an entry's English or Thai
            // name, ignoring case.
            PayMonthyBox.IsVisible = AddressStatusListForCheck.FirstOrDefault(p => strValue.Equals(p.NameEn, StringComparison.OrdinalIgnoreCase) || strValue.Equals(p.NameTh, StringComparison.OrdinalIgnoreCase)) != null;
            var sValue = AddressStatusListForCheck.FirstOrDefault(p => strValue.Equals(p.NameEn, StringComparison.OrdinalIgnoreCase) || strValue.Equals(p.NameTh, StringComparison.OrdinalIgnoreCase));
            if (sValue != null)
            {
                // The placeholder depends on the matched entry's id: "5" and "6" each have their
                // own text, and thaiOnly picks the Thai-only variant. For any other matching id,
                // the box shows but keeps its previous placeholder.
                if ("5".Equals(sValue.DglLovId, StringComparison.OrdinalIgnoreCase))
                {
                    PayMonthyPlaceHolder.Text = thaiOnly ? DigitalLendingCreditCardResources.registerdetail_page2_current_addresspay_monthy0_thaionly : DigitalLendingCreditCardResources.registerdetail_page2_current_addresspay_monthy0;
                }
                else if ("6".Equals(sValue.DglLovId, StringComparison.OrdinalIgnoreCase))
                {
                    PayMonthyPlaceHolder.Text = thaiOnly ? DigitalLendingCreditCardResources.registerdetail_page2_current_addresspay_monthy1_thaionly : DigitalLendingCreditCardResources.registerdetail_page2_current_addresspay_monthy1;
                }
            }
        }
        #endregion
    }
}
