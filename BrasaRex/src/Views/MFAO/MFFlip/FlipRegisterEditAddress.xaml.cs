/*
 * Drives a page that edits one address chosen by an edit code. Four cascading pickers pick a
 * province, a DGLDistrictEntity, a DGLSubDistrictEntity and a zip code, and bound text properties
 * hold the house number, Moo, building, floor, alley and road. The constructor sets the title and
 * which fields show. OnAppearing fills the pickers once from
 * RegisterDetailModel.Current.ResponseDataAddressList and wires them so that a change at one level
 * resets every level below. TextChanged handlers strip disallowed characters and cap lengths as
 * the user types. On finish the page checks required fields and two line-length limits, builds a
 * display address in English or Thai, and sends the parts as an object array through
 * MessagingCenter before removing itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.DigitalLending;
using System.Threading.Tasks;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterEditAddress : ContentPage
    {
        /// <summary>
        /// Current selection of each cascading picker, resolved from the picked text. Null means
        /// nothing usable is picked, which disables the next picker and fails the required-field
        /// check on finish. SelectObjAmphur holds a DGLDistrictEntity and SelectObjDistrict holds a
        /// DGLSubDistrictEntity.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjAmphur { get; set; }
        private DGLSubDistrictEntity SelectObjDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }
        /// <summary>
        /// Backing fields for the bound TxtAddress* properties below.
        /// </summary>
        private string _txtAddressTitle;
        private string _txtAddressNo;
        private string _txtAddressMoo;
        private string _txtAddressBuilding;
        private string _txtAddressFloor;
        private string _txtAddressAlley;
        private string _txtAddressRoad;
        /// <summary>
        /// Display pieces built in btnFinish_Clicked and joined by GetFullAddress; each one is
        /// assigned only when its source is non-blank.
        /// </summary>
        private string FullAddress;
        private string Moo;
        private string Building;
        private string Floor;
        private string Soi;
        private string Road;
        private string District;
        private string Amphur;
        private string Province;
        /// <summary>
        /// Thai prefixes used for the sub-district and district pieces in Thai mode.
        /// btnFinish_Clicked swaps both when the province's English name is Bangkok and sets them
        /// back otherwise.
        /// </summary>
        private string SubDistrictTextTH = "ตำบล";
        private string DistrictTextTH = "อำเภอ";

        /// <summary>
        /// Each setter raises OnPropertyChanged with its own name. Because BindingContext is this
        /// page, bindings see programmatic changes too, such as the trimming done in the
        /// TextChanged handlers.
        /// </summary>
        public string TxtAddressTitle
        {
            get
            {
                return _txtAddressTitle;
            }
            set
            {
                _txtAddressTitle = value;
                OnPropertyChanged("TxtAddressTitle");
            }
        }
        public string TxtAddressNo
        {
            get
            {
                return _txtAddressNo;
            }
            set
            {
                _txtAddressNo = value;
                OnPropertyChanged("TxtAddressNo");
            }
        }
        public string TxtAddressMoo
        {
            get
            {
                return _txtAddressMoo;
            }
            set
            {
                _txtAddressMoo = value;
                OnPropertyChanged("TxtAddressMoo");
            }
        }
        public string TxtAddressBuilding
        {
            get
            {
                return _txtAddressBuilding;
            }
            set
            {
                _txtAddressBuilding = value;
                OnPropertyChanged("TxtAddressBuilding");
            }
        }
        public string TxtAddressFloor
        {
            get
            {
                return _txtAddressFloor;
            }
            set
            {
                _txtAddressFloor = value;
                OnPropertyChanged("TxtAddressFloor");
            }
        }
        public string TxtAddressAlley
        {
            get
            {
                return _txtAddressAlley;
            }
            set
            {
                _txtAddressAlley = value;
                OnPropertyChanged("TxtAddressAlley");
            }
        }
        public string TxtAddressRoad
        {
            get
            {
                return _txtAddressRoad;
            }
            set
            {
                _txtAddressRoad = value;
                OnPropertyChanged("TxtAddressRoad");
            }
        }

        /// <summary>
        /// Limits picker filling and handler wiring to the first appearance of this instance.
        /// Running the setup again would attach a second set of SelectedIndexChanged handlers.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Payload sent through MessagingCenter; its layout depends on EditCode, as built in
        /// btnFinish_Clicked.
        /// </summary>
        private object[] resultObj;
        public int EditCode; // 1: current, 2: work, 3: other, 4: benefit
        public string EditAddress;

        /// <summary>
        /// editcode picks the title and which optional fields show. A value outside 1–4 leaves
        /// TxtAddressTitle null and is later handled like any code other than 4.
        /// </summary>
        public FlipRegisterEditAddress(int editcode)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            EditCode = editcode;

            // Floor is hidden by default and shown again only for code 4, which also hides the
            // STBuilding block.
            lblFloor.IsVisible = false;
            EntryAddressFloor.IsVisible = false;

            //1) ตำแหน่งปัจจุบัน
            if (EditCode == 1)
            {
                TxtAddressTitle = MFAOResources.txtTitleEditCurrentAddress;
            }
            //2) ตำแหน่งที่ทำงาน
            if (EditCode == 2)
            {
                TxtAddressTitle = MFAOResources.txtTitleEditWorkAddress;
            }
            //3) อื่นๆ
            if (EditCode == 3)
            {
                TxtAddressTitle = MFAOResources.txtTitleEditOtherAddress;

            }
            //4) ผู้รับผลประโยชน์
            if (EditCode == 4)
            {
                TxtAddressTitle = MFAOResources.txtTitleEditBenefitAddress;
                STBuilding.IsVisible = false;
            }
            if (EditCode == 4)
            {
                lblFloor.IsVisible = true;
                EntryAddressFloor.IsVisible = true;
            }
            // Bindings in the XAML resolve against this page's own properties, such as
            // TxtAddressTitle set above.
            BindingContext = this;
        }

        /// <summary>
        /// Runs on every appearance, for example when returning from a pushed page. Any exception
        /// here is swallowed.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (!_loaded)
                {
                    // The setup is queued on a worker thread, but SetLayoutInitial posts all UI
                    // work back to the main thread. _loaded is set at once, so a quick second
                    // appearance does not start a second setup.
                    Task.Run(SetLayoutInitial);
                    _loaded = true;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Posts the picker setup to the main thread and returns an already completed task.
        /// Completion of that task therefore does not mean the pickers are ready.
        /// </summary>
        private Task SetLayoutInitial()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // On an error result the dialog is shown and no picker is filled or wired. Every
                // selection then stays null, and pressing finish marks all four pickers red.
                if (RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }
                SelectObjProvince = null;
                // Each level follows the same pattern: clear its selection, fill the picker from
                // its parent entity, then attach a handler that resolves the picked text to an
                // entity and refills every level below.
                Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                PickerAddressProvince.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                {
                    string _selectedItem = "";
                    try
                    {
                        Picker _sender = sender as Picker;
                        // An index of -1 or out of range gives an empty name. The trimmed text is
                        // then matched by name against the parent's list.
                        _selectedItem = _sender.SelectedIndex > -1 && _sender.SelectedIndex < _sender.Items.Count ? Helper.Trim(_sender.Items[_sender.SelectedIndex]) : "";
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, _selectedItem, false);
                    }
                    catch (Exception ex) { }
                    finally
                    {
                        // The finally block runs even if the lookup threw, so the label and lower
                        // pickers are always refreshed from whatever SelectObjProvince now holds.
                        PickerAddressProvince.lblDisplayData.Text = _selectedItem;
                        Helper.LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                        PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                        // A lower picker is enabled only when the level above it resolved to an
                        // entity.
                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;
                    }
                };

                SelectObjAmphur = null;
                Helper.LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                // Same pattern one level down: resolves SelectObjAmphur within SelectObjProvince
                // and refreshes only the sub-district and zip pickers.
                PickerAddressAmphur.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                {
                    string _selectedItem = "";
                    try
                    {
                        Picker _sender = sender as Picker;
                        _selectedItem = _sender.SelectedIndex > -1 && _sender.SelectedIndex < _sender.Items.Count ? Helper.Trim(_sender.Items[_sender.SelectedIndex]) : "";
                        SelectObjAmphur = Helper.GetDistrict(SelectObjProvince, _selectedItem, false);
                    }
                    catch (Exception ex) { }
                    finally
                    {
                        PickerAddressAmphur.lblDisplayData.Text = _selectedItem;
                        Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;
                    }
                };

                SelectObjDistrict = null;
                Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                // Resolves SelectObjDistrict within SelectObjAmphur and refreshes only the zip
                // picker.
                PickerAddressDistrict.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                {
                    string _selectedItem = "";
                    try
                    {
                        Picker _sender = sender as Picker;
                        _selectedItem = _sender.SelectedIndex > -1 && _sender.SelectedIndex < _sender.Items.Count ? Helper.Trim(_sender.Items[_sender.SelectedIndex]) : "";
                        SelectObjDistrict = Helper.GetSubDistrict(SelectObjAmphur, _selectedItem, false);
                    }
                    catch (Exception ex) { }
                    finally
                    {
                        PickerAddressDistrict.lblDisplayData.Text = _selectedItem;
                        Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;
                    }
                };

                SelectObjZipCode = null;
                Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                // Last level: resolves SelectObjZipCode and updates its label, with nothing below
                // to refresh.
                PickerAddressZipCode.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                {
                    string _selectedItem = "";
                    try
                    {
                        Picker _sender = sender as Picker;
                        _selectedItem = _sender.SelectedIndex > -1 && _sender.SelectedIndex < _sender.Items.Count ? Helper.Trim(_sender.Items[_sender.SelectedIndex]) : "";
                        SelectObjZipCode = Helper.GetZipCode(SelectObjDistrict, _selectedItem, false);
                    }
                    catch (Exception ex) { }
                    finally
                    {
                        PickerAddressZipCode.lblDisplayData.Text = _selectedItem;
                        PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                        PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                        PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;
                    }
                };

                // *** Default Set Index 0 ***
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                // These run only after all four handlers are attached, so the cascade can pass
                // through every level. Setting the province index may already reset the lower
                // pickers; these lines set the lower indexes again.
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                // The final enabled state reflects whatever selections the cascade produced.
                PickerAddressAmphur.IsEnabled = SelectObjProvince != null ? true : false;
                PickerAddressDistrict.IsEnabled = SelectObjAmphur != null ? true : false;
                PickerAddressZipCode.IsEnabled = SelectObjDistrict != null ? true : false;
            });
            // Returned at once; the posted lambda runs later on the main thread.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Leaves the page without sending any MessagingCenter message.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Validates the input, builds the localized display address, then sends the raw parts to
        /// whichever page subscribes to the message. All exceptions are swallowed, so a failure
        /// leaves the page open with no alert.
        /// </summary>
        private async void btnFinish_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // GetMaxRMAddress returns true when both joined lines are within their limits, so
                // this flag is true for acceptable lengths.
                bool isFlagExceedLength = GetMaxRMAddress();
                // The non-short-circuit & evaluates every check; none has side effects, so the
                // result equals &&. The house number and all four picker selections are required,
                // while Moo, building, floor, alley and road are optional.
                if ((!TxtAddressNo.IsNullOrEmptyOrWhiteSpace() & SelectObjDistrict != null & SelectObjAmphur != null
                     & SelectObjProvince != null & SelectObjZipCode != null) & isFlagExceedLength)
                {
                    if (!string.IsNullOrWhiteSpace(TxtAddressMoo))
                    {
                        // Each optional piece gets a label chosen by Helper.IsEngLanguage. For
                        // example, Moo "3" gives "Moo 3" in English.
                        Moo = Helper.IsEngLanguage ? "Moo " + TxtAddressMoo : "หมู่ " + TxtAddressMoo;
                    }

                    if (!string.IsNullOrWhiteSpace(TxtAddressBuilding))
                    {
                        Building = Helper.IsEngLanguage ? "Building/Village " + TxtAddressBuilding : "อาคาร/หมู่บ้าน " + TxtAddressBuilding;
                    }

                    if (!string.IsNullOrWhiteSpace(TxtAddressFloor))
                    {
                        Floor = Helper.IsEngLanguage ? "Floor " + TxtAddressFloor : "ชั้น " + TxtAddressFloor;
                    }

                    if (!string.IsNullOrWhiteSpace(TxtAddressAlley))
                    {
                        Soi = Helper.IsEngLanguage ? "Soi " + TxtAddressAlley : "ซอย " + TxtAddressAlley;
                    }

                    if (!string.IsNullOrWhiteSpace(TxtAddressRoad))
                    {
                        Road = Helper.IsEngLanguage ? "Road " + TxtAddressRoad : "ถนน " + TxtAddressRoad;
                    }

                    // The Thai prefixes are chosen here, before the sub-district and district
                    // pieces below use them.
                    if (!string.IsNullOrWhiteSpace(SelectObjProvince.NameEn) || !string.IsNullOrWhiteSpace(SelectObjProvince.NameTh))
                    {
                        // NameEn is read here even when only NameTh passed the check above; a
                        // missing NameEn is not Bangkok.
                        if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                        {
                            SubDistrictTextTH = "แขวง";
                            DistrictTextTH = "เขต";
                        }
                        else
                        {
                            SubDistrictTextTH = "ตำบล";
                            DistrictTextTH = "อำเภอ";
                        }

                        // English uses NameEn and Thai uses NameTh, whichever of the two names
                        // passed the check above.
                        Province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                    }

                    // District holds the piece built from SelectObjDistrict, labeled SubDistrict
                    // in English. Amphur holds the piece from SelectObjAmphur, labeled District.
                    if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                    {
                        District = Helper.IsEngLanguage ? "SubDistrict " + SelectObjDistrict.NameEn : SubDistrictTextTH + " " + SelectObjDistrict.NameTh;
                    }

                    if (!string.IsNullOrEmpty(SelectObjAmphur.NameEn) || !string.IsNullOrEmpty(SelectObjAmphur.NameTh))
                    {
                        Amphur = Helper.IsEngLanguage ? "District " + SelectObjAmphur.NameEn : DistrictTextTH + " " + SelectObjAmphur.NameTh;
                    }

                    // This must run after every piece above is set.
                    GetFullAddress();

                    // Code 4 inserts TxtAddressFloor at index 4, giving 13 items, and every later
                    // item sits one index higher than in the 12-item array used for other codes.
                    // For example, FullAddress is at index 11 for code 4 and 10 otherwise, and
                    // ProvinceId is at 12 versus 11. The names sent are always the Thai names,
                    // whatever the UI language.
                    if (EditCode == 4)
                    {
                        resultObj = new object[] { EditCode, TxtAddressNo, TxtAddressMoo, TxtAddressBuilding, TxtAddressFloor,
                                                    TxtAddressAlley, TxtAddressRoad, SelectObjAmphur.NameTh, SelectObjDistrict.NameTh,
                                                    SelectObjProvince.NameTh, SelectObjZipCode.Zipcode, FullAddress, SelectObjProvince.ProvinceId };
                    }
                    else
                    {
                        resultObj = new object[] { EditCode, TxtAddressNo, TxtAddressMoo, TxtAddressBuilding, TxtAddressAlley,
                                                    TxtAddressRoad, SelectObjAmphur.NameTh, SelectObjDistrict.NameTh,
                                                    SelectObjProvince.NameTh, SelectObjZipCode.Zipcode, FullAddress, SelectObjProvince.ProvinceId };
                    }
                    // Codes other than 4 are sent under "address-edit-address" and code 4 under
                    // "benefit-edit-address". The sender is cast to object, so subscribers must
                    // register with object as the sender type. In both cases the page removes
                    // itself from the stack instead of popping.
                    if (EditCode != 4)
                    {
                        MessagingCenter.Send((object)this, "address-edit-address", resultObj);
                        Navigation.RemovePage(this);
                    }
                    if (EditCode == 4)
                    {
                        MessagingCenter.Send((object)this, "benefit-edit-address", resultObj);
                        Navigation.RemovePage(this);
                    }
                }
                else
                {
                    // Required fields take precedence: when any is missing, only those are marked
                    // red and the length error is not shown, even if it also applies.
                    if (TxtAddressNo.IsNullOrEmptyOrWhiteSpace() || SelectObjDistrict == null || SelectObjAmphur == null
                     || SelectObjProvince == null || SelectObjZipCode == null)
                    {
                        if (TxtAddressNo.IsNullOrEmptyOrWhiteSpace())
                        {
                            EntryAddressNo.ModeLineColor = ColorLineEntry.Red;
                        }

                        if (SelectObjProvince == null)
                        {
                            PickerAddressProvince.ModeLineColor = ColorLineEntry.Red;
                        }

                        if (SelectObjAmphur == null)
                        {
                            PickerAddressAmphur.ModeLineColor = ColorLineEntry.Red;
                        }

                        if (SelectObjDistrict == null)
                        {
                            PickerAddressDistrict.ModeLineColor = ColorLineEntry.Red;
                        }

                        if (SelectObjZipCode == null)
                        {
                            PickerAddressZipCode.ModeLineColor = ColorLineEntry.Red;
                        }

                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return;
                    }
                    else if (!isFlagExceedLength)
                    {
                        // Reached only when every required value is present but a joined line is
                        // too long.
                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.error_length_custMod, RegisterResources.OK);
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Checks two lines. House number, Moo and building are joined with no separator and must
        /// total at most 33 characters; alley and road are joined and must total at most 34. Floor
        /// is not counted. Example: No "12/3" (4) + Moo "5" (1) + a 28-character building gives 33
        /// and passes, while one more character fails. Alley and road both at their 24-character
        /// caps give 48 and fail.
        /// </summary>
        private bool GetMaxRMAddress()
        {
            string RoomNo = "";
            string LeftAddressLine = "";
            bool isFlag = false;
            //1st Line
            if (!TxtAddressNo.IsNullOrEmptyOrWhiteSpace())
                RoomNo = TxtAddressNo;
            if (!TxtAddressMoo.IsNullOrEmptyOrWhiteSpace())
                RoomNo = RoomNo + TxtAddressMoo;
            if (!TxtAddressBuilding.IsNullOrEmptyOrWhiteSpace())
                RoomNo = RoomNo + TxtAddressBuilding;
            //End of 1st Line

            //2nd Line
            if (!TxtAddressAlley.IsNullOrEmptyOrWhiteSpace())
                LeftAddressLine = TxtAddressAlley;
            if (!TxtAddressRoad.IsNullOrEmptyOrWhiteSpace())
                LeftAddressLine = LeftAddressLine + TxtAddressRoad;

            //End of 2nd Line
            if (RoomNo.Length <= 33 && LeftAddressLine.Length <= 34)
                isFlag = true;

            return isFlag;
        }

        /// <summary>
        /// Rebuilds FullAddress from scratch. On the finish path the house number is never blank,
        /// so the first assignment replaces any earlier value. Pieces are joined by single spaces
        /// in a fixed order ending with the zip code, e.g. in English "99/1 Moo 3 Road Main
        /// SubDistrict A District B Province C 12345".
        /// </summary>
        private void GetFullAddress()
        {
            if (!TxtAddressNo.IsNullOrEmptyOrWhiteSpace())
                FullAddress = TxtAddressNo + " ";
            if (!Moo.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Moo + " ";
            if (!Building.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Building + " ";
            if (!Floor.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Floor + " ";
            if (!Soi.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Soi + " ";
            if (!Road.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Road + " ";
            if (!District.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + District + " ";
            if (!Amphur.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Amphur + " ";
            if (!Province.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + Province + " ";
            // SelectObjZipCode is non-null here because the finish path checked it before calling.
            if (!SelectObjZipCode.Zipcode.IsNullOrEmptyOrWhiteSpace())
                FullAddress = FullAddress + SelectObjZipCode.Zipcode;
        }
        /// <summary>
        /// Like the other TextChanged handlers, this reads the property rather than the event's new
        /// text, filters it, and writes back only if something was removed. If that write raises
        /// TextChanged again, the next pass finds nothing to remove and stops. A null property
        /// makes the loop throw, and the catch ignores it.
        /// </summary>
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var strBuilder = new StringBuilder();
                foreach (var c in TxtAddressNo)
                {
                    // Keeps digits, '-' and '/'; e.g. "12a/3-b" becomes "12/3-". The result is
                    // then cut to 15 characters.
                    if ((c >= '0' && c <= '9') || (c == '-' || c == '/'))
                        strBuilder.Append(c);
                }
                string cleanInput = strBuilder.ToString();

                if (TxtAddressNo.Length != cleanInput.Length)
                {
                    TxtAddressNo = cleanInput;
                }

                if (TxtAddressNo.Length > 15)
                    TxtAddressNo = TxtAddressNo.Remove(15);
            }
            catch (Exception ex) { }
        }
        private void EntryAddressMoo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var strBuilder = new StringBuilder();
                foreach (var c in TxtAddressMoo)
                {
                    // Digits only, at most 2. For example, "1a23" filters to "123" and is cut to
                    // "12" in the same call.
                    if ((c >= '0' && c <= '9'))
                        strBuilder.Append(c);
                }
                string cleanInput = strBuilder.ToString();

                if (TxtAddressMoo.Length != cleanInput.Length)
                {
                    TxtAddressMoo = cleanInput;
                }

                if (TxtAddressMoo.Length > 2)
                    TxtAddressMoo = TxtAddressMoo.Remove(2);
            }
            catch (Exception ex) { }
        }
        private void EntryAddressBuilding_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var strBuilder = new StringBuilder();
                foreach (var c in TxtAddressBuilding)
                {
                    // Keeps characters with codes 3585–3660 or 32–122. The second range covers
                    // space, digits, Latin letters and common punctuation, but drops '{', '|',
                    // '}', '~' and anything above 122 that falls outside the first range.
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        strBuilder.Append(c);
                }
                string cleanInput = strBuilder.ToString();

                if (TxtAddressBuilding.Length != cleanInput.Length)
                {
                    TxtAddressBuilding = cleanInput;
                }
                // Capped at 39 characters; combined with No and Moo, the 33-character first-line
                // check in GetMaxRMAddress can still fail.
                if (TxtAddressBuilding.Length > 39)
                    TxtAddressBuilding = TxtAddressBuilding.Remove(39);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Same filter as building, capped at 24. Alley and road share the 34-character second-line
        /// limit.
        /// </summary>
        private void EntryAddressAlley_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var strBuilder = new StringBuilder();
                foreach (var c in TxtAddressAlley)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        strBuilder.Append(c);
                }
                string cleanInput = strBuilder.ToString();

                if (TxtAddressAlley.Length != cleanInput.Length)
                {
                    TxtAddressAlley = cleanInput;
                }
                if (TxtAddressAlley.Length > 24)
                    TxtAddressAlley = TxtAddressAlley.Remove(24);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Same filter, capped at 24.
        /// </summary>
        private void EntryAddressRoad_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var strBuilder = new StringBuilder();
                foreach (var c in TxtAddressRoad)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        strBuilder.Append(c);
                }
                string cleanInput = strBuilder.ToString();

                if (TxtAddressRoad.Length != cleanInput.Length)
                {
                    TxtAddressRoad = cleanInput;
                }
                if (TxtAddressRoad.Length > 24)
                    TxtAddressRoad = TxtAddressRoad.Remove(24);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Same filter, capped at 20. Floor is not part of the length check in GetMaxRMAddress.
        /// </summary>
        private void EntryAddressFloor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var strBuilder = new StringBuilder();
                foreach (var c in TxtAddressFloor)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        strBuilder.Append(c);
                }
                string cleanInput = strBuilder.ToString();

                if (TxtAddressFloor.Length != cleanInput.Length)
                {
                    TxtAddressFloor = cleanInput;
                }

                if (TxtAddressFloor.Length > 20)
                    TxtAddressFloor = TxtAddressFloor.Remove(20);
            }
            catch (Exception ex) { }
        }
    }
}
