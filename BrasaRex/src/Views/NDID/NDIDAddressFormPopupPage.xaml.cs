/*
 * Shows a form for entering one Thai-style address, which is either the ID-card, contact or office
 * address depending on Type, and returns it to whoever opened the page. On first appearance
 * SetLayoutInitial fetches the province tree into RegisterDetailModel.Current. On the UI thread it
 * then fills the text entries from AddressInfo, wires four cascading pickers (province, district,
 * subdistrict, zip code) and pre-selects any saved area. The SelectObj* properties hold the
 * current pick at each level, and each picker's handler reloads the levels below it.
 * SubmitButton_Clicked validates the fields and builds an OpenAccountKycEntity with IDs and a
 * formatted full address. It publishes that entity through MessagingCenter as "save-address" and
 * pops the page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Services.ErrorUtils;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDAddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Backing field for Type, read by both the pre-fill switch and the submit switch: 0
        /// selects the ID-card fields, 1 the contact fields and 2 the office fields.
        /// </summary>
        int _Type = 0;
        /// <summary>
        /// Set once the first load has started, so that re-appearing, for example after a pushed
        /// page is popped, does not refetch data or add a second set of picker handlers.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// True only while saved values are pushed into the pickers, which makes every
        /// SelectedIndexChanged handler return at once so the cascade does not overwrite the saved
        /// selection.
        /// </summary>
        bool _initializing;

        /// <summary>
        /// The selected entity at each level of the cascade. Each lower level is looked up inside
        /// the one above, and a null at any level disables the pickers below it.
        /// </summary>
        DGLProvinceEntity SelectObjProvince { get; set; }
        DGLDistrictEntity SelectObjDistrict { get; set; }
        DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        DGLZipCodeEntity SelectObjZipCode { get; set; }

        /// <summary>
        /// The navigation bar is hidden, so leaving the page relies on BackButton_Clicked or a
        /// successful submit.
        /// </summary>
        public NDIDAddressFormPopupPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is set right after the background load starts, not when it finishes, so a
            // quick second OnAppearing also skips the load.
            if (!_loaded)
            {
                Task.Run(SetLayoutInitial);
                _loaded = true;
            }
        }

        /// <summary>
        /// Reads and writes the header label's text directly; it is available as soon as the
        /// constructor has run InitializeComponent.
        /// </summary>
        public string TitleName
        {
            get { return TitlePage.Text; }
            set { this.TitlePage.Text = value; }
        }

        /// <summary>
        /// Should be set before the page appears, because SetLayoutInitial reads _Type when it
        /// picks which saved fields to show.
        /// </summary>
        public int Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }

        /// <summary>
        /// Saved address used to pre-fill the form; when it is null, every field starts empty.
        /// </summary>
        public OpenAccountKycEntity AddressInfo { get; set; }

        /// <summary>
        /// Runs on a worker thread via Task.Run: the fetch happens off the UI thread, and every
        /// control change is marshalled through BeginInvokeOnMainThread.
        /// </summary>
        private async Task SetLayoutInitial()
        {
            FullWaitingSign.ShowWaitingSign(this);
            RegisterDetailModel modelCenter = RegisterDetailModel.Current;
            // The result is stored on the shared RegisterDetailModel.Current, so the picker
            // handlers and SubmitButton_Clicked all read this same province tree.
            modelCenter.ResponseDataAddressList = await PrinoMex.Current.Connection.ListDGLAddressValue(1, null);
            FullWaitingSign.RemoveWaitingSign(this);

            Device.BeginInvokeOnMainThread(async () =>
            {
                // On an error response the dialog is shown and the method stops, so no entries are
                // filled, the pickers are not loaded and no handlers are wired.
                if (RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    await this.ShowErrorDialog(RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }

                // Free-text fields default to "" and the four area values to null. The picker
                // pre-fill below therefore runs only when a saved address supplied all four area
                // values.
                string addrNo = "";
                string moo = "";
                string building = "";
                string soi = "";
                string road = "";
                string subDistrict = null;
                string district = null;
                string province = null;
                string zipCode = null;

                if (AddressInfo != null)
                {
                    // Any Type other than 0, 1 or 2 matches no case, so the form opens blank even
                    // when AddressInfo is set.
                    switch (_Type)
                    {
                        case 0:
                            addrNo = AddressInfo.IDCardAddressAddrNo;
                            moo = AddressInfo.IDCardAddressMoo;
                            building = AddressInfo.IDCardAddressBuilding;
                            soi = AddressInfo.IDCardAddressSoi;
                            road = AddressInfo.IDCardAddressRoad;

                            subDistrict = AddressInfo.IDCardAddressSubdistrict;
                            district = AddressInfo.IDCardAddressDistrict;
                            province = AddressInfo.IDCardAddressProvince;
                            zipCode = AddressInfo.IDCardAddressZipCode;

                            break;
                        case 1:
                            addrNo = AddressInfo.ContactAddressAddrNo;
                            moo = AddressInfo.ContactAddressMoo;
                            building = AddressInfo.ContactAddressBuilding;
                            soi = AddressInfo.ContactAddressSoi;
                            road = AddressInfo.ContactAddressRoad;

                            subDistrict = AddressInfo.ContactAddressSubdistrict;
                            district = AddressInfo.ContactAddressDistrict;
                            province = AddressInfo.ContactAddressProvince;
                            zipCode = AddressInfo.ContactAddressZipCode;

                            break;
                        case 2:
                            addrNo = AddressInfo.OfficeAddressAddrNo;
                            moo = AddressInfo.OfficeAddressMoo;
                            building = AddressInfo.OfficeAddressBuilding;
                            soi = AddressInfo.OfficeAddressSoi;
                            road = AddressInfo.OfficeAddressRoad;

                            subDistrict = AddressInfo.OfficeAddressSubdistrict;
                            district = AddressInfo.OfficeAddressDistrict;
                            province = AddressInfo.OfficeAddressProvince;
                            zipCode = AddressInfo.OfficeAddressZipCode;

                            break;
                    }
                }

                // Saved values are cut to the entry limits used here: 15 chars for the number, 40
                // for the building and 25 for the road. For example, a 20-char address number
                // keeps only its first 15 characters; moo and soi are not cut.
                if (addrNo != null && addrNo.Length > 15)
                    addrNo = addrNo.Substring(0, 15);
                if (building != null && building.Length > 40)
                    building = building.Substring(0, 40);
                if (road != null && road.Length > 25)
                    road = road.Substring(0, 25);

                AddressNoEntry.Text = addrNo;
                MooEntry.Text = moo;
                VillageEntry.Text = building;
                SoiEntry.Text = soi;
                RoadEntry.Text = road;

                // The page is its own binding context, so XAML bindings resolve against properties
                // such as TitleName.
                this.BindingContext = this;

                // จังหวัด
                SelectObjProvince = null;
                // Lambda handlers are added each time this code runs; the _loaded guard in
                // OnAppearing keeps that to once per page instance.
                Helper.LoadPickerOfProvince(ProvincePicker.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                ProvincePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                        return;

                    string provinceText = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        // The bounds check yields "" when nothing is selected (index -1) or when
                        // the index is past the current items, so Trim is never given an invalid
                        // index.
                        provinceText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // Any exception in the lookup is swallowed. SelectObjProvince then keeps
                        // its earlier value, and the finally block still refreshes the lower
                        // pickers.
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, provinceText, false);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        this.ProvincePicker.lblDisplayData.Text = provinceText;
                        // Picking a province resets the whole chain below it: the district list is
                        // rebuilt from the new province and set to index 0, and so on down.
                        Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                        DistrictPicker.ctrPicker.SelectedIndex = 0;
                        // This runs after the district index is set. If that change raised the
                        // district handler, SelectObjDistrict already reflects the new province;
                        // otherwise the earlier district object is used.
                        Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        // Each lower picker is enabled only when the level above resolved to an
                        // entity, so a failed lookup leaves the chain below locked.
                        this.DistrictPicker.IsEnabled = SelectObjProvince != null;
                        this.SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        this.ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                // อำเภอ/เบตจ
                SelectObjDistrict = null;
                Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                DistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                        return;

                    string districtText = "";

                    try
                    {
                        Picker picker = sender as Picker;
                        districtText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // Districts are looked up inside SelectObjProvince, so this handler
                        // depends on the province handler having run first.
                        SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, districtText, false);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        this.DistrictPicker.lblDisplayData.Text = districtText;
                        // A new district rebuilds only the subdistrict and zip lists; the province
                        // stays as chosen.
                        Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        this.DistrictPicker.IsEnabled = SelectObjProvince != null;
                        this.SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        this.ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                // ตำบล/แขวง
                SelectObjSubDistrict = null;
                Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                SubdistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                        return;

                    string subDistrictText = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        subDistrictText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // The subdistrict is resolved within SelectObjDistrict, and its zip list
                        // is rebuilt below from the result.
                        SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, subDistrictText, false);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        this.SubdistrictPicker.lblDisplayData.Text = subDistrictText;
                        Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;

                        this.DistrictPicker.IsEnabled = SelectObjProvince != null;
                        this.SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        this.ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                // รหัสไปรษณีย์
                SelectObjZipCode = null;
                Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                ZipcodePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing)
                        return;

                    string zipCodeText = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        zipCodeText = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // The zip code is the last level, so this handler only records the choice
                        // and updates the label and enable states, with no list to reload.
                        SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipCodeText, false);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        this.ZipcodePicker.lblDisplayData.Text = zipCodeText;

                        this.DistrictPicker.IsEnabled = SelectObjProvince != null;
                        this.SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        this.ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }

                    UpdateNextButton();
                };

                // Indexes are set top-down after all handlers are wired. Any index that actually
                // changes raises its handler, with _initializing still false, which fills the
                // display labels and the SelectObj* chain.
                this.ProvincePicker.ctrPicker.SelectedIndex = 0;
                this.DistrictPicker.ctrPicker.SelectedIndex = 0;
                this.SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                this.ZipcodePicker.ctrPicker.SelectedIndex = 0;

                // Pre-fill runs only when a saved address has all four area values; a partial
                // saved area leaves the pickers in the state set just above.
                if (province != null && district != null && subDistrict != null && zipCode != null)
                {
                    try
                    {
                        // Handlers are suppressed here, so each level's label text and lower list
                        // are set by hand below. The finally block resets the flag even if a
                        // lookup throws.
                        _initializing = true;

                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, province, true);
                        if (SelectObjProvince != null)
                        {
                            // The picker's items use the name in the app language, "th" gives
                            // NameTh and anything else gives NameEn, so SelectedItem must be set
                            // with the matching name.
                            ProvincePicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameEn;
                            Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                            ProvincePicker.lblDisplayData.Text = ProvincePicker.ctrPicker.SelectedItem as string;

                            SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, district, true);
                            if (SelectObjDistrict != null)
                            {
                                DistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameEn;
                                Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                                DistrictPicker.lblDisplayData.Text = DistrictPicker.ctrPicker.SelectedItem as string;

                                SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, subDistrict, true);
                                if (SelectObjSubDistrict != null)
                                {
                                    SubdistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameEn;
                                    Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                                    SubdistrictPicker.lblDisplayData.Text = SubdistrictPicker.ctrPicker.SelectedItem as string;

                                    // The zip lookup is tried with true first; if that finds
                                    // nothing it is retried with false, and the picker is set only
                                    // when either call finds a match.
                                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipCode, true);
                                    if (SelectObjZipCode == null)
                                        SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, zipCode, false);
                                    if (SelectObjZipCode != null)
                                    {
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

                // Because the handlers were silenced during pre-fill, enable states and the Next
                // button are recomputed here from the final selection.
                this.DistrictPicker.IsEnabled = SelectObjProvince != null;
                this.SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                this.ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                UpdateNextButton();
            });
        }

        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Checks run in on-screen order, address number and then the four pickers; the
                // first empty field shows its alert and stops the submit.
                if (!Helper.ValidateNotNull(AddressNoEntry))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!Helper.ValidateNotNull(ProvincePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!Helper.ValidateNotNull(DistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!Helper.ValidateNotNull(SubdistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!Helper.ValidateNotNull(ZipcodePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                    return;
                }

                string moo = null;
                string building = null;
                string soi = null;
                string road = null;
                string subDistrict = null;
                string district = null;
                // Default Thai labels for the subdistrict and district parts of the full address.
                // They are replaced by a different pair when the province is Bangkok.
                string prefix = "ตำบล";
                string prefix2 = "อำเภอ";
                string province = null;

                // A fresh entity is filled only in the section chosen by _Type; the other two
                // sections keep their default values.
                OpenAccountKycEntity NDIDASInfo = new OpenAccountKycEntity();
                // The same province tree the pickers were built from, reused below to map zip
                // codes to IDs.
                DGLProvinceList dgList = RegisterDetailModel.Current.ResponseDataAddressList;

                switch (_Type)
                {
                    case 0:
                        NDIDASInfo.IDCardAddressAddrNo = AddressNoEntry.Text;
                        NDIDASInfo.IDCardAddressMoo = MooEntry.Text;
                        NDIDASInfo.IDCardAddressBuilding = VillageEntry.Text;
                        NDIDASInfo.IDCardAddressSoi = SoiEntry.Text;
                        NDIDASInfo.IDCardAddressRoad = RoadEntry.Text;

                        // The entity stores IDs from the selected objects, while the full-address
                        // string below uses their names.
                        NDIDASInfo.IDCardAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        NDIDASInfo.IDCardAddressDistrict = SelectObjDistrict.DistrictId;
                        NDIDASInfo.IDCardAddressProvince = SelectObjProvince.ProvinceId;
                        NDIDASInfo.IDCardAddressZipCode = SelectObjZipCode.ZipcodeId;

                        // Optional parts get a label in the current language only when not empty;
                        // skipped parts stay null and print as nothing in the format string.
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressMoo))
                            moo = Helper.IsEngLanguage ? "Moo " + NDIDASInfo.IDCardAddressMoo : "หมู่ " + NDIDASInfo.IDCardAddressMoo;
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressBuilding))
                            building = Helper.IsEngLanguage ? "Building " + NDIDASInfo.IDCardAddressBuilding : "อาคาร " + NDIDASInfo.IDCardAddressBuilding;
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressSoi))
                            soi = Helper.IsEngLanguage ? "Soi " + NDIDASInfo.IDCardAddressSoi : "ซอย " + NDIDASInfo.IDCardAddressSoi;
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressRoad))
                            road = Helper.IsEngLanguage ? "Road " + NDIDASInfo.IDCardAddressRoad : "ถนน " + NDIDASInfo.IDCardAddressRoad;

                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            // The Bangkok test always uses NameEn, whatever the display language,
                            // and decides which pair of Thai prefixes the Thai-language output
                            // uses.
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                prefix = "แขวง";
                                prefix2 = "เขต";
                            }
                            else
                            {
                                prefix = "ตำบล";
                                prefix2 = "อำเภอ";
                            }
                            province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh; ;
                        }

                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            subDistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : prefix + " " + SelectObjSubDistrict.NameTh;
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            district = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : prefix2 + " " + SelectObjDistrict.NameTh;

                        // Nine slots joined by spaces; null or empty parts leave runs of spaces.
                        // For example, in English with only soi given, "12", nulls and "Soi 5"
                        // give "12    Soi 5 …", and the Regex then collapses each run of
                        // whitespace to one space.
                        NDIDASInfo.IDCardAddressFull = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", NDIDASInfo.IDCardAddressAddrNo, moo, building, soi, road, subDistrict, district, province, SelectObjZipCode.Zipcode);
                        NDIDASInfo.IDCardAddressFull = System.Text.RegularExpressions.Regex.Replace(NDIDASInfo.IDCardAddressFull, @"\s+", " ");
                        break;
                    case 1:
                        // Same steps as the ID-card case, written to the Contact* fields.
                        NDIDASInfo.ContactAddressAddrNo = AddressNoEntry.Text;
                        NDIDASInfo.ContactAddressMoo = MooEntry.Text;
                        NDIDASInfo.ContactAddressBuilding = VillageEntry.Text;
                        NDIDASInfo.ContactAddressSoi = SoiEntry.Text;
                        NDIDASInfo.ContactAddressRoad = RoadEntry.Text;

                        NDIDASInfo.ContactAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        NDIDASInfo.ContactAddressDistrict = SelectObjDistrict.DistrictId;
                        NDIDASInfo.ContactAddressProvince = SelectObjProvince.ProvinceId;
                        NDIDASInfo.ContactAddressZipCode = SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressMoo))
                            moo = Helper.IsEngLanguage ? "Moo " + NDIDASInfo.ContactAddressMoo : "หมู่ " + NDIDASInfo.ContactAddressMoo;
                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressBuilding))
                            building = Helper.IsEngLanguage ? "Building " + NDIDASInfo.ContactAddressBuilding : "อาคาร " + NDIDASInfo.ContactAddressBuilding;
                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressSoi))
                            soi = Helper.IsEngLanguage ? "Soi " + NDIDASInfo.ContactAddressSoi : "ซอย " + NDIDASInfo.ContactAddressSoi;
                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressRoad))
                            road = Helper.IsEngLanguage ? "Road " + NDIDASInfo.ContactAddressRoad : "ถนน " + NDIDASInfo.ContactAddressRoad;

                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                prefix = "แขวง";
                                prefix2 = "เขต";
                            }
                            else
                            {
                                prefix = "ตำบล";
                                prefix2 = "อำเภอ";
                            }
                            province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh; ;
                        }

                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            subDistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : prefix + " " + SelectObjSubDistrict.NameTh;
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            district = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : prefix2 + " " + SelectObjDistrict.NameTh;

                        NDIDASInfo.ContactAddressFull = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", NDIDASInfo.ContactAddressAddrNo, moo, building, soi, road, subDistrict, district, province, SelectObjZipCode.Zipcode);
                        NDIDASInfo.ContactAddressFull = System.Text.RegularExpressions.Regex.Replace(NDIDASInfo.ContactAddressFull, @"\s+", " ");
                        break;
                    case 2:
                        // Same steps again, written to the Office* fields.
                        NDIDASInfo.OfficeAddressAddrNo = AddressNoEntry.Text;
                        NDIDASInfo.OfficeAddressMoo = MooEntry.Text;
                        NDIDASInfo.OfficeAddressBuilding = VillageEntry.Text;
                        NDIDASInfo.OfficeAddressSoi = SoiEntry.Text;
                        NDIDASInfo.OfficeAddressRoad = RoadEntry.Text;

                        NDIDASInfo.OfficeAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        NDIDASInfo.OfficeAddressDistrict = SelectObjDistrict.DistrictId;
                        NDIDASInfo.OfficeAddressProvince = SelectObjProvince.ProvinceId;
                        NDIDASInfo.OfficeAddressZipCode = SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressMoo))
                            moo = Helper.IsEngLanguage ? "Moo " + NDIDASInfo.OfficeAddressMoo : "หมู่ " + NDIDASInfo.OfficeAddressMoo;
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressBuilding))
                            building = Helper.IsEngLanguage ? "Building " + NDIDASInfo.OfficeAddressBuilding : "อาคาร " + NDIDASInfo.OfficeAddressBuilding;
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressSoi))
                            soi = Helper.IsEngLanguage ? "Soi " + NDIDASInfo.OfficeAddressSoi : "ซอย " + NDIDASInfo.OfficeAddressSoi;
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressRoad))
                            road = Helper.IsEngLanguage ? "Road " + NDIDASInfo.OfficeAddressRoad : "ถนน " + NDIDASInfo.OfficeAddressRoad;

                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                prefix = "แขวง";
                                prefix2 = "เขต";
                            }
                            else
                            {
                                prefix = "ตำบล";
                                prefix2 = "อำเภอ";
                            }
                            province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh; ;
                        }

                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            subDistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : prefix + " " + SelectObjSubDistrict.NameTh;
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            district = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : prefix2 + " " + SelectObjDistrict.NameTh;

                        NDIDASInfo.OfficeAddressFull = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", NDIDASInfo.OfficeAddressAddrNo, moo, building, soi, road, subDistrict, district, province, SelectObjZipCode.Zipcode);
                        NDIDASInfo.OfficeAddressFull = System.Text.RegularExpressions.Regex.Replace(NDIDASInfo.OfficeAddressFull, @"\s+", " ");
                        break;
                }

                try
                {
                    // Maps every ZipcodeId in the whole tree to its zip code text; the ContainsKey
                    // guard keeps the first entry when an ID appears under several subdistricts.
                    Dictionary<string, string> zipCodes = new Dictionary<string, string>();
                    foreach (DGLProvinceEntity province_ in dgList.Provinces)
                    {
                        foreach (DGLDistrictEntity district_ in province_.District.Districts)
                        {
                            foreach (DGLSubDistrictEntity subDistrict_ in district_.SubDistrict.SubDistricts)
                            {
                                foreach (DGLZipCodeEntity zipCode in subDistrict_.ZipCode.ZipCode)
                                {
                                    if (!zipCodes.ContainsKey(zipCode.ZipcodeId))
                                        zipCodes.Add(zipCode.ZipcodeId, zipCode.Zipcode);
                                }
                            }
                        }
                    }

                    if (_Type == 0)
                    {
                        // If the stored value is not a known ID, it is treated as zip code text.
                        // The text is searched for under the chosen province, district and
                        // subdistrict, and the value is replaced by the matching entry's ID.
                        if (!zipCodes.ContainsKey(NDIDASInfo.IDCardAddressZipCode))
                        {
                            // Each Find may return null; any resulting exception is caught by the
                            // empty catch below, which leaves the value as it was and lets the
                            // send go ahead.
                            DGLZipCodeEntity zip = dgList.Provinces.Find(f => f.ProvinceId == NDIDASInfo.IDCardAddressProvince).District.Districts.Find(d => d.DistrictId == NDIDASInfo.IDCardAddressDistrict).SubDistrict.SubDistricts.Find(sd => sd.SubDistrictId == NDIDASInfo.IDCardAddressSubdistrict).ZipCode.ZipCode.Find(z => z.Zipcode == NDIDASInfo.IDCardAddressZipCode);
                            NDIDASInfo.IDCardAddressZipCode = zip.ZipcodeId;
                        }
                    }
                    else if (_Type == 1)
                    {
                        if (!zipCodes.ContainsKey(NDIDASInfo.ContactAddressZipCode))
                        {
                            DGLZipCodeEntity zip = dgList.Provinces.Find(f => f.ProvinceId == NDIDASInfo.ContactAddressProvince).District.Districts.Find(d => d.DistrictId == NDIDASInfo.ContactAddressDistrict).SubDistrict.SubDistricts.Find(sd => sd.SubDistrictId == NDIDASInfo.ContactAddressSubdistrict).ZipCode.ZipCode.Find(z => z.Zipcode == NDIDASInfo.ContactAddressZipCode);
                            NDIDASInfo.ContactAddressZipCode = zip.ZipcodeId;
                        }
                    }
                    else if (_Type == 2)
                    {
                        if (!zipCodes.ContainsKey(NDIDASInfo.OfficeAddressZipCode))
                        {
                            DGLZipCodeEntity zip = dgList.Provinces.Find(f => f.ProvinceId == NDIDASInfo.OfficeAddressProvince).District.Districts.Find(d => d.DistrictId == NDIDASInfo.OfficeAddressDistrict).SubDistrict.SubDistricts.Find(sd => sd.SubDistrictId == NDIDASInfo.OfficeAddressSubdistrict).ZipCode.ZipCode.Find(z => z.Zipcode == NDIDASInfo.OfficeAddressZipCode);
                            NDIDASInfo.OfficeAddressZipCode = zip.ZipcodeId;
                        }
                    }
                }
                catch { }

                // Subscribers to "save-address" on this page type receive the built entity. The
                // page is popped only after the message is sent.
                MessagingCenter.Send(this, "save-address", NDIDASInfo);
                await this.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await this.ShowErrorDialog(ex);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await this.Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page closes only through
        /// BackButton_Clicked or a successful submit.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void AddressNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or null text skips the character check, so clearing the field is always
            // allowed and only updates the Next button.
            bool flag = e.NewTextValue != null && e.NewTextValue != "";
            if (flag && AddressNoEntry.Text != null)
            {
                bool bo;
                // The whole text must consist of characters outside the listed punctuation set.
                // For example, "12/3" passes because '/' is not listed, while "12#3" fails.
                bo = System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, @"^[^\!\""\#\$\%\&\'\*\+\:\;\<\=\>\?\@\[\\\]\^_\`\{\|\}\~]+$");
                if (bo == false)
                {
                    // The alert is not awaited. Restoring the old text raises TextChanged again,
                    // and that second call updates the Next button when the old text passes the
                    // check.
                    DisplayAlert("", NDIDResources.addressformpopup_addressno_error, StringResources.button_ok);
                    AddressNoEntry.Text = e.OldTextValue;
                    return;
                }
            }
            UpdateNextButton();
        }

        private void UpdateNextButton()
        {
            // NextButton is enabled exactly when IsNextPage reports that all required fields are
            // filled.
            bool isNextButtonEnabled = IsNextPage();
            if (isNextButtonEnabled)
                this.NextButton.IsEnabled = true;
            else
                this.NextButton.IsEnabled = false;
        }


        private bool IsNextPage()
        {
            // Underline colors are reset to gray before every check.
            AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
            ProvincePicker.ModeLineColor = ColorLineEntry.Gray;
            DistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            SubdistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            ZipcodePicker.ModeLineColor = ColorLineEntry.Gray;

            // The non-short-circuit & runs all five checks every time, so none is skipped after an
            // earlier one fails.
            if (Helper.ValidateNotNull(this.AddressNoEntry) &
                Helper.ValidateNotNull(this.ProvincePicker) & Helper.ValidateNotNull(this.DistrictPicker) &
                Helper.ValidateNotNull(this.SubdistrictPicker) & Helper.ValidateNotNull(this.ZipcodePicker))
            {
                return true;
            }

            return false;
        }
    }
}
