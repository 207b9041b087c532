/*
 * Lets the user edit an address through four cascading pickers (province, district, subdistrict,
 * zip code) and several free-text entries bound to vm.Address. The first time the page appears,
 * SetLayoutInitial loads the address list into RegisterDetailModel.Current if it is missing or
 * holds an error. It then fills the pickers, subscribes their handlers and selects index 0 on
 * each. Each SelectedIndexChanged handler turns the picked text into an entity through Helper,
 * stores it in one of the four _selectObj fields and copies its display value into vm.Address. The
 * handler then reloads every picker below it, and the Focused handlers read those same fields to
 * block a picker whose parent is still unresolved. The TextChanged handlers strip disallowed
 * characters and cap the length of the bound text.
 */
using BrasaRex.Constants.DigitalLending;
using BrasaRex.Constants;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.ExMethod;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditAddressPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// Province entity matched from the province picker's text, or null when nothing matched.
        /// The district picker is loaded from it, and all three lower Focused guards check it.
        /// </summary>
        private DGLProvinceEntity _selectObjProvince
        {
            get;
            set;
        }

        /// <summary>
        /// District entity matched inside _selectObjProvince, or null. The subdistrict picker is
        /// loaded from it.
        /// </summary>
        private DGLDistrictEntity _selectObjDistrict
        {
            get;
            set;
        }

        /// <summary>
        /// Subdistrict entity matched inside _selectObjDistrict, or null. The zip code picker is
        /// loaded from it, and the zip code Focused guard checks it.
        /// </summary>
        private DGLSubDistrictEntity _selectObjSubDistrict
        {
            get;
            set;
        }

        /// <summary>
        /// Zip code entity matched inside _selectObjSubDistrict; only the zip code handler sets it.
        /// </summary>
        private DGLZipCodeEntity _selectObjZipCode
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Makes the picker setup and handler subscription run once per page instance. It goes back
        /// to false only when loading the address list fails, so the next appearance tries again.
        /// </summary>
        private bool _loaded = false;
        private EditAddressPageViewModel vm;
        public EditAddressPage(EditAddressPageViewModel viewModel)
        {
            // vm is set before InitializeComponent, so any handler wired in XAML that reads vm
            // finds it already assigned.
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
                    // The setup is not awaited, and _loaded is set right away, so a second
                    // OnAppearing that arrives while the setup is still pending does not start it
                    // again.
                    Task.Run(SetLayoutInitial);
                    _loaded = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region SetLayout

        private Task SetLayoutInitial()
        {
            // All picker and view-model work is posted to the main thread. Busy state is turned on
            // first and cleared at the end, after the initial selections.
            Device.BeginInvokeOnMainThread(async () =>
            {
                vm.IsIndicatorRunning = true;
                vm.IsEnabled = false;
                // The list is fetched only when none is stored or the stored one reports an error.
                // Otherwise the list kept on RegisterDetailModel.Current is reused across
                // appearances.
                if (RegisterDetailModel.Current.ResponseDataAddressList == null || RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    try
                    {
                        RegisterDetailModel.Current.ResponseDataAddressList = await BrasaRex.SAL.PrinoMex.Current.Connection.ListAddressValue();
                    }
                    catch (Exception ex)
                    {
                        // After the error dialog, loading stops here and is tried again the next
                        // time the page appears.
                        await ErrorUtils.ShowErrorDialog(this, ex);
                        vm.IsIndicatorRunning = false;
                        _loaded = false;
                        // This return comes before any picker handler is subscribed, so a later
                        // retry does not add a second set of handlers.
                        return;
                    }
                }

                #region Province
                _selectObjProvince = null;
                Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                // Handlers are subscribed only after the province picker has its items, so loading
                // the items does not run this handler.
                PickerAddressProvince.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                {
                    var provinceText = "";
                    try
                    {
                        var picker = sender as Picker;
                        // SelectedIndex is -1 when nothing is selected. Any index outside the item
                        // range gives an empty text, which matches no province.
                        provinceText = ((picker.SelectedIndex > -1) && (picker.SelectedIndex < picker.Items.Count)) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        _selectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, provinceText, false);
                       
                        // When no province matches, vm.Address.Province is cleared rather than
                        // left holding an earlier value.
                        if (_selectObjProvince != null)
                        {
                            vm.Address.Province = _selectObjProvince.NameDisplay;
                        }
                        else
                        {vm.Address.Province = null;}
                    }
                    catch (Exception ex)
                    {                        
                    }
                    finally
                    {
                        // The lower pickers are reloaded in the finally block, so they follow the
                        // province even when the lookup throws. Order matters: when setting the
                        // district index to 0 raises the district handler, that handler updates
                        // _selectObjDistrict before the subdistrict picker is loaded from it, and
                        // the same holds one level down.
                        PickerAddressProvince.lblDisplayData.Text = provinceText;
                        Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, _selectObjProvince, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, _selectObjDistrict, true);
                        PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    }
                });
                #endregion

                #region District

                _selectObjDistrict = null;


                Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, _selectObjProvince, true);
                PickerAddressDistrict.ctrPicker.Focused += new EventHandler<FocusEventArgs>((sender, e) =>
                {
                    // A district cannot be chosen before a province. Focus is dropped, and the
                    // province underline turns red to show which field is missing.
                    if (_selectObjProvince == null)
                    {
                        vm.ProvinceLineColor = ColorLineEntry.Red;
                        PickerAddressDistrict.ctrPicker.Unfocus();
                        return;
                    }
                });
                PickerAddressDistrict.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                {
                    var districtText = "";
                    try
                    {
                        var picker = sender as Picker;
                        districtText = ((picker.SelectedIndex > -1) && (picker.SelectedIndex < picker.Items.Count)) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // The district is looked up only within the selected province. With no
                        // province the lookup gets null, and the district is cleared unless it
                        // throws into the empty catch.
                        _selectObjDistrict = Helper.GetDistrict(_selectObjProvince, districtText, false);

                        if(_selectObjDistrict != null)
                        {
                            vm.Address.District = _selectObjDistrict.NameDisplay;
                        }
                        else
                        { vm.Address.District = null; }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // Changing the district reloads only the subdistrict and zip code pickers;
                        // the province is left as it is.
                        PickerAddressDistrict.lblDisplayData.Text = districtText;
                        Helper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, _selectObjDistrict, true);
                        PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    }
                });
                #endregion

                #region SubDistrict

                _selectObjSubDistrict = null;

                Helper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, _selectObjDistrict, true);
                PickerAddressSubDistrict.ctrPicker.Focused += new EventHandler<FocusEventArgs>((sender, e) =>
                {
                    // With neither province nor district resolved, both underlines turn red. With
                    // a province but no district, only the district underline turns red.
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
                        return;
                    }

                });
                PickerAddressSubDistrict.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                {
                    var subDistrictText = "";
                    try
                    {
                        var picker = sender as Picker;
                        subDistrictText = ((picker.SelectedIndex > -1) && (picker.SelectedIndex < picker.Items.Count)) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // The subdistrict is looked up only within _selectObjDistrict, so it stays
                        // consistent with the district chosen above.
                        _selectObjSubDistrict = Helper.GetSubDistrict(_selectObjDistrict, subDistrictText, false);
                        if (_selectObjSubDistrict != null)
                        {
                            vm.Address.SubDistrict = _selectObjSubDistrict.NameDisplay;
                        }
                        else
                        { vm.Address.SubDistrict = null; }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // Only the zip code picker depends on the subdistrict, so it is the only
                        // one reloaded here.
                        PickerAddressSubDistrict.lblDisplayData.Text = subDistrictText;
                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    }
                });
                #endregion

                #region ZipCode

                _selectObjZipCode = null;

                Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, _selectObjSubDistrict, true);
                PickerAddressZipCode.ctrPicker.Focused += new EventHandler<FocusEventArgs>((sender, e) =>
                {
                    // The checks run from broadest to narrowest. For example, a resolved province
                    // with district and subdistrict both null fails only the second check, which
                    // marks just those two lines red.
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
                        return;
                    }
                });
                PickerAddressZipCode.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                {
                    var postCodeText = "";
                    try
                    {
                        var picker = sender as Picker;
                        postCodeText = ((picker.SelectedIndex > -1) && (picker.SelectedIndex < picker.Items.Count)) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // vm.Address.ZipCode takes the entity's Zipcode value, not a display name
                        // like the other three levels.
                        _selectObjZipCode = Helper.GetZipCode(_selectObjSubDistrict, postCodeText, false);
                        if (_selectObjZipCode != null)
                        {
                            vm.Address.ZipCode = _selectObjZipCode.Zipcode;
                        }
                        else
                        { vm.Address.ZipCode = null; }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // The zip code is the last level, so its handler only updates the label
                        // and reloads nothing.
                        PickerAddressZipCode.lblDisplayData.Text = postCodeText;
                    }
                });
                #endregion

                // Once all handlers are subscribed, index 0 is selected on each level from top to
                // bottom. Where this changes an index, the handlers run and fill the display
                // labels and vm.Address.
                PickerAddressProvince.ctrPicker.SelectedIndex = 0; //load address combobox
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                vm.IsIndicatorRunning = false;
                // Input is enabled only after the pickers hold their first selections.
                vm.IsEnabled = true;
            });

            // Returns a finished task at once. The posted main-thread work runs later, so the
            // caller cannot tell when the setup ends or whether it failed.
            return Task.FromResult(true);
        }
        #endregion


        #region Behavior

        /// <summary>
        /// Reads the bound vm.Address.Number rather than the event's text and keeps only digits,
        /// '-' and '/'. For example, "12a/3b" becomes "12/3". It writes back only when a character
        /// was removed, then cuts the result to 20 characters. A null value throws inside the loop
        /// and ends in the empty catch.
        /// </summary>
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (var c in vm.Address.Number)
                {
                    if (c >= '0' && c <= '9' || c == '-' || c == '/')
                        sb.Append(c);
                }

                var newText = sb.ToString();
                // Comparing lengths works because the filter only ever removes characters, so a
                // matching length means nothing was stripped.
                if (vm.Address.Number.Length != newText.Length)
                {
                    vm.Address.Number = newText;
                }
                if (vm.Address.Number.Length > 20)
                {
                    vm.Address.Number = vm.Address.Number.Remove(20);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keeps digits only, then keeps at most two of them. For example, "1a23" becomes "123",
        /// which is then cut to "12".
        /// </summary>
        private void EntryAddressGroup_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (var c in vm.Address.Group)
                {
                    if (c >= '0' && c <= '9')
                        sb.Append(c);
                }
                var newText = sb.ToString();
                if (vm.Address.Group.Length != newText.Length)
                {
                    vm.Address.Group = newText;
                }
                if (vm.Address.Group.Length > 2)
                {
                    vm.Address.Group = vm.Address.Group.Remove(2);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keeps characters from U+0E01 to U+0E4C (in the Unicode Thai block) plus everything from
        /// space through 'z', then caps the text at 40. That second range covers digits,
        /// punctuation and both letter cases but leaves out '{', '|', '}' and '~', so "Soi 5~"
        /// becomes "Soi 5".
        /// </summary>
        private void EntryAddressVillage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (var c in vm.Address.Village)
                {
                    if (c >= 0x0e01 && c <= 0x0e4c || c >= '\x0020' && c <= 'z')
                        sb.Append(c);
                }
                var newText = sb.ToString();
                if (vm.Address.Village.Length != newText.Length)
                {
                    vm.Address.Village = newText;
                }
                if (vm.Address.Village.Length > 40)
                {
                    vm.Address.Village = vm.Address.Village.Remove(40);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Uses the same character ranges and 40-character cap as the village field, applied to
        /// vm.Address.Alley.
        /// </summary>
        private void EntryAddressAlley_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (var c in vm.Address.Alley)
                {
                    if (c >= 0x0e01 && c <= 0x0e4c || c >= '\x0020' && c <= 'z')
                        sb.Append(c);
                }
                var newText = sb.ToString();
                if (vm.Address.Alley.Length != newText.Length)
                {
                    vm.Address.Alley = newText;
                }
                if (vm.Address.Alley.Length > 40)
                {
                    vm.Address.Alley = vm.Address.Alley.Remove(40);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Uses the same character ranges and 40-character cap as the village and alley fields,
        /// applied to vm.Address.Road. A null road makes the loop throw into the empty catch, and
        /// the value is left unchanged.
        /// </summary>
        private void EntryAddressRoad_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (var c in vm.Address.Road)
                {
                    if (c >= 0x0e01 && c <= 0x0e4c || c >= '\x0020' && c <= 'z')
                        sb.Append(c);
                }
                var newText = sb.ToString();
                if (vm.Address.Road.Length != newText.Length)
                {
                    vm.Address.Road = newText;
                }
                if (vm.Address.Road.Length > 40)
                {
                    vm.Address.Road = vm.Address.Road.Remove(40);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
