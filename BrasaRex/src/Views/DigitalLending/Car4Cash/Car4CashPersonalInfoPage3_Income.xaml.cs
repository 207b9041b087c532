/*
 * Collects the applicant's income details for the Car4Cash application. The user first taps one of
 * two modes: with a salary slip (occupation, company, phone, extension and work-experience
 * pickers) or without one (a single owner-experience picker). Both modes share the income entry.
 * On first appearance, Loading runs off the UI thread and reads the minimum income from config. It
 * then switches to the main thread to load the saved draft, fill the picker lists from master data
 * (BindingData), restore the controls from the draft (SetLayoutInitial) and run ValidateForm.
 * Every tap, change and unfocus handler calls ValidateForm, the async unfocus handlers may show
 * alerts first, and most handlers post an analytics element through PrinoMex.
 */
using BrasaRex.DTO.Car4Cash;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage3_Income : ContentPage
    {
        /// <summary>
        /// Backing store for TotalIncome, which is display text built from the minimum salary. It
        /// is separate from _totalIncome, which holds the income figure restored from the draft.
        /// </summary>
        private string totalIncome { get; set; }

        /// <summary>
        /// Step indicator created in the constructor and added to the STStatusBar container.
        /// </summary>
        private CustomStatusBar StatusBar;

        private bool _isIndicatorRunning;
        /// <summary>
        /// Bound busy flag. Loading sets it true on the main thread before loading and false once
        /// the draft has been applied.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// Embedded-resource image for an unselected radio option; PathImgtick marks the selected
        /// one. Each tap handler swaps the two between imgEmployee and imgOwner.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";

        private ImageSource _imgEmployee;
        public ImageSource imgEmployee
        {
            get => _imgEmployee;
            set
            {
                _imgEmployee = value;
                OnPropertyChanged("imgEmployee");
            }
        }

        private ImageSource _imgOwner;
        public ImageSource imgOwner
        {
            get => _imgOwner;
            set
            {
                _imgOwner = value;
                OnPropertyChanged("imgOwner");
            }
        }

        private ImageSource _imgOther;
        public ImageSource imgOther
        {
            get => _imgOther;
            set
            {
                _imgOther = value;
                OnPropertyChanged("imgOther");
            }
        }

        /// <summary>
        /// Picker item sources. BindingData replaces these instances, so it raises
        /// OnPropertyChanged by hand, because the auto-properties do not notify. After BindingData
        /// runs, index 0 of each list holds a select prompt.
        /// </summary>
        public ObservableCollection<string> OccupationList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> WorkAgeList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> WorkExtraAgeList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> OwnnerAgeList { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Chosen income mode: true for the employee (with slip) layout, false for the owner
        /// layout, null when neither has been picked. It decides which draft fields BindingData
        /// reads and which stack SetLayoutInitial shows.
        /// </summary>
        private bool? _haveSlip;
        private string _occupationString;
        private string _companyNameString;
        private string _companyPhoneString;
        private string _companySubPhoneString;
        /// <summary>
        /// Holds the draft's experience value for either mode: the employee work-age item when
        /// _haveSlip is true, or the owner experience item when it is false.
        /// </summary>
        private string _ageOfWork;
        private string _ageOfWorkExtra;
        private string _totalIncome;
        private double _tempIncome;

        //Config Check
        private double _minimumSalary;
        public double MinimumSalary
        {
            get => _minimumSalary;
            set
            {
                _minimumSalary = value;
                OnPropertyChanged("MinimumSalary");
            }
        }
        /// <summary>
        /// Display string bound to the page and set in Loading from the configured minimum income.
        /// </summary>
        public string TotalIncome
        {
            get => totalIncome;
            set
            {
                totalIncome = value;
                OnPropertyChanged("TotalIncome");
            }
        }

        private bool _isOverMinimumSalary;
        private bool _isOwnerExperiencePass;
        /// <summary>
        /// Set by the work-age unfocus handlers. It is true only when the selection lies past the
        /// first real option of its picker.
        /// </summary>
        private bool _isEmployeeExperiencePass;
        private bool _isEmployeeExtraExperiencePass;

        private bool _isOccupation;
        private bool _isWorkingCompany;
        private bool _isPhoneNumber;
        /// <summary>
        /// Limits Loading to the first OnAppearing, so coming back to this page does not reload the
        /// draft over the current inputs.
        /// </summary>
        private bool _isFirstLoad = true;

        public Car4CashPersonalInfoPage3_Income()
        {
            try
            {
                // Both radio images start unselected; SetLayoutInitial or a tap later replaces one
                // of them with the tick image.
                imgEmployee = ImageSource.FromResource(PathImgOvel);
                imgOwner = ImageSource.FromResource(PathImgOvel);

                // Built before InitializeComponent but added afterward, because STStatusBar exists
                // only once the XAML has been loaded.
                StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 1);
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // The page is its own binding source, so the properties above feed the XAML
                // bindings.
                BindingContext = this;
                STStatusBar.Children.Add(StatusBar);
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
                // Page-view analytics are posted on every appearance, while the loading below
                // happens only once.
                PrinoMex.Current.PostPageView("Car4CashFenlarexCustomerIncome", "Car4CashApply");
                if (_isFirstLoad)
                {
                    // Fire-and-forget: Loading runs on a thread-pool thread and OnAppearing
                    // returns at once. Loading catches and reports its own errors.
                    var T = System.Threading.Tasks.Task.Run(async () => await Loading());
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the back press was handled, so the hardware back
            // button does not leave this page.
            return true;
        }

        private async Task Loading()
        {
            try
            {
                // Loading runs off the UI thread, so bound state and controls are changed through
                // BeginInvokeOnMainThread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                MinimumSalary = Car4CashDetailModel.CurrentDetail.C4CSystemConfig.C4CMinIncome;
                // {1:n0} formats the minimum with group separators and no decimals. For example,
                // 15000 becomes 15,000 under a culture that groups with commas.
                TotalIncome = string.Format("{0} {1:n0} บาท)", Car4CashResources.car4cashpersonalinfopage3_income_totalincome, MinimumSalary);

                // The draft must be read before BindingData and SetLayoutInitial, which copy from
                // Car4CashDraftModel.DraftData. The lists must also be built before
                // SetLayoutInitial looks up indexes in them.
                Device.BeginInvokeOnMainThread(() =>
                {
                    //Get Draft
                    Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();

                    BindingData();
                    SetLayoutInitial();

                    // Validates the restored values once, with no triggering control or event
                    // args.
                    ValidateForm(null, null);

                    BindingContext = this;
                    _isFirstLoad = false;
                    IsIndicatorRunning = false;
                });
                // Runs as soon as the main-thread block has been queued, not necessarily after
                // that block has finished.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Error path: the waiting sign is removed, the error is logged, and an error
                // dialog is awaited.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void BindingData()
        {
            try
            {
                //Data List MasterData
                var tempOccup = Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Find(x => x.C4CMasterDataID == "2");
                if (tempOccup != null)
                {
                    // Master data entry "2" feeds the occupation picker. Its Thai names are
                    // projected, the first occurrence of the literal placeholder item is removed,
                    // and a resource prompt is inserted at index 0. If the entry is missing, the
                    // previous collection stays.
                    OccupationList = new ObservableCollection<string>(from pv in tempOccup.C4CMasterDataValue select pv.C4CLovNameTh);
                    if (OccupationList.Contains("กรุณาเลือก"))
                    {
                        OccupationList.Remove("กรุณาเลือก");
                    }
                    OccupationList.Insert(0, Car4CashResources.txtaddselect_occupation);

                    OnPropertyChanged("OccupationList");
                }

                // Entry "4" feeds both the current and the total work-age pickers, with the same
                // items but different prompts at index 0.
                var tempWorkAge = Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Find(x => x.C4CMasterDataID == "4");
                if (tempWorkAge != null)
                {
                    WorkAgeList = new ObservableCollection<string>(from pv in tempWorkAge.C4CMasterDataValue select pv.C4CLovNameTh);
                    if (WorkAgeList.Contains("กรุณาเลือก"))
                    {
                        WorkAgeList.Remove("กรุณาเลือก");
                    }
                    WorkAgeList.Insert(0, Car4CashResources.txtaddselect_current_experience);

                    OnPropertyChanged("WorkAgeList");

                    WorkExtraAgeList = new ObservableCollection<string>(from pv in tempWorkAge.C4CMasterDataValue select pv.C4CLovNameTh);
                    if (WorkExtraAgeList.Contains("กรุณาเลือก"))
                    {
                        WorkExtraAgeList.Remove("กรุณาเลือก");
                    }
                    WorkExtraAgeList.Insert(0, Car4CashResources.txtaddselect_total_experience);

                    OnPropertyChanged("WorkExtraAgeList");
                }

                // Entry "3" feeds the owner experience picker in the same way.
                var tempOwnerWorkAge = Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Find(x => x.C4CMasterDataID == "3");
                if (tempOwnerWorkAge != null)
                {
                    OwnnerAgeList = new ObservableCollection<string>(from pv in tempOwnerWorkAge.C4CMasterDataValue select pv.C4CLovNameTh);
                    if (OwnnerAgeList.Contains("กรุณาเลือก"))
                    {
                        OwnnerAgeList.Remove("กรุณาเลือก");
                    }
                    OwnnerAgeList.Insert(0, Car4CashResources.txtaddselect_owner_total_experience);
                    OnPropertyChanged("OwnnerAgeList");
                }

                // A null HaveSlip leaves every field unset, so no stack is chosen. If
                // Page3IncomeInfo itself is null, the catch below logs the exception, and the
                // lists built above are kept.
                _haveSlip = Car4CashDraftModel.DraftData.Page3IncomeInfo.HaveSlip;
                //Bindingdata From Draft
                //have slip
                if (_haveSlip != null)
                {
                    if (_haveSlip == true)
                    {
                        _occupationString = Car4CashDraftModel.DraftData.Page3IncomeInfo.Occupation;
                        _companyNameString = Car4CashDraftModel.DraftData.Page3IncomeInfo.CompanyName;
                        _companyPhoneString = Car4CashDraftModel.DraftData.Page3IncomeInfo.CompanyPhone;
                        _companySubPhoneString = Car4CashDraftModel.DraftData.Page3IncomeInfo.CompanyPhoneSub;
                        _ageOfWork = Car4CashDraftModel.DraftData.Page3IncomeInfo.AgeOfCurrentOccupation;
                        _ageOfWorkExtra = Car4CashDraftModel.DraftData.Page3IncomeInfo.AgeOfCurrentOccupationExtra;
                        // Helper.ObjToStr turns the stored income into text for EntryIncome.
                        _totalIncome = Helper.ObjToStr(Car4CashDraftModel.DraftData.Page3IncomeInfo.TotalIncome);
                    }
                    else
                    {
                        // Owner mode keeps only the experience value and the income; the owner
                        // experience item is stored in _ageOfWork.
                        _ageOfWork = Car4CashDraftModel.DraftData.Page3IncomeInfo.AgeOfCurrentOccupation;
                        _totalIncome = Helper.ObjToStr(Car4CashDraftModel.DraftData.Page3IncomeInfo.TotalIncome);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void SetLayoutInitial()
        {
            try
            {
                if (_haveSlip != null)
                {
                    if (_haveSlip == true)
                    {
                        // IndexOf returns -1 when the draft value is not in the list, which leaves
                        // the picker with no selection.
                        Picker_Occupation.SelectedIndex = OccupationList.IndexOf(_occupationString);
                        EntryWorking_Company.Text = _companyNameString;
                        EntryPhone_Number.Text = _companyPhoneString;
                        EntryPhone_Number_Sub.Text = _companySubPhoneString;
                        PickerCurrent_Working_Age.SelectedIndex = WorkAgeList.IndexOf(_ageOfWork);
                        PickerCurrent_Working_Age_Extra.SelectedIndex = WorkExtraAgeList.IndexOf(_ageOfWorkExtra);

                        // The total-experience picker is shown only when the stored work age
                        // matches index 0 of WorkAgeList, which is the prompt entry.
                        if (WorkAgeList.IndexOf(_ageOfWork) == 0)
                        {
                            PickerCurrent_Working_Age_Extra.IsVisible = true;
                        }

                        EntryIncome.Text = _totalIncome;
                        OwnerStack.IsVisible = false;
                        EmployeeStack.IsVisible = true;
                        imgEmployee = ImageSource.FromResource(PathImgtick);
                    }
                    else
                    {
                        // The owner value is looked up in OwnnerAgeList rather than WorkAgeList,
                        // even though it comes from the same _ageOfWork field.
                        PickerCurrent_Owner_Working_Age.SelectedIndex = OwnnerAgeList.IndexOf(_ageOfWork);
                        EntryIncome.Text = _totalIncome;
                        OwnerStack.IsVisible = true;
                        EmployeeStack.IsVisible = false;
                        imgOwner = ImageSource.FromResource(PathImgtick);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        
        private void EmployeeRatio_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Switching to employee mode resets the owner picker to its prompt at index 0.
                // lblDisplayData is set by hand from SelectedItem so the shown text matches the
                // reset.
                _haveSlip = true;

                OwnerStack.IsVisible = false;
                EmployeeStack.IsVisible = true;
                imgEmployee = ImageSource.FromResource(PathImgtick);
                imgOwner = ImageSource.FromResource(PathImgOvel);
                PickerCurrent_Owner_Working_Age.ctrPicker.SelectedIndex = 0;
                PickerCurrent_Owner_Working_Age.lblDisplayData.Text = Helper.ObjToStr(PickerCurrent_Owner_Working_Age.SelectedItem);

                ValidateForm(sender, e);
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlip", "Y");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OwnerRatio_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Switching to owner mode resets all three employee pickers to their prompts and
                // syncs each lblDisplayData label. It also empties the company and phone entries,
                // so no employee data remains from before.
                _haveSlip = false;

                OwnerStack.IsVisible = true;
                EmployeeStack.IsVisible = false;
                imgOwner = ImageSource.FromResource(PathImgtick);
                imgEmployee = ImageSource.FromResource(PathImgOvel);
                Picker_Occupation.ctrPicker.SelectedIndex = 0;
                Picker_Occupation.lblDisplayData.Text = Helper.ObjToStr(Picker_Occupation.SelectedItem);
                PickerCurrent_Working_Age.ctrPicker.SelectedIndex = 0;
                PickerCurrent_Working_Age.lblDisplayData.Text = Helper.ObjToStr(PickerCurrent_Working_Age.SelectedItem);
                PickerCurrent_Working_Age_Extra.ctrPicker.SelectedIndex = 0;
                PickerCurrent_Working_Age_Extra.lblDisplayData.Text = Helper.ObjToStr(PickerCurrent_Working_Age_Extra.SelectedItem);

                EntryWorking_Company.Text = "";
                EntryPhone_Number.Text = "";
                EntryPhone_Number_Sub.Text = "";

                ValidateForm(sender, e);
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeNoSlip", "Y");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        //HaveSlip
        private void OnOccupationIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An analytics element is posted on each occupation change before the form is
                // revalidated.
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipOccupation", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void Picker_Occupation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            // Car4CashHelper.ValidateNotNull checks the picker. When it fails, the alert is
            // awaited before the form is validated.
            if (!Car4CashHelper.ValidateNotNull(Picker_Occupation))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message23, Car4CashResources.ok);
            }

            ValidateForm(sender, e);
        }

        private async void EntryWorking_Company_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(EntryWorking_Company))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message24, Car4CashResources.ok);
            }

            ValidateForm(sender, e);
        }

        private void OnCompanyNameTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipWorkplace", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void EntryPhone_Number_Unfocused(object sender, FocusEventArgs e)
        {
            // An empty number gives one alert; otherwise ValidateMaxLength with arguments 10 and 9
            // decides whether the second alert shows. At most one alert shows per unfocus.
            if (!Helper.ValidateNotNull(EntryPhone_Number))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message25, Car4CashResources.ok);
            }
            else if (!Helper.ValidateMaxLength(EntryPhone_Number, 10, 9))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message26, Car4CashResources.ok);
            }

            ValidateForm(sender, e);
        }

        private void EntryPhone_Number_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipPhone", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnCompanyPhoneSubUnfocus(object sender, EventArgs e)
        {
            try
            {
                // The extension field shows no alert on unfocus; it only posts analytics and
                // revalidates.
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipExtension", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnSalaryWorkAgeSelectedIndexCahged(object sender, EventArgs e)
        {
            try
            {
                // GetSelectOptionIndexByDisplay finds the prompt's index, so prompt + 1 is the
                // first real option. With the prompt at 0, choosing index 1 shows
                // Totalage_Age_Work_Grid, and index 2 or higher hides it. FindByName looks the
                // grid up by its XAML name.
                if (PickerCurrent_Working_Age.ctrPicker.SelectedIndex == Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Working_Age.ctrPicker, Car4CashResources.txtaddselect_current_experience) + 1)
                {
                    this.FindByName<Grid>("Totalage_Age_Work_Grid").IsVisible = true;
                }
                else
                {
                    this.FindByName<Grid>("Totalage_Age_Work_Grid").IsVisible = false;
                }

                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipYear", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void PickerCurrent_Working_Age_PickerUnfocused(object sender, FocusEventArgs e)
        {
            // There are three outcomes. A failed selection check alerts and fails. An index past
            // the first real option passes (with the prompt at 0, index 2 or more). The first real
            // option itself fails without an alert.
            if (!Car4CashHelper.ValidateNotNull(PickerCurrent_Working_Age))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message27, Car4CashResources.ok);
                _isEmployeeExperiencePass = false;
            }
            else if (PickerCurrent_Working_Age.ctrPicker.SelectedIndex > (Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Working_Age.ctrPicker, Car4CashResources.txtaddselect_current_experience) + 1))
            {
                _isEmployeeExperiencePass = true;
            }
            else
            {
                _isEmployeeExperiencePass = false;
            }
            // Index 0 is the prompt and -1 is no selection; either one resets the total-experience
            // picker to its prompt.
            if (PickerCurrent_Working_Age.ctrPicker.SelectedIndex <= 0)
            {
                PickerCurrent_Working_Age_Extra.ctrPicker.SelectedIndex = 0;
            }

            ValidateForm(sender, e);
        }

        private void OnSalaryWorkAgeExtraSelectedIndexCahged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipYear", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void PickerCurrent_Working_Age_Extra_PickerUnfocused(object sender, FocusEventArgs e)
        {
            // Same rule as the work-age picker, measured against this picker's own prompt, except
            // that the first real option also triggers the not-pass alert. With the prompt at 0,
            // index 1 alerts and fails, and index 2 passes.
            if (!Car4CashHelper.ValidateNotNull(PickerCurrent_Working_Age_Extra))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message28, Car4CashResources.ok);
                _isEmployeeExtraExperiencePass = false;
            }
            else if (PickerCurrent_Working_Age_Extra.ctrPicker.SelectedIndex > (Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Working_Age_Extra.ctrPicker, Car4CashResources.txtaddselect_total_experience) + 1))
            {
                _isEmployeeExtraExperiencePass = true;
            }
            else
            {
                _isEmployeeExtraExperiencePass = false;
                await DisplayAlert("", Car4CashResources.car4cash_notpass_require_message, RegisterResources.OK);
            }

            ValidateForm(sender, e);
        }

        //NoSlip
        private void OnOwnerWorkAgeIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes to the owner-mode picker only post analytics and revalidate; the value
                // itself is not checked here.
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeNoSlipMonth", "Y");

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
