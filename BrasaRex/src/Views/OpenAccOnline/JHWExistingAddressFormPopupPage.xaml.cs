/*
 * Shows an editable form for an existing customer's contact or office address, prefilled from the
 * stored KYC record. On first appearance it fetches the province, district, subdistrict and zip
 * code tree in the background, keeps it on RegisterDetailModel.Current, then switches to the UI
 * thread. There it copies the chosen address into the text entries and wires four cascading
 * pickers, where each choice reloads the pickers below it. Finally it restores the saved IDs into
 * the pickers while the _initializing flag stops the picker handlers from resetting the chain.
 */
using BrasaRex.Custom;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NDID;
using BrasaRex.Repositories;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.Widget;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingAddressFormPopupPage : ContentPage
    {

        /// <summary>
        /// Chooses which stored address fills the form: 1 loads the contact address, 2 loads the
        /// office address and any other value leaves every field empty. It must be set through Type
        /// before the page first appears, because the switch reads it only once.
        /// </summary>
        int _Type;
        public JHWExistingAddressFormPopupPage()
        {
            InitializeComponent();
            // Hides the navigation bar, so this page shows only its own title and controls.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Set on the first OnAppearing, so that returning to the page does not fetch the data
        /// again or attach the picker handlers a second time.
        /// </summary>
        bool _loaded;
        /// <summary>
        /// True only while the saved IDs are being restored into the pickers. Each
        /// SelectedIndexChanged handler returns at once while it is set, so setting SelectedItem in
        /// code does not reload the lower pickers or reset their choices.
        /// </summary>
        bool _initializing;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_loaded)
            {
                // Runs the fetch off the UI thread; SetLayoutInitial moves back to the main thread
                // itself before it touches any controls.
                Task.Run(SetLayoutInitial);
                _loaded = true;
            }
        }

        #region Properties
        /// <summary>
        /// Passes straight through to the TitlePage label, so a value set before the page appears
        /// is shown at once.
        /// </summary>
        public string TitleName { get { return TitlePage.Text; } set { TitlePage.Text = value; } }

        /// <summary>
        /// Callers set the address kind here (1 contact, 2 office) before the page is shown.
        /// </summary>
        public int Type { get { return _Type; } set { _Type = value; } }

        public OpenAccountKycEntity AddressInfo { get; set; }

        /// <summary>
        /// The four Select* properties hold the entity chosen at each picker level. Each handler
        /// reads the level above to find its own item, so they must be kept in step from province
        /// down to zip code.
        /// </summary>
        private DGLProvinceEntity __selectObjProvince;

        private DGLProvinceEntity SelectObjProvince
        {
            get { return this.__selectObjProvince; }
            set { this.__selectObjProvince = value; }
        }

        private DGLDistrictEntity __selectObjDistrict;

        private DGLDistrictEntity SelectObjDistrict
        {
            get { return this.__selectObjDistrict; }
            set { this.__selectObjDistrict = value; }
        }

        private DGLSubDistrictEntity __selectObjSubDistrict;

        private DGLSubDistrictEntity SelectObjSubDistrict
        {
            get { return this.__selectObjSubDistrict; }
            set { this.__selectObjSubDistrict = value; }
        }

        private DGLZipCodeEntity __selectObjZipCode;

        private DGLZipCodeEntity SelectObjZipCode
        {
            get { return this.__selectObjZipCode; }
            set { this.__selectObjZipCode = value; }
        }
        #endregion

        /// <summary>
        /// Loads the address reference data, fills the form, wires the cascading pickers and
        /// restores the saved selection, in that order. The handlers are attached before the
        /// restore so that later user changes cascade, while _initializing keeps the restore itself
        /// from cascading.
        /// </summary>
        private async Task SetLayoutInitial()
        {
            // The waiting sign covers only the network call and is removed before any UI work is
            // queued.
            FullWaitingSign.ShowWaitingSign(this);

            var model = RegisterDetailModel.Current;
            // The argument 1 is passed as is to ListDGLAddressValue, and the result is stored on
            // the shared model. Both the picker loaders and the lookups below read that copy.
            var provinceAllList = await PrinoMex.Current.Connection.ListDGLAddressValue(1);

            model.ResponseDataAddressList = provinceAllList;

            FullWaitingSign.RemoveWaitingSign(this);

            // Everything from here on reads or changes controls, so it runs on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // On an error response the dialog is shown and the form is left unfilled, with no
                // handlers attached.
                if (RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }

                // These stay empty unless the switch fills them, so an unknown Type gives a blank
                // form.
                var AddressNameText = "";
                var AddressNoText = "";
                var MooText = "";
                var VillageText = "";
                var SoiText = "";
                var RoadText = "";

                // IDs of the saved subdistrict (noVal), district, province and zip code. A null ID
                // becomes "0" here, and an empty one becomes "0" further down, so both reach the
                // lookups as "0".
                var noVal = "";
                var districtVal = "";
                var subdistrictVal = "";
                var provinceVal = "";
                var zipcodeVal = "";

                switch (_Type)
                {
                    // Contact address: the address name row is hidden because only the office
                    // address has a name field.
                    case 1:
                        lblAddressName.IsVisible = false;
                        AddressNameEntry.IsVisible = false;
                        AddressNoText = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo ?? "";
                        MooText = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo ?? "";
                        VillageText = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding ?? "";
                        SoiText = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi ?? "";
                        RoadText = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad ?? "";

                        noVal = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID ?? "0";
                        districtVal = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID ?? "0";
                        provinceVal = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID ?? "0";
                        zipcodeVal = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID ?? "0";
                        break;
                    // Office address: the name row is shown and filled from OfficeAddress.
                    case 2:
                        lblAddressName.IsVisible = true;
                        AddressNameEntry.IsVisible = true;
                        AddressNameText = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddress ?? "";
                        AddressNoText = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo ?? "";
                        MooText = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo ?? "";
                        VillageText = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding ?? "";
                        SoiText = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi ?? "";

                        noVal = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID ?? "0";
                        districtVal = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID ?? "0";
                        provinceVal = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID ?? "0";
                        zipcodeVal = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID ?? "0";
                        break;
                    default:
                        break;
                }

                //add max length for address no
                if (AddressNoText != null && AddressNoText.Length > 15)
                {
                    // Values longer than the form allows are cut to their first characters: 15 for
                    // the address number, 40 for the village and address name, and 25 for the
                    // road. For example, an 18-character house number keeps its first 15
                    // characters.
                    AddressNoText = AddressNoText.Substring(0, 15);
                }
                if (VillageText != null && VillageText.Length > 40)
                {
                    VillageText = VillageText.Substring(0, 40);
                }
                if (AddressNameText != null && AddressNameText.Length > 40)
                {
                    AddressNameText = AddressNameText.Substring(0, 40);
                }
                if (RoadText != null && RoadText.Length > 25)
                {
                    RoadText = RoadText.Substring(0, 25);
                }

                AddressNameEntry.Text = AddressNameText;
                AddressNoEntry.Text = AddressNoText;
                MooEntry.Text = MooText;
                VillageEntry.Text = VillageText;
                SoiEntry.Text = SoiText;
                RoadEntry.Text = RoadText;

                // Binds the page to itself, so XAML bindings resolve against these properties.
                BindingContext = this;

                // Clears the province choice before loading the province list, so the district
                // list loaded next starts from no province.
                SelectObjProvince = null;
                Helper.LoadPickerOfProvince(ProvincePicker.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                // When the province changes, it finds the province entity from the picker text,
                // then reloads district, subdistrict and zip code and sets each to index 0. If the
                // lookup throws, the error is swallowed and the finally block still rebuilds the
                // lower pickers from whatever the Select* properties now hold.
                ProvincePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                    {
                        return;
                    }
                    // Stays "0" only if the lookup throws before the picker text is read; an
                    // out-of-range index gives "".
                    var valText = "0";
                    try
                    {
                        var view = sender as Picker;
                        valText = view.SelectedIndex > -1 && view.SelectedIndex < view.Items.Count ? Helper.Trim(view.Items[view.SelectedIndex]) : "";
                        // The handlers look up by the displayed, trimmed name and pass false. The
                        // restore below passes a stored ID and true.
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, valText, false);

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        ProvincePicker.lblDisplayData.Text = valText;
                        // Each lower picker is reloaded from the entity above it before its index
                        // is reset, so a picker never keeps items that belong to an earlier
                        // choice.
                        Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                        DistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        // A picker is enabled only when the level above it has a resolved entity.
                        // For example, if no province matches, the district, subdistrict and zip
                        // code pickers are all disabled.
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    // Runs after every user change, whether or not the lookup succeeded.
                    UpdateNextButton();
                };

                SelectObjDistrict = null;
                Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                // Same pattern one level down: a district change reloads subdistrict and zip code,
                // but the province picker stays as it is.
                DistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                    {
                        return;
                    }
                    var valText = "0";
                    try
                    {
                        var view = sender as Picker;
                        valText = view.SelectedIndex > -1 && view.SelectedIndex < view.Items.Count ? Helper.Trim(view.Items[view.SelectedIndex]) : "";
                        // The district is searched only within SelectObjProvince, so it depends on
                        // the province handler or the restore having set that first.
                        SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, valText, false);

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        DistrictPicker.lblDisplayData.Text = valText;
                        Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                SelectObjSubDistrict = null;
                Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                // A subdistrict change reloads only the zip code picker and resets it to index 0.
                SubdistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                    {
                        return;
                    }
                    var valText = "0";
                    try
                    {
                        var view = sender as Picker;
                        valText = view.SelectedIndex > -1 && view.SelectedIndex < view.Items.Count ? Helper.Trim(view.Items[view.SelectedIndex]) : "";
                        // The subdistrict is searched within SelectObjDistrict.
                        SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, valText, false);

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        SubdistrictPicker.lblDisplayData.Text = valText;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                SelectObjZipCode = null;
                Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);



                // The zip code is the last level, so its handler only records the choice and
                // refreshes enabled states; it reloads nothing.
                ZipcodePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                    {
                        return;
                    }
                    var valText = "0";
                    try
                    {
                        var view = sender as Picker;
                        valText = view.SelectedIndex > -1 && view.SelectedIndex < view.Items.Count ? Helper.Trim(view.Items[view.SelectedIndex]) : "";
                        // The zip code is searched within SelectObjSubDistrict, using the
                        // displayed zip text.
                        SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, valText, false);

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        ZipcodePicker.lblDisplayData.Text = valText;

                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                // Turns empty IDs into "0" as well, so the lookups below never receive an empty
                // string.
                if (noVal.IsNullOrEmpty())
                {
                    noVal = "0";
                }
                if (districtVal.IsNullOrEmpty())
                {
                    districtVal = "0";
                }
                if (provinceVal.IsNullOrEmpty())
                {
                    provinceVal = "0";
                }
                if (zipcodeVal.IsNullOrEmpty())
                {
                    zipcodeVal = "0";
                }
                // These run while _initializing is still false, so any change of index here raises
                // the handlers above and cascades from the first province down before the saved
                // values are restored.
                ProvincePicker.ctrPicker.SelectedIndex = 0;
                DistrictPicker.ctrPicker.SelectedIndex = 0;
                SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                ZipcodePicker.ctrPicker.SelectedIndex = 0;

                // The restore sets SelectedItem directly under _initializing and loads each lower
                // picker itself, going down only while each level is found. A missing province
                // leaves every lower level at the choice made by the index resets above.
                if (provinceVal != null && districtVal != null && noVal != null && zipcodeVal != null)
                {
                    try
                    {
                        // The flag stops the SelectedItem assignments below from running the
                        // handlers, which would set each lower picker back to index 0.
                        _initializing = true;
                        //Set Province
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, provinceVal, true);
                        // SelectedItem must equal a picker item string exactly, so the name is
                        // taken in the language currently in use: Thai when Language is "th",
                        // otherwise English.
                        if (SelectObjProvince != null)
                        {
                            ProvincePicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameEn;
                            // The district list is loaded only after the province is found, so the
                            // district lookup below searches the right province.
                            Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                            ProvincePicker.lblDisplayData.Text = ProvincePicker.ctrPicker.SelectedItem as string;

                            //Set District
                            SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, districtVal, true);
                            // If no district matches districtVal, the subdistrict and zip code
                            // pickers keep the entries from the earlier index reset.
                            if (SelectObjDistrict != null)
                            {
                                DistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameEn;
                                Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                                DistrictPicker.lblDisplayData.Text = DistrictPicker.ctrPicker.SelectedItem as string;

                                //Set SubDistrict
                                SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, noVal, true);
                                // The subdistrict is matched by the saved noVal ID within the
                                // found district.
                                if (SelectObjSubDistrict != null)
                                {
                                    SubdistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameEn;
                                    Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                                    SubdistrictPicker.lblDisplayData.Text = SubdistrictPicker.ctrPicker.SelectedItem as string;

                                    //Set ZipCode
                                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipcodeVal, true);
                                    // If the lookup with true finds nothing, the same zip code
                                    // value is tried again with false. Only a zip code found by
                                    // one of the two calls is selected.
                                    if (SelectObjZipCode == null)
                                    {
                                        SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipcodeVal, false);
                                    }
                                    if (SelectObjZipCode != null)
                                    {
                                        // Zip codes are selected by their Zipcode text alone, with
                                        // no language choice.
                                        ZipcodePicker.ctrPicker.SelectedItem = SelectObjZipCode.Zipcode;
                                        ZipcodePicker.lblDisplayData.Text = ZipcodePicker.ctrPicker.SelectedItem as string;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Cleared in finally, so a throwing lookup cannot leave the pickers deaf
                        // to user changes.
                        _initializing = false;
                    }

                }
                // Enabled states are recomputed from the restored entities, because the handlers
                // did not run during the restore.
                DistrictPicker.IsEnabled = SelectObjProvince != null;
                SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;

                // Called once after the restore, since the suppressed handlers did not call it for
                // the restored values.
                UpdateNextButton();
            });
        }
    }
}
