/*
 * Drives a Xamarin.Forms page of current work, work address, income and asset inputs. The
 * constructor builds the controls, hooks a focus handler on each field and caps entry lengths.
 * OnAppearing reports a page view each time the page appears, and on first appearance starts
 * Loading in the background. Loading stores the value lists and address lists in the shared
 * RegisterDetailModel.Current, sets the radio images, then runs layout setup on the main thread.
 * The page is its own binding context, so its image and indicator properties raise change
 * notifications for the XAML bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailPage3 : ContentPage
    {
        public DigitalLendingOfRegisterDetailPage3()
        {
            try
            {
                // ValueCheck runs before InitializeComponent, so the named XAML controls are still
                // null at this point and it cannot use them.
                ValueCheck();
                InitializeComponent();
                // Every field below gets a focus handler that calls PrinoMex.Current.PostElement
                // with the section "ApplyIFin", a key of its own and "Y". A new field needs its
                // own handler with its own key.
                picker_current_work_job_type.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingJobType", "Y"); };
                entry_current_work_position.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingPosition", "Y"); };
                entry_current_work_department.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingDeparment", "Y"); };
                picker_current_work_business_type.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingBusinessType", "Y"); };
                entry_please_fill_business.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingBusinessTypeOther", "Y"); };
                entry_current_work_place_name.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingCompany", "Y"); };
                entry_address_number.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressNumber", "Y"); };
                entry_address_floor.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressFloor", "Y"); };
                entry_address_group.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressMoo", "Y"); };
                entry_address_village.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressTowerOrVillage", "Y"); };
                entry_address_alley.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressSoi", "Y"); };
                entry_address_road.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressRoad", "Y"); }; 
                picker_address_province.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressProvince", "Y"); };
                picker_address_district.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressDistrict", "Y"); };
                picker_address_canton.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressSubDistrict", "Y"); };
                picker_address_postcode.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingAddressPostalCode", "Y"); };
                entry_address_phone_number.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingPhoneNumber", "Y"); };
                entry_address_phone_serial_number.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingPhoneExtension", "Y"); };
                entry_current_work_address_salary.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingSalary", "Y"); };
                entry_current_work_address_other_income.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingOtherIncome", "Y"); };
                entry_current_work_address_other_income_source.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingOtherIncomeSource", "Y"); };
                entry_current_work_duration_work_time.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingYear", "Y"); };
                entry_current_work_duration_month_work_time.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingMonth", "Y"); };
                entry_asset_value_of_real_estate.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerRealestateValue", "Y"); };
                entry_asset_value_of_movable_property.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "CustomerChattelValue", "Y"); };
                NavigationPage.SetHasNavigationBar(this, false);

                // These four limits come from Helper.FixLengthAddress, given a base cap and the
                // length of the field's localized title, so they can differ between languages. The
                // three entries after them use fixed caps.
                entry_address_group.MaxLength = Helper.FixLengthAddress(10, DigitalLendingResources.register_detail_address_group_title.Length);
                entry_address_alley.MaxLength = Helper.FixLengthAddress(35, DigitalLendingResources.register_detail_address_alley_title.Length);
                entry_address_floor.MaxLength = Helper.FixLengthAddress(15, DigitalLendingResources.register_detail_address_floor_title.Length);
                entry_address_road.MaxLength = Helper.FixLengthAddress(85, DigitalLendingResources.register_detail_address_road_title.Length);
                entry_address_number.MaxLength = 10;
                entry_address_village.MaxLength = 35;
                entry_current_work_address_other_income_source.MaxLength = 50;
                // Bindings in the XAML resolve against the page's own properties, such as imgYes
                // and IsIndicatorRunning.
                BindingContext = this;
            }
            catch (Exception e)
            {
                // Any failure is logged and the page is still created. Steps after the failing
                // one, such as later handler hookups or length caps, are then skipped.
                Helper.DebugError(this, e);
            }
        }

        #region Image state
        /// <summary>
        /// Resource path of the image used for the unchecked state (imgNo, imgNo1).
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        /// <summary>
        /// Resource path of the image used for the checked state (imgYes, imgYes1).
        /// </summary>
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        // image for Checked state
        private ImageSource _imgyes;
        public ImageSource imgYes
        {
            get
            {
                return _imgyes;
            }
            set
            {
                _imgyes = value;
                // The name string must match the property name exactly, or bindings to imgYes will
                // not refresh when Loading assigns it.
                OnPropertyChanged("imgYes");
            }
        }
        // image for Unchecked state
        private ImageSource _imgno;
        public ImageSource imgNo
        {
            get
            {
                return _imgno;
            }
            set
            {
                _imgno = value;
                OnPropertyChanged("imgNo");
            }
        }
        // image for Checked state
        private ImageSource _imgyes1;
        /// <summary>
        /// Second checked/unchecked pair, so another radio group can bind to its own images.
        /// Loading fills it with the same two resources as the first pair.
        /// </summary>
        public ImageSource imgYes1
        {
            get
            {
                return _imgyes1;
            }
            set
            {
                _imgyes1 = value;
                OnPropertyChanged("imgYes1");
            }
        }
        // image for Unchecked state
        private ImageSource _imgno1;
        public ImageSource imgNo1
        {
            get
            {
                return _imgno1;
            }
            set
            {
                _imgno1 = value;
                OnPropertyChanged("imgNo1");
            }
        }
        #endregion
        private bool _isIndicatorRunning;
        /// <summary>
        /// True from the start of Loading until its main-thread block finishes. It is reset only on
        /// success.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjDistrict { get; set; }
        private DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }
        /// <summary>
        /// Both lists start empty, and no code here fills them.
        /// </summary>
        private ObservableCollection<string> JobTypeList { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> BusinessTypeList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Business types that need the free-text entry, matched by English or Thai name. While it
        /// is empty, every selection hides and clears that entry.
        /// </summary>
        private List<DGLLovEntity> CheckBusinessType { get; set; } = new List<DGLLovEntity>();
        /// <summary>
        /// Cleared only at the end of a successful load. If Loading fails, the next appearance
        /// retries the fetch.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Posted on every appearance, including returns to the page, while data loads only
                // the first time.
                PrinoMex.Current.PostPageView("iFinInputWorkAddress", "ApplyIFin");
                if (IsFristLoad)
                {
                    #region Loading Data
                    // Not awaited, so OnAppearing returns at once. Loading catches and reports its
                    // own exceptions, because this catch block never sees them.
                    Task.Run(Loading);
                    #endregion
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread, so every change to bound state that the UI reads directly
        /// is sent through Device.BeginInvokeOnMainThread.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { IsIndicatorRunning = true; });
                FullWaitingSign.ShowWaitingSign(this);
                // The two fetches run one after the other, both keyed by ApplyType cast to int.
                // Results go into the shared RegisterDetailModel.Current, where SetLayoutInitial
                // and other code can read them.
                RegisterDetailModel.Current.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);
                RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.DigitalLending_ListDGLAddressValue((int)RegisterDetailModel.Current.ApplyType, null);
                // Image properties are set before the main-thread block is queued, so they already
                // hold their sources when SetLayoutInitial runs.
                imgYes = ImageSource.FromResource(PathImgtick);
                imgNo = ImageSource.FromResource(PathImgOvel);
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);
                #region Update Page on Main Thread
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Runs only after both lists are stored, because it depends on the loaded
                    // data.
                    SetLayoutInitial();
                    IsFristLoad = false;
                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
                #endregion
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // The user sees an error dialog, and IsFristLoad stays true.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Runs whether the load succeeds or fails, so the waiting sign never stays up
                // after an error.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Shows the extra business entry only when the selected business type is in
        /// CheckBusinessType. Otherwise it hides the entry and clears it, so a stale value is not
        /// kept.
        /// </summary>
        public void OnChangeCheckBusinessType(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var modelBusiness = Helper.ObjToStr(picker_current_work_business_type.SelectedItem);
                    // A match ignores case and may be on either name. For example, a selection of
                    // "TRADING" matches an entity whose NameEn is "Trading", which makes the entry
                    // visible.
                    entry_please_fill_business.IsVisible = (CheckBusinessType.FirstOrDefault(p => modelBusiness.Equals(p.NameEn, StringComparison.OrdinalIgnoreCase) || modelBusiness.Equals(p.NameTh, StringComparison.OrdinalIgnoreCase)) != null);
                    if (!entry_please_fill_business.IsVisible)
                    {
                        entry_please_fill_business.Text = "";
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }
    }
}
