/*
 * Code-behind for the Car4Cash address step. It shows the customer's registered address, read from
 * Car4CashDraftModel.Current.CustomerInfo. The user either keeps that view (SameAddressStack) or
 * enters another address (NewAddressStack) through an address status picker and a cascading
 * province, district, sub-district and zip-code picker chain. The constructor builds the status
 * bar and binds the page to itself, and OnAppearing starts Loading on a background task only on
 * the first appearance. Loading makes sure the shared master data exists, then on the main thread
 * reloads the draft and runs BindingData, SetLayoutInitial and a first ValidateForm in that order.
 * The SelectObj* properties hold the chosen entity at each level, and each one feeds the items of
 * the picker below it, so both picker handlers and restore code update them top-down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Views.History;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage2_Address : ContentPage
    {
        #region + Properties +

        private bool _isIndicatorRunning;
        /// <summary>
        /// Loading runs on a background task, so it sets this flag through
        /// Device.BeginInvokeOnMainThread; the setter raises PropertyChanged so bound indicators
        /// update.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Embedded-resource names for ImageSource.FromResource; the two checkbox images are
        /// swapped to reflect whether IsUseRegisterAddress is true.
        /// </summary>
        private const string PathCheckBoxTick = "BrasaRex.Images.Common.checkbox_black_tick.png";
        private const string PathCheckBoxEmpty = "BrasaRex.Images.Common.checkbox_black.png";
        private const string PathDropdownArrow = "BrasaRex.Images.DigitalLending.utilityDropDown.png";
        private ImageSource _imgCheckBoxIcon;
        private ImageSource _imgDropDownIcon;

        /// <summary>
        /// Set through the property after construction so the bound image refreshes;
        /// SetLayoutInitial picks the tick or empty image from the restored draft.
        /// </summary>
        public ImageSource ImageCheckBoxIcon
        {
            get => _imgCheckBoxIcon;
            set
            {
                _imgCheckBoxIcon = value;
                OnPropertyChanged(nameof(ImageCheckBoxIcon));
            }
        }

        /// <summary>
        /// Assigned only through its backing field in the constructor, before the binding context
        /// exists, so no notification is needed there.
        /// </summary>
        public ImageSource ImageDropDownArrow
        {
            get => _imgDropDownIcon;
            set
            {
                _imgDropDownIcon = value;
                OnPropertyChanged(nameof(ImageDropDownArrow));
            }
        }

        /// <summary>
        /// BindingData replaces this with a new collection, which is why it raises PropertyChanged
        /// afterwards; index 0 holds the placeholder prompt, and saved statuses are found by their
        /// text.
        /// </summary>
        public ObservableCollection<string> AddressStatusList { get; set; } = new ObservableCollection<string>();
        private List<DGLLovEntity> AddressStatusListForCheck { get; set; } = new List<DGLLovEntity>();

        /// <summary>
        /// Tri-state choice from the draft: true shows SameAddressStack, false shows
        /// NewAddressStack with the saved new address, and null, meaning nothing saved, is turned
        /// into false by SetLayoutInitial.
        /// </summary>
        public bool? IsUseRegisterAddress { get; set; }

        /// <summary>
        /// Entity chosen at each level of the address chain. Each one is the source of the next
        /// picker's items and decides whether that picker is enabled, so a null here disables
        /// everything below it.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjDistrict { get; set; }
        private DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }

        #endregion

        private CustomStatusBar StatusBar;

        /// <summary>
        /// Guards OnAppearing so Loading, and with it the one-time handler subscriptions in
        /// SetLayoutInitial, runs only until the first load has completed on the main thread.
        /// </summary>
        private bool _isFirstLoad = true;
        /// <summary>
        /// Replaced in the constructor by the draft's customer info; BindingData reads the
        /// registered address parts from it.
        /// </summary>
        CustInfoBusEntity CustInfo = new CustInfoBusEntity();
        /// <summary>
        /// Backing fields are set before InitializeComponent so the first binding pass reads them
        /// directly. STStatusBar exists only after InitializeComponent, so the status bar is added
        /// after it. A failure is only logged, which can leave a partly built page.
        /// </summary>
        public Car4CashPersonalInfoPage2_Address()
        {
            try
            {
                _imgDropDownIcon = ImageSource.FromResource(PathDropdownArrow);
                _imgCheckBoxIcon = ImageSource.FromResource(PathCheckBoxEmpty);
                StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 1, false);
                CustInfo = Car4CashDraftModel.Current.CustomerInfo;
                NavigationPage.SetHasNavigationBar(this, false);

                InitializeComponent();

                STStatusBar.Children.Add(StatusBar);
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The page view is reported on every appearance, while data loading happens only
                // on the first one.
                PrinoMex.Current.PostPageView("Car4CashFenlarexCustomerAddress", "Car4CashApply");

                if (_isFirstLoad)
                {
                    // Not awaited: Loading runs on a thread-pool task and marshals its own UI work
                    // back to the main thread.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so it never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #region + Loading Method +

        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = true);
                FullWaitingSign.ShowWaitingSign(this);

                // Master data is fetched only when the shared copy is null or empty, so later
                // visits reuse what is cached on Car4CashDraftModel.Current.
                if (Car4CashDraftModel.Current.MasterDataList == null || Car4CashDraftModel.Current.MasterDataList.C4CMasterData == null || Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Count <= 0)
                {
                    Car4CashDraftModel.Current.MasterDataList = await PrinoMex.Current.Connection.C4CMasterData();
                }


                // Keeps MasterDataList itself non-null even when the fetch returned null.
                Car4CashDraftModel.Current.MasterDataList = Car4CashDraftModel.Current.MasterDataList ?? new C4CMasterDataList();
                // UI work is queued on the main thread in a fixed order: the draft is reloaded
                // first because BindingData reads Page2AddressInfo from it, and BindingData runs
                // before SetLayoutInitial because the layout uses the strings and status list it
                // caches.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                    BindingData();

                    SetLayoutInitial();

                    this.BindingContext = this;
                    IsIndicatorRunning = false;
                    _isFirstLoad = false;
                    // Validates once with a null sender and args, so the form state matches the
                    // restored draft before any user input.
                    ValidateForm(null, null);
                });

            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                // The error is shown to the user as well as logged; the waiting sign is removed in
                // finally either way.
                await ErrorUtils.ShowErrorDialog(this, e);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Registered address parts taken from CustInfo in BindingData and copied into the Entry
        /// controls by SetLayoutInitial.
        /// </summary>
        private string _addressLineFromCustInfo;
        private string _provinceFromCustInfo;
        private string _districtFromCustInfo;
        private string _subDistrictFromCustInfo;
        private string _zipCodeFromCustInfo;
        private string _phoneFromCustInfo;

        /// <summary>
        /// Saved draft values for the status and new address; filled only when the draft has a
        /// non-null IsUseRegisterAddress, with values that IsNullOrEmpty reports stored as empty
        /// strings.
        /// </summary>
        private string _registerAddressStatus;
        private string _registerAddressLine;
        private string _registerProvince;
        private string _registerDistrict;
        private string _registerSubDistrict;
        private string _registerZipCode;

        private string _addedPhoneNo;

        private void BindingData()
        {
            try
            {
                // The master data entry with ID "1" supplies the address status options; without
                // it AddressStatusList is left as it was, empty on first load.
                var registerAddressMasterData = Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Find(x => x.C4CMasterDataID == "1");

                if (registerAddressMasterData != null)
                {
                    // Only the Thai display names (C4CLovNameTh) go into the picker, so a saved
                    // status is later matched by text, not by code.
                    AddressStatusList = new ObservableCollection<string>(registerAddressMasterData.C4CMasterDataValue.Select(x => x.C4CLovNameTh)) ;
                    int? selectedAddressStatus = AddressStatusList.IndexOf(Car4CashResources.txtAddSelected);
                    if (selectedAddressStatus == null)
                    {
                        AddressStatusList.Insert(0, Car4CashResources.txtaddselect_addressstatus);
                    }
                    else
                    {
                        // Remove drops the first txtAddSelected entry if present and does nothing
                        // otherwise; either way the txtaddselect_addressstatus prompt ends up at
                        // index 0.
                        AddressStatusList.Remove(Car4CashResources.txtAddSelected);
                        AddressStatusList.Insert(0, Car4CashResources.txtaddselect_addressstatus);
                    }
                    // Needed because the collection instance was replaced, and a binding to the
                    // old instance would not see the new items.
                    OnPropertyChanged(nameof(AddressStatusList));
                }

                // Every part that is present ends in one space, so the joined line needs no
                // separators but keeps a trailing space; with all parts absent the line is empty.
                string sepAddr = "";
                string building = "";
                string group = "";
                string soi = "";
                string road = "";

                if (!string.IsNullOrEmpty(CustInfo.SepAddr))
                {
                    sepAddr = CustInfo.SepAddr;
                    sepAddr = sepAddr.Trim() + " ";
                }
                // Unlike the other parts, a whitespace-only building is skipped, and the building
                // word is stripped without adding a short prefix.
                if (!string.IsNullOrEmpty(CustInfo.Building) && !string.IsNullOrWhiteSpace(CustInfo.Building))
                {
                    building = CustInfo.Building.Contains("อาคาร") ? CustInfo.Building.Replace("อาคาร", "") : CustInfo.Building;
                    building = building.Trim() + " ";
                }
                if (!string.IsNullOrEmpty(CustInfo.Group))
                {
                    // Replace removes the word wherever it occurs, not only at the start. Example:
                    // Group "หมู่ 3" becomes " 3", is trimmed to "3", and ends as "ม.3 ".
                    group = CustInfo.Group.Contains("หมู่") ? CustInfo.Group.Replace("หมู่", "") : CustInfo.Group;
                    group = "ม." + group.Trim() + " ";
                }
                // Soi and road follow the same strip, trim and prefix pattern with their own words
                // and short prefixes.
                if (!string.IsNullOrEmpty(CustInfo.Soi))
                {
                    soi = CustInfo.Soi.Contains("ซอย") ? CustInfo.Soi.Replace("ซอย", "") : CustInfo.Soi;
                    soi = "ซ." + soi.Trim() + " ";
                }
                if (!string.IsNullOrEmpty(CustInfo.Road))
                {
                    road = CustInfo.Road.Contains("ถนน") ? CustInfo.Road.Replace("ถนน", "") : CustInfo.Road;
                    road = "ถ." + road.Trim() + " ";
                }

                // Example: SepAddr "12/3", Group "หมู่ 3", Road "ถนน Main", no building or soi,
                // joins "12/3 " + "ม.3 " + "ถ.Main " into "12/3 ม.3 ถ.Main ".
                string addressCustInfoConcatWithstatus = string.Format("{0}{1}{2}{3}{4}", sepAddr, building, group, soi, road);

                _addressLineFromCustInfo = addressCustInfoConcatWithstatus;
                _provinceFromCustInfo = CustInfo.ProvinceName;
                _districtFromCustInfo = CustInfo.Amphur;
                _subDistrictFromCustInfo = CustInfo.District;
                _zipCodeFromCustInfo = CustInfo.ZipCode;
                // The contact number shown in EntryMobile comes from MobileNoOTP.
                _phoneFromCustInfo = CustInfo.MobileNoOTP;

                // When the draft holds no choice (null), the saved-field members below are not
                // assigned and keep their earlier values.
                IsUseRegisterAddress = Car4CashDraftModel.DraftData.Page2AddressInfo.IsUseRegisterAddress;
                if (IsUseRegisterAddress != null)
                {
                    _registerAddressStatus = Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterAddressStatus.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterAddressStatus;
                    _registerAddressLine = Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterAddress.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterAddress;
                    _registerProvince = Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterProvince.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterProvince;
                    _registerDistrict = Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterDistrict.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterDistrict;
                    _registerSubDistrict = Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterSubDistrict.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterSubDistrict;
                    _registerZipCode = Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterZipCode.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.RegisterZipCode;
                    _addedPhoneNo = Car4CashDraftModel.DraftData.Page2AddressInfo.AddedPhoneNo.IsNullOrEmpty() ? "" : Car4CashDraftModel.DraftData.Page2AddressInfo.AddedPhoneNo;

                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Must run after BindingData: it wires the cascading pickers, then fills the entries and
        /// restores saved draft choices from the values BindingData cached.
        /// </summary>
        private void SetLayoutInitial()
        {
            #region + Register Address Dropdown +

            // Each level is cleared before its picker is filled, so the initial lists come from
            // null parents and the lower pickers start disabled.
            SelectObjProvince = null;
            Car4CashHelper.LoadPickerOfProvince(PickerRegisterProvince.ctrPicker, Car4CashDraftModel.Current.ResponseDataAddressList.Provinces);
            // Subscribed once per page, since SetLayoutInitial runs only during the first load; a
            // second subscription would run this cascade twice per change.
            PickerRegisterProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string selectedItemPro = "";
                try
                {
                    var picker = sender as PickerPatching;
                    // An index outside the item range, such as -1 with nothing selected, yields an
                    // empty name, which is passed on to the lookup as is.
                    selectedItemPro = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                    SelectObjProvince = Car4CashHelper.GetProvince(Car4CashDraftModel.Current.ResponseDataAddressList.Provinces, selectedItemPro);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    // Runs in finally so the label, the lower pickers and validation update even
                    // when the lookup threw. The lower pickers are refilled from the current
                    // parent entities and reset to their first entry, so a new province clears the
                    // choices beneath it.
                    PickerRegisterProvince.lblDisplayData.Text = selectedItemPro;
                    Car4CashHelper.LoadPickerOfDistrict(PickerRegisterDistrict.ctrPicker, SelectObjProvince);
                    PickerRegisterDistrict.ctrPicker.SelectedIndex = 0;

                    Car4CashHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                    PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;

                    Car4CashHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                    PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                    // Each picker is enabled only when the entity above it is known; the province
                    // picker's own enabled state is not touched here.
                    PickerRegisterDistrict.IsEnabled = SelectObjProvince != null;
                    PickerRegisterSubDistrict.IsEnabled = SelectObjDistrict != null;
                    PickerRegisterZipCode.IsEnabled = SelectObjSubDistrict != null;

                    ValidateForm(sender, e);
                }

            };

            SelectObjDistrict = null;
            Car4CashHelper.LoadPickerOfDistrict(PickerRegisterDistrict.ctrPicker, SelectObjProvince);
            // Same pattern one level down: a district change refills only the sub-district and
            // zip-code pickers and leaves the province picker alone.
            PickerRegisterDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string selectedItemDist = "";
                try
                {
                    var picker = sender as PickerPatching;
                    selectedItemDist = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                    SelectObjDistrict = Car4CashHelper.GetDistrict(SelectObjProvince, selectedItemDist);


                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {

                    PickerRegisterDistrict.lblDisplayData.Text = selectedItemDist;

                    Car4CashHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                    PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;

                    Car4CashHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                    PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                    PickerRegisterDistrict.IsEnabled = SelectObjProvince != null;
                    PickerRegisterSubDistrict.IsEnabled = SelectObjDistrict != null;
                    PickerRegisterZipCode.IsEnabled = SelectObjSubDistrict != null;

                    ValidateForm(sender, e);
                }

            };

            SelectObjSubDistrict = null;
            Car4CashHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
            // A sub-district change refills only the zip-code picker before refreshing the enabled
            // flags and validating.
            PickerRegisterSubDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string selectedItemSub = "";
                try
                {
                    var picker = sender as PickerPatching;
                    selectedItemSub = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                    SelectObjSubDistrict = Car4CashHelper.GetSubDistrict(SelectObjDistrict, selectedItemSub);


                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {

                    PickerRegisterSubDistrict.lblDisplayData.Text = selectedItemSub;

                    Car4CashHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                    PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                    PickerRegisterDistrict.IsEnabled = SelectObjProvince != null;
                    PickerRegisterSubDistrict.IsEnabled = SelectObjDistrict != null;
                    PickerRegisterZipCode.IsEnabled = SelectObjSubDistrict != null;

                    ValidateForm(sender, e);

                }

            };

            SelectObjZipCode = null;
            Car4CashHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
            // Zip code is the last level, so its handler only stores the choice, updates its
            // label, refreshes the enabled flags and validates.
            PickerRegisterZipCode.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string selectedItemZip = "";
                try
                {
                    var picker = sender as PickerPatching;
                    selectedItemZip = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                    SelectObjZipCode = Car4CashHelper.GetZipCode(SelectObjSubDistrict, selectedItemZip);


                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {

                    PickerRegisterZipCode.lblDisplayData.Text = selectedItemZip;

                    PickerRegisterDistrict.IsEnabled = SelectObjProvince != null;
                    PickerRegisterSubDistrict.IsEnabled = SelectObjDistrict != null;
                    PickerRegisterZipCode.IsEnabled = SelectObjSubDistrict != null;


                    ValidateForm(sender, e);

                }

            };

            // Set after every handler is attached, so each assignment that changes an index goes
            // through its handler and gives that label and entity its starting value.
            PickerRegisterProvince.ctrPicker.SelectedIndex = 0;
            PickerRegisterDistrict.ctrPicker.SelectedIndex = 0;
            PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;
            PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

            // Recomputed here as well because the handlers run only when an index actually
            // changes.
            PickerRegisterDistrict.IsEnabled = SelectObjProvince != null;
            PickerRegisterSubDistrict.IsEnabled = SelectObjDistrict != null;
            PickerRegisterZipCode.IsEnabled = SelectObjSubDistrict != null;

            #endregion
            //Binding
            EntryRegisterSameAddress.Text = _addressLineFromCustInfo;
            // These entries are filled from the registered address whether or not the draft holds
            // a choice.
            EntryRegisterProvice.Text = _provinceFromCustInfo;
            EntryRegisterDistrict.Text = _districtFromCustInfo;
            EntryRegisterSubDistrict.Text = _subDistrictFromCustInfo;
            EntryRegisterZipcode.Text = _zipCodeFromCustInfo;
            EntryMobile.Text = _phoneFromCustInfo;



            if (IsUseRegisterAddress != null)
            {
                // IndexOf gives -1 when the saved status is not among the current options, which
                // leaves the status picker with no selection.
                var localIndex = AddressStatusList.IndexOf(_registerAddressStatus);
                if (IsUseRegisterAddress == true)
                {
                    // True restores the registered-address view: ticked box and SameAddressStack
                    // shown.
                    ImageCheckBoxIcon = ImageSource.FromResource(PathCheckBoxTick);
                    PickerRegisterAddressStatus.SelectedIndex = localIndex;
                    NewAddressStack.IsVisible = false;
                    SameAddressStack.IsVisible = true;
                }
                else
                {
                        ImageCheckBoxIcon = ImageSource.FromResource(PathCheckBoxEmpty);
                        PickerRegisterAddressStatus.SelectedIndex = localIndex;
                        NewAddressStack.IsVisible = true;
                        SameAddressStack.IsVisible = false;

                        // The new-address chain is rebuilt top-down from the saved names, with
                        // each level setting its entity, showing the saved name on the label,
                        // refilling the picker below and resetting it to its first entry.
                        PickerRegisterAddressStatus.SelectedIndex = AddressStatusList.IndexOf(_registerAddressStatus);
                        EntryRegisterNewAddress.Text = _registerAddressLine;

                        SelectObjProvince = Helper.GetProvince(Car4CashDraftModel.Current.ResponseDataAddressList.Provinces, _registerProvince);
                        PickerRegisterProvince.lblDisplayData.Text = _registerProvince;
                        Car4CashHelper.LoadPickerOfDistrict(PickerRegisterDistrict.ctrPicker, SelectObjProvince);
                        PickerRegisterDistrict.ctrPicker.SelectedIndex = 0;

                        // Each lower entity is assigned after the reset above it, so the saved
                        // name, not whatever the reset selected, decides the entity kept.
                        SelectObjDistrict = Car4CashHelper.GetDistrict(SelectObjProvince, _registerDistrict);
                        PickerRegisterDistrict.lblDisplayData.Text = _registerDistrict;
                        Car4CashHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                        PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;

                        SelectObjSubDistrict = Car4CashHelper.GetSubDistrict(SelectObjDistrict, _registerSubDistrict);
                        PickerRegisterSubDistrict.lblDisplayData.Text = _registerSubDistrict;
                        Car4CashHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                        PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                        SelectObjZipCode = SelectObjZipCode = Car4CashHelper.GetZipCode(SelectObjSubDistrict, _registerZipCode);
                        // The label shows the saved zip code while the picker itself rests on its
                        // first entry.
                        PickerRegisterZipCode.lblDisplayData.Text = _registerZipCode;

                }

                // The extra phone number is restored whichever way the address choice went.
                EntryAddPhone.Text = _addedPhoneNo;
            }
            else
            {
                // With no saved choice the page treats the address as not using the register
                // address; the checkbox keeps its empty image from the constructor.
                IsUseRegisterAddress = false;
            }
        }
        #endregion

        #region + Events +
        /// <summary>
        /// Reports the status interaction through PrinoMex.Current, then revalidates; any error is
        /// only logged.
        /// </summary>
        private void OnAddressStatusIndexChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerAddressStatus", "Y");
                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        #endregion

    }
}
