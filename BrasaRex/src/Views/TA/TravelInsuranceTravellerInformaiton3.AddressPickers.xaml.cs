/*
 * Handles selection changes for two independent sets of cascading address pickers, each ordered
 * province, amphur, district and zip code. Each handler reads the trimmed text of the chosen item
 * and resolves it to a lookup object kept in a shared SelectObj field. It then, in a finally
 * block, shows that text on the picker's label, reloads the next picker's items from the resolved
 * object and resets the lower pickers to their first entry. A picker is enabled only while the
 * level above it has a resolved object, and every handler ends by calling ChangeColorButton.
 */
using BrasaRex.Asset;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Extension;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.AOSubject;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton3 : ContentPage
    {
        /// <summary>
        /// Province picker of the first set; a change here rebuilds the amphur and district lists
        /// below it.
        /// </summary>
        private void PickerAddressProvince_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;

                // Guards against an index outside Items, such as -1 when nothing is selected, by
                // falling back to an empty string; index 2 of a 5-item list gives the trimmed
                // third item.
                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";

                // The province is looked up by its trimmed display text in
                // MasterAddress.Provinces, so the picker items must match those names after
                // trimming.
                SelectObjProvince = GetProvince(MasterAddress.Provinces, PickerString, false);

               
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even if the lookup threw, so the label and dependent pickers are refreshed
                // from whatever SelectObj values are current at that point.
                PickerAddressProvince.lblDisplayData.Text = PickerString;
                LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);

                // If this actually changes the index, Picker raises SelectedIndexChanged, so the
                // amphur handler runs first and updates SelectObjAmphur before the next line reads
                // it.
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0; //Always goto bof
                LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);

                PickerAddressDistrict.ctrPicker.SelectedIndex = 0; //Always goto bof
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0; //Always goto bof

                // Each picker is enabled only when its parent level resolved; for example, a null
                // SelectObjProvince disables the amphur picker even though its list was just
                // reloaded.
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }
        /// <summary>
        /// Amphur picker of the first set; it resolves within the current province and refreshes
        /// only the district and zip code levels below it.
        /// </summary>
        private void PickerAddressAmphur_SelectedIndexChanged(System.Object sender, System.EventArgs e) 
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;

                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";

                // The search is scoped to SelectObjProvince, so the result depends on the province
                // handler having set that field first.
                SelectObjAmphur = GetDistrict(SelectObjProvince, PickerString, false);

                
            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressAmphur.lblDisplayData.Text = PickerString;

                // Reloading from SelectObjAmphur and then resetting the index can trigger the
                // district handler in turn, carrying the change down to the zip code.
                LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0; //Always goto bof
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0; //Always goto bof

                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }
        /// <summary>
        /// District picker of the first set; it is the last level that rebuilds a child list, here
        /// the zip codes.
        /// </summary>
        private void PickerAddressDistrict_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;
                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";

                // The search is scoped to SelectObjAmphur, the amphur chosen one level up.
                SelectObjDistrict = GetSubDistrict(SelectObjAmphur, PickerString, false);

                
            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressDistrict.lblDisplayData.Text = PickerString;

                LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0; //Always goto bof

                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }
        /// <summary>
        /// Zip code picker of the first set; it is the leaf of the chain, so it reloads nothing and
        /// only updates its label and the shared enable states.
        /// </summary>
        private void PickerAddressZipCode_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;
                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";
                int CheckInteger = 0;
                // Stores whether the text parses as an integer, not the number itself;
                // CheckInteger is discarded. A numeric code gives true, while an empty string from
                // an out-of-range index gives false.
                SelectObjZipCode = int.TryParse(PickerString, out CheckInteger);
                
            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressZipCode.lblDisplayData.Text = PickerString;

                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                ChangeColorButton();
            }
        }

        /// <summary>
        /// Second address set, mirroring the first through fields and controls suffixed with 2; the
        /// two sets share no selection fields and are linked only through ChangeColorButton.
        /// </summary>
        private void PickerAddressProvince2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;

                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";

                // Uses the same MasterAddress.Provinces source as the first set, so both sets
                // offer the same provinces.
                SelectObjProvince2 = GetProvince(MasterAddress.Provinces, PickerString, false);


            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressProvince2.lblDisplayData.Text = PickerString;
                LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);

                // As in the first set, a changed index can run the amphur handler of this set
                // before SelectObjAmphur2 is read on the next call.
                PickerAddressAmphur2.ctrPicker.SelectedIndex = 0; //Always goto bof
                LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);

                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0; //Always goto bof
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0; //Always goto bof

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }
        /// <summary>
        /// Amphur picker of the second set, resolving within SelectObjProvince2.
        /// </summary>
        private void PickerAddressAmphur2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;

                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";

                SelectObjAmphur2 = GetDistrict(SelectObjProvince2, PickerString, false);


            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressAmphur2.lblDisplayData.Text = PickerString;

                // Resets the district and zip code of the second set so no lower selection from
                // the previous amphur remains shown.
                LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0; //Always goto bof
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0; //Always goto bof

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }
        /// <summary>
        /// District picker of the second set; it rebuilds the zip code list from the resolved
        /// district.
        /// </summary>
        private void PickerAddressDistrict2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;
                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";

                SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, PickerString, false);


            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressDistrict2.lblDisplayData.Text = PickerString;

                // Zip codes come from SelectObjDistrict2; if the lookup failed, the value kept in
                // that field is what the list is loaded from.
                LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0; //Always goto bof

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                ChangeColorButton();
            }
        }
        /// <summary>
        /// Zip code picker of the second set; like the first set's, it records only whether the
        /// chosen text is numeric.
        /// </summary>
        private void PickerAddressZipcode2_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string PickerString = "";
            try
            {
                Picker SelectPicker = sender as Picker;
                PickerString = (SelectPicker.SelectedIndex > -1 && SelectPicker.SelectedIndex < SelectPicker.Items.Count) ? DigitalLending.Helper.Trim(SelectPicker.Items[SelectPicker.SelectedIndex]) : "";
                int CheckInteger = 0;
                // The result is true only for text that int.TryParse accepts.
                SelectObjZipCode2 = int.TryParse(PickerString, out CheckInteger);


            }
            catch (Exception)
            {
            }
            finally
            {
                PickerAddressZipcode2.lblDisplayData.Text = PickerString;

                PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                // Called at the end of every handler in both sets, so the button reflects the
                // latest state of all eight pickers.
                ChangeColorButton();
            }
        }
    }
}
