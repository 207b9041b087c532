/*
 * Handles the selection changes of two independent cascading address picker sets, each running
 * province, then amphur, then district, then zip code. Each handler reads the trimmed text of the
 * chosen item and resolves it, either against MasterAddress.Provinces or against the parent
 * level's selected object, then stores the result in a selection field. In the finally block it
 * shows the name, reloads and resets the pickers below, enables each child picker only when its
 * parent's object is non-null, and calls ChangeColorButton. The second set repeats this exactly,
 * using fields and controls suffixed with 2.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ServicesAPIIMC;
using BrasaRex.ServicesTKTL;
using BrasaRex.Views.DigitalLending;
using static BrasaRex.DTO.MFAOMasterDataValueEntity;
using BrasaRex.Views.TM;
using BrasaRex.Views.KPP;
using BrasaRex.Services.KP;
using BrasaRex.DTO.KP;
using BrasaRex.Views.CustomerCare;
using BrasaRex.Views.DL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton1 : ContentPage
    {

        private void PickerAddressProvince_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            // Any exception, such as a sender that is not a Picker, is swallowed, so the finally
            // block still refreshes the label and the lower pickers, with name left as "" if it
            // failed early.
            try
            {
                Picker picker = (Picker)(sender);
                // SelectedIndex is -1 when nothing is chosen, and it can be out of range after the
                // items are reloaded. Either case yields an empty name instead of an indexing
                // exception.
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                SelectObjProvince = GetProvince(MasterAddress.Provinces, name, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressProvince.lblDisplayData.Text = name;
                // The amphur picker is rebuilt from the newly resolved province. Setting its index
                // to 0 next raises its SelectedIndexChanged handler when the index actually
                // changes, and that handler can refresh SelectObjAmphur before the sub-district
                // picker is loaded below.
                LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                // This uses whatever SelectObjAmphur holds at this moment, so loading must come
                // after the amphur index reset that may update it.
                LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                // Enabled state follows the object chain. For example, a province that resolves to
                // null leaves amphur, district and zip code disabled only if their own selection
                // fields are also null.
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;
                ChangeColorButton();
            }


        }

        private void PickerAddressAmphur_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {
                Picker picker = (Picker)(sender);
                // The amphur is resolved within the currently selected province, so it depends on
                // SelectObjProvince having been set by the province handler first.
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                SelectObjAmphur = GetDistrict(SelectObjProvince, name, false);
            }
            catch (Exception) { }
            finally
            {

                PickerAddressAmphur.lblDisplayData.Text = name;

                // Only the levels below amphur are reloaded here, and the amphur picker's own
                // items stay as they are.
                LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;

                ChangeColorButton();
            }


        }

        private void PickerAddressDistrict_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {
                Picker picker = (Picker)(sender);
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                // The district is looked up inside SelectObjAmphur, and the result drives the zip
                // code list loaded in finally.
                SelectObjDistrict = GetSubDistrict(SelectObjAmphur, name, false);


            }
            catch (Exception) { }
            finally
            {
                PickerAddressDistrict.lblDisplayData.Text = name;

                // The zip codes come from the resolved district object. Resetting to index 0
                // afterwards re-runs the zip handler whenever that changes the index.
                LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;

                ChangeColorButton();
            }

        }

        private void PickerAddressZipCode_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {
                Picker picker = (Picker)(sender);
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                int zipCode;
                // Only the outcome of the parse is stored, not the number itself. For example,
                // "10110" sets SelectObjZipCode to true, while an empty name from an invalid index
                // sets it to false.
                SelectObjZipCode = int.TryParse(name, out zipCode);

            }
            catch (Exception) { }
            finally
            {
                PickerAddressZipCode.lblDisplayData.Text = name;

                // Zip code is the last level, so nothing is reloaded. Only the enabled states and
                // the button colour are recomputed.
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;

                ChangeColorButton();
            }
        }

        /// <summary>
        /// The second address set keeps its own Province2, Amphur2, District2 and ZipCode2 fields,
        /// so choices here never touch the first set's selections.
        /// </summary>
        private void PickerAddressProvince2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {
                Picker picker = (Picker)(sender);
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                SelectObjProvince2 = GetProvince(MasterAddress.Provinces, name, false);
            }
            catch (Exception) { }
            finally
            {
                PickerAddressProvince2.lblDisplayData.Text = name;
                // This follows the same order as the first set. The amphur picker is reloaded and
                // reset before the sub-district load reads SelectObjAmphur2.
                LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null ? true : false;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null ? true : false;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null ? true : false;
                ChangeColorButton();
            }


        }

        private void PickerAddressAmphur2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {
                Picker picker = (Picker)(sender);
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                // The amphur is resolved against SelectObjProvince2, not the first set's province.
                SelectObjAmphur2 = GetDistrict(SelectObjProvince2, name, false);


            }
            catch (Exception) { }
            finally
            {
                PickerAddressAmphur2.lblDisplayData.Text = name;
                // Changing the amphur clears the district and zip code choices below it by
                // reloading the district list and resetting both indexes to 0.
                LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null ? true : false;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null ? true : false;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null ? true : false;
                ChangeColorButton();
            }
        }

        private void PickerAddressDistrict2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {
                Picker picker = (Picker)(sender);
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                // SelectObjDistrict2 decides both which zip codes load and whether
                // PickerAddressZipcode2 is enabled.
                SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, name, false);


            }
            catch (Exception) { }
            finally
            {
                PickerAddressDistrict2.lblDisplayData.Text = name;
                // The control name uses a lowercase "code" (Zipcode2), unlike the first set's
                // ZipCode.
                LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null ? true : false;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null ? true : false;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null ? true : false;
                ChangeColorButton();
            }
        }

        private void PickerAddressZipcode2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            String name = "";
            try
            {

                Picker picker = (Picker)(sender);
                name = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                int zipCode;
                // As in the first set, this stores only whether the name parses as an int. The
                // parsed value in zipCode is discarded.
                SelectObjZipCode2 = int.TryParse(name, out zipCode);

            }
            catch (Exception) { }
            finally
            {
                PickerAddressZipcode2.lblDisplayData.Text = name;

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null ? true : false;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null ? true : false;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null ? true : false;
                // ChangeColorButton runs after every picker change in both sets, so the button
                // state always reflects the latest selections.
                ChangeColorButton();
            }

        }

    }
}
