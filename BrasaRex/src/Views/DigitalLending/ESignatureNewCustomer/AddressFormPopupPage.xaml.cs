/*
 * Fills in and checks one of three address forms (ID card, current or office) from the shared
 * draft in IFinSaveDraftModel, and decides when the form may move on. SetLayoutInitial fetches the
 * province tree into IFinModel if it is not cached. It then copies the draft fields for the chosen
 * address type into the entries and wires four cascading pickers, so that choosing a province,
 * district or sub-district reloads the lists beneath it. It then selects the saved location with
 * _initializing raised so those picker handlers stay idle. Each handled picker change, and the end
 * of setup, calls UpdateNextButton, which recomputes IsNextButtonEnabled from the rules for the
 * address type.
 */
using System;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Services;
using BrasaRex.Resources;
using Newtonsoft.Json;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Views.Custom.UIPatching;
using Plugin.Permissions.Abstractions;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class AddressFormPopupPage : ContentPage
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
        /// <summary>
        /// Raised only while SetLayoutInitial restores the saved location. Each picker handler
        /// returns at once while it is true, so selections made in code neither reload the lower
        /// pickers nor call UpdateNextButton. It is cleared in a finally block, so an exception
        /// during the restore cannot leave the handlers switched off.
        /// </summary>
        private bool _initializing;

        private bool _loaded;
        public bool IsIdCardAddress { get; set; }
        private bool isCurrentAddress;
        public bool IsCurrentAddress { get => isCurrentAddress; set { isCurrentAddress = value; OnPropertyChanged(); } }
        private bool isOfficeAddress;
        public bool IsOfficeAddress { get => isOfficeAddress; set { isOfficeAddress = value; OnPropertyChanged(); } }

        /// <summary>
        /// Its values match the cases of the addressType switches in SetLayoutInitial and
        /// UpdateNextButton, which compare the raw int rather than this enum.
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
        /// Current selection at each level of the location chain. Each picker's list is built from
        /// the level above, and a null province, district or sub-district disables the picker below
        /// it.
        /// </summary>
        public BrasaRex.DTO.DigitalLending.DGLProvinceEntity SelectObjProvince { get; set; }
        public BrasaRex.DTO.DigitalLending.DGLDistrictEntity SelectObjDistrict { get; set; }
        public BrasaRex.DTO.DigitalLending.DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        public BrasaRex.DTO.DigitalLending.DGLZipCodeEntity SelectObjZipCode { get; set; }
        /// <summary>
        /// Set once from the constructor's title argument; with no setter it stays fixed for the
        /// page's lifetime.
        /// </summary>
        public string HeaderText { get; }

        private bool isSameIDCardAddress;
        public bool IsSameIDCardAddress { get => isSameIDCardAddress; set { isSameIDCardAddress = value; OnPropertyChanged(); } }
        private bool isNotSameIDCardAddress = true;
        public bool IsNotSameIDCardAddress { get => isNotSameIDCardAddress; set { isNotSameIDCardAddress = value; OnPropertyChanged(); } }
        private bool isInstallmentCompleted;
        public bool IsInstallmentCompleted { get => isInstallmentCompleted; set { isInstallmentCompleted = value; OnPropertyChanged(); } }
        private bool isNextButtonEnabled;
        public bool IsNextButtonEnabled { get => isNextButtonEnabled; set { isNextButtonEnabled = value; OnPropertyChanged(); } }
        private bool isEnableFieldInput = true;
        public bool IsEnableFieldInput { get => isEnableFieldInput; set { isEnableFieldInput = value; OnPropertyChanged(); } }

        /// <summary>
        /// Stores the address type and title before InitializeComponent and hides the navigation
        /// bar. No address data is loaded here; that happens in SetLayoutInitial.
        /// </summary>
        public AddressFormPopupPage(int addressType, string title)
        {
            this.addressType = addressType;
            HeaderText = title;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, so the XAML can bind to properties such as
            // IsNextButtonEnabled, whose setters raise OnPropertyChanged.
            BindingContext = this;
        }

        /// <summary>
        /// Loads province data when needed, then does all control setup in a main-thread callback.
        /// The waiting sign is removed as soon as the fetch finishes, before the callback runs. The
        /// catch below also removes it, so a failed fetch does not leave it showing.
        /// </summary>
        async Task SetLayoutInitial()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The province tree is cached on IFinModel.Instance and fetched only when its list
                // is null or empty, so later opens of the form reuse it.
                if (IFinModel.Instance.IFinProvinceData.Provinces == null)
                {
                    //เรียกเอาเฉพาะเวลาเริ่มหน้าจอนี้ครั้งเดียวพอ
                    IFinModel.Instance.IFinProvinceData = await PrinoMex.Current.Connection.NewESignatureListAddressValue();
                }
                else if (IFinModel.Instance.IFinProvinceData.Provinces.Count <= 0)
                {
                    IFinModel.Instance.IFinProvinceData = await PrinoMex.Current.Connection.NewESignatureListAddressValue();
                }
                FullWaitingSign.RemoveWaitingSign(this);
                // The callback reads the provinces from IFinModel.Instance, not from a local, so a
                // cached result and a fresh one are handled the same way.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An error result, fresh or cached, stops setup before any field is filled.
                    // The pickers stay unloaded and the next button keeps its default of disabled.
                    if (IFinModel.Instance.IFinProvinceData.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, IFinModel.Instance.IFinProvinceData);
                        return;
                    }
                    // Text fields default to empty and location codes to "0". The switch fills
                    // them from the draft fields of the chosen type; any type other than 0, 1 or 2
                    // leaves every default in place.
                    string strCompanyName = "";
                    string strAddressNo = "";
                    string strMoo = "";
                    string strVillage = "";
                    string strSoi = "";
                    string strRoad = "";
                    string strSubDistrictCode = "";
                    string strDistrictCode = "";
                    string strProvinceCode = "";
                    string strZipCode = "";

                    // Only the office type shows the company name entry. The current type also
                    // restores the address-status picker and the installment radio buttons; the
                    // office type restores the office-status picker and the phone entries.
                    switch (addressType)
                    {
                        case 0:
                            CompanyNameEntry.IsVisible = false;
                            strAddressNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address ?? "";
                            strMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo ?? "";
                            strVillage = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village ?? "";
                            strSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi ?? "";
                            strRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road ?? "";
                            strSubDistrictCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District ?? "0";
                            strDistrictCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District ?? "0";
                            strProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province ?? "0";
                            strZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode ?? "0";
                            break;

                        case 1:
                            CompanyNameEntry.IsVisible = false;
                            strAddressNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address ?? "";
                            strMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo ?? "";
                            strVillage = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village ?? "";
                            strSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi ?? "";
                            strRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road ?? "";
                            strSubDistrictCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District ?? "0";
                            strDistrictCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District ?? "0";
                            strProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province ?? "0";
                            strZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode ?? "0";

                            // Set Picker
                            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des))
                            {
                                PickerRegisterAddressStatus.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des;
                            }
                            string strHomePersonalStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status ?? string.Empty;
                            // Only the two known status codes set the radio buttons; any other
                            // value, including an empty one, leaves them as they were.
                            switch(strHomePersonalStatus) 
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

                        case 2:
                            CompanyNameEntry.IsVisible = true;
                            strCompanyName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name ?? "";
                            strAddressNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address ?? "";
                            strMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo ?? "";
                            // The office building name goes into the same VillageEntry that holds
                            // the village for the other types.
                            strVillage = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building ?? "";
                            strSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi ?? "";
                            strRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road ?? "";
                            strSubDistrictCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District ?? "0";
                            strDistrictCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District ?? "0";
                            strProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province ?? "0";
                            strZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode ?? "0";

                            // Set Picker
                            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des))
                            {
                                PickerOfficeAddressStatus.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des;
                            }

                            // Phone entries are overwritten only when the draft holds a value, so
                            // an empty draft keeps whatever the entry already shows.
                            if(!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1))
                            {
                                EntryOfficeAddPhone.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1;
                            }

                            if(!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To))
                            {
                                EntryOfficeExtensionPhone.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To;
                            }
                            break;
                    }

                    // Set layout
                    if (strAddressNo != null && strAddressNo.Length > 15)
                    {
                        strAddressNo = strAddressNo.Substring(0, 15);
                    }
                    if (strVillage != null && strVillage.Length > 40)
                    {
                        strVillage = strVillage.Substring(0, 40);
                    }
                    if (strCompanyName != null && strCompanyName.Length > 40)
                    {
                        strCompanyName = strCompanyName.Substring(0, 40);
                    }
                    if (strRoad != null && strRoad.Length > 25)
                    {
                        strRoad = strRoad.Substring(0, 25);
                    }

                    CompanyNameEntry.Text = strCompanyName;
                    AddressNoEntry.Text = strAddressNo;
                    MooEntry.Text = strMoo;
                    VillageEntry.Text = strVillage;
                    SoiEntry.Text = strSoi;
                    RoadEntry.Text = strRoad;

                    //Set Picker
                    BindingContext = this;

                    //Province
                    SelectObjProvince = null;
                    // Each level's handler is attached after its first list load. The handlers
                    // look entities up by the displayed text with false, while the restore block
                    // further down looks them up by saved code with true.
                    IFinHelper.LoadPickerOfProvince(ProvincePicker.ctrPicker, IFinModel.Instance.IFinProvinceData.Provinces, true);
                    // On a province change, looks the province up by its trimmed display text,
                    // then rebuilds the district, sub-district and zip lists and resets each to
                    // index 0. SelectObjDistrict and SelectObjSubDistrict are not cleared here, so
                    // the lower lists are rebuilt from whatever those hold when each load runs.
                    ProvincePicker.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                    {
                        if (_initializing) return;
                        // Starts as "0", so if the lookup throws the label shows "0"; an index
                        // outside the list gives "" instead.
                        string selectedItem = "0";
                        try
                        {
                            PickerPatching obj = sender as PickerPatching;
                            selectedItem = (obj.SelectedIndex > -1 && obj.SelectedIndex < (obj.Items.Count)) ? Helper.Trim(obj.Items[obj.SelectedIndex]) : "";

                            SelectObjProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, selectedItem, false);
                        }
                        catch (Exception ex)
                        {
                            //do nothing
                        }
                        finally
                        {
                            // The finally block runs even when the lookup threw, so the label, the
                            // lower lists and the enabled states are always brought in line with
                            // the current selections.
                            ProvincePicker.lblDisplayData.Text = selectedItem;
                            IFinHelper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                            DistrictPicker.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                            SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                            ZipcodePicker.ctrPicker.SelectedIndex = 0;

                            // A picker is enabled only when the level above it has a selection.
                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                        }
                        // Runs after every handled change so the next button follows the new
                        // selection.
                        UpdateNextButton();
                    });

                    //District 
                    SelectObjDistrict = null;
                    IFinHelper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                    // Same pattern one level down: a district change rebuilds the sub-district and
                    // zip lists but leaves the province list alone.
                    DistrictPicker.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                    {
                        if (_initializing) return;
                        string selectedItem = "0";
                        try
                        {
                            PickerPatching obj = sender as PickerPatching;
                            selectedItem = (obj.SelectedIndex > -1 && obj.SelectedIndex < (obj.Items.Count)) ? Helper.Trim(obj.Items[obj.SelectedIndex]) : "";

                            SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, selectedItem, false);
                        }
                        catch (Exception ex)
                        {
                            //do nothing
                        }
                        finally
                        {
                            DistrictPicker.lblDisplayData.Text = selectedItem;
                            IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                            SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                            ZipcodePicker.ctrPicker.SelectedIndex = 0;

                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                        }
                        UpdateNextButton();
                    });

                    //Sub District
                    SelectObjSubDistrict = null;
                    IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                    // A sub-district change rebuilds only the zip list below it.
                    SubdistrictPicker.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                    {
                        if (_initializing) return;

                        string selectedItem = "0";
                        try
                        {
                            PickerPatching obj = sender as PickerPatching;

                            selectedItem = (obj.SelectedIndex > -1 && obj.SelectedIndex < (obj.Items.Count)) ? Helper.Trim(obj.Items[obj.SelectedIndex]) : "";

                            SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, selectedItem, false);
                        }
                        catch (Exception ex)
                        {
                            //do nothing
                        }
                        finally
                        {
                            SubdistrictPicker.lblDisplayData.Text = selectedItem;
                            IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                            ZipcodePicker.ctrPicker.SelectedIndex = 0;

                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;
                        }
                        UpdateNextButton();
                    });

                    //Zipcode
                    SelectObjZipCode = null;
                    IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                    // The zip handler reloads nothing. It only records SelectObjZipCode, updates
                    // its label and refreshes the enabled states and the button.
                    ZipcodePicker.ctrPicker.SelectedIndexChanged += new EventHandler((sender, e) =>
                    {
                        if (_initializing) return;
                        string selectedItem = "0";
                        try
                        {
                            PickerPatching obj = sender as PickerPatching;

                            selectedItem = (obj.SelectedIndex > -1 && obj.SelectedIndex < (obj.Items.Count)) ? Helper.Trim(obj.Items[obj.SelectedIndex]) : "";

                            SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, selectedItem, false);
                        }
                        catch (Exception ex)
                        {
                            //do nothing
                        }
                        finally
                        {
                            ZipcodePicker.lblDisplayData.Text = selectedItem;

                            DistrictPicker.IsEnabled = SelectObjProvince != null;
                            SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                            ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;

                        }
                        UpdateNextButton();
                    });

                    // set null
                    if (strSubDistrictCode.IsNullOrEmpty()) { strSubDistrictCode = "0"; }
                    // Codes that are empty after the switch, such as a draft field that was empty
                    // rather than null, are treated as "0" like missing ones.
                    if (strDistrictCode.IsNullOrEmpty()) { strDistrictCode = "0"; }
                    if (strProvinceCode.IsNullOrEmpty()) { strProvinceCode = "0"; }
                    if (strZipCode.IsNullOrEmpty()) { strZipCode = "0"; }

                    // Initial
                    ProvincePicker.ctrPicker.SelectedIndex = 0;
                    // These resets, like the province reset just before them, run while
                    // _initializing is false, so any index that actually changes raises its
                    // handler and reloads the lists below it before the saved location is
                    // restored.
                    DistrictPicker.ctrPicker.SelectedIndex = 0;
                    SubdistrictPicker.ctrPicker.SelectedIndex = 0;
                    ZipcodePicker.ctrPicker.SelectedIndex = 0;

                    // Configure initial display location
                    if (strProvinceCode != null && strDistrictCode != null && strSubDistrictCode != null && strZipCode != null)
                    {
                        // Restores the saved location top-down using lookups by code, going down a
                        // level only when the current one is found. A code that matches nothing
                        // stops the restore at that level.
                        try
                        {
                            _initializing = true;

                            // The assignment inside the condition stores the result even when it
                            // is null. An unknown saved province code therefore clears
                            // SelectObjProvince, and the district picker ends up disabled.
                            if ((SelectObjProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, strProvinceCode, true)) != null)
                            {
                                // load picker data

                                ProvincePicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameTh;

                                // Each lower list is loaded from the entity just found, and each
                                // label is copied from the picker's SelectedItem, because the
                                // silenced handlers would normally do both.
                                IFinHelper.LoadPickerOfDistrict(DistrictPicker.ctrPicker, SelectObjProvince, true);
                                ProvincePicker.lblDisplayData.Text = ProvincePicker.ctrPicker.SelectedItem as string;
                                if ((SelectObjDistrict = IFinHelper.GetDistrict(SelectObjProvince, strDistrictCode, true)) != null)
                                {
                                    DistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameTh;
                                    
                                    IFinHelper.LoadPickerOfSubDistrict(SubdistrictPicker.ctrPicker, SelectObjDistrict, true);
                                    DistrictPicker.lblDisplayData.Text = DistrictPicker.ctrPicker.SelectedItem as string;
                                    if ((SelectObjSubDistrict = IFinHelper.GetSubDistrict(SelectObjDistrict, strSubDistrictCode, true)) != null)
                                    {
                                        SubdistrictPicker.ctrPicker.SelectedItem = PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameTh;
                                        
                                        IFinHelper.LoadPickerOfZipCode(ZipcodePicker.ctrPicker, SelectObjSubDistrict, true);
                                        SubdistrictPicker.lblDisplayData.Text = SubdistrictPicker.ctrPicker.SelectedItem as string;
                                        // The zip code is looked up with true first and, if that
                                        // finds nothing, again with false. The picker and its
                                        // label are set only when one of the two finds a match.
                                        SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, strZipCode, true);
                                        if (SelectObjZipCode == null)
                                        {
                                            SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, strZipCode, false);
                                        }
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

                    // Enabled states are recomputed from the final selections whether or not the
                    // restore ran or reached every level.
                    DistrictPicker.IsEnabled = SelectObjProvince != null;
                    SubdistrictPicker.IsEnabled = SelectObjDistrict != null;
                    ZipcodePicker.IsEnabled = SelectObjSubDistrict != null;

                    UpdateNextButton();
                });
            }
            catch (Exception e)
            {
                // Errors from the fetch or from posting the callback are logged, not shown to the
                // user, and the waiting sign is removed here too.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Fills the address-status picker from the ADDRESS_STATUS value list. On iOS the list
        /// comes from GetListLovNameAddEmpty; elsewhere it comes from GetListLovName with a
        /// localized select prompt.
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
        /// Same split as SetPickerCurrentAddress, for the OFFICE_TITLE value list and its own
        /// select prompt.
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
        /// Recomputes IsNextButtonEnabled from the form's current values. The button starts
        /// disabled, and isEnable acts as a gate. A type-specific block either fails the gate, or,
        /// when it passes and IsSameIDCardAddress is set, turns the button on and closes the gate
        /// so the address checks below are skipped. Otherwise the button is turned on only if the
        /// shared address checks also pass.
        /// </summary>
        private void UpdateNextButton()
        {
            // Line colours are reset to gray on every call, before any validation runs.
            AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
            ProvincePicker.ModeLineColor = ColorLineEntry.Gray;
            DistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            SubdistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            ZipcodePicker.ModeLineColor = ColorLineEntry.Gray;

            IsNextButtonEnabled = false;
            bool isEnable = true;

            //IDCardPage
            if (isEnable && addressType == 0)
            {
                // For the ID card type, same-as-ID-card alone enables the button. Otherwise the ID
                // card type has no extra fields and goes straight to the address checks.
                if (isEnable && IsSameIDCardAddress)
                {
                    IsNextButtonEnabled = true;
                    isEnable = false;
                }
            }

            //CurrentPage
            if (isEnable && addressType == 1)
            {
                isEnable = IFinHelper.ValidateNotNullWithoutRedLine(PickerRegisterAddressStatus);
                // When the status is HOME_PERSONAL (in any case) or its Thai label, one of the two
                // installment radio buttons must be checked, and this result replaces the picker
                // check. For example, HOME_PERSONAL with neither radio button checked leaves the
                // button disabled.
                if ("HOME_PERSONAL".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) ||
                    "บ้านตนเอง".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem)))
                {
                    isEnable = RadioButtonInstallment.Checked || RadioButtonInstallmentCompleted.Checked;
                }
                if (isEnable && IsSameIDCardAddress)
                {
                    IsNextButtonEnabled = true;
                    isEnable = false;
                }
            }

            //OfficePage
            if (isEnable && addressType == 2)
            {
                // The office type needs the office status, the company name and a valid phone,
                // plus an extension that is empty or digits only. For example, an extension of
                // "12a" disables the button even when every other field is filled; the && stops at
                // the first failing check.
                isEnable = IFinHelper.ValidateNotNullWithoutRedLine(PickerOfficeAddressStatus) 
                    && IFinHelper.ValidateNotNullWithoutRedLine(CompanyNameEntry)
                    && IFinHelper.IFin_ValidateBothPhoneNumber(EntryOfficeAddPhone)
                    && (IFinHelper.IsNoValue(EntryOfficeExtensionPhone.Text) || IFinHelper.IsNumberOnly(EntryOfficeExtensionPhone.Text));
                if (isEnable && IsSameIDCardAddress)
                {
                    IsNextButtonEnabled = true;
                    isEnable = false;
                }
            }

            // A ticked CheckBoxAddress skips both address checks. When it is unticked, the address
            // number must be filled first, then every location picker.
            if (isEnable && !CheckBoxAddress.IsChecked)
            {
                isEnable = IFinHelper.ValidateNotNullWithoutRedLine(AddressNoEntry);
            }

            if (isEnable && !CheckBoxAddress.IsChecked)
            {
                // The pickers use ValidateNotNull, not the WithoutRedLine variant used above. The
                // && stops at the first empty picker, so the pickers after it are not validated on
                // that call.
                isEnable = IFinHelper.ValidateNotNull(ProvincePicker) && IFinHelper.ValidateNotNull(DistrictPicker) && IFinHelper.ValidateNotNull(SubdistrictPicker) && IFinHelper.ValidateNotNull(ZipcodePicker);
            }

            // Only a passing result is written here. A failing one keeps either the false set at
            // the top or the true set by a same-as-ID-card shortcut.
            if (isEnable)
            {
                IsNextButtonEnabled = isEnable;
            }

        }
    }
}
