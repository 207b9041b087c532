/*
 * Fills an address form from the current KYC record and drives four cascading pickers: province,
 * district, subdistrict and zip code. OnAppearing starts SetLayoutInitial once on a background
 * task. That method fetches the address list into RegisterDetailModel.Current and then, on the
 * main thread, copies either the contact or the office address into the entries. It then attaches
 * a SelectedIndexChanged handler to each picker and preselects the saved IDs. The SelectObj
 * properties are shared between the handlers and the preselection, and _initializing keeps the
 * handlers from resetting lower pickers while the code sets them itself.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingAddressFormPopupPage : ContentPage
    {
        public NDIDExistingAddressFormPopupPage()
        {
            InitializeComponent();

            // The page draws its own title through TitlePage, so the navigation bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// SetLayoutInitial attaches picker handlers with +=, so running it on every appearance
        /// would attach duplicate handlers; _loaded limits it to the first appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_loaded)
            {
                // The task is started but not awaited. _loaded is set right away, so a second
                // OnAppearing that arrives before the load finishes does not start another load.
                Task.Run(SetLayoutInitial);
                this._loaded = true;
            }
        }
        /// <summary>
        /// Reads and writes the text of the TitlePage label directly; nothing is stored on the
        /// page.
        /// </summary>
        public string TitleName { get { return TitlePage.Text; } set { TitlePage.Text = value; } }

        /// <summary>
        /// Chooses which KYC address fills the form: 1 is the contact address and 2 is the office
        /// address. 0, or any other value, leaves every field empty. It is read only inside
        /// SetLayoutInitial, so it must be set before the page first appears.
        /// </summary>
        public int Type { get { return _Type; } set { _Type = value; } }
        public OpenAccountKycEntity AddressInfo { get; set; }


        private int _Type;
        private bool _loaded;


        /// <summary>
        /// Current selection at each level of the cascade. Each lower level is looked up inside the
        /// entity above it, so a null parent leaves every level below it unresolved.
        /// </summary>
        DGLProvinceEntity SelectObjProvince { get; set; }
        DGLDistrictEntity SelectObjDistrict { get; set; }
        DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        DGLZipCodeEntity SelectObjZipCode { get; set; }

        /// <summary>
        /// True while the preselection block assigns SelectedItem itself. The handlers check it and
        /// return early, so those assignments do not reset the lower pickers.
        /// </summary>
        private bool _initializing;

        private async Task SetLayoutInitial()
        {
            FullWaitingSign.ShowWaitingSign(this);
            var model = RegisterDetailModel.Current;
            // Each picker handler later reads Provinces from the result stored in the shared
            // model, so the handlers depend on this assignment.
            var p1 = await PrinoMex.Current.Connection.ListDGLAddressValue(1, null);
            model.ResponseDataAddressList = p1;
            FullWaitingSign.RemoveWaitingSign(this);

            // The method runs on a pool thread through Task.Run, so all control updates are posted
            // to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // On an error response the dialog is shown and the method returns before any entry
                // is filled or any picker handler is attached.
                if (RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    await Services.ErrorUtils.ShowErrorDialog(this, RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }

                string registerSceneAddress = "";
                string AddressNo = "";
                string Moo = "";
                string Village = "";
                string Soi = "";
                string Road = "";
                string subDistrictID = "";
                string districtID = "";
                string provinceID = "";
                string zipcodeID = "";

                switch (_Type)
                {
                    case 1:

                        // The contact address has no name field here, so the name label and entry
                        // are hidden and registerSceneAddress stays empty.
                        lblAddressName.IsVisible = false;
                        AddressNameEntry.IsVisible = false;

                        AddressNo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo ?? "";
                        Moo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo ?? "";
                        Village = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding ?? "";
                        Soi = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi ?? "";
                        Road = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad ?? "";

                        // A missing ID falls back to "0". IDs that are still empty, as in case 0,
                        // are set to "0" further down.
                        subDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID ?? "0";
                        districtID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID ?? "0";
                        provinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID ?? "0";
                        zipcodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID ?? "0";


                        break;
                    case 2:

                        // The office branch fills the name entry but reads no road field, so Road
                        // stays empty for Type 2.
                        lblAddressName.IsVisible = true;
                        AddressNameEntry.IsVisible = true;

                        registerSceneAddress = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddress ?? "";
                        AddressNo = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo ?? "";
                        Moo = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo ?? "";
                        Village = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding ?? "";
                        Soi = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi ?? "";

                        subDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID ?? "0";
                        districtID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID ?? "0";
                        provinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID ?? "0";
                        zipcodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID ?? "0";
                        break;

                    case 0:
                        break;
                }

                // Length caps are 15 for the address number, 40 for the village and the address
                // name, and 25 for the road; Moo and Soi are not cut. For example,
                // "123/456-789/10111" has 17 characters and becomes "123/456-789/101".
                if (AddressNo != null && AddressNo.Length > 15)
                {
                    AddressNo = AddressNo.Substring(0, 15);
                }

                if (Village != null && Village.Length > 40)
                {
                    Village = Village.Substring(0, 40);
                }

                if (registerSceneAddress != null && registerSceneAddress.Length > 40)
                {
                    registerSceneAddress = registerSceneAddress.Substring(0, 40);

                }

                if (Road != null && Road.Length > 25)
                {
                    Road = Road.Substring(0, 25);
                }

                AddressNameEntry.Text = registerSceneAddress;
                AddressNoEntry.Text = AddressNo;
                MooEntry.Text = Moo;
                VillageEntry.Text = Village;
                SoiEntry.Text = Soi;
                RoadEntry.Text = Road;


                // The page itself is the binding source, so XAML bindings resolve against this
                // page's properties.
                BindingContext = this;

                // Province
                SelectObjProvince = null;
                // Every picker is loaded with isAddPleaseSelect true, and index 0 is the position
                // each handler resets the lower pickers to.
                Helper.LoadPickerOfProvince(ProvincePicker.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, isAddPleaseSelect: true);
                // Province handler. It matches the picked text to an entity, then reloads and
                // resets every picker below. Passing false makes the lookup take a display name,
                // while the preselection passes true with an ID.
                this.ProvincePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;

                    // Stays "0" only if an exception is thrown before the assignment, for example
                    // when the sender is not a Picker; the label then shows "0". An index outside
                    // Items gives "".
                    string provinceName = "0";
                    try
                    {
                        Picker picker = sender as Picker;
                        provinceName = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, provinceName, false);
                    }
                    catch (Exception) { }
                    finally
                    {
                        // This runs in finally, so the lower pickers are reset and their enabled
                        // state is updated even when the lookup threw.
                        ProvincePicker.lblDisplayData.Text = provinceName;

                        Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, isAddPleaseSelect: true);
                        // Setting index 0 after a reload can raise the district handler too, which
                        // is not suppressed here because _initializing is false.
                        DistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, isAddPleaseSelect: true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, isAddPleaseSelect: true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        // A picker is enabled only while the entity one level above it is
                        // resolved.
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    // Exceptions in the try are swallowed, so this is reached after every
                    // selection change.
                    UpdateNextButton();
                };

                // District
                SelectObjDistrict = null;
                Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, isAddPleaseSelect: true);
                // District handler. It follows the same pattern one level down and leaves the
                // province picker untouched.
                this.DistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;

                    string districtName = "0";
                    try
                    {
                        Picker picker = sender as Picker;
                        districtName = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, districtName, false);
                    }
                    catch (Exception) { }
                    finally
                    {
                        DistrictPicker.lblDisplayData.Text = districtName;

                        Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, isAddPleaseSelect: true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, isAddPleaseSelect: true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    UpdateNextButton();
                };

                //Sub District
                SelectObjSubDistrict = null;
                Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, isAddPleaseSelect: true);
                // Subdistrict handler. It reloads only the zip code list.
                this.SubdistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;

                    string subDistrictName = "0";
                    try
                    {
                        Picker picker = sender as Picker;
                        subDistrictName = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, subDistrictName, false);
                    }
                    catch (Exception) { }
                    finally
                    {
                        SubdistrictPicker.lblDisplayData.Text = subDistrictName;

                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, isAddPleaseSelect: true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    UpdateNextButton();
                };

                // Zipcode
                SelectObjZipCode = null;
                Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, isAddPleaseSelect: true);
                // Zip code handler. This is the leaf level, so it reloads nothing and only records
                // the choice and refreshes the enabled states.
                this.ZipcodePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;

                    string zipCodeName = "0";
                    try
                    {
                        Picker picker = sender as Picker;
                        zipCodeName = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipCodeName, false);
                    }
                    catch (Exception) { }
                    finally
                    {
                        ZipcodePicker.lblDisplayData.Text = zipCodeName;
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    UpdateNextButton();
                };


                // Covers IDs left empty, as with Type 0, so every lookup below gets "0" rather
                // than an empty string.
                if (subDistrictID.IsNullOrEmpty())
                { subDistrictID = "0"; }
                if (districtID.IsNullOrEmpty())
                { districtID = "0"; }
                if (provinceID.IsNullOrEmpty())
                { provinceID = "0"; }
                if (zipcodeID.IsNullOrEmpty())
                { zipcodeID = "0"; }

                // These resets happen with _initializing still false, so any handler whose index
                // actually changes runs its normal cascade before the preselection.
                ProvincePicker.ctrPicker.SelectedIndex = 0;
                DistrictPicker.ctrPicker.SelectedIndex = 0;
                SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                ZipcodePicker.ctrPicker.SelectedIndex = 0;

                if (provinceID != null && districtID != null && subDistrictID != null && zipcodeID != null)
                {
                    try
                    {
                        // Set before the SelectedItem assignments and cleared in finally, so the
                        // handlers work normally again even if a lookup throws.
                        _initializing = true;
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, provinceID, true);

                        if (SelectObjProvince != null)
                        {
                            // The item text must match what Helper loaded into the picker: NameTh
                            // when the app language is "th", otherwise NameEn.
                            ProvincePicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameEn;

                            // A level's list is loaded only after its parent is resolved, so a
                            // failed lookup at any level leaves the levels below at their reset
                            // state.
                            Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, isAddPleaseSelect: true);

                            ProvincePicker.lblDisplayData.Text = ProvincePicker.ctrPicker.SelectedItem as string;


                            // Lookups here pass true because they receive stored IDs rather than
                            // picker text.
                            SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, districtID, true);
                            if (SelectObjDistrict != null)
                            {
                                DistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameEn;

                                Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, isAddPleaseSelect: true);

                                DistrictPicker.lblDisplayData.Text = DistrictPicker.ctrPicker.SelectedItem as string;

                                SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, subDistrictID, true);
                                if (SelectObjSubDistrict != null)
                                {
                                    SubdistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameEn;
                                    Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, isAddPleaseSelect: true);

                                    SubdistrictPicker.lblDisplayData.Text = SubdistrictPicker.ctrPicker.SelectedItem as string;

                                    // The zip code is tried as an ID first. If that fails, it is
                                    // retried with false, the same way the handler treats picker
                                    // text.
                                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipcodeID, true);
                                    if (SelectObjZipCode == null)
                                    {
                                        SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipcodeID, false);
                                    }

                                    if (SelectObjZipCode != null)
                                    {
                                        // Zip code items are the Zipcode value itself, with no
                                        // language choice.
                                        ZipcodePicker.ctrPicker.SelectedItem = SelectObjZipCode.Zipcode;

                                        ZipcodePicker.lblDisplayData.Text = ZipcodePicker.ctrPicker.SelectedItem as string;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        _initializing = false;
                    }
                }

                // Sets the final enabled state after preselection. If the stored province is not
                // found, for example, the district, subdistrict and zip code pickers stay
                // disabled.
                DistrictPicker.IsEnabled = SelectObjProvince != null;
                SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;

                // Refreshes the next button once the form has its starting values.
                UpdateNextButton();
            });
        }
    }
}
