/*
 * Drives a work-and-income page: the page binds to its own properties, fills the year, month,
 * country and occupation pickers, and decides whether the Next button is enabled. The customer
 * status and type stored in the shared IFinSaveDraftModel.Instance.ESignSaveAllDataModel choose
 * one of two paths, individual (AC_SA) or juristic (AC_SE), through CheckAUCustomers and
 * CheckCustomerType. Picker choices go to CalculateWorkExperience, which writes work durations
 * back to that shared draft model and then runs CheckEnableButton's ordered chain of checks. Both
 * methods return early until isLoaded is true, and occupation lists are cached in the draft model
 * after the first fetch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.Estimate;
using BrasaRex.Views.DigitalLending.ExistingLoan;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.KPlus;
using BrasaRex.Views.DigitalLending.TagProperties;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureWorkInfoPage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bound properties below. The pass* fields hold the previous job's
        /// details, which are required only when the current job is shorter than one year.
        /// </summary>
        private bool isNextButtonEnabled;
        private bool isLoaded;
        private bool isAUCustomer;
        private bool isShowOccupationInfo;
        private string companyName;
        private string position;
        private string division;
        private string seIncome;
        private string saSalary;
        private string commission;
        private string bonus;
        private string otherIncomePerMonth;
        private string passCompanyName;
        private string passPosition;
        private string passSalary;
        /// <summary>
        /// Written only by CheckCustomerType, together with the IsAcSaCustomer and IsAcSeCustomer
        /// pair.
        /// </summary>
        private ESigCustomerType eSigCustomerType;
        private bool isAcSaCustomer;
        private bool isAcSeCustomer;
        private bool isWorkExpUnderYear;
        private bool isSalaryLower;
        private bool buttonPressed;

        /// <summary>
        /// Set by CalculateWorkExperience when the current job's year.month value is below 1.
        /// CheckEnableButton reads it to decide whether the previous-job fields are required.
        /// </summary>
        public bool IsWorkExpUnderYear
        {
            get
            {
                return isWorkExpUnderYear;
            }
            set
            {
                isWorkExpUnderYear = value;
                // Each setter raises PropertyChanged with a name literal that must match the
                // property name exactly, or the XAML bindings will not refresh. It raises the
                // event even when the value has not changed.
                OnPropertyChanged("IsWorkExpUnderYear");
            }
        }
        /// <summary>
        /// Set only as the negation of IsAcSaCustomer in CheckCustomerType, so once a type has been
        /// chosen exactly one of the two flags is true. Before that, both stay false.
        /// </summary>
        public bool IsAcSeCustomer
        {
            get
            {
                return isAcSeCustomer;
            }
            set
            {
                isAcSeCustomer = value;
                OnPropertyChanged("IsAcSeCustomer");
            }
        }
        /// <summary>
        /// Selects the individual path: current job duration, occupation, salary and, for short
        /// tenure, the previous job.
        /// </summary>
        public bool IsAcSaCustomer
        {
            get
            {
                return isAcSaCustomer;
            }
            set
            {
                isAcSaCustomer = value;
                OnPropertyChanged("IsAcSaCustomer");
            }
        }


        /// <summary>
        /// Previous-job salary, checked as non-empty only when IsAcSaCustomer and
        /// IsWorkExpUnderYear are both true.
        /// </summary>
        public string PassSalary
        {
            get
            {
                return passSalary;
            }
            set
            {
                passSalary = value;
                OnPropertyChanged("PassSalary");
            }
        }

        public string PassPosition
        {
            get
            {
                return passPosition;
            }
            set
            {
                passPosition = value;
                OnPropertyChanged("PassPosition");
            }
        }

        public string PassCompanyName
        {
            get
            {
                return passCompanyName;
            }
            set
            {
                passCompanyName = value;
                OnPropertyChanged("PassCompanyName");
            }
        }


        public string OtherIncomePerMonth
        {
            get
            {
                return otherIncomePerMonth;
            }
            set
            {
                otherIncomePerMonth = value;
                OnPropertyChanged("OtherIncomePerMonth");
            }
        }


        public string Bonus
        {
            get
            {
                return bonus;
            }
            set
            {
                bonus = value;
                OnPropertyChanged("Bonus");
            }
        }


        public string Commission
        {
            get
            {
                return commission;
            }
            set
            {
                commission = value;
                OnPropertyChanged("Commission");
            }
        }


        /// <summary>
        /// Compared in CheckEnableButton against IFinSaveDraftModel.Instance.LoanMinIncomeSa after
        /// conversion with Helper.ObjToDouble.
        /// </summary>
        public string SaSalary
        {
            get
            {
                return saSalary;
            }
            set
            {
                saSalary = value;
                OnPropertyChanged("SaSalary");
            }
        }


        /// <summary>
        /// Compared in CheckEnableButton against IFinSaveDraftModel.Instance.LoanMinIncomeSe on the
        /// juristic path.
        /// </summary>
        public string SeIncome
        {
            get
            {
                return seIncome;
            }
            set
            {
                seIncome = value;
                OnPropertyChanged("SeIncome");
            }
        }


        public string Division
        {
            get
            {
                return division;
            }
            set
            {
                division = value;
                OnPropertyChanged("Division");
            }
        }


        public string Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                OnPropertyChanged("Position");
            }
        }


        public string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        /// <summary>
        /// True when Customer_Status is "AU" in any letter case. While it is true,
        /// CheckCustomerType leaves both path flags unchanged.
        /// </summary>
        public bool IsAUCustomer
        {
            get
            {
                return isAUCustomer;
            }
            set
            {
                isAUCustomer = value;
                OnPropertyChanged("IsAUCustomer");
            }
        }

        /// <summary>
        /// True only when Customer_Status equals "PAYROLL" in any letter case.
        /// </summary>
        public bool IsShowOccupationInfo
        {
            get
            {
                return isShowOccupationInfo;
            }
            set
            {
                isShowOccupationInfo = value;
                OnPropertyChanged("IsShowOccupationInfo");
            }
        }
        /// <summary>
        /// Drives the Next button through binding. CheckEnableButton sets it to false first and
        /// then sets its final value.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                return isNextButtonEnabled;
            }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        private int lastSavePoint = 6;
        /// <summary>
        /// Overwritten on each server fetch in GetIFinESigListJobType. The same instance is also
        /// stored in the draft model as the cached list for that job category.
        /// </summary>
        private ListOfValueList resultLovJob = new ListOfValueList();

        /// <summary>
        /// Builds the view, hides the navigation bar, adds a six-step bar with step 2 as the
        /// current step, and binds the page to itself. If any of this throws, the exception is
        /// logged and the page is left partly initialised.
        /// </summary>
        public ESignatureWorkInfoPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                Add_StepBarControl(6, 2, StepBarControl.StyleType.ActiveChecked);
                BindingContext = this;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Builds one StepBarControl entry per step from 1 to totalStep, and every entry gets the
        /// same title. With totalStep 6 and iActive 2, steps 1 and 2 are marked active, step 2 is
        /// marked current, and steps 3 to 6 are inactive.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> list = new List<StepBarControl.DataModel>();
            string displayTitle = IFinResources.esig_candidateinfo3_4;

            for (int i = 1; i <= totalStep; i++)
            {
                // The "{0:#}" format writes the step number as plain digits, so i = 3 gives "3".
                list.Add(new StepBarControl.DataModel
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = string.Format("{0:#}", i),
                    DisplayTitle = displayTitle
                });
            }
            // Appends to StackStatusBar rather than replacing its contents, so each call adds
            // another bar followed by a 10-unit spacer.
            StackStatusBar.Children.Add(new StepBarControl(list, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        /// <summary>
        /// Looks up the draft model's Customer_Type_Des in the "OCCUPATION_TYPE" list of values and
        /// returns that entry's Description, or an empty string when no entry is found.
        /// CheckCustomerType compares this result with "Individual" and "Juristic".
        /// </summary>
        private string GetJobCategoryDescriptionFlowNew()
        {
            ListOfValueEntity val = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
            if (val != null)
            {
                return IFinHelper.ObjToStr(val.Description);
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills PickerOccupation for "Individual" and PickerSeOccupation for "Juristic"; any other
        /// category does nothing. A null cached list also skips the picker entirely. An empty
        /// cached list triggers a server fetch keyed by the category and Customer_Type, and the
        /// result is cached in the draft model. A fetch that returns an empty list is fetched again
        /// on the next call.
        /// </summary>
        private async void GetIFinESigListJobType(string jobCategory)
        {
            try
            {
                List<string> lovJob = new List<string>();
                if (jobCategory == "Individual")
                {
                    if (IFinSaveDraftModel.Instance.ESigLovSAJob != null)
                    {
                        if (IFinSaveDraftModel.Instance.ESigLovSAJob.Count <= 0)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            string customerType = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type;
                            ListOfValueList oList = await PrinoMex.Current.Connection.IFinESigListJobType(jobCategory, customerType);
                            // A null response is replaced with an empty list, so the cache is
                            // never set to null from here.
                            resultLovJob = oList ?? new ListOfValueList();
                            IFinSaveDraftModel.Instance.ESigLovSAJob = resultLovJob;
                            foreach (ListOfValueEntity item in resultLovJob)
                            {
                                lovJob.Add(item.ListOfValueNameTH);
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            foreach (ListOfValueEntity item in IFinSaveDraftModel.Instance.ESigLovSAJob)
                            {
                                lovJob.Add(item.ListOfValueNameTH);
                            }
                        }
                        // Removes any placeholder entries that came from the service, so that
                        // exactly one platform-specific first item can be inserted below.
                        if (lovJob.Contains("Please Select"))
                        {
                            lovJob.Remove("Please Select");
                        }
                        if (lovJob.Contains("กรุณาเลือก"))
                        {
                            lovJob.Remove("กรุณาเลือก");
                        }
                        // On iOS the first item is an empty string. On other platforms it is the
                        // localized prompt, which CheckEnableButton's non-null validation
                        // presumably has to treat as unselected.
                        if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
                        {
                            lovJob.Insert(0, "");
                        }
                        else
                        {
                            lovJob.Insert(0, IFinResources.ifinpersonalinfopage3_pleaseselect_occupation);
                        }
                        // async void: exceptions after an await are caught here, and the catch
                        // block removes the waiting sign.
                        PickerOccupation.ItemsSource = lovJob;
                    }
                }
                else if (jobCategory == "Juristic")
                {
                    // Mirrors the individual branch, using the ESigLovSEJob cache and
                    // PickerSeOccupation.
                    if (IFinSaveDraftModel.Instance.ESigLovSEJob != null)
                    {
                        if (IFinSaveDraftModel.Instance.ESigLovSEJob.Count <= 0)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            string customerType = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type;
                            ListOfValueList oList = await PrinoMex.Current.Connection.IFinESigListJobType(jobCategory, customerType);
                            resultLovJob = oList ?? new ListOfValueList();
                            IFinSaveDraftModel.Instance.ESigLovSEJob = resultLovJob;
                            foreach (ListOfValueEntity item in resultLovJob)
                            {
                                lovJob.Add(item.ListOfValueNameTH);
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            foreach (ListOfValueEntity item in IFinSaveDraftModel.Instance.ESigLovSEJob)
                            {
                                lovJob.Add(item.ListOfValueNameTH);
                            }
                        }
                        // Same placeholder clean-up and platform-specific first item as the
                        // individual branch.
                        if (lovJob.Contains("Please Select"))
                        {
                            lovJob.Remove("Please Select");
                        }
                        if (lovJob.Contains("กรุณาเลือก"))
                        {
                            lovJob.Remove("กรุณาเลือก");
                        }
                        if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
                        {
                            lovJob.Insert(0, "");
                        }
                        else
                        {
                            lovJob.Insert(0, IFinResources.ifinpersonalinfopage3_pleaseselect_occupation);
                        }
                        PickerSeOccupation.ItemsSource = lovJob;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Gives each of the three duration pickers (current job, previous job, business) its own
        /// WORK_YEARS list. iOS gets a list with an empty first entry; other platforms get the list
        /// with the placeholder argument passed to GetListLovName.
        /// </summary>
        void SetPickerYear()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerWorkYear.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_YEARS");
            }
            else
            {
                PickerWorkYear.ItemsSource = IFinHelper.GetListLovName("WORK_YEARS", true, "กรุณาเลือก", false);
            }

            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerPassWorkYear.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_YEARS");
            }
            else
            {
                PickerPassWorkYear.ItemsSource = IFinHelper.GetListLovName("WORK_YEARS", true, "กรุณาเลือก", false);
            }

            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerBusinessYear.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_YEARS");
            }
            else
            {
                PickerBusinessYear.ItemsSource = IFinHelper.GetListLovName("WORK_YEARS", true, "กรุณาเลือก", false);
            }

        }

        /// <summary>
        /// Same pattern as SetPickerYear, but uses the WORK_MONTH list for the three month pickers.
        /// </summary>
        void SetPickerMonth()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerWorkMonth.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_MONTH");
            }
            else
            {
                PickerWorkMonth.ItemsSource = IFinHelper.GetListLovName("WORK_MONTH", true, "กรุณาเลือก", false);
            }

            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerPassWorkMonth.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_MONTH");
            }
            else
            {
                PickerPassWorkMonth.ItemsSource = IFinHelper.GetListLovName("WORK_MONTH", true, "กรุณาเลือก", false);
            }

            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerBusinessMonth.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_MONTH");
            }
            else
            {
                PickerBusinessMonth.ItemsSource = IFinHelper.GetListLovName("WORK_MONTH", true, "กรุณาเลือก", false);
            }
        }

        /// <summary>
        /// Fills the income-country picker from SOURCE_OF_INCOME. Non-iOS platforms use a localized
        /// prompt as the placeholder.
        /// </summary>
        void SetPickerCountryIncome()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerCountryIncome.ItemsSource = IFinHelper.GetListLovNameAddEmpty("SOURCE_OF_INCOME");
            }
            else
            {
                PickerCountryIncome.ItemsSource = IFinHelper.GetListLovName("SOURCE_OF_INCOME", true, IFinResources.ifinpersonalinfopage3_pleaseselect_countryofincome, false);
            }
        }

        /// <summary>
        /// Encodes the current job duration as year + month / 100, copies the relevant durations
        /// into the draft model, and then re-evaluates the Next button. Example: 0 years 6 months
        /// gives 0.06, which is under 1, so the previous-job pickers are also saved. 1 year 0
        /// months gives 1.0, so only the current job is saved.
        /// </summary>
        private void CalculateWorkExperience()
        {
            if (!isLoaded)
            {
                return;
            }

            double workYear = Helper.ObjToDouble(PickerWorkYear.ctrPicker.SelectedItem);
            // Dividing by 100 keeps months below the integer part. Month 11 gives 0.11, so the
            // total reaches 1 only when the year is at least 1.
            double workMonth = Helper.ObjToDouble(PickerWorkMonth.ctrPicker.SelectedItem) / 100;
            double currentJobTotal = workYear + workMonth;
            IsWorkExpUnderYear = currentJobTotal < 1;

            // Each branch clears isClearData, so at most one of the three save branches runs per
            // call. Missing selections are saved as "0".
            bool isClearData = true;

            if (isClearData && IsAcSaCustomer && !IsWorkExpUnderYear)
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerWorkYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerWorkMonth.ctrPicker.SelectedItem, "0");
                isClearData = false;
            }

            if (isClearData && IsAcSaCustomer && IsWorkExpUnderYear)
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerWorkYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerWorkMonth.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Year = Helper.ObjToStr(PickerPassWorkYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Month = Helper.ObjToStr(PickerPassWorkMonth.ctrPicker.SelectedItem, "0");

                isClearData = false;
            }

            // On the juristic path the business-duration pickers are stored in the same Work_Year
            // and Work_Month fields that the individual path uses.
            if (isClearData && IsAcSeCustomer)
            {

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerBusinessYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerBusinessMonth.ctrPicker.SelectedItem, "0");
                isClearData = false;
            }

            CheckEnableButton();
        }

        /// <summary>
        /// Picks the path from the occupation-type description. Because it reads IsAUCustomer,
        /// CheckAUCustomers must run first for AU customers to be excluded. If the description is
        /// neither value, or the customer is AU, the previous flags and eSigCustomerType are kept.
        /// </summary>
        private void CheckCustomerType()
        {
            string jobType = GetJobCategoryDescriptionFlowNew();

            if (jobType == "Individual" && !IsAUCustomer)
            {
                eSigCustomerType = ESigCustomerType.AC_SA;
                IsAcSaCustomer = true;
                IsAcSeCustomer = !IsAcSaCustomer;
            }
            else if (jobType == "Juristic" && !IsAUCustomer)
            {
                eSigCustomerType = ESigCustomerType.AC_SE;
                IsAcSaCustomer = false;
                IsAcSeCustomer = !IsAcSaCustomer;
            }
        }

        /// <summary>
        /// A null or empty Customer_Status leaves IsAUCustomer unchanged instead of resetting it to
        /// false.
        /// </summary>
        private void CheckAUCustomers()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsAUCustomer = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU";
            }
        }

        /// <summary>
        /// Reads the same Customer_Status as CheckAUCustomers. A null or empty status leaves
        /// IsShowOccupationInfo unchanged.
        /// </summary>
        private void CheckPayrollCustomer()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsShowOccupationInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL";
            }
        }

        /// <summary>
        /// Tests each character of newText on its own against a character class of the listed Thai
        /// characters, the space and the listed punctuation. It returns the accepted text with
        /// Result true, or oldText with Result false at the first character outside the class.
        /// Empty input returns an empty value with Result false. Since the class has no Latin
        /// letters or digits, "ab" falls back to oldText.
        /// </summary>
        private ResultEntity CheckThaiName(string newText, string oldText)
        {
            try
            {
                if (string.IsNullOrEmpty(newText))
                {
                    return new ResultEntity { Result = false, ResultValue = string.Empty };
                }

                StringBuilder stringBuilder = new StringBuilder();
                foreach (char item in newText)
                {
                    // The regex is rebuilt for every character. It is only matched against
                    // one-character strings, so the + quantifier has no effect.
                    var rx = new Regex(@"[ กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืุู฿ฺเแโใไๅๆ็่้๋๊์ํ๎๏\/%\*:;\(\)\[\]\'\?&\+!=\""\\"";!฿#¥€\$\^,<>•]+");
                    if (rx.IsMatch(item.ToString()))
                    {
                        stringBuilder.Append(item);
                    }
                    else
                    {
                        return new ResultEntity { Result = false, ResultValue = oldText };
                    }
                }

                string result = stringBuilder.ToString();
                return new ResultEntity { Result = true, ResultValue = result };
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return new ResultEntity { Result = false, ResultValue = oldText };
            }
        }

        /// <summary>
        /// Runs an ordered chain of checks in which each step is gated by isEnabled, so the first
        /// failure skips every later step. When neither path flag is set, only isSalaryLower
        /// decides the result.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                // Before loading completes, this also clears IsWorkExpUnderYear, so the
                // previous-job section stays hidden or unrequired.
                if (!isLoaded)
                {
                    IsWorkExpUnderYear = false;
                    return;
                }

                // Disabling first means the button stays off if an exception is thrown before the
                // final assignment.
                IsNextButtonEnabled = false;
                bool isEnabled = true;

                if (isEnabled && IsAcSaCustomer)
                {
                    // Example: a salary of "14999" against a minimum of 15000 disables the button.
                    // A non-numeric salary is converted by Helper.ObjToDouble before the
                    // comparison.
                    if (Helper.ObjToDouble(SaSalary) < IFinSaveDraftModel.Instance.LoanMinIncomeSa)
                    {
                        isEnabled = false;
                    }
                }

                if (isEnabled && IsAcSeCustomer)
                {
                    if (Helper.ObjToDouble(SeIncome) < IFinSaveDraftModel.Instance.LoanMinIncomeSe)
                    {
                        isEnabled = false;
                    }
                }

                if (isEnabled)
                {
                    isEnabled = !isSalaryLower;
                }

                // The occupation and income-country pickers are required only while their grids
                // are visible, so hiding a grid removes that requirement.
                if (isEnabled && IsAcSeCustomer && GridSeOccupation.IsVisible)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeOccupation);
                }

                if (isEnabled && IsAcSeCustomer && GridSeCountryIncome.IsVisible)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeCountryIncome);
                }

                if (isEnabled && IsAcSeCustomer)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(EntrySEIncome);
                }

                // Requires a non-zero business duration. For example, 0 years 3 months gives 0.03,
                // which passes, while 0 years 0 months fails.
                if (isEnabled && IsAcSeCustomer)
                {
                    double workYear = Helper.ObjToDouble(PickerBusinessYear.ctrPicker.SelectedItem);
                    double workMonth = Helper.ObjToDouble(PickerBusinessMonth.ctrPicker.SelectedItem) / 100;
                    isEnabled = workYear + workMonth > 0;
                }

                if (isEnabled && IsAcSaCustomer)
                {
                    double workYear = Helper.ObjToDouble(PickerWorkYear.ctrPicker.SelectedItem);
                    double workMonth = Helper.ObjToDouble(PickerWorkMonth.ctrPicker.SelectedItem) / 100;
                    isEnabled = workYear + workMonth > 0;

                    // The analytics event is posted on every re-evaluation while the duration
                    // stays zero, not just once.
                    if (!isEnabled)
                    {
                        IFinHelper.TagPostEvent("FailYearsOfWork", "FAIL");
                    }
                }

                if (isEnabled && IsAcSaCustomer)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupation);
                }

                if (isEnabled && IsAcSaCustomer)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(EntrySalary);
                }

                // These checks apply only when the current job is under one year. Together they
                // require the previous company name, non-zero durations for both jobs and the
                // previous salary.
                if (isEnabled && IsAcSaCustomer && IsWorkExpUnderYear)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(EntryPassCompanyName);
                }

                if (isEnabled && IsAcSaCustomer && IsWorkExpUnderYear)
                {
                    double workYear = Helper.ObjToDouble(PickerWorkYear.ctrPicker.SelectedItem);
                    double workMonth = Helper.ObjToDouble(PickerWorkMonth.ctrPicker.SelectedItem) / 100;
                    double currentJobTotal = workYear + workMonth;

                    double preWorkYear = Helper.ObjToDouble(PickerPassWorkYear.ctrPicker.SelectedItem);
                    double preWorkMonth = Helper.ObjToDouble(PickerPassWorkMonth.ctrPicker.SelectedItem) / 100;
                    double prevJobTotal = preWorkYear + preWorkMonth;

                    isEnabled = currentJobTotal > 0 && prevJobTotal > 0;
                }

                if (isEnabled && IsAcSaCustomer && IsWorkExpUnderYear)
                {
                    isEnabled = IFinHelper.ValidateNotNullWithoutRedLine(EntryPassSalary);
                }

                IsNextButtonEnabled =  isEnabled;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
