/*
 * Lets the user edit an address on a debit-card application page: province, district and
 * sub-district are chosen from cascading pickers, zip code is chosen from a picker, and house
 * number, group, village, alley and road are typed into entries that are filtered as they change.
 * The address list is loaded from the PrinoMex connection only when RegisterDetailModel.Current
 * holds none or holds an error response. The four picker handlers share the selected entity
 * fields, so each level reads the one above it. The entry handlers write filtered, truncated text
 * back into vm.Address.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyDebitCardEditAddressPage : ContentPage
    {
        /// <summary>
        /// Guards OnAppearing so the picker handlers are attached only once, even when the page
        /// appears again.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// The view model is used both as the binding context and directly from code-behind to set
        /// flags, line colors and vm.Address fields.
        /// </summary>
        private ViewModels.OpenAccOnline.ApplyDebitCard.JHWEditAddressPageViewModel vm;
        /// <summary>
        /// Currently chosen province, or null when the picker text matches no province; the
        /// district picker is loaded from it.
        /// </summary>
        private DTO.DigitalLending.DGLProvinceEntity _selectObjProvince { get; set; }
        /// <summary>
        /// Currently chosen district, resolved inside _selectObjProvince; the sub-district picker
        /// is loaded from it.
        /// </summary>
        private DTO.DigitalLending.DGLDistrictEntity _selectObjDistrict { get; set; }
        /// <summary>
        /// Currently chosen sub-district, resolved inside _selectObjDistrict; the zip-code picker
        /// is loaded from it.
        /// </summary>
        private DTO.DigitalLending.DGLSubDistrictEntity _selectObjSubDistrict { get; set; }
        /// <summary>
        /// Currently chosen zip-code entity; only its Zipcode value is copied into vm.Address.
        /// </summary>
        private DTO.DigitalLending.DGLZipCodeEntity _selectObjZipCode { get; set; }

        public ApplyDebitCardEditAddressPage(ViewModels.OpenAccOnline.ApplyDebitCard.JHWEditAddressPageViewModel viewModel)
        {
            // vm is stored before InitializeComponent, and BindingContext is set after it, so the
            // XAML bindings see the same view model that the code-behind changes.
            vm = viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (!_loaded)
                {
                    //Load Data.
                    Task.Run(SetLayoutInitial);
                    // The flag is set right after scheduling, not after loading ends, so a quick
                    // second OnAppearing does not subscribe the handlers twice.
                    _loaded = true;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns a completed task straight away; the real work runs later inside
        /// BeginInvokeOnMainThread, because it touches the pickers and awaits dialogs.
        /// </summary>
        private Task SetLayoutInitial()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The busy indicator is on and input is off for the whole load; both are reset at
                // the end of the same main-thread block.
                vm.IsIndicatorRunning = true;
                vm.IsEnabled = false;

                // Load List of Address
                if (RegisterDetailModel.Current.ResponseDataAddressList == null || RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    try
                    {
                        // Replaces the cached list so that later pages reading
                        // RegisterDetailModel.Current reuse it instead of calling again.
                        RegisterDetailModel.Current.ResponseDataAddressList = await SAL.PrinoMex.Current.Connection.ListAddressValue();
                    }
                    catch (Exception ex)
                    {
                        await Services.ErrorUtils.ShowErrorDialog(this, ex);
                    }
                }

                #region Address Province
                // Reset before loading so that the district picker below starts from no province.
                _selectObjProvince = null;
                Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                // Choosing a province resolves its entity and then rebuilds every lower picker, so
                // the district, sub-district and zip code can never belong to a different
                // province.
                PickerAddressProvince.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
                {
                    string value = "";
                    try
                    {
                        Picker p = sender as Picker;
                        // Gives an empty string when nothing is selected (index -1) or the index
                        // is past the end, so the lookup and the label get "" rather than an
                        // exception.
                        value = p.SelectedIndex > -1 && p.SelectedIndex < p.Items.Count ? Helper.Trim(p.Items[p.SelectedIndex]) : "";
                        _selectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, value, false);
                        vm.Address.Province = _selectObjProvince != null ? _selectObjProvince.NameDisplay : null;
                    }
                    catch (Exception ex)
                    {

                    }
                    finally
                    {
                        // The label is updated in finally so it shows the picked text even if the
                        // lookup threw.
                        PickerAddressProvince.lblDisplayData.Text = value;

                        Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, _selectObjProvince, true);
                        // The sub-district and zip-code reloads that follow read
                        // _selectObjDistrict and _selectObjSubDistrict as they stand after this
                        // reset, so these steps must stay in this order.
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;

                        Helper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, _selectObjDistrict, true);
                        PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;

                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    }
                };
                #endregion

                #region Address District
                _selectObjDistrict = null;
                Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, _selectObjProvince, true);
                // Opening the district picker before a province is chosen marks the province line
                // red and closes the picker again.
                PickerAddressDistrict.ctrPicker.Focused += (object sender, FocusEventArgs e) =>
                {
                    if (_selectObjProvince == null)
                    {
                        vm.ProvinceLineColor = ColorLineEntry.Red;
                        PickerAddressDistrict.ctrPicker.Unfocus();
                    }
                    return;
                };
                // Same pattern one level down: resolves the district within _selectObjProvince,
                // then rebuilds the sub-district and zip-code pickers.
                PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
                {
                    string value = "";
                    try
                    {
                        Picker p = sender as Picker;
                        value = p.SelectedIndex > -1 && p.SelectedIndex < p.Items.Count ? Helper.Trim(p.Items[p.SelectedIndex]) : "";
                        _selectObjDistrict = Helper.GetDistrict(_selectObjProvince, value, false);
                        vm.Address.District = _selectObjDistrict != null ? _selectObjDistrict.NameDisplay : null;
                    }
                    catch (Exception ex)
                    {

                    }
                    finally
                    {
                        PickerAddressDistrict.lblDisplayData.Text = value;

                        Helper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, _selectObjDistrict, true);
                        PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;

                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    }
                };
                #endregion

                #region Address SubDistrict
                _selectObjSubDistrict = null;
                Helper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, _selectObjDistrict, true);
                // Checks from the top level down. With neither province nor district chosen, both
                // lines turn red; with a province but no district, only the district line turns
                // red. In both cases the picker is closed.
                PickerAddressSubDistrict.ctrPicker.Focused += (object sender, FocusEventArgs e) =>
                {
                    if (_selectObjProvince == null && _selectObjDistrict == null)
                    {
                        vm.ProvinceLineColor = ColorLineEntry.Red;
                        vm.DistrictLineColor = ColorLineEntry.Red;
                        PickerAddressSubDistrict.ctrPicker.Unfocus();
                        return;
                    }
                    if (_selectObjDistrict == null)
                    {
                        vm.DistrictLineColor = ColorLineEntry.Red;
                        PickerAddressSubDistrict.ctrPicker.Unfocus();
                    }
                    return;
                };
                // Resolves the sub-district within _selectObjDistrict, then rebuilds only the
                // zip-code picker, the last level of the cascade.
                PickerAddressSubDistrict.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
                {
                    string value = "";
                    try
                    {
                        Picker p = sender as Picker;
                        value = p.SelectedIndex > -1 && p.SelectedIndex < p.Items.Count ? Helper.Trim(p.Items[p.SelectedIndex]) : "";
                        _selectObjSubDistrict = Helper.GetSubDistrict(_selectObjDistrict, value, false);
                        vm.Address.SubDistrict = _selectObjSubDistrict != null ? _selectObjSubDistrict.NameDisplay : null;
                    }
                    catch (Exception ex)
                    {

                    }
                    finally
                    {
                        PickerAddressSubDistrict.lblDisplayData.Text = value;

                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    }
                };
                #endregion

                #region ZipCode
                _selectObjZipCode = null;
                Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                // Three cases, most general first. If none of the three levels is chosen, all
                // three lines turn red. If province is set but district and sub-district are not,
                // two lines turn red. If only the sub-district is missing, one line turns red.
                PickerAddressZipCode.ctrPicker.Focused += (object sender, FocusEventArgs e) =>
                {
                    if (_selectObjProvince == null && _selectObjDistrict == null && _selectObjSubDistrict == null)
                    {
                        vm.ProvinceLineColor = ColorLineEntry.Red;
                        vm.DistrictLineColor = ColorLineEntry.Red;
                        vm.SubDistrictLineColor = ColorLineEntry.Red;
                        PickerAddressZipCode.ctrPicker.Unfocus();
                        return;
                    }
                    if (_selectObjDistrict == null && _selectObjSubDistrict == null)
                    {
                        vm.DistrictLineColor = ColorLineEntry.Red;
                        vm.SubDistrictLineColor = ColorLineEntry.Red;
                        PickerAddressZipCode.ctrPicker.Unfocus();
                        return;
                    }
                    if (_selectObjSubDistrict == null)
                    {
                        vm.SubDistrictLineColor = ColorLineEntry.Red;
                        PickerAddressZipCode.ctrPicker.Unfocus();
                    }
                    return;
                };
                PickerAddressZipCode.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
                {
                    string value = "";
                    try
                    {
                        Picker p = sender as Picker;
                        value = p.SelectedIndex > -1 && p.SelectedIndex < p.Items.Count ? Helper.Trim(p.Items[p.SelectedIndex]) : "";
                        // The zip code is the leaf level, so this handler rebuilds no other
                        // picker.
                        _selectObjZipCode = Helper.GetZipCode(_selectObjSubDistrict, value, false);
                        vm.Address.ZipCode = _selectObjZipCode != null ? _selectObjZipCode.Zipcode : null;
                    }
                    catch (Exception ex)
                    {

                    }
                    finally
                    {
                        PickerAddressZipCode.lblDisplayData.Text = value;
                    }
                };
                #endregion

                // Runs after every handler is attached, top level first, so selecting index 0
                // cascades downward and fills vm.Address and the display labels for each level.
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                vm.IsIndicatorRunning = false;
                vm.IsEnabled = true;
            });

            return Task.FromResult(true);
        }

        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                #region ตัวเลขและขีด กับ เครื่องหมาย /
                StringBuilder sb1 = new StringBuilder();
                // Keeps only ASCII digits '0' to '9', '-' and '/'; for example "12/3-4a" becomes
                // "12/3-4".
                foreach (char c in vm.Address.Number)
                {
                    if ((c >= 0x0030 && c <= 0x0039) || (c == '-' || c == '/'))
                        sb1.Append(c);
                }
                string newText1 = sb1.ToString();
                // Writes back only when a character was dropped, so unchanged text is not
                // reassigned.
                if (vm.Address.Number.Length != newText1.Length)
                {
                    vm.Address.Number = newText1;
                }
                #endregion

                // The limit is applied after filtering, so it counts only the characters that were
                // kept; 25 kept characters are cut to the first 20.
                if (vm.Address.Number.Length > 20)
                {
                    vm.Address.Number = vm.Address.Number.Remove(20);

                }
            }
            catch (Exception)
            {

            }
        }

        private void EntryAddressGroup_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                #region ตัวเลข
                StringBuilder sb1 = new StringBuilder();
                // Digits only, then at most 2 characters; for example "1a23" filters to "123" and
                // is then cut to "12".
                foreach (char c in vm.Address.Group)
                {
                    if (c >= 0x0030 && c <= 0x0039)
                        sb1.Append(c);
                }
                string newText1 = sb1.ToString();
                if (vm.Address.Group.Length != newText1.Length)
                {
                    vm.Address.Group = newText1;
                }
                #endregion

                if (vm.Address.Group.Length > 2)
                {
                    vm.Address.Group = vm.Address.Group.Remove(2);

                }
            }
            catch (Exception)
            {

            }
        }

        private void EntryAddressVillage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                #region ภาษาไทยและภาษาอังกฤษ
                StringBuilder sb1 = new StringBuilder();
                foreach (char c in vm.Address.Village)
                {
                    // Keeps characters in U+0E01 to U+0E4C, which lies in the Thai Unicode block,
                    // and in ASCII U+0020 to U+007A. That ASCII range runs from space to 'z', so
                    // it includes digits, upper and lower case letters, and symbols such as '[',
                    // '_' and '`', but not '{' or '~'.
                    if ((c >= 0x0E01 && c <= 0x0E4C) || (c >= 0x0020 && c <= 0x007A))
                        sb1.Append(c);
                }
                string newText1 = sb1.ToString();
                if (vm.Address.Village.Length != newText1.Length)
                {
                    vm.Address.Village = newText1;
                }
                #endregion

                // The 40-character cap is applied after filtering; a 45-character kept string
                // keeps its first 40.
                if (vm.Address.Village.Length > 40)
                {
                    vm.Address.Village = vm.Address.Village.Remove(40);

                }
            }
            catch (Exception)
            {

            }
        }

        private void EntryAddressAlley_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                #region ภาษาไทยและภาษาอังกฤษ
                StringBuilder sb1 = new StringBuilder();
                // Uses the same Thai and ASCII filter and 40-character cap as the village field,
                // here applied to vm.Address.Alley.
                foreach (char c in vm.Address.Alley)
                {
                    if ((c >= 0x0E01 && c <= 0x0E4C) || (c >= 0x0020 && c <= 0x007A))
                        sb1.Append(c);
                }
                string newText1 = sb1.ToString();
                if (vm.Address.Alley.Length != newText1.Length)
                {
                    vm.Address.Alley = newText1;
                }
                #endregion

                if (vm.Address.Alley.Length > 40)
                {
                    vm.Address.Alley = vm.Address.Alley.Remove(40);

                }
            }
            catch (Exception)
            {

            }
        }

        private void EntryAddressRoad_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                #region ภาษาไทยและภาษาอังกฤษ
                StringBuilder sb1 = new StringBuilder();
                // Uses the same Thai and ASCII filter and 40-character cap as the village and
                // alley fields, here applied to vm.Address.Road.
                foreach (char c in vm.Address.Road)
                {
                    if ((c >= 0x0E01 && c <= 0x0E4C) || (c >= 0x0020 && c <= 0x007A))
                        sb1.Append(c);
                }
                string newText1 = sb1.ToString();
                if (vm.Address.Road.Length != newText1.Length)
                {
                    vm.Address.Road = newText1;
                }
                #endregion

                if (vm.Address.Road.Length > 40)
                {
                    vm.Address.Road = vm.Address.Road.Remove(40);
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
