/*
 * Shows a full-screen form for one address of the kind chosen by Type (ID card, contact or office)
 * and returns the result to whoever listens for it. On first appearance it loads the province tree
 * on a background thread. Back on the main thread it fills the text entries from AddressInfo and
 * wires four cascading pickers: a province choice reloads districts, a district reloads
 * subdistricts, and a subdistrict reloads zip codes, with each choice held in a SelectObj
 * property. The _initializing flag mutes the picker handlers while a stored address is restored,
 * so programmatic selections do not set off reloads. On submit the selections go into a new
 * OpenAccountKycEntity with a composed one-line address and a zip code mapped to its id, and the
 * entity is published through MessagingCenter before the page pops.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWAddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Selects which field group of AddressInfo is read for prefill and which group of the new
        /// entity is written on submit. It defaults to ID card, so callers editing another group
        /// must set Type before the page first appears, because the prefill reads it only once.
        /// </summary>
        AddressType _Type = AddressType.IdCard;

        public string TitleName
        {
            get
            {
                // Proxies the title label's text, so assigning TitleName before showing the page
                // sets the visible heading; the setter writes straight to the label.
                return this.TitlePage.Text;
            }
            set
            {
                this.TitlePage.Text = value;
            }
        }

        public AddressType Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

		/// <summary>
		/// Source for the prefill only; submit builds a fresh entity and never writes back into
		/// this one. A null value leaves the text entries empty and skips restoring the pickers.
		/// </summary>
		public OpenAccountKycEntity AddressInfo { get; set; }

        /// <summary>
        /// Current selection at each level of the picker chain, each resolved from the list under
        /// the level above. Submit dereferences all four without null checks, relying on the picker
        /// validation having passed.
        /// </summary>
        DGLProvinceEntity SelectObjProvince { get; set; }
        DGLDistrictEntity SelectObjDistrict { get; set; }
        DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        DGLZipCodeEntity SelectObjZipCode { get; set; }

        /// <summary>
        /// Set once the background load has been started, so later OnAppearing calls, such as when
        /// a pushed page returns, do not reload the tree and reset what the user typed.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// True only while a stored address is being restored; every picker handler returns at once
        /// while it is set.
        /// </summary>
        bool _initializing = false;

        public JHWAddressFormPopupPage()
        {
            this.InitializeComponent();
            // Hides the navigation bar because the page supplies its own back button and title
            // label.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_loaded)
            {
                // The load is started on a thread-pool thread and not awaited, so OnAppearing
                // returns at once; the guard flag is set right after starting, not after the load
                // finishes.
                Task.Run(async () => await SetLayoutInitial());
                _loaded = true;
            }
        }

        /// <summary>
        /// Fetches the address tree, keeps it on the shared RegisterDetailModel so the handlers and
        /// submit read the same data, and does all UI work on the main thread. Inside that block
        /// the order matters: entries are filled, each picker is loaded and given its handler, each
        /// is set to index 0, and only then is the stored address restored with handlers muted.
        /// </summary>
        async Task SetLayoutInitial()
        {
            FullWaitingSign.ShowWaitingSign(this);
            RegisterDetailModel _rdModel = RegisterDetailModel.Current;
            // The reply is stored on RegisterDetailModel.Current before any check, so the error
            // test below reads it from there rather than from the local.
            DGLProvinceList resDataAddressList = await PrinoMex.Current.Connection.ListDGLAddressValue(1, null);
            _rdModel.ResponseDataAddressList = resDataAddressList;
            // The waiting sign is removed before the result is inspected, so an error dialog is
            // not shown under it.
            FullWaitingSign.RemoveWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    // On an error reply the method returns here, so the entries stay empty and no
                    // picker handler is attached.
                    await ErrorUtils.ShowErrorDialog(this, RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }

                // Free-text parts start as empty strings while the four area names start as null;
                // the restore step later runs only when all four names are non-null.
                string AddressNoInfo = "";
                string MooInfo = "";
                string VillageInfo = "";
                string SoiInfo = "";
                string RoadInfo = "";
                string SubdistrictInfo = null;
                string DistrictInfo = null;
                string ProvinceInfo = null;
                string ZipcodeInfo = null;

                if (AddressInfo != null)
                {
                    // Copies the field group that matches Type; a value outside the three cases
                    // leaves the defaults above untouched.
                    switch (_Type)
                    {
                        case AddressType.IdCard:
                            AddressNoInfo = AddressInfo.IDCardAddressAddrNo;
                            MooInfo = AddressInfo.IDCardAddressMoo;
                            VillageInfo = AddressInfo.IDCardAddressBuilding;
                            SoiInfo = AddressInfo.IDCardAddressSoi;
                            RoadInfo = AddressInfo.IDCardAddressRoad;
                            SubdistrictInfo = AddressInfo.IDCardAddressSubdistrict;
                            DistrictInfo = AddressInfo.IDCardAddressDistrict;
                            ProvinceInfo = AddressInfo.IDCardAddressProvince;
                            ZipcodeInfo = AddressInfo.IDCardAddressZipCode;
                            break;
                        case AddressType.Contact:
                            AddressNoInfo = AddressInfo.ContactAddressAddrNo;
                            MooInfo = AddressInfo.ContactAddressMoo;
                            VillageInfo = AddressInfo.ContactAddressBuilding;
                            SoiInfo = AddressInfo.ContactAddressSoi;
                            RoadInfo = AddressInfo.ContactAddressRoad;
                            SubdistrictInfo = AddressInfo.ContactAddressSubdistrict;
                            DistrictInfo = AddressInfo.ContactAddressDistrict;
                            ProvinceInfo = AddressInfo.ContactAddressProvince;
                            ZipcodeInfo = AddressInfo.ContactAddressZipCode;
                            break;
                        case AddressType.Office:
                            AddressNoInfo = AddressInfo.OfficeAddressAddrNo;
                            MooInfo = AddressInfo.OfficeAddressMoo;
                            VillageInfo = AddressInfo.OfficeAddressBuilding;
                            SoiInfo = AddressInfo.OfficeAddressSoi;
                            RoadInfo = AddressInfo.OfficeAddressRoad;
                            SubdistrictInfo = AddressInfo.OfficeAddressSubdistrict;
                            DistrictInfo = AddressInfo.OfficeAddressDistrict;
                            ProvinceInfo = AddressInfo.OfficeAddressProvince;
                            ZipcodeInfo = AddressInfo.OfficeAddressZipCode;
                            break;
                    }
                }

                // Handle maximum length
                if (AddressNoInfo != null && AddressNoInfo.Length > 15)
                {
                    // Worked example: a stored house number of 20 characters keeps its first 15.
                    // Village is cut to 40 and road to 25, while moo and soi are copied at full
                    // length.
                    AddressNoInfo = AddressNoInfo.Substring(0, 15);
                }
                if (VillageInfo != null && VillageInfo.Length > 40)
                {
                    VillageInfo = VillageInfo.Substring(0, 40);
                }
                if (RoadInfo != null && RoadInfo.Length > 25)
                {
                    RoadInfo = RoadInfo.Substring(0, 25);
                }

                // Free-text fields are written directly; the area names are not shown here but are
                // used later to select picker items.
                AddressNoEntry.Text = AddressNoInfo;
                MooEntry.Text = MooInfo;
                VillageEntry.Text = VillageInfo;
                SoiEntry.Text = SoiInfo;
                RoadEntry.Text = RoadInfo;

                // Binding to the page itself lets the XAML bindings read page properties such as
                // TitleName.
                this.BindingContext = this;
                SelectObjProvince = null;
                // Only the province picker gets real data here; each lower selection is cleared to
                // null just before its picker is loaded, so the lower pickers start from a null
                // parent.
                DigitalLending.Helper.LoadPickerOfProvince(ProvincePicker.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                // Province handler: it reads the chosen name and resolves it against the province
                // list. In the finally block it reloads the three lower pickers and resets each to
                // index 0, so the lower pickers are rebuilt even when the lookup throws.
                ProvincePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    // Skipped while restoring, so a programmatic SelectedItem assignment does not
                    // wipe the lower pickers in the middle of a restore.
                    if (_initializing) return;
                    String strSelectedItem = "";
                    try
                    {
                        Xamarin.Forms.Picker picker = (Xamarin.Forms.Picker)sender;
                        // Guards against an index of -1 or one past the items, which can occur
                        // while items are being reloaded; in those cases the name becomes an empty
                        // string.
                        strSelectedItem = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        // An exception from the cast or the lookup is caught and ignored, leaving
                        // the previous SelectObjProvince in place for the finally block.
                        SelectObjProvince = BrasaRex.Views.DigitalLending.Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, strSelectedItem, false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // The display label mirrors the picker text even when the lookup failed,
                        // so the label can show a name whose object did not resolve.
                        ProvincePicker.lblDisplayData.Text = strSelectedItem;
                        DigitalLending.Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                        // Setting SelectedIndex raises the district picker's own
                        // SelectedIndexChanged when the index actually changes, and that handler
                        // updates SelectObjDistrict before the subdistrict picker below is
                        // reloaded from it.
                        DistrictPicker.ctrPicker.SelectedIndex = 0;
                        DigitalLending.Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        DigitalLending.Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;
                        // Enablement follows the chain: a picker is usable only once the level
                        // above it has a resolved selection.
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    // Runs after the finally block and outside the try, so the button state is
                    // refreshed even when the lookup threw.
                    UpdateNextButton();
                };

                SelectObjDistrict = null;
                DigitalLending.Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                // District handler: mirrors the province handler one level down, resolving against
                // SelectObjProvince and rebuilding only the subdistrict and zip pickers.
                DistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;
                    String strSelectedItem = "";
                    try
                    {
                        Xamarin.Forms.Picker picker = (Xamarin.Forms.Picker)sender;
                        strSelectedItem = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjDistrict = BrasaRex.Views.DigitalLending.Helper.GetDistrict(SelectObjProvince, strSelectedItem, false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // As at province level, the label takes the picked text whether or not the
                        // district resolved.
                        DistrictPicker.lblDisplayData.Text = strSelectedItem;
                        DigitalLending.Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                        SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                        DigitalLending.Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    UpdateNextButton();
                };

                SelectObjSubDistrict = null;
                DigitalLending.Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                // Subdistrict handler: resolves against SelectObjDistrict and rebuilds only the
                // zip picker beneath it.
                SubdistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;
                    String strSelectedItem = "";
                    try
                    {
                        Xamarin.Forms.Picker picker = (Xamarin.Forms.Picker)sender;
                        strSelectedItem = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjSubDistrict = BrasaRex.Views.DigitalLending.Helper.GetSubDistrict(SelectObjDistrict, strSelectedItem, false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // Reloading from SelectObjSubDistrict means a failed lookup reuses the
                        // previous subdistrict's zip codes.
                        SubdistrictPicker.lblDisplayData.Text = strSelectedItem;
                        DigitalLending.Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                        ZipcodePicker.ctrPicker.SelectedIndex = 0;
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    UpdateNextButton();
                };

                SelectObjZipCode = null;
                DigitalLending.Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                // Zip handler: the end of the chain, so it reloads nothing; it records
                // SelectObjZipCode, updates the label and reapplies enablement.
                ZipcodePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    if (_initializing) return;
                    String strSelectedItem = "";
                    try
                    {
                        Xamarin.Forms.Picker picker = (Xamarin.Forms.Picker)sender;
                        strSelectedItem = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                        SelectObjZipCode = BrasaRex.Views.DigitalLending.Helper.GetZipCode(SelectObjSubDistrict, strSelectedItem, false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // The three IsEnabled lines are repeated in every handler so enablement
                        // stays in step whichever picker changed last.
                        ZipcodePicker.lblDisplayData.Text = strSelectedItem;
                        DistrictPicker.IsEnabled = SelectObjProvince != null;
                        SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                        ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                    }
                    UpdateNextButton();
                };

                // The handlers are live and _initializing is false here, so each assignment can
                // cascade down the chain as its index changes. This gives the form a starting
                // selection before any stored address is applied.
                ProvincePicker.ctrPicker.SelectedIndex = 0;
                DistrictPicker.ctrPicker.SelectedIndex = 0;
                SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                ZipcodePicker.ctrPicker.SelectedIndex = 0;

                // Restoration runs only when the stored address has all four area names; a partial
                // address keeps the index-0 selections made above.
                if (ProvinceInfo != null && DistrictInfo != null && SubdistrictInfo != null && ZipcodeInfo != null)
                {
                    try
                    {
                        // Set inside the try so the finally clears it even if a lookup or
                        // selection throws, keeping later user picks working.
                        _initializing = true;
                        // Each level is resolved from the stored value and shown by its Thai or
                        // English name according to PrinoMex.Current.Language. It then loads the
                        // next picker before going deeper, and a null at any level stops the
                        // descent, leaving the lower pickers as set above.
                        SelectObjProvince = BrasaRex.Views.DigitalLending.Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, ProvinceInfo, true);
                        if (SelectObjProvince != null)
                        {
                            // With the handlers muted, this assignment does not reload districts
                            // or set the label, so the next two lines do both explicitly.
                            ProvincePicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameEn;
                            DigitalLending.Helper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                            ProvincePicker.lblDisplayData.Text = ProvincePicker.ctrPicker.SelectedItem as string;

                            // Resolved within the province just found, so the stored district must
                            // belong to that province to be restored.
                            SelectObjDistrict = BrasaRex.Views.DigitalLending.Helper.GetDistrict(SelectObjProvince, DistrictInfo, true);
                            if (SelectObjDistrict != null)
                            {
                                DistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameEn;
                                DigitalLending.Helper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                                DistrictPicker.lblDisplayData.Text = DistrictPicker.ctrPicker.SelectedItem as string;

                                SelectObjSubDistrict = BrasaRex.Views.DigitalLending.Helper.GetSubDistrict(SelectObjDistrict, SubdistrictInfo, true);
                                if (SelectObjSubDistrict != null)
                                {
                                    SubdistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameEn;
                                    DigitalLending.Helper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                                    SubdistrictPicker.lblDisplayData.Text = SubdistrictPicker.ctrPicker.SelectedItem as string;

                                    // Tries the lookup with the flag true first and falls back to
                                    // false only when that returns null.
                                    SelectObjZipCode = BrasaRex.Views.DigitalLending.Helper.GetZipCode(SelectObjSubDistrict, ZipcodeInfo, true);
                                    if (SelectObjZipCode == null)
                                    {
                                        SelectObjZipCode = BrasaRex.Views.DigitalLending.Helper.GetZipCode(SelectObjSubDistrict, ZipcodeInfo, false);
                                    }

                                    if (SelectObjZipCode != null)
                                    {
                                        // Zip codes are shown by their code value rather than a
                                        // language-specific name.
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

                // Enablement and the button state are computed once more here because the handlers
                // were muted during restoration and did not do it themselves.
                DistrictPicker.IsEnabled = SelectObjProvince != null;
                SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                UpdateNextButton();
            });
        }

        /// <summary>
        /// Checks required fields in a fixed order and stops at the first empty one with an alert
        /// naming it. On success it builds a new entity holding only the group for Type, composes
        /// the full address line, maps the zip code to an id, publishes the entity and pops the
        /// page. An exception from any step outside the inner try is shown through ErrorUtils.
        /// </summary>
        async void SubmitButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // These are the same five checks IsNextPage uses; here each failure shows its own
                // alert instead of only disabling the button.
                if (!DigitalLending.Helper.ValidateNotNull(AddressNoEntry))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                    return;
                }
                else if (!DigitalLending.Helper.ValidateNotNull(ProvincePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                    return;
                }
                else if (!DigitalLending.Helper.ValidateNotNull(DistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                    return;
                }
                else if (!DigitalLending.Helper.ValidateNotNull(SubdistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                    return;
                }
                else if (!DigitalLending.Helper.ValidateNotNull(ZipcodePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                    return;
                }

                {
                    // Null parts stay null until filled below, so the composed line simply leaves
                    // out any part the user did not enter.
                    string MooInfo = null;
                    string VillageInfo = null;
                    string SoiInfo = null;
                    string RoadInfo = null;
                    string SubdistrictInfo = null;
                    string DistrictInfo = null;
                    string ProvinceInfo = null;
                    // Default Thai prefixes for the subdistrict and district parts. They are
                    // replaced below by another pair when the province's English name equals
                    // bangkok, ignoring case.
                    string moo = "ตำบล";
                    string dis = "อำเภอ";

                    // A new entity is built rather than editing AddressInfo, so only the fields of
                    // the chosen group are set on it.
                    OpenAccountKycEntity JHWASInfo = new OpenAccountKycEntity();
                    // The tree loaded at start, used below to map the zip code to an id.
                    DGLProvinceList AddressValue = RegisterDetailModel.Current.ResponseDataAddressList;

                    switch (_Type)
                    {
                        case AddressType.IdCard:
                            JHWASInfo.IDCardAddressAddrNo = this.AddressNoEntry.Text;
                            JHWASInfo.IDCardAddressMoo = this.MooEntry.Text;
                            JHWASInfo.IDCardAddressBuilding = this.VillageEntry.Text;
                            JHWASInfo.IDCardAddressSoi = this.SoiEntry.Text;
                            JHWASInfo.IDCardAddressRoad = this.RoadEntry.Text;
                            // The area fields store ids, not names; the names are used only to
                            // compose the display line.
                            JHWASInfo.IDCardAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                            JHWASInfo.IDCardAddressDistrict = SelectObjDistrict.DistrictId;
                            JHWASInfo.IDCardAddressProvince = SelectObjProvince.ProvinceId;
                            JHWASInfo.IDCardAddressZipCode = SelectObjZipCode.ZipcodeId;

                            // Each optional part gets an English or Thai prefix chosen by
                            // Helper.IsEngLanguage. An empty part stays null and adds nothing to
                            // the line.
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressMoo))
                            {
                                MooInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Moo " + JHWASInfo.IDCardAddressMoo : "หมู่ " + JHWASInfo.IDCardAddressMoo;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressBuilding))
                            {
                                VillageInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Building " + JHWASInfo.IDCardAddressBuilding : "อาคาร " + JHWASInfo.IDCardAddressBuilding;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressSoi))
                            {
                                SoiInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Soi " + JHWASInfo.IDCardAddressSoi : "ซอย " + JHWASInfo.IDCardAddressSoi;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressRoad))
                            {
                                RoadInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Road " + JHWASInfo.IDCardAddressRoad : "ถนน " + JHWASInfo.IDCardAddressRoad;
                            }
                            // Runs before the subdistrict and district parts because it sets the
                            // moo and dis prefixes they use; in English mode those prefixes are
                            // ignored.
                            if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                            {
                                moo = SelectObjProvince.NameEn?.ToLower() == "bangkok" ? "แขวง" : "ตำบล";
                                dis = SelectObjProvince.NameEn?.ToLower() == "bangkok" ? "เขต" : "อำเภอ";
                                ProvinceInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            {
                                // In English the prefix is fixed, while in Thai it is the
                                // province-dependent prefix chosen above.
                                SubdistrictInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : moo + " " + SelectObjSubDistrict.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            {
                                DistrictInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : dis + " " + SelectObjDistrict.NameTh;
                            }
							// string.Format renders null parts as empty, leaving runs of spaces
							// that the regex collapses to one. Example: number 12 and soi 5 in
							// English with no moo, village or road yields "12   Soi 5  SubDistrict
							// …", which becomes "12 Soi 5 SubDistrict …" up to the zip code at the
							// end.
							JHWASInfo.IDCardAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
								JHWASInfo.IDCardAddressAddrNo,
								MooInfo,
								VillageInfo,
								SoiInfo,
								RoadInfo,
								SubdistrictInfo,
								DistrictInfo,
								ProvinceInfo,
								SelectObjZipCode.Zipcode), @"\s+", " ");
                            break;
                        // Same steps as the ID card branch, reading the same entries and
                        // selections but writing the Contact fields.
                        case AddressType.Contact:
                            JHWASInfo.ContactAddressAddrNo = this.AddressNoEntry.Text;
                            JHWASInfo.ContactAddressMoo = this.MooEntry.Text;
                            JHWASInfo.ContactAddressBuilding = this.VillageEntry.Text;
                            JHWASInfo.ContactAddressSoi = this.SoiEntry.Text;
                            JHWASInfo.ContactAddressRoad = this.RoadEntry.Text;
                            JHWASInfo.ContactAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                            JHWASInfo.ContactAddressDistrict = SelectObjDistrict.DistrictId;
                            JHWASInfo.ContactAddressProvince = SelectObjProvince.ProvinceId;
                            JHWASInfo.ContactAddressZipCode = SelectObjZipCode.ZipcodeId;

                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressMoo))
                            {
                                 MooInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Moo " + JHWASInfo.ContactAddressMoo : "หมู่ " + JHWASInfo.ContactAddressMoo;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressBuilding))
                            {
                                VillageInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Building " + JHWASInfo.ContactAddressBuilding : "อาคาร " + JHWASInfo.ContactAddressBuilding;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressSoi))
                            {
                                SoiInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Soi " + JHWASInfo.ContactAddressSoi : "ซอย " + JHWASInfo.ContactAddressSoi;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressRoad))
                            {
                                RoadInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Road " + JHWASInfo.ContactAddressRoad : "ถนน " + JHWASInfo.ContactAddressRoad;
                            }
                            if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                            {
                                moo = SelectObjProvince.NameEn?.ToLower() == "bangkok" ? "แขวง" : "ตำบล";
                                dis = SelectObjProvince.NameEn?.ToLower() == "bangkok" ? "เขต" : "อำเภอ";
                                ProvinceInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            {
                                SubdistrictInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : moo + " " + SelectObjSubDistrict.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            {
                                DistrictInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : dis + " " + SelectObjDistrict.NameTh;
                            }
							JHWASInfo.ContactAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
								JHWASInfo.ContactAddressAddrNo,
								MooInfo,
								VillageInfo,
								SoiInfo,
								RoadInfo,
								SubdistrictInfo,
								DistrictInfo,
								ProvinceInfo,
								SelectObjZipCode.Zipcode), @"\s+", " ");
                            break;
                        // Same steps again, writing the Office fields.
                        case AddressType.Office:
                            JHWASInfo.OfficeAddressAddrNo = this.AddressNoEntry.Text;
                            JHWASInfo.OfficeAddressMoo = this.MooEntry.Text;
                            JHWASInfo.OfficeAddressBuilding = this.VillageEntry.Text;
                            JHWASInfo.OfficeAddressSoi = this.SoiEntry.Text;
                            JHWASInfo.OfficeAddressRoad = this.RoadEntry.Text;
                            JHWASInfo.OfficeAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                            JHWASInfo.OfficeAddressDistrict = SelectObjDistrict.DistrictId;
                            JHWASInfo.OfficeAddressProvince = SelectObjProvince.ProvinceId;
                            JHWASInfo.OfficeAddressZipCode = SelectObjZipCode.ZipcodeId;
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressMoo))
                            {
                                MooInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Moo " + JHWASInfo.OfficeAddressMoo : "หมู่ " + JHWASInfo.OfficeAddressMoo;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressBuilding))
                            {
                                VillageInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Building " + JHWASInfo.OfficeAddressBuilding : "อาคาร " + JHWASInfo.OfficeAddressBuilding;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressSoi))
                            {
                                SoiInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Soi " + JHWASInfo.OfficeAddressSoi : "ซอย " + JHWASInfo.OfficeAddressSoi;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressRoad))
                            {
                                RoadInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Road " + JHWASInfo.OfficeAddressRoad : "ถนน " + JHWASInfo.OfficeAddressRoad;
                            }
                            if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                            {
                                moo = SelectObjProvince.NameEn?.ToLower() == "bangkok" ? "แขวง" : "ตำบล";
                                dis = SelectObjProvince.NameEn?.ToLower() == "bangkok" ? "เขต" : "อำเภอ";
                                ProvinceInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            {
                                SubdistrictInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : moo + " " + SelectObjSubDistrict.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            {
                                DistrictInfo = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : dis + " " + SelectObjDistrict.NameTh;
                            }
							JHWASInfo.OfficeAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
								JHWASInfo.OfficeAddressAddrNo,
								MooInfo,
								VillageInfo,
								SoiInfo,
								RoadInfo,
								SubdistrictInfo,
								DistrictInfo,
								ProvinceInfo,
								SelectObjZipCode.Zipcode), @"\s+", " ");
                            break;
                    }

                    // Reconciles the saved zip code: if it is not a known ZipcodeId, it is treated
                    // as a zip code value and replaced by the id of the matching entry under the
                    // selected province, district and subdistrict.
                    try
                    {
                        // Maps every ZipcodeId in the tree to its code, walking all four levels;
                        // when an id repeats, the first occurrence is kept.
                        Dictionary<string, string> DicBranch = new Dictionary<string, string>();
                        foreach (DGLProvinceEntity pv in AddressValue.Provinces)
                        {
                            foreach (DGLDistrictEntity ds in pv.District.Districts)
                            {
                                foreach (DGLSubDistrictEntity sd in ds.SubDistrict.SubDistricts)
                                {
                                    foreach (DGLZipCodeEntity z in sd.ZipCode.ZipCode)
                                    {
                                        if (!DicBranch.ContainsKey(z.ZipcodeId))
                                        {
                                            DicBranch.Add(z.ZipcodeId, z.Zipcode);
                                        }
                                    }
                                }
                            }
                        }
                        switch (_Type)
                        {
                            case AddressType.IdCard:
                                // The value came from SelectObjZipCode.ZipcodeId, so this branch
                                // runs only when that id is absent from the whole tree.
                                if (!DicBranch.ContainsKey(JHWASInfo.IDCardAddressZipCode))
                                {
                                    // If any level of this chain has no match, Find returns null
                                    // and the next access throws; the empty catch below then
                                    // leaves the zip code as it was and submission continues.
                                    DGLZipCodeEntity CheckZipCode =
                                        AddressValue.Provinces.Find(f => f.ProvinceId == JHWASInfo.IDCardAddressProvince).District.Districts.Find(d =>
                                            d.DistrictId == JHWASInfo.IDCardAddressDistrict).SubDistrict.SubDistricts.Find(sd =>
                                                sd.SubDistrictId == JHWASInfo.IDCardAddressSubdistrict).ZipCode.ZipCode.Find(z =>
                                                    z.Zipcode == JHWASInfo.IDCardAddressZipCode);
                                    // Replaces the stored value with the id of the entry whose
                                    // code equals it.
                                    JHWASInfo.IDCardAddressZipCode = CheckZipCode.ZipcodeId;
                                }
                                break;
                            case AddressType.Contact:
                                if (!DicBranch.ContainsKey(JHWASInfo.ContactAddressZipCode))
                                {
                                    DGLZipCodeEntity CheckZipCode =
                                        AddressValue.Provinces.Find(f => f.ProvinceId == JHWASInfo.ContactAddressProvince).District.Districts.Find(d =>
                                            d.DistrictId == JHWASInfo.ContactAddressDistrict).SubDistrict.SubDistricts.Find(sd =>
                                                sd.SubDistrictId == JHWASInfo.ContactAddressSubdistrict).ZipCode.ZipCode.Find(z =>
                                                    z.Zipcode == JHWASInfo.ContactAddressZipCode);
                                    JHWASInfo.ContactAddressZipCode = CheckZipCode.ZipcodeId;
                                }
                                break;
                            case AddressType.Office:
                                if (!DicBranch.ContainsKey(JHWASInfo.OfficeAddressZipCode))
                                {
                                    DGLZipCodeEntity CheckZipCode =
                                        AddressValue.Provinces.Find(f => f.ProvinceId == JHWASInfo.OfficeAddressProvince).District.Districts.Find(d =>
                                            d.DistrictId == JHWASInfo.OfficeAddressDistrict).SubDistrict.SubDistricts.Find(sd =>
                                                sd.SubDistrictId == JHWASInfo.OfficeAddressSubdistrict).ZipCode.ZipCode.Find(z =>
                                                    z.Zipcode == JHWASInfo.OfficeAddressZipCode);
                                    JHWASInfo.OfficeAddressZipCode = CheckZipCode.ZipcodeId;
                                }
                                break;
                        }
                    }
                    catch { }

                    // Subscribers to this message key receive the new entity with this page as
                    // sender, before the page is popped.
                    MessagingCenter.Send(this, "save-address-jhw", JHWASInfo);
                    Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from validation, building the entity or sending are shown in a dialog
                // and the page stays open.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Apart from a successful submit, this button is the way to leave the page, since the
        /// hardware back press is consumed.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await this.Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so it has no effect on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Rejects text containing any of the listed punctuation characters and restores the
        /// previous text. Example: typing "#" after "12" gives "12#", which fails, shows an alert
        /// and reverts to "12"; "12/3" passes because slash is not in the set.
        /// </summary>
        private void AddressNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChangedEventArgs e1 = e;
            // Null or empty text skips the pattern check, since the pattern needs at least one
            // character, and goes straight to the button update.
            if (e.NewTextValue != null && e.NewTextValue != "" && this.AddressNoEntry.Text != null)
            {
                if (Regex.IsMatch(e.NewTextValue, "^[^\\!\\\"\\#\\$\\%\\&\\'\\*\\+\\:\\;\\<\\=\\>\\?\\@\\[\\\\\\]\\^_\\`\\{\\|\\}\\~]+$") == false)
                {
                    DisplayAlert("", BrasaRex.Resources.JHWResources.addressformpopup_addressno_error, BrasaRex.Resources.StringResources.button_ok);
                    // Reassigning Text raises this handler again with the old value, which is then
                    // checked and, if it passes, updates the button.
                    this.AddressNoEntry.Text = e1.OldTextValue;
                    return;
                }
            }
            UpdateNextButton();
        }
        /// <summary>
        /// Enables the next button only when IsNextPage reports all five required controls filled.
        /// </summary>
        private void UpdateNextButton()
        {
            if (IsNextPage())
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// Resets the underline of the five required controls to gray before validating them.
        /// </summary>
        private bool IsNextPage()
        {
            AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
            ProvincePicker.ModeLineColor = ColorLineEntry.Gray;
            DistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            SubdistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            ZipcodePicker.ModeLineColor = ColorLineEntry.Gray;
            // Single & rather than && evaluates every ValidateNotNull call even after one fails,
            // so whatever each call does to its control applies to all five. Moo, village, soi and
            // road are optional and are not checked.
            if (BrasaRex.Views.DigitalLending.Helper.ValidateNotNull(AddressNoEntry) &
                BrasaRex.Views.DigitalLending.Helper.ValidateNotNull(ProvincePicker) &
                BrasaRex.Views.DigitalLending.Helper.ValidateNotNull(DistrictPicker) &
                BrasaRex.Views.DigitalLending.Helper.ValidateNotNull(SubdistrictPicker) &
                BrasaRex.Views.DigitalLending.Helper.ValidateNotNull(ZipcodePicker))
            {
                return true;
            }
            return false;
        }
    }
}
