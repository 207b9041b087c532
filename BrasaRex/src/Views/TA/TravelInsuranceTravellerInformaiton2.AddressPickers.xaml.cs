/*
 * Handles selection changes on two parallel cascading address pickers. Each set runs province,
 * amphur, district and zip code, and the second set uses the fields and controls suffixed 2. Each
 * handler reads the trimmed text of the chosen item and resolves it against the master address
 * data or against the object chosen one level up. It stores the result in a shared SelectObj
 * field. Its finally block then shows the text, reloads and resets every picker below it, enables
 * each lower picker only while its parent object is non-null, and calls ChangeColorButton.
 */
using BrasaRex.API;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Views.DigitalLending;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton2 : ContentPage
    {
        /// <summary>
        /// Province change for the first address set: it rebuilds the amphur and district lists and
        /// resets the zip code selection, so a lower choice from an earlier province does not stay
        /// selected.
        /// </summary>
        private void PickerProvince_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Starts empty so the finally block still has a value to display if reading the picker
            // or the lookup throws.
            string local = "";
            try
            {
                // Yields "" when the sender is not a Picker or its SelectedIndex is -1 or past the
                // end; for example, index 3 with 3 items gives "" rather than an out-of-range
                // read.
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                // If the lookup throws, the empty catch swallows it and SelectObjProvince keeps
                // its previous value, while the label below still shows the new text.
                this.SelectObjProvince = GetProvince(this.MasterAddress.Provinces, local, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Placed in finally so the label, the cascade and the enabled flags update even
                // after a swallowed exception.
                this.PickerAddressProvince.lblDisplayData.Text = local;
                // The reload comes before the reset, so index 0 refers to the new list rather than
                // the old one.
                LoadPickerOfDistrict(this.PickerAddressAmphur.ctrPicker, this.SelectObjProvince, true);
                this.PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                // Reads SelectObjAmphur as it stands after the amphur reset above; this handler
                // never assigns that field itself.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict.ctrPicker, this.SelectObjAmphur, true);
                this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                // Each lower picker is enabled only if the level above resolved: a null province
                // disables amphur, a null amphur disables district, and a null district disables
                // zip code.
                this.PickerAddressAmphur.IsEnabled = this.SelectObjProvince != null;
                this.PickerAddressDistrict.IsEnabled = this.SelectObjAmphur != null;
                this.PickerAddressZipCode.IsEnabled = this.SelectObjDistrict != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Amphur change: resolves the amphur within the current SelectObjProvince, so it depends
        /// on the province having been resolved first.
        /// </summary>
        private void PickerAmphur_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                this.SelectObjAmphur = GetDistrict(this.SelectObjProvince, local, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.PickerAddressAmphur.lblDisplayData.Text = local;
                // Only the levels below amphur are reloaded; the province list and its selection
                // are left untouched.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict.ctrPicker, this.SelectObjAmphur, true);
                this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur.IsEnabled = this.SelectObjProvince != null;
                this.PickerAddressDistrict.IsEnabled = this.SelectObjAmphur != null;
                this.PickerAddressZipCode.IsEnabled = this.SelectObjDistrict != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// District change: resolves the district within SelectObjAmphur and reloads only the zip
        /// code list.
        /// </summary>
        private void PickerDistrict_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                this.SelectObjDistrict = GetSubDistrict(this.SelectObjAmphur, local, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.PickerAddressDistrict.lblDisplayData.Text = local;
                // Zip codes are built from the district just resolved, and they are loaded before
                // index 0 is selected so the reset applies to the new list.
                LoadPickerOfZipCode(this.PickerAddressZipCode.ctrPicker, this.SelectObjDistrict, true);
                this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur.IsEnabled = this.SelectObjProvince != null;
                this.PickerAddressDistrict.IsEnabled = this.SelectObjAmphur != null;
                this.PickerAddressZipCode.IsEnabled = this.SelectObjDistrict != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Zip code change: this is the end of the chain, so nothing is reloaded; only the label,
        /// the enabled flags and the button are refreshed.
        /// </summary>
        private void PickerZipCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                int result = 0;
                // Stores a bool, namely whether the trimmed text parses as an int: "12345" gives
                // true, while "" or non-numeric text gives false; the parsed number in result is
                // not kept.
                this.SelectObjZipCode = int.TryParse(local, out result);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.PickerAddressZipCode.lblDisplayData.Text = local;
                // The flags are recomputed from the same three fields as in the other handlers;
                // none of those fields changes here.
                this.PickerAddressAmphur.IsEnabled = this.SelectObjProvince != null;
                this.PickerAddressDistrict.IsEnabled = this.SelectObjAmphur != null;
                this.PickerAddressZipCode.IsEnabled = this.SelectObjDistrict != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Province handler for the second address set. It looks up in the same
        /// MasterAddress.Provinces as the first set but keeps its own SelectObj fields and
        /// controls.
        /// </summary>
        private void PickerProvince2_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                // A swallowed exception here leaves SelectObjProvince2 unchanged, just as in the
                // first set.
                this.SelectObjProvince2 = GetProvince(this.MasterAddress.Provinces, local, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.PickerAddressProvince2.lblDisplayData.Text = local;
                LoadPickerOfDistrict(this.PickerAddressAmphur2.ctrPicker, this.SelectObjProvince2, true);
                this.PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                // Reads SelectObjAmphur2 after the amphur reset above; this handler does not
                // assign it.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict2.ctrPicker, this.SelectObjAmphur2, true);
                this.PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                // Same enabling rule as the first set: each level is enabled only while its parent
                // object in the second set is non-null.
                this.PickerAddressAmphur2.IsEnabled = this.SelectObjProvince2 != null;
                this.PickerAddressDistrict2.IsEnabled = this.SelectObjAmphur2 != null;
                this.PickerAddressZipcode2.IsEnabled = this.SelectObjDistrict2 != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Amphur handler for the second set; it resolves within SelectObjProvince2, so the
        /// province must be chosen first.
        /// </summary>
        private void PickerAmphur2_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                this.SelectObjAmphur2 = GetDistrict(this.SelectObjProvince2, local, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.PickerAddressAmphur2.lblDisplayData.Text = local;
                // Only the district and zip code pickers of the second set are reloaded or reset
                // here.
                LoadPickerOfSubDistrict(this.PickerAddressDistrict2.ctrPicker, this.SelectObjAmphur2, true);
                this.PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur2.IsEnabled = this.SelectObjProvince2 != null;
                this.PickerAddressDistrict2.IsEnabled = this.SelectObjAmphur2 != null;
                this.PickerAddressZipcode2.IsEnabled = this.SelectObjDistrict2 != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// District handler for the second set; it resolves within SelectObjAmphur2 and reloads
        /// only the second zip code list.
        /// </summary>
        private void PickerDistrict2_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                this.SelectObjDistrict2 = GetSubDistrict(this.SelectObjAmphur2, local, false);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.PickerAddressDistrict2.lblDisplayData.Text = local;
                // The list is loaded before index 0 is selected, so the reset applies to the zip
                // codes of the newly chosen district.
                LoadPickerOfZipCode(this.PickerAddressZipcode2.ctrPicker, this.SelectObjDistrict2, true);
                this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                this.PickerAddressAmphur2.IsEnabled = this.SelectObjProvince2 != null;
                this.PickerAddressDistrict2.IsEnabled = this.SelectObjAmphur2 != null;
                this.PickerAddressZipcode2.IsEnabled = this.SelectObjDistrict2 != null;
                this.ChangeColorButton();
            }
        }
        /// <summary>
        /// Zip code handler for the second set; it reloads nothing.
        /// </summary>
        private void PickerZipCode2_SelectedIndexChanged(object sender, EventArgs e)
        {
            string local = "";
            try
            {
                local = (sender as Picker) is Picker picker ? picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "" : "";
                int result = 0;
                // SelectObjZipCode2 likewise records only whether the text parsed as an int, not
                // the number itself.
                this.SelectObjZipCode2 = int.TryParse(local, out result);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The label shows the trimmed text whether or not it parsed.
                this.PickerAddressZipcode2.lblDisplayData.Text = local;
                this.PickerAddressAmphur2.IsEnabled = this.SelectObjProvince2 != null;
                this.PickerAddressDistrict2.IsEnabled = this.SelectObjAmphur2 != null;
                this.PickerAddressZipcode2.IsEnabled = this.SelectObjDistrict2 != null;
                this.ChangeColorButton();
            }
        }
    }
}
