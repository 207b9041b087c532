/*
 * Shows a form for one of three addresses (ID card, current or office), filled from the shared
 * draft model, and enables the next button only when the entered values pass validation.
 * SetLayoutInitial loads the province list into the shared IFinModel if needed. On the main thread
 * it copies the saved draft fields into the entries, then wires the province, district,
 * subdistrict and zip code pickers as a cascade. Each picker's choice reloads and resets the
 * pickers below it, and every handler ends by calling UpdateNextButton. While the saved selection
 * is being restored, the _initializing flag suppresses those handlers so the cascade does not wipe
 * the restored values.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	public partial class ESignatureAddressFormPopupPage : ContentPage
	{
        /// <summary>
        /// Which address the form edits: AddressFormTypeEnum (0 ID card, 1 current, 2 office).
        /// </summary>
        private readonly int addressType;
        /// <summary>
        /// Save point of the address step the form belongs to.
        /// </summary>
        private int lastSavePoint = 5;
        private bool submitButtonClicked;
        private bool _initializing;
        private bool _loaded;
        private bool isCurrentAddress;
        /// <summary>
        /// Each bindable property raises OnPropertyChanged from its setter so the page, which is
        /// its own BindingContext, refreshes bound views.
        /// </summary>
        public bool IsCurrentAddress { get => isCurrentAddress; set { isCurrentAddress = value; OnPropertyChanged(); } }
        private bool isOfficeAddress;
        public bool IsOfficeAddress { get => isOfficeAddress; set { isOfficeAddress = value; OnPropertyChanged(); } }

        /// <summary>
        /// The numeric values are the ones the addressType switch and UpdateNextButton test against
        /// as plain ints.
        /// </summary>
        public enum AddressFormTypeEnum
        {
            IDCard = 0,
            Contact = 1,
            Office = 2
        }

        /// <summary>
        /// The address entered, sent to the address page when the form is submitted.
        /// </summary>
        public BrasaRex.DTO.NDID.OpenAccountKycEntity AddressInfo { get; set; } = new BrasaRex.DTO.NDID.OpenAccountKycEntity();
        /// <summary>
        /// The resolved cascade selections. Each level is looked up inside the object chosen at the
        /// level above, so a null at one level leaves every lower level without a source.
        /// </summary>
        public BrasaRex.DTO.DigitalLending.DGLProvinceEntity SelectObjProvince { get; set; }
        public BrasaRex.DTO.DigitalLending.DGLDistrictEntity SelectObjDistrict { get; set; }
        public BrasaRex.DTO.DigitalLending.DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        public BrasaRex.DTO.DigitalLending.DGLZipCodeEntity SelectObjZipCode { get; set; }
        /// <summary>
        /// Set once in the constructor from the title argument and read through the binding
        /// context.
        /// </summary>
        public string HeaderText { get; }

        private bool isSameIDCardAddress;
        /// <summary>
        /// Kept in a separate field from IsNotSameIDCardAddress, so setting one of the two does not
        /// change the other. When true, UpdateNextButton enables the button for the current and
        /// office forms without checking the street and location fields.
        /// </summary>
        public bool IsSameIDCardAddress { get => isSameIDCardAddress; set { isSameIDCardAddress = value; OnPropertyChanged(); } }
        private bool isNotSameIDCardAddress = true;
        public bool IsNotSameIDCardAddress { get => isNotSameIDCardAddress; set { isNotSameIDCardAddress = value; OnPropertyChanged(); } }
        private bool isInstallmentCompleted;
        public bool IsInstallmentCompleted { get => isInstallmentCompleted; set { isInstallmentCompleted = value; OnPropertyChanged(); } }
        private bool isNextButtonEnabled;
        /// <summary>
        /// Written only by UpdateNextButton, which clears it first and sets it again when a
        /// validation path succeeds.
        /// </summary>
        public bool IsNextButtonEnabled { get => isNextButtonEnabled; set { isNextButtonEnabled = value; OnPropertyChanged(); } }
        private bool isEnableFieldInput = true;
        public bool IsEnableFieldInput { get => isEnableFieldInput; set { isEnableFieldInput = value; OnPropertyChanged(); } }

        /// <summary>
        /// addressType must be one of the AddressFormTypeEnum values, because the form's layout and
        /// validation branch on it. BindingContext is set after InitializeComponent so the XAML
        /// bindings resolve against this page.
        /// </summary>
        public ESignatureAddressFormPopupPage(int addressType, string title)
        {
            this.addressType = addressType;
            HeaderText = title;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        /// <summary>
        /// Fetches the province tree only when the cached copy is missing or empty. It then queues
        /// all UI work on the main thread, so the method returns before the form is populated.
        /// </summary>
        private async Task SetLayoutInitial()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // A null list and an empty list are handled alike. In both cases the result
                // replaces the cached province data, including when that result is an error
                // response.
                if (IFinModel.Instance.IFinProvinceData.Provinces == null)
                {
                    IFinModel.Instance.IFinProvinceData = await PrinoMex.Current.Connection.IFinListAddressValue();
                }
                else if (IFinModel.Instance.IFinProvinceData.Provinces.Count <= 0)
                {
                    IFinModel.Instance.IFinProvinceData = await PrinoMex.Current.Connection.IFinListAddressValue();
                }

                // The waiting sign is removed before the main-thread work runs, so it covers only
                // the network load.
                FullWaitingSign.RemoveWaitingSign(this);

                // The outer catch covers the loading above. This lambda runs later on the main
                // thread, outside that try.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // On an error response the dialog is shown and the form is left unfilled, with
                    // no pickers loaded or handlers attached.
                    if (IFinModel.Instance.IFinProvinceData.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, IFinModel.Instance.IFinProvinceData);
                        return;
                    }

                    // Text fields default to empty strings and the location codes default to "0".
                    // An addressType outside 0 to 2 leaves all of them at these defaults.
                    string companyName = "";
                    string addressNo = "";
                    string mooName = "";
                    string village = "";
                    string soiName = "";
                    string roadName = "";
                    string subdistrictData = "";
                    string districtData = "";
                    string provinceData = "";
                    string zipcodeData = "";

                    switch (addressType)
                    {
                        case 0:
                            CompanyNameEntry.IsVisible = false;
                            addressNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address ?? "";
                            mooName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo ?? "";
                            village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village ?? "";
                            soiName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi ?? "";
                            roadName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road ?? "";
                            // A missing location code becomes "0" rather than null, so the later
                            // null checks on the codes pass and the lookups run with "0".
                            subdistrictData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District ?? "0";
                            districtData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District ?? "0";
                            provinceData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province ?? "0";
                            zipcodeData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode ?? "0";
                            break;
                        case 1: //ที่อยู่ปัจจุบัน
                            CompanyNameEntry.IsVisible = false;
                            addressNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address ?? "";
                            mooName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo ?? "";
                            village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village ?? "";
                            soiName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi ?? "";
                            roadName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road ?? "";
                            subdistrictData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District ?? "0";
                            districtData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District ?? "0";
                            provinceData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province ?? "0";
                            zipcodeData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode ?? "0";

                            // The saved status description is pushed straight into the inner
                            // picker as its SelectedItem. It therefore selects something only if
                            // that text matches one of the picker's items.
                            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des))
                            {
                                PickerRegisterAddressStatus.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des;
                            }

                            // Only the two known values set the radio buttons. Any other value,
                            // including an empty one, leaves them in their XAML state.
                            string homePersonalStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status ?? string.Empty;
                            switch (homePersonalStatus)
                            {
                                case "BURDEN_FREE":
                                    RadioButtonInstallmentCompleted.Checked = true;
                                    RadioButtonInstallment.Checked = false;
                                    break;
                                case "BETWEEN_INSTALLMENT":
                                    RadioButtonInstallmentCompleted.Checked = false;
                                    RadioButtonInstallment.Checked = true;
                                    break;
                            }

                            break;
                        case 2: //ที่อยู่ที่ทำงาน

                            // Only the office form shows the company name entry, and it stores the
                            // village text in the Office_Building field.
                            CompanyNameEntry.IsVisible = true;
                            companyName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name ?? "";
                            addressNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address ?? "";
                            mooName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo ?? "";
                            village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building ?? "";
                            soiName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi ?? "";
                            roadName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road ?? "";
                            subdistrictData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District ?? "0";
                            districtData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District ?? "0";
                            provinceData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province ?? "0";
                            zipcodeData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode ?? "0";
                            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des))
                            {
                                PickerOfficeAddressStatus.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des;
                            }

                            // The phone entries are overwritten only when the draft has a value,
                            // so any text already present survives an empty draft field.
                            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1))
                            {
                                EntryOfficeAddPhone.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1;
                            }

                            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To))
                            {
                                EntryOfficeExtensionPhone.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To;
                            }

                            break;
                    }

                    // Saved values are cut to the field limits before display. For example, a
                    // 20-character address number keeps its first 15 characters, the village and
                    // company name keep 40, and the road keeps 25. Moo and soi are not cut.
                    if (addressNo != null && addressNo.Length > 15)
                    {
                        addressNo = addressNo.Substring(0, 15);
                    }

                    if (village != null && village.Length > 40)
                    {
                        village = village.Substring(0, 40);
                    }

                    if (companyName != null && companyName.Length > 40)
                    {
                        companyName = companyName.Substring(0, 40);
                    }

                    if (roadName != null && roadName.Length > 25)
                    {
                        roadName = roadName.Substring(0, 25);
                    }

                    CompanyNameEntry.Text = companyName;
                    AddressNoEntry.Text = addressNo;
                    MooEntry.Text = mooName;
                    VillageEntry.Text = village;
                    SoiEntry.Text = soiName;
                    RoadEntry.Text = roadName;

                    BindingContext = this;

                    #region Picker Province

                    // The province selection is cleared before the picker is reloaded with every
                    // province from the cached data.
                    SelectObjProvince = null;

                    IFinHelper.LoadPickerOfProvince(ProvincePicker.ctrPicker, IFinModel.Instance.IFinProvinceData.Provinces, true);

                    // Handlers are attached each time this code runs. A user choice resolves the
                    // province by the picker's display text and then resets everything beneath it.
                    ProvincePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        // The flag is true only while saved values are being restored, so
                        // programmatic selections do not trigger the reset cascade.
                        if (_initializing)
                        {
                            return;
                        }

                        // "0" remains the label text if an exception is thrown before a selection
                        // is read. An index outside the items gives an empty string.
                        string selection = "0";

                        try
                        {
                            PickerPatching send = sender as PickerPatching;
                            selection = send.SelectedIndex > -1 && send.SelectedIndex < send.Items.Count ? Helper.Trim(send.Items[send.SelectedIndex]) : "";
                            // The lookup is by the trimmed display text with the flag false,
                            // whereas the restore path passes the saved code with the flag true.
                            SelectObjProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, selection, false);
                        }
                        catch (Exception) { }
                        finally
                        {
                            // This runs even if the lookup threw, so the lower pickers are always
                            // rebuilt from whatever SelectObjProvince now holds.
                            ProvincePicker.lblDisplayData.Text = selection;
                            IFinHelper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                            // Setting SelectedIndex raises the district handler synchronously when
                            // the index actually changes. Because _initializing is false here,
                            // that handler can recompute SelectObjDistrict before the subdistrict
                            // picker is loaded from it.
                            DistrictPicker.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                            SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                            ZipcodePicker.ctrPicker.SelectedIndex = 0;

                            // Each lower picker is enabled only once the level above has resolved
                            // to an object. For example, an unmatched province disables district,
                            // subdistrict and zip code.
                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                        }

                        // Runs after every user change so the button state follows the new
                        // selection.
                        UpdateNextButton();
                    };
                    #endregion

                    #region Picker District

                    SelectObjDistrict = null;

                    IFinHelper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);

                    // Resolves the district inside the current province by display text, then
                    // rebuilds the subdistrict and zip code pickers.
                    DistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (_initializing)
                        {
                            return;
                        }

                        string selection = "0";

                        try
                        {
                            PickerPatching send = sender as PickerPatching;
                            selection = send.SelectedIndex > -1 && send.SelectedIndex < send.Items.Count ? Helper.Trim(send.Items[send.SelectedIndex]) : "";

                            // This lookup goes through Helper rather than IFinHelper, which the
                            // restore path uses.
                            SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, selection, false);
                        }
                        catch (Exception) { }
                        finally
                        {
                            DistrictPicker.lblDisplayData.Text = selection;

                            // The zip code picker is loaded from SelectObjSubDistrict after the
                            // subdistrict index is reset, so it relies on that reset having
                            // updated the subdistrict selection.
                            IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                            SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                            ZipcodePicker.ctrPicker.SelectedIndex = 0;

                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;

                        }

                        UpdateNextButton();
                    };

                    #endregion

                    #region Picker Subdistrict

                    SelectObjSubDistrict = null;

                    IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);

                    // Resolves the subdistrict inside the selected district and rebuilds only the
                    // zip code picker beneath it.
                    SubdistrictPicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (_initializing)
                        {
                            return;
                        }

                        string selection = "0";

                        try
                        {
                            PickerPatching send = sender as PickerPatching;

                            selection = send.SelectedIndex > -1 && send.SelectedIndex < send.Items.Count ? Helper.Trim(send.Items[send.SelectedIndex]) : "";

                            // A selection with no match leaves SelectObjSubDistrict as whatever
                            // this lookup returns, and the zip code picker is then enabled or
                            // disabled to match.
                            SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, selection, false);
                        }
                        catch (Exception) { }
                        finally
                        {
                            SubdistrictPicker.lblDisplayData.Text = selection;

                            IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                            ZipcodePicker.ctrPicker.SelectedIndex = 0;

                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                        }

                        UpdateNextButton();
                    };

                    #endregion

                    #region Picker ZipCode

                    SelectObjZipCode = null;

                    IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);

                    // The zip code is the last level, so its handler only records the choice,
                    // refreshes the label and the enabled states, and updates the button.
                    ZipcodePicker.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (_initializing)
                        {
                            return;
                        }

                        string selection = "0";

                        try
                        {
                            PickerPatching send = sender as PickerPatching;
                            selection = send.SelectedIndex > -1 && send.SelectedIndex < send.Items.Count ? Helper.Trim(send.Items[send.SelectedIndex]) : "";
                            // The zip code is matched by display text within the selected
                            // subdistrict.
                            SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, selection, false);
                        }
                        catch (Exception) { }
                        finally
                        {
                            ZipcodePicker.lblDisplayData.Text = selection;

                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                        }

                        UpdateNextButton();
                    };

                    #endregion

                    // Empty codes are treated like missing ones, so every lookup below receives
                    // "0" at minimum.
                    if (subdistrictData.IsNullOrEmpty())
                    {
                        subdistrictData = "0";
                    }

                    if (districtData.IsNullOrEmpty())
                    {
                        districtData = "0";
                    }

                    if (provinceData.IsNullOrEmpty())
                    {
                        provinceData = "0";
                    }

                    if (zipcodeData.IsNullOrEmpty())
                    {
                        zipcodeData = "0";
                    }

                    // These resets run with _initializing still false. Where an index changes,
                    // they can raise the handlers and rebuild the cascade from the first items
                    // before the saved values are applied.
                    ProvincePicker.ctrPicker.SelectedIndex = 0;
                    DistrictPicker.ctrPicker.SelectedIndex = 0;
                    SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                    ZipcodePicker.ctrPicker.SelectedIndex = 0;

                    if (provinceData != null
                        && districtData != null
                        && subdistrictData != null
                        && zipcodeData != null)
                    {
                        try
                        {
                            // Suppresses the handlers while the saved codes are applied top-down.
                            // The finally block clears the flag even if a lookup throws.
                            _initializing = true;

                            // The saved code is looked up with the flag true. If it matches no
                            // province, the restore stops here and the pickers keep their reset
                            // state.
                            SelectObjProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, provinceData, true);

                            if (SelectObjProvince != null)
                            {
                                // The picker is selected by the province's NameTh. The handler is
                                // suppressed, so the district list must be loaded by hand on the
                                // next line.
                                ProvincePicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameTh;
                                IFinHelper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);

                                ProvincePicker.lblDisplayData.Text = ProvincePicker.ctrPicker.SelectedItem as string;

                                // Each level is restored only if the level above was found, so one
                                // unmatched code leaves every deeper picker unselected.
                                SelectObjDistrict = IFinHelper.GetDistrict(SelectObjProvince, districtData, true);

                                if (SelectObjDistrict != null)
                                {
                                    DistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameTh;
                                    IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                                    DistrictPicker.lblDisplayData.Text = DistrictPicker.ctrPicker.SelectedItem as string;

                                    SelectObjSubDistrict = IFinHelper.GetSubDistrict(SelectObjDistrict, subdistrictData, true);

                                    if (SelectObjSubDistrict != null)
                                    {
                                        SubdistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameTh;
                                        IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                                        SubdistrictPicker.lblDisplayData.Text = SubdistrictPicker.ctrPicker.SelectedItem as string;

                                        SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, zipcodeData, true);

                                        // When the zip code is not found with the flag true, it is
                                        // looked up again with the flag false before giving up.
                                        if (SelectObjZipCode == null)
                                        {
                                            SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, zipcodeData, false);
                                        }

                                        if (SelectObjZipCode != null)
                                        {
                                            // The zip code picker is selected by its Zipcode text.
                                            // Its label copies that item and is null if the text
                                            // is not among the items.
                                            ZipcodePicker.ctrPicker.SelectedItem = SelectObjZipCode.Zipcode;
                                            ZipcodePicker.lblDisplayData.Text = ZipcodePicker.ctrPicker.SelectedItem as string;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Cleared here so that later user changes run the full cascade again.
                            _initializing = false;
                        }
                    }

                    // The enabled states are recomputed from the restored objects, because the
                    // suppressed handlers did not do it.
                    DistrictPicker.IsEnabled = SelectObjProvince != null;
                    SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                    ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;

                    // Sets the button state for the restored values. A draft that already holds
                    // complete values can be submitted without further input.
                    UpdateNextButton();
                });
              
            }
            catch (Exception e)
            {
                // Also removes the waiting sign when the province load throws, because the earlier
                // removal is skipped in that case.
                Helper.DebugError(this, e);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// iOS gets the list built by GetListLovNameAddEmpty. Other platforms get GetListLovName
        /// with the localized "select address status" placeholder text.
        /// </summary>
        private void SetPickerCurrentAddress()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerRegisterAddressStatus.ItemsSource = IFinHelper.GetListLovNameAddEmpty("ADDRESS_STATUS");
            }
            else
            {
                PickerRegisterAddressStatus.ItemsSource = IFinHelper.GetListLovName("ADDRESS_STATUS", true, IFinResources.txtaddselect_addressstatus, false);
            }
        }

        /// <summary>
        /// Same split as the current address picker, but for the office title list with its own
        /// placeholder resource.
        /// </summary>
        private void SetPickerOfficeAddress()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerOfficeAddressStatus.ItemsSource = IFinHelper.GetListLovNameAddEmpty("OFFICE_TITLE");
            }
            else
            {
                PickerOfficeAddressStatus.ItemsSource = IFinHelper.GetListLovName("OFFICE_TITLE", true, IFinResources.ifinpersonalinfopage2_pleaseselect_officestatus, false);
            }
        }

        /// <summary>
        /// Recomputes IsNextButtonEnabled from scratch through one chain of checks. bResult goes
        /// false either on a failed check or to skip the rest once the form is already accepted.
        /// </summary>
        private void UpdateNextButton()
        {
            // Line colors are reset first so that marking from an earlier pass does not remain
            // when this pass skips a field.
            AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
            ProvincePicker.ModeLineColor = ColorLineEntry.Gray;
            DistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            SubdistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            ZipcodePicker.ModeLineColor = ColorLineEntry.Gray;

            IsNextButtonEnabled = false;
            bool bResult = true;

            //Current Address
            if (bResult && addressType == 1)
            {
                // Current address: a status must be chosen. If that status is HOME_PERSONAL (any
                // case) or the Thai text compared here, this result is replaced by whether either
                // installment radio button is checked.
                bResult = IFinHelper.ValidateNotNullWithoutRedLine(PickerRegisterAddressStatus);

                if ("HOME_PERSONAL".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) || "บ้านตนเอง".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem)))
                {
                    bResult = RadioButtonInstallment.Checked || RadioButtonInstallmentCompleted.Checked;
                }

                // Same as the ID card address: the button is enabled now, and bResult is cleared
                // so the street and location checks below are skipped.
                if (bResult && IsSameIDCardAddress)
                {
                    IsNextButtonEnabled = true;
                    bResult = false;
                }
            }

            if (bResult && addressType == 2)
            {
                // Office address: needs an office title, a company name and a valid phone. The
                // extension may be empty or digits only, so "12" passes and "12a" fails.
                bResult = IFinHelper.ValidateNotNullWithoutRedLine(PickerOfficeAddressStatus)
                    && IFinHelper.ValidateNotNullWithoutRedLine(CompanyNameEntry)
                    && IFinHelper.IFin_ValidateBothPhoneNumber(EntryOfficeAddPhone)
                    && (IFinHelper.IsNoValue(EntryOfficeExtensionPhone.Text) || IFinHelper.IsNumberOnly(EntryOfficeExtensionPhone.Text));

                // As with the current address, matching the ID card address enables the button and
                // skips the street and location checks.
                if (bResult && IsSameIDCardAddress)
                {
                    IsNextButtonEnabled = true;
                    bResult = false;
                }
            }

            // When CheckBoxAddress is checked, the address number and location checks are skipped.
            // The ID card form then passes with no other checks.
            if (bResult && !CheckBoxAddress.IsChecked)
            {
                bResult = IFinHelper.ValidateNotNullWithoutRedLine(AddressNoEntry);
            }

            if (bResult && !CheckBoxAddress.IsChecked)
            {
                // The four location pickers are checked in cascade order with ValidateNotNull, not
                // the WithoutRedLine variant used above, and the first failure stops the rest.
                bResult = IFinHelper.ValidateNotNull(ProvincePicker)
                    && IFinHelper.ValidateNotNull(DistrictPicker)
                    && IFinHelper.ValidateNotNull(SubdistrictPicker)
                    && IFinHelper.ValidateNotNull(ZipcodePicker);
            }

            // The button is enabled only if every check that ran passed. Otherwise it stays at the
            // false set above, unless a same-as-ID-card branch already enabled it.
            if (bResult)
            {
                IsNextButtonEnabled = bResult;
            }
        }
    }
}
