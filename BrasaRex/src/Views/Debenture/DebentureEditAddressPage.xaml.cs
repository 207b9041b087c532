/*
 * Runs a Xamarin.Forms page where the user edits one address, either the contact or the workplace
 * one depending on the code passed to the constructor. On first appearance it fills a four-level
 * cascade of pickers (province, the level stored in SelectObjAmphur, the level stored in
 * SelectObjDistrict, zip code) from the address list already loaded in
 * RegisterDetailModel.Current. Changing a level reloads the levels below it and enables each
 * picker only when its parent has a selection. TextChanged handlers strip disallowed characters
 * and cap lengths on the free-text fields, and UpdateDone toggles the finish button. On finish the
 * page builds a one-line address, sends it with its parts through MessagingCenter under
 * "address-edit-debenture", and removes itself from the navigation stack.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Checker.AddressChecker;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureEditAddressPage : ContentPage {
        /// <summary>
        /// Every bindable property below raises OnPropertyChanged on each set, even when the value
        /// is unchanged. The TextChanged filters depend on writing back only when the filtered text
        /// differs, so that a value pushed back to the entry does not keep re-triggering them.
        /// </summary>
        private string _txtAddressTitle;
        public string TxtAddressTitle {
            get => _txtAddressTitle;
            set {
                _txtAddressTitle = value;
                OnPropertyChanged(nameof(TxtAddressTitle));
            }
        }
        private string _txtAddressNo;
        public string TxtAddressNo {
            get => _txtAddressNo;
            set {
                _txtAddressNo = value;
                OnPropertyChanged(nameof(TxtAddressNo));
            }
        }
        private string _txtAddressMoo;
        public string TxtAddressMoo {
            get => _txtAddressMoo;
            set {
                _txtAddressMoo = value;
                OnPropertyChanged(nameof(TxtAddressMoo));
            }
        }
        private string _txtAddressBuilding;
        public string TxtAddressBuilding {
            get => _txtAddressBuilding;
            set {
                _txtAddressBuilding = value;
                OnPropertyChanged(nameof(TxtAddressBuilding));
            }
        }
        private string _txtAddressAlley;
        public string TxtAddressAlley {
            get => _txtAddressAlley;
            set {
                _txtAddressAlley = value;
                OnPropertyChanged(nameof(TxtAddressAlley));
            }
        }
        private string _txtAddressRoad;
        public string TxtAddressRoad {
            get => _txtAddressRoad;
            set {
                _txtAddressRoad = value;
                OnPropertyChanged(nameof(TxtAddressRoad));
            }
        }
        /// <summary>
        /// These picker strings hold the display text reported by the custom picker events.
        /// UpdateDone reads them to enable the finish button, while btnFinish_Clicked validates the
        /// SelectObj* entities instead, so the two checks use different state.
        /// </summary>
        private string _pickerProvince;
        public string PickerProvince {
            get => _pickerProvince;
            set {
                _pickerProvince = value;
                OnPropertyChanged(nameof(PickerProvince));
            }
        }
        private string _pickerDistrict;
        public string PickerDistrict {
            get => _pickerDistrict;
            set {
                _pickerDistrict = value;
                OnPropertyChanged(nameof(PickerDistrict));
            }
        }
        private string _pickerAmphur;
        public string PickerAmphur {
            get => _pickerAmphur;
            set {
                _pickerAmphur = value;
                OnPropertyChanged(nameof(PickerAmphur));
            }
        }
        private string _pickerZipCode;
        public string PickerZipCode {
            get => _pickerZipCode;
            set {
                _pickerZipCode = value;
                OnPropertyChanged(nameof(PickerZipCode));
            }
        }

        /// <summary>
        /// Address parts composed in btnFinish_Clicked and joined by GetFullAddress. They are page
        /// fields, so a value set on one tap of finish remains for later taps.
        /// </summary>
        private string FullAddress;
        private string Moo;
        private string Building;
        private string Soi;
        private string Road;
        private string District;
        private string Amphur;
        private string Province;
        /// <summary>
        /// Current selection at each cascade level. SelectObjAmphur holds a DGLDistrictEntity and
        /// SelectObjDistrict holds a DGLSubDistrictEntity, so the picker named District sits one
        /// level below the picker named Amphur.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjAmphur { get; set; }
        private DGLSubDistrictEntity SelectObjDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }
        private string SubDistrictTextTH = "ตำบล";
        private string DistrictTextTH = "อำเภอ";
        /// <summary>
        /// Set after the first OnAppearing so the picker handlers in SetLayoutInitial are attached
        /// only once, even when the page appears again after a child page is popped.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Positional payload for MessagingCenter. Its element order is the only contract a
        /// receiver has, so reordering the array changes what each index means.
        /// </summary>
        object[] resultObj;
        /// <summary>
        /// Editing code passed in by the caller. It picks the title here and is sent back as the
        /// first payload element so the receiver can tell which address was edited.
        /// </summary>
        public int EditCode;
        public string EditAddress;

        /// <summary>
        /// Only codes 1 and 2 set a title; any other value leaves TxtAddressTitle null.
        /// BindingContext is set to the page itself so the XAML bindings resolve to the properties
        /// above.
        /// </summary>
        public DebentureEditAddressPage(int editcode) {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            EditCode = editcode;
            if (EditCode == 1) {
                TxtAddressTitle = BrasaRex.Resources.DebentureResources.head_contact_address;
            }
            if (EditCode == 2) {
                TxtAddressTitle = BrasaRex.Resources.DebentureResources.head_workplace_address;
            }
            BindingContext = this;

            // Gives the inner entry and label of each custom control a fixed AutomationId so
            // automated UI runs can locate them.
            EntryAddressNo.txtBoxData.AutomationId = "txtHouse_no_debenture";
            EntryAddressMoo.txtBoxData.AutomationId = "txtGroup_no_debenture";
            EntryAddressBuilding.txtBoxData.AutomationId = "txtBuilding_debenture";
            EntryAddressAlley.txtBoxData.AutomationId = "txtSoi_debenture";
            EntryAddressRoad.txtBoxData.AutomationId = "txtRoad_debenture";
            PickerAddressProvince.lblDisplayData.AutomationId = "txtProvince_debenture";
            PickerAddressAmphur.lblDisplayData.AutomationId = "txtDistrict_debenture";
            PickerAddressDistrict.lblDisplayData.AutomationId = "txtSub_district_debenture";
            PickerAddressZipCode.lblDisplayData.AutomationId = "txtPostcode_debenture";
        }

        /// <summary>
        /// The setup is started with Task.Run, and SetLayoutInitial immediately marshals its work
        /// back to the main thread, so the pickers are filled after OnAppearing has already
        /// returned.
        /// </summary>
        protected override void OnAppearing() {
            try {
                base.OnAppearing();
                if (!_loaded) {
                    Task.Run(async () => await SetLayoutInitial());
                    _loaded = true;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Posts the whole cascade setup to the main thread and returns a completed task at once,
        /// so awaiting it does not wait for the pickers to be filled. If the stored address
        /// response is an error, the error dialog is shown and no picker is loaded or wired.
        /// </summary>
        private Task SetLayoutInitial() {
            Device.BeginInvokeOnMainThread(async () => {
                if (DigitalLending.RegisterDetailModel.Current.ResponseDataAddressList.IsError()) {
                    await ErrorUtils.ShowErrorDialog(this, DigitalLending.RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }
                SelectObjProvince = null;
                // For each level, the selection is cleared, the level's picker is loaded from its
                // parent's current selection, and then its handler is attached. Index 0 is set on
                // all four only after every handler exists, so those assignments run through the
                // handlers.
                DigitalLending.Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, DigitalLending.RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                // A province change resolves the province entity from the trimmed picker text,
                // then in finally reloads every lower level. Setting a lower picker's
                // SelectedIndex can raise that picker's own handler, which recomputes its entity
                // before the next level is loaded from it. The finally block runs even when the
                // lookup throws, so the display label and enable flags always refresh.
                PickerAddressProvince.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) => {
                    string tempText = "";
                    try {
                        Picker pk = (sender as Picker);
                        // The bounds check yields an empty string when nothing is selected (index
                        // -1), and the lookup then runs with that empty text.
                        tempText = pk.SelectedIndex > -1 && pk.SelectedIndex < pk.Items.Count ? DigitalLending.Helper.Trim(pk.Items[pk.SelectedIndex]) : "";
                        SelectObjProvince = DigitalLending.Helper.GetProvince(DigitalLending.RegisterDetailModel.Current.ResponseDataAddressList.Provinces, tempText, false);
                    }
                    catch (Exception) { }
                    finally {
                        PickerAddressProvince.lblDisplayData.Text = tempText;
                        DigitalLending.Helper.LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                        PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                        DigitalLending.Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                        DigitalLending.Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                    }
                };

                SelectObjAmphur = null;
                DigitalLending.Helper.LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                // Same pattern one level down: the entity is looked up inside the selected
                // province, and only the two levels below are reloaded. The province picker is
                // left untouched.
                PickerAddressAmphur.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) => {
                    string tempText = "";
                    try {
                        Picker pk = (sender as Picker);
                        tempText = pk.SelectedIndex > -1 && pk.SelectedIndex < pk.Items.Count ? DigitalLending.Helper.Trim(pk.Items[pk.SelectedIndex]) : "";
                        SelectObjAmphur = DigitalLending.Helper.GetDistrict(SelectObjProvince, tempText, false);
                    }
                    catch (Exception) { }
                    finally {
                        PickerAddressAmphur.lblDisplayData.Text = tempText;
                        DigitalLending.Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                        DigitalLending.Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                    }
                };

                SelectObjDistrict = null;
                DigitalLending.Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                // Lowest text level: the entity is looked up inside SelectObjAmphur, and only the
                // zip-code picker is reloaded from it.
                PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) => {
                    string tempText = "";
                    try {
                        Picker pk = (sender as Picker);
                        tempText = pk.SelectedIndex > -1 && pk.SelectedIndex < pk.Items.Count ? DigitalLending.Helper.Trim(pk.Items[pk.SelectedIndex]) : "";
                        SelectObjDistrict = DigitalLending.Helper.GetSubDistrict(SelectObjAmphur, tempText, false);
                    }
                    catch (Exception) { }
                    finally {
                        PickerAddressDistrict.lblDisplayData.Text = tempText;
                        DigitalLending.Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                    }
                };
                SelectObjZipCode = null;
                DigitalLending.Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                // The zip-code handler reloads nothing; it only records the selected zip entity
                // and refreshes the label and the enable flags.
                PickerAddressZipCode.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) => {
                    string tempText = "";
                    try {
                        Picker pk = (sender as Picker);
                        tempText = pk.SelectedIndex > -1 && pk.SelectedIndex < pk.Items.Count ? DigitalLending.Helper.Trim(pk.Items[pk.SelectedIndex]) : "";
                        SelectObjZipCode = DigitalLending.Helper.GetZipCode(SelectObjDistrict, tempText, false);
                    }
                    catch (Exception) { }
                    finally {
                        PickerAddressZipCode.lblDisplayData.Text = tempText;
                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                    }
                };
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                // Each picker is enabled only when the level above it resolved to an entity. When
                // no province matches index 0, the three lower pickers stay disabled.
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
            });
            return Task.FromResult(true);
        }
        /// <summary>
        /// Enables finish only when the house number and all four picker strings are non-blank.
        /// Moo, building, alley and road are optional and never block it.
        /// </summary>
        private void UpdateDone() {
            if (!TxtAddressNo.IsNullOrEmptyOrWhiteSpace() && !PickerProvince.IsNullOrEmptyOrWhiteSpace() && !PickerDistrict.IsNullOrEmptyOrWhiteSpace() && !PickerAmphur.IsNullOrEmptyOrWhiteSpace() && !PickerZipCode.IsNullOrEmptyOrWhiteSpace()) {
                btnFinish.IsEnabled = true;
            } else {
                btnFinish.IsEnabled = false;
            }
        }
        public void CloseButton_Clicked(object sender, EventArgs e) {
            NavigationUtils.PopPage(this);
        }
        /// <summary>
        /// Validates the house number and all four selected entities. On success it composes names
        /// in the language chosen by Helper.IsEngLanguage, builds FullAddress, sends the payload
        /// and removes the page. On failure it turns the line of each missing field red and shows a
        /// required-value alert. Any exception is caught and ignored, leaving the page open.
        /// </summary>
        private async void btnFinish_Clicked(object sender, EventArgs e) {
            try {
                if (!TxtAddressNo.IsNullOrEmptyOrWhiteSpace() && SelectObjDistrict != null && SelectObjAmphur != null && SelectObjProvince != null && SelectObjZipCode != null) {
                    // Optional parts are copied only when non-blank, so a blank field keeps
                    // whatever value an earlier tap stored in the page field.
                    if (!String.IsNullOrWhiteSpace(TxtAddressMoo)) {
                        Moo = DigitalLending.Helper.IsEngLanguage ? TxtAddressMoo : TxtAddressMoo;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressBuilding)) {
                        Building = DigitalLending.Helper.IsEngLanguage ? TxtAddressBuilding : TxtAddressBuilding;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressAlley)) {
                        Soi = DigitalLending.Helper.IsEngLanguage ? TxtAddressAlley : TxtAddressAlley;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressRoad)) {
                        Road = DigitalLending.Helper.IsEngLanguage ? TxtAddressRoad : TxtAddressRoad;
                    }
                    // The Thai label words switch when the province's English name, lower-cased,
                    // equals "bangkok". The ?. operator makes a null NameEn fall to the else
                    // branch.
                    if (!String.IsNullOrWhiteSpace(SelectObjProvince.NameEn) || !String.IsNullOrWhiteSpace(SelectObjProvince.NameTh)) {
                        if (SelectObjProvince.NameEn?.ToLower() == "bangkok") {
                            SubDistrictTextTH = "แขวง";
                            DistrictTextTH = "เขต";
                        } else {
                            SubDistrictTextTH = "ตำบล";
                            DistrictTextTH = "อำเภอ";
                        }
                        Province = DigitalLending.Helper.IsEngLanguage ? SelectObjProvince.NameEn : SelectObjProvince.NameTh;
                    }
                    // District takes its name from the DGLSubDistrictEntity and Amphur from the
                    // DGLDistrictEntity, and GetFullAddress joins them in that order.
                    if (!String.IsNullOrEmpty(SelectObjDistrict.NameEn) || !String.IsNullOrEmpty(SelectObjDistrict.NameTh)) {
                        District = DigitalLending.Helper.IsEngLanguage ? SelectObjDistrict.NameEn : SelectObjDistrict.NameTh;
                    } 
                    if (!String.IsNullOrEmpty(SelectObjAmphur.NameEn) || !String.IsNullOrEmpty(SelectObjAmphur.NameTh)) {
                        Amphur = DigitalLending.Helper.IsEngLanguage ? SelectObjAmphur.NameEn : SelectObjAmphur.NameTh;
                    }
                    GetFullAddress();

                    // The payload language follows PrinoMex.Current.Language, whereas the names
                    // inside FullAddress follow Helper.IsEngLanguage. The zip code and
                    // ProvinceIDTB31 are sent the same way in both branches.
                    if (PrinoMex.Current.Language == "th") {
                        resultObj = new object[] { EditCode, FullAddress, TxtAddressNo, TxtAddressMoo, TxtAddressBuilding, TxtAddressAlley, TxtAddressRoad, SelectObjAmphur.NameTh, SelectObjDistrict.NameTh, SelectObjProvince.NameTh, SelectObjZipCode.Zipcode, SelectObjProvince.ProvinceIDTB31 };
                    } else {
                        resultObj = new object[] { EditCode, FullAddress, TxtAddressNo, TxtAddressMoo, TxtAddressBuilding, TxtAddressAlley, TxtAddressRoad, SelectObjAmphur.NameEn, SelectObjDistrict.NameEn, SelectObjProvince.NameEn, SelectObjZipCode.Zipcode, SelectObjProvince.ProvinceIDTB31 };
                    }
                    // The message is sent before the page is removed, so subscribers receive it
                    // while this page is still on the stack.
                    MessagingCenter.Send<object, object[]>(this, "address-edit-debenture", resultObj);
                    Navigation.RemovePage(this);
                } else {
                    if (TxtAddressNo.IsNullOrEmptyOrWhiteSpace()) {
                        EntryAddressNo.ModeLineColor = Custom.ColorLineEntry.Red;
                    }
                    if (SelectObjProvince == null) {
                        PickerAddressProvince.ModeLineColor = Custom.ColorLineEntry.Red;
                    }
                    if (SelectObjAmphur == null) {
                        PickerAddressAmphur.ModeLineColor = Custom.ColorLineEntry.Red;
                    }
                    if (SelectObjDistrict == null) {
                        PickerAddressDistrict.ModeLineColor = Custom.ColorLineEntry.Red;
                    }
                    if (SelectObjZipCode == null) {
                        PickerAddressZipCode.ModeLineColor = Custom.ColorLineEntry.Red;
                    }
                    await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_RequiredValue, BrasaRex.Resources.RegisterResources.OK);
                }
            } catch (Exception) {

            }

            
        }
        /// <summary>
        /// Joins the non-blank parts with single spaces, ending with the zip code and no trailing
        /// space. For example, house "12/3", Moo "5", no building or alley, road "R", District "D",
        /// Amphur "A", province "P" and zip "10000" give "12/3 5 R D A P 10000". If the zip code is
        /// blank, the result ends with a space.
        /// </summary>
        private void GetFullAddress() {
            if (!TxtAddressNo.IsNullOrEmptyOrWhiteSpace()) {
                // This assignment starts FullAddress afresh; every later step appends. The house
                // number is required by the caller, so the address never keeps text from an
                // earlier tap.
                FullAddress = TxtAddressNo + " ";
            }
            if (!Moo.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + Moo + " ";
            }
            if (!Building.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + Building + " ";
            }
            if (!Soi.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + Soi + " ";
            }
            if (!Road.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + Road + " ";
            }
            if (!District.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + District + " ";
            }
            if (!Amphur.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + Amphur + " ";
            }
            if (!Province.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress = FullAddress + Province + " ";
            }
            // SelectObjZipCode is non-null here because btnFinish_Clicked checks it before calling
            // this method.
            if (!SelectObjZipCode.Zipcode.IsNullOrEmptyOrWhiteSpace()) {
                FullAddress += SelectObjZipCode.Zipcode;
            }
        }

        /// <summary>
        /// Keeps only Arabic digits, Thai digits, '-' and '/', then caps the text at 20 characters.
        /// For example, "12a/3" becomes "12/3". When the write-back reaches the entry and this
        /// handler runs again, the lengths match and nothing is reassigned.
        /// </summary>
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                var newText = new StringBuilder();
                foreach (var c in TxtAddressNo) {
                    switch (c) {
                        case char _ when (c >= '0' && c <= '9'):
                        case char _ when (c >= (char)3664 && c <= (char)3673): // decimal value of ๐ - ๙
                        case '-':
                        case '/':
                            newText.Append(c);
                            break;
                    }
                }
                string s = newText.ToString();

                // The write-back happens only when a character was removed, which ends the repeat
                // of TextChanged once the text is clean.
                if (TxtAddressNo.Length != s.Length)
                    TxtAddressNo = s;

                if (TxtAddressNo.Length > 20)
                    TxtAddressNo = TxtAddressNo.Remove(20);

                // UpdateDone runs after every edit because the house number is one of the required
                // fields.
                UpdateDone();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Digits only (Arabic or Thai), at most 2 characters. For example, "1a23" is filtered to
        /// "123" and then cut to "12". UpdateDone is not called, since Moo is optional.
        /// </summary>
        private void EntryAddressMoo_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                var newText = new StringBuilder();
                foreach (var c in TxtAddressMoo) {
                    switch (c) {
                        case char _ when (c >= '0' && c <= '9'):
                        case char _ when (c >= (char)3664 && c <= (char)3673): // decimal value of ๐ - ๙
                            newText.Append(c);
                            break;
                    }
                }
                string s = newText.ToString();

                if (TxtAddressMoo.Length != s.Length)
                    TxtAddressMoo = s;

                if (TxtAddressMoo.Length > 2)
                    TxtAddressMoo = TxtAddressMoo.Remove(2);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Characters outside the three listed ranges are dropped individually. A character inside
        /// them that CheckSpecial returns as non-whitespace stops the scan, so it and everything
        /// after it are cut off. The result is capped at 40 characters.
        /// </summary>
        private void EntryAddressBuilding_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                var newText = new StringBuilder();
                foreach (var c in TxtAddressBuilding) {
                    if ((c >= (char)3585 && c <= (char)3660) || // decimal value of ก - ์
                        (c >= (char)32 && c <= (char)122) ||     // decimal value of space - z
                        (c >= (char)3664 && c <= (char)3673)) {  // decimal value of ๐ - ๙
                        // CheckSpecial returns a space for characters in its list, and the space
                        // counts as whitespace here, so those characters are appended.
                        if (!CheckSpecial(c).ToString().IsNullOrEmptyOrWhiteSpace()) {
                            break;
                        }
                        newText.Append(c);
                    }
                }
                string s = newText.ToString();

                if (TxtAddressBuilding.Length != s.Length)
                    TxtAddressBuilding = s;

                if (TxtAddressBuilding.Length > 40)
                    TxtAddressBuilding = TxtAddressBuilding.Remove(40);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same filter and 40-character cap as the building field, applied to the alley text.
        /// </summary>
        private void EntryAddressAlley_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                var newText = new StringBuilder();
                foreach (var c in TxtAddressAlley) {
                    if ((c >= (char)3585 && c <= (char)3660) || // decimal value of ก - ์
                        (c >= (char)32 && c <= (char)122) ||     // decimal value of space - z
                        (c >= (char)3664 && c <= (char)3673)) {  // decimal value of ๐ - ๙
                        if (!CheckSpecial(c).ToString().IsNullOrEmptyOrWhiteSpace()) {
                            break;
                        }
                        newText.Append(c);
                    }
                }
                string s = newText.ToString();

                if (TxtAddressAlley.Length != s.Length)
                    TxtAddressAlley = s;

                if (TxtAddressAlley.Length > 40)
                    TxtAddressAlley = TxtAddressAlley.Remove(40);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same filter and 40-character cap as the building field, applied to the road text.
        /// </summary>
        private void EntryAddressRoad_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                var newText = new StringBuilder();
                foreach (var c in TxtAddressRoad) {
                    if ((c >= (char)3585 && c <= (char)3660) || // decimal value of ก - ์
                        (c >= (char)32 && c <= (char)122) ||     // decimal value of space - z
                        (c >= (char)3664 && c <= (char)3673)) {  // decimal value of ๐ - ๙
                        if (!CheckSpecial(c).ToString().IsNullOrEmptyOrWhiteSpace()) {
                            break;
                        }
                        newText.Append(c);
                    }
                }
                string s = newText.ToString();

                if (TxtAddressRoad.Length != s.Length)
                    TxtAddressRoad = s;

                if (TxtAddressRoad.Length > 40)
                    TxtAddressRoad = TxtAddressRoad.Remove(40);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Only indices above 0 update the stored string. Picking index 0 leaves the previous text
        /// in place, yet UpdateDone still runs.
        /// </summary>
        private void PickerAddressProvince_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e) {
            if (e.SelectedIndex > 0) {
                PickerProvince = e.SelectedItem.ToString();
            }
            UpdateDone();
        }
        private void PickerAddressAmphur_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e) {
            if (e.SelectedIndex > 0) {
                PickerAmphur = e.SelectedItem.ToString();
            }
            UpdateDone();
        }
        private void PickerAddressDistrict_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e) {
            if (e.SelectedIndex > 0) {
                PickerDistrict = e.SelectedItem.ToString();
            }
            UpdateDone();
        }
        private void PickerAddressZipCode_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e) {
            if (e.SelectedIndex > 0) {
                PickerZipCode = e.SelectedItem.ToString();
            }
            UpdateDone();
        }
        /// <summary>
        /// Returns a space when the character falls in any of the listed code ranges, and otherwise
        /// returns the character itself. The input is always one character, so the loop runs
        /// exactly once. Callers treat a non-whitespace result as a character that ends the
        /// accepted text.
        /// </summary>
        private char CheckSpecial(char userInput) {
            string any = userInput.ToString();
            var result = ' ';
            if (!string.IsNullOrEmpty(any)) {
                foreach (char b in any) {
                    int ascii = (char)b;
                    if ((ascii >= 32 && ascii <= 34) ||
                        (ascii >= 37 && ascii <= 47) ||
                        (ascii >= 58 && ascii <= 59) ||
                        ascii == 61 ||
                        (ascii >= 63 && ascii <= 64) ||
                        (ascii >= 48 && ascii <= 57) ||   // 0-9
                        (ascii >= 65 && ascii <= 93) ||   // A-Z  
                        (ascii >= 95 && ascii <= 122) ||  // a-z
                        (ascii >= 3585 && ascii <= 3674)) // thai
                    {
                        // After any is cleared, the check on it always succeeds, so a matching
                        // character always yields a space.
                        any = string.Empty;
                        if (any.IsNullOrEmptyOrWhiteSpace()) {
                            result = ' ';
                        }

                    } else {
                        result = b;
                    }
                }
            }
            return result;
        }
    }
}
