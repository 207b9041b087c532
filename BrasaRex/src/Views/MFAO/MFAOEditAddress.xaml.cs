/*
 * Lets the user edit one address and publishes the result through MessagingCenter. The constructor
 * uses an edit code (1–4) to choose the title and which fields are visible. On the first
 * appearance, SetLayoutInitial fills four cascading pickers from
 * RegisterDetailModel.Current.ResponseDataAddressList: province, the DGLDistrictEntity level, the
 * DGLSubDistrictEntity level and zip code. Each picker is wired so that a change reloads every
 * picker below it. TextChanged handlers filter and cap the free-text fields as the user types.
 * btnFinish_Clicked validates the required parts, builds labels in the current language, has
 * GetFullAddress join them into FullAddress, and sends an object array before removing the page.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;
using Plugin.Permissions.Abstractions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using BrasaRex.Views.Controls;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using ExtendedNativeViews;
using MFAO;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOEditAddress : ContentPage
    {
        #region INotifyChanged

        /// <summary>
        /// Backing fields for the bound Txt properties below; each setter raises PropertyChanged so
        /// the page, which is its own BindingContext, refreshes the controls bound to it.
        /// </summary>
        private string _txtAddressTitle;
        private string _txtAddressNo;
        private string _txtAddressMoo;
        private string _txtAddressBuilding;
        private string _txtAddressFloor;
        private string _txtAddressAlley;
        private string _txtAddressRoad;
        /// <summary>
        /// FullAddress and the fields down to Province hold the prefixed pieces that
        /// btnFinish_Clicked builds (for example "Moo 5" in English) and that GetFullAddress joins.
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
        /// Makes OnAppearing set up the pickers only once; a second appearance would otherwise
        /// attach a second set of SelectedIndexChanged handlers and reset the selections.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Payload that btnFinish_Clicked sends through MessagingCenter; its layout depends on
        /// EditCode.
        /// </summary>
        private object[] resultObj;

        /// <summary>
        /// Values 1–4 choose the title in the constructor; 4 also switches to the floor field, the
        /// longer resultObj layout and the "benefit-edit-address" message.
        /// </summary>
        public int EditCode = 0;
        public string EditAddress;
        /// <summary>
        /// Current picker selections, each null until its picker resolves a match. SelectObjAmphur
        /// holds the DGLDistrictEntity level and SelectObjDistrict the DGLSubDistrictEntity level.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjAmphur { get; set; }
        private DGLSubDistrictEntity SelectObjDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }

        public string TxtAddressTitle
        {
            get
            {
                return _txtAddressTitle;
            }

            set
            {
                _txtAddressTitle = value;
                OnPropertyChanged();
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
                OnPropertyChanged();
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
                OnPropertyChanged();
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
                OnPropertyChanged();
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
                OnPropertyChanged();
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
                OnPropertyChanged();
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
                OnPropertyChanged();
            }
        }
        #endregion
        #region PrivateVariables
        /// <summary>
        /// Thai prefixes for the sub-district and district levels. btnFinish_Clicked switches both
        /// to another pair when the province's English name is Bangkok, and back to these
        /// otherwise, before building District and Amphur.
        /// </summary>
        private string SubDistrictTextTH = "ตำบล";
        private string DistrictTextTH = "อำเภอ";
        #endregion
        /// <summary>
        /// The floor controls start hidden and only code 4 shows them, while also hiding
        /// STBuilding; any code outside 1–4 leaves TxtAddressTitle null.
        /// </summary>
        public MFAOEditAddress(int editcode)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            EditCode = editcode;
            lblFloor.IsVisible = false;
            EntryAddressFloor.IsVisible = false;
            if (EditCode == 1) { TxtAddressTitle = BrasaRex.Resources.MFAOResources.txtTitleEditCurrentAddress; }
            if (EditCode == 2) { TxtAddressTitle = BrasaRex.Resources.MFAOResources.txtTitleEditWorkAddress; }
            if (EditCode == 3) { TxtAddressTitle = BrasaRex.Resources.MFAOResources.txtTitleEditOtherAddress; }
            if (EditCode == 4) { TxtAddressTitle = BrasaRex.Resources.MFAOResources.txtTitleEditBenefitAddress; STBuilding.IsVisible = false; }
            if (EditCode == 4) { lblFloor.IsVisible = true; EntryAddressFloor.IsVisible = true; }
            // Binding the page to itself makes the Txt properties the binding source for its
            // controls.
            this.BindingContext = this;
        }

        /// <summary>
        /// Runs the picker setup only on the first appearance. SetLayoutInitial is started through
        /// Task.Run but immediately posts its work back to the UI thread, so OnAppearing returns
        /// before the pickers are filled. Exceptions here are swallowed.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (!_loaded)
                {
                    Task.Run(SetLayoutInitial);
                    _loaded = true;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Always returns a completed task, because the real work is queued with
        /// BeginInvokeOnMainThread and runs later, so awaiting it does not mean the pickers are
        /// ready. If the address list response is an error, an error dialog is shown and no picker
        /// is loaded or wired.
        /// </summary>
        private Task SetLayoutInitial()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (RegisterDetailModel.Current.ResponseDataAddressList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, RegisterDetailModel.Current.ResponseDataAddressList);
                    return;
                }

                #region Picker Province.
                // Each region clears its selection, loads its picker from the parent selection
                // (still null at this point), and then attaches the change handler.
                SelectObjProvince = null;
				Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
                // On a province change, this resolves the chosen text to a province, then in
                // finally reloads every lower picker and selects index 0 on each. The finally
                // block runs even when the lookup throws, so the label and the child pickers
                // follow whatever selectedItem reached ("" on failure).
                PickerAddressProvince.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) => {
                    string selectedItem = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        // Covers -1 (no selection) and an index past the end of Items; either case
                        // yields "", which is then passed to the lookup.
                        selectedItem = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
						SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, selectedItem,false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        PickerAddressProvince.lblDisplayData.Text = selectedItem;
						// Reloading uses the parent's current selection. Setting SelectedIndex to
						// 0 afterwards raises the child's SelectedIndexChanged when the index
						// actually changes, which updates SelectObjAmphur and cascades further
						// down. The sub-district and zip reloads that follow therefore use
						// whatever the cascade has set by then.
						Helper.LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                        PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
						Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
						Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

						// Each lower picker is enabled only while its parent selection is
						// non-null, so a province lookup with no match leaves the next picker
						// disabled.
						PickerAddressAmphur.IsEnabled = (SelectObjProvince != null);
						PickerAddressDistrict.IsEnabled = (SelectObjAmphur != null);
						PickerAddressZipCode.IsEnabled = (SelectObjDistrict != null);
                    }
                });
                #endregion Picker Province.
                #region Picker District.
                SelectObjAmphur = null;
				Helper.LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                // On a district-level change, this looks the text up within SelectObjProvince,
                // then reloads the sub-district and zip pickers the same way the province handler
                // does.
                PickerAddressAmphur.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) => {
                    string selectedItem = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        selectedItem = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
						SelectObjAmphur = Helper.GetDistrict(SelectObjProvince,selectedItem,false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        PickerAddressAmphur.lblDisplayData.Text = selectedItem;
						Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                        PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
						Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

						PickerAddressAmphur.IsEnabled = (SelectObjProvince != null);
						PickerAddressDistrict.IsEnabled = (SelectObjAmphur != null);
						PickerAddressZipCode.IsEnabled = (SelectObjDistrict != null);
                    }
                });
                #endregion Picker District.
                #region Picker SubDistrict.
                SelectObjDistrict = null;
				Helper.LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                // On a sub-district change, this looks the text up within SelectObjAmphur and
                // reloads only the zip picker.
                PickerAddressDistrict.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) => {
                    string selectedItem = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        selectedItem = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
						SelectObjDistrict = Helper.GetSubDistrict(SelectObjAmphur,selectedItem,false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        PickerAddressDistrict.lblDisplayData.Text = selectedItem;
						Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                        PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

						PickerAddressAmphur.IsEnabled = (SelectObjProvince != null);
						PickerAddressDistrict.IsEnabled = (SelectObjAmphur != null);
						PickerAddressZipCode.IsEnabled = (SelectObjDistrict != null);
                    }
                });
                #endregion Picker SubDistrict.
                #region Picker ZipCode.
                SelectObjZipCode = null;
				Helper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                // The end of the chain: it only resolves SelectObjZipCode, which btnFinish_Clicked
                // requires, and refreshes the enabled states.
                PickerAddressZipCode.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) => {
                    string selectedItem = "";
                    try
                    {
                        Picker picker = sender as Picker;
                        selectedItem = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
						SelectObjZipCode = Helper.GetZipCode(SelectObjDistrict,selectedItem,false);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        PickerAddressZipCode.lblDisplayData.Text = selectedItem;

						PickerAddressAmphur.IsEnabled = (SelectObjProvince != null);
						PickerAddressDistrict.IsEnabled = (SelectObjAmphur != null);
						PickerAddressZipCode.IsEnabled = (SelectObjDistrict != null);
                    }
                });
                #endregion Picker ZipCode.

                // Runs after all four handlers are attached, so selecting index 0 here drives the
                // cascade from the top and makes each picker's first entry the default; each
                // assignment fires its handler only if it changes that picker's index.
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

				// Sets the enabled states again for the case where no handler fired, for example
				// when an index was already 0.
				PickerAddressAmphur.IsEnabled = (SelectObjProvince != null);
				PickerAddressDistrict.IsEnabled = (SelectObjAmphur != null);
				PickerAddressZipCode.IsEnabled = (SelectObjDistrict != null);
            });
            return Task.FromResult(true);
        }

        /// <summary>
        /// Leaves without sending any message, so listeners keep the address they had.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Saves only when the house number and all four picker selections are present; otherwise
        /// it colours each missing control red and shows the required-value alert. Any exception is
        /// swallowed, which leaves the page open.
        /// </summary>
        private async void btnFinish_Clicked(object sender, EventArgs e) 
        {
            // Address collects house number, moo, building and floor, and Address1 collects alley
            // and road. Both are raw concatenations without prefixes or spaces, used only for the
            // length limits further down.
            string Address = "";
            string Address1 = "";

            try
            {
                if (!TxtAddressNo.IsNullOrEmptyOrWhiteSpace() && SelectObjDistrict != null && SelectObjAmphur != null && SelectObjProvince != null && SelectObjZipCode != null)
                {
                    Address = TxtAddressNo;
                    // Clears the optional labels so that a field emptied since the last tap drops
                    // out of FullAddress.
                    Moo = Building = Floor = Soi = Road = null;

                    if (!String.IsNullOrWhiteSpace(TxtAddressMoo))
                    {
                        // Each optional label gets an English or Thai prefix, chosen by
                        // Helper.IsEngLanguage at save time.
                        Moo = (Helper.IsEngLanguage) ? "Moo " + TxtAddressMoo : "หมู่ " + TxtAddressMoo;
                        Address += TxtAddressMoo;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressBuilding))
                    {
                        Building = (Helper.IsEngLanguage) ? "Building/Village " + TxtAddressBuilding : "อาคาร/หมู่บ้าน " + TxtAddressBuilding;
                        Address += TxtAddressBuilding;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressFloor))
                    {
                        Floor = (Helper.IsEngLanguage) ? "Floor " + TxtAddressFloor : "ชั้น " + TxtAddressFloor; 
                        Address += TxtAddressFloor;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressAlley))
                    {
                        Soi = (Helper.IsEngLanguage) ? "Soi " + TxtAddressAlley : "ซอย " + TxtAddressAlley; 
                        Address1 += TxtAddressAlley;
                    }
                    if (!String.IsNullOrWhiteSpace(TxtAddressRoad))
                    {
                        Road = (Helper.IsEngLanguage) ? "Road " + TxtAddressRoad : "ถนน " + TxtAddressRoad; 
                        Address1 += TxtAddressRoad;
                    }
                    // The Bangkok test compares only NameEn, lower-cased, so a null NameEn selects
                    // the default prefix pair even when NameTh is set.
                    if (!string.IsNullOrWhiteSpace(SelectObjProvince.NameEn) || !string.IsNullOrWhiteSpace(SelectObjProvince.NameTh))
                    {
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
                        Province = (Helper.IsEngLanguage) ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                    }
                    if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                    {
                        // District is built from SelectObjDistrict (the DGLSubDistrictEntity) with
                        // the sub-district prefix, and Amphur below is built from SelectObjAmphur
                        // (the DGLDistrictEntity) with the district prefix.
                        District = (Helper.IsEngLanguage) ? "SubDistrict " + SelectObjDistrict.NameEn : SubDistrictTextTH + " " + SelectObjDistrict.NameTh;
                    }
                    if (!string.IsNullOrEmpty(SelectObjAmphur.NameEn) || !string.IsNullOrEmpty(SelectObjAmphur.NameTh))
                    {
                        Amphur = (Helper.IsEngLanguage) ? "District " + SelectObjAmphur.NameEn : DistrictTextTH + " " + SelectObjAmphur.NameTh;
                    }
                    // Length limits on the raw concatenations: house number "12/3" (4) plus moo
                    // "5" (1) plus a 30-character building name gives 35 > 33, so the alert shows
                    // and nothing is sent. Prefixes and picker names do not count.
                    if (Address.Length > 33)
                    {
                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.error_length_custMod, RegisterResources.OK);
                        return;
                    }
                    if(Address1.Length > 34)
                    {
                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.error_length_custMod, RegisterResources.OK);
                        return;
                    }

                    // Must run after the labels above are set, because it reads Moo through
                    // Province and SelectObjZipCode.
                    GetFullAddress();
                    // Code 4 inserts TxtAddressFloor after the building, giving 13 elements
                    // instead of 12, so every later element shifts by one and receivers must index
                    // by position according to the message name. Picker values are sent as Thai
                    // names plus the province id.
                    if(EditCode == 4)
                    {
                        this.resultObj = new object[] { EditCode, TxtAddressNo, TxtAddressMoo, TxtAddressBuilding, TxtAddressFloor, TxtAddressAlley, TxtAddressRoad, SelectObjAmphur.NameTh, SelectObjDistrict.NameTh,
                        SelectObjProvince.NameTh, SelectObjZipCode.Zipcode, FullAddress, SelectObjProvince.ProvinceId };
                    }
                    else
                    {
                        this.resultObj = new object[] { EditCode, TxtAddressNo, TxtAddressMoo, TxtAddressBuilding, TxtAddressAlley, TxtAddressRoad, SelectObjAmphur.NameTh, SelectObjDistrict.NameTh,
                        SelectObjProvince.NameTh, SelectObjZipCode.Zipcode, FullAddress, SelectObjProvince.ProvinceId };
                    }

                    // Code 4 is published as "benefit-edit-address" and every other code as
                    // "address-edit-address"; right after sending, the page removes itself from
                    // the navigation stack.
                    if (EditCode != 4)
                    {
                        MessagingCenter.Send<object, object[]>(this, "address-edit-address", this.resultObj);

                        Navigation.RemovePage(this);
                    }
                    else if (EditCode == 4)
                    {
                        MessagingCenter.Send<object, object[]>(this, "benefit-edit-address", this.resultObj);
                        Navigation.RemovePage(this);
                    }

                }
                else if (TxtAddressNo.IsNullOrEmptyOrWhiteSpace() || SelectObjDistrict == null || SelectObjAmphur == null || SelectObjProvince == null || SelectObjZipCode == null)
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
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Joins the labels in the order house number, moo, building, floor, soi, road,
        /// sub-district, district, province, zip, putting a space after each part except the zip;
        /// null or blank parts are skipped. In English, for example: "99 Moo 4 Road Main
        /// SubDistrict A District B Province C 12345".
        /// </summary>
        private void GetFullAddress()
        {
            // btnFinish_Clicked calls this only after TxtAddressNo is confirmed non-blank, so this
            // assignment always restarts FullAddress instead of appending to the previous result.
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtAddressNo))
            {
                FullAddress = TxtAddressNo + " "; 
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Moo))
            {
                FullAddress = FullAddress + Moo + " "; 
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Building))
            {
                FullAddress = FullAddress + Building + " "; 
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Floor))
            {
                FullAddress = FullAddress + Floor + " "; 
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Soi))
            {
                FullAddress = FullAddress + Soi + " "; 
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Road))
            {
                FullAddress = FullAddress + Road + " "; 
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(District))
            {
                FullAddress = FullAddress + District + " ";
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Amphur))
            {
                FullAddress = FullAddress + Amphur + " ";
            }
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Province))
            {
                FullAddress = FullAddress + Province + " "; 
            }
            // SelectObjZipCode is non-null here because btnFinish_Clicked validated it; the zip
            // goes last with no trailing space.
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(SelectObjZipCode.Zipcode))
            {
                FullAddress += SelectObjZipCode.Zipcode; 
            }
        }

        /// <summary>
        /// Keeps only digits, '-' and '/' (char codes 48–57, 45, 47) and caps the house number at
        /// 15 characters. It works on TxtAddressNo rather than e.NewTextValue. Writing the property
        /// back raises PropertyChanged and may re-enter this handler, but filtered text passes
        /// through unchanged, so the second pass writes nothing. Example: "12a/3-b" becomes
        /// "12/3-".
        /// </summary>
        void EntryAddressNo_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var oldstring = TxtAddressNo;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char chars in oldstring)
                {
                    if ((chars >= 48 && chars <= 57) || (chars == 45 || chars == 47))
                    {
                        stringBuilder.Append(chars);
                    }
                }

                string resultstring = stringBuilder.ToString();
                // Writes back only when something was removed, which stops the re-entrant call
                // from assigning again; a null TxtAddressNo throws inside the loop and the
                // exception is swallowed.
                if (TxtAddressNo.Length != resultstring.Length)
                {
                    TxtAddressNo = resultstring;
                }
                if (TxtAddressNo.Length > 15)
                {
                    // Remove(15) keeps the first 15 characters, so a 17-digit paste loses its last
                    // 2.
                    TxtAddressNo = TxtAddressNo.Remove(15);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Digits only, at most 2 characters: "1a23" filters to "123" and is then cut to "12".
        /// </summary>
        void EntryAddressMoo_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var oldstring = TxtAddressMoo;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char chars in oldstring)
                {
                    if ((chars >= 48 && chars <= 57))
                    {
                        stringBuilder.Append(chars);
                    }
                }

                string resultstring = stringBuilder.ToString();
                if (TxtAddressMoo.Length != resultstring.Length)
                {
                    TxtAddressMoo = resultstring;
                }
                if (TxtAddressMoo.Length > 2)
                {
                    TxtAddressMoo = TxtAddressMoo.Remove(2);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Allows Thai characters U+0E01–U+0E4C (3585–3660) and ASCII from space to 'z' (32–122),
        /// which drops '{', '|', '}', '~' and other non-ASCII letters. The building is capped at 39
        /// characters, which is more than the 33 that btnFinish_Clicked allows for the combined
        /// house part.
        /// </summary>
        void EntryAddressBuilding_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var oldstring = TxtAddressBuilding;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char chars in oldstring)
                {
                    if ((chars >= 3585 && chars <= 3660) || (chars >= 32 && chars <= 122))
                    {
                        stringBuilder.Append(chars);
                    }
                }

                string resultstring = stringBuilder.ToString();
                if (TxtAddressBuilding.Length != resultstring.Length)
                {
                    TxtAddressBuilding = resultstring;
                }
                if (TxtAddressBuilding.Length > 39)
                {
                    TxtAddressBuilding = TxtAddressBuilding.Remove(39);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Same filter as the building entry, capped at 24; alley and road together can still
        /// exceed the 34 allowed for Address1, for example 24 + 24 = 48.
        /// </summary>
        void EntryAddressAlley_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var oldstring = TxtAddressAlley;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char chars in oldstring)
                {
                    
                    if ((chars >= 3585 && chars <= 3660) || (chars >= 32 && chars <= 122))
                    {
                        stringBuilder.Append(chars);
                    }
                }

                string resultstring = stringBuilder.ToString();
                if (TxtAddressAlley.Length != resultstring.Length)
                {
                    TxtAddressAlley = resultstring;
                }
                if (TxtAddressAlley.Length > 24)
                {
                    TxtAddressAlley = TxtAddressAlley.Remove(24);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Same filter as the building entry, capped at 24 characters.
        /// </summary>
        void EntryAddressRoad_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var oldstring = TxtAddressRoad;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char chars in oldstring)
                {
                    if ((chars >= 3585 && chars <= 3660) || (chars >= 32 && chars <= 122))
                    {
                        stringBuilder.Append(chars);
                    }
                }

                string resultstring = stringBuilder.ToString();


                if (TxtAddressRoad.Length != resultstring.Length)
                {
                    TxtAddressRoad = resultstring;
                }
                if (TxtAddressRoad.Length > 24)
                {
                    TxtAddressRoad = TxtAddressRoad.Remove(24);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Same filter, capped at 20. The floor entry is shown only for EditCode 4, but
        /// btnFinish_Clicked uses its value whenever it is non-blank.
        /// </summary>
        void EntryAddressFloor_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var oldstring = TxtAddressFloor;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char chars in oldstring)
                {
                    if ((chars >= 3585 && chars <= 3660) || (chars >= 32 && chars <= 122))
                    {
                        stringBuilder.Append(chars);
                    }
                }

                string resultstring = stringBuilder.ToString();
                if (TxtAddressFloor.Length != resultstring.Length)
                {
                    TxtAddressFloor = resultstring;
                }
                if (TxtAddressFloor.Length > 20)
                {
                    TxtAddressFloor = TxtAddressFloor.Remove(20);
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
