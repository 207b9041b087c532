/*
 * Code-behind for a Xamarin.Forms page that collects job and income details for an e-signature
 * applicant, with one layout for individual (SA) and one for juristic (SE) customers, chosen from
 * IFinModel.Instance.EsigJobCategory. The page is its own binding context: private fields back
 * notifying properties that the XAML binds to, and a block of read-only strings each return their
 * own name. Helper methods fill the year, month, country-of-income and occupation pickers, with an
 * empty first entry on iOS and a prompt text on other platforms. Occupation lists are cached in
 * IFinSaveDraftModel.Instance, and CalculateWorkExperience writes the chosen experience into its
 * ESignSaveAllDataModel before calling CheckEnableButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;

using BrasaRex.Views;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkInfoPage : ContentPage
    {
        #region Property

        private bool isNextButtonEnabled;

        /// <summary>
        /// Gate for CalculateWorkExperience: while this is false, that method returns at once, so
        /// no experience values reach the draft model and CheckEnableButton is not called from
        /// there.
        /// </summary>
        private bool isLoaded;
        private bool isAUCustomer;
        /// <summary>
        /// Set only by CheckPayrollCustomer, and only when the draft has a Customer_Status value.
        /// </summary>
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
        private ESigCustomerType eSigCustomerType;

        /// <summary>
        /// Both flags are set together by SetJobCategory; when the category is neither Individual
        /// nor Juristic, both end up false.
        /// </summary>
        private bool isAcSaCustomer;
        private bool isAcSeCustomer;
        /// <summary>
        /// True when the combined year-plus-month figure in CalculateWorkExperience is below 1; the
        /// SA branch it picks depends on this flag.
        /// </summary>
        private bool isWorkExpUnderYear;
        private bool isSalaryLower;
        private string occupationType;
        private string jobCatagory;
        private bool buttonPressed;

        /// <summary>
        /// Each property in this region stores its value and then raises OnPropertyChanged with a
        /// literal name, which must match the property name for XAML bindings to refresh; no setter
        /// compares old and new values, so assigning the same value still raises the event.
        /// </summary>
        public bool IsWorkExpUnderYear
        {
            get { return this.isWorkExpUnderYear; }
            set { this.isWorkExpUnderYear = value; OnPropertyChanged("IsWorkExpUnderYear"); }
        }

        public bool IsAcSeCustomer
        {
            get { return this.isAcSeCustomer; }
            set { this.isAcSeCustomer = value; OnPropertyChanged("IsAcSeCustomer"); }
        }

        public bool IsAcSaCustomer
        {
            get { return this.isAcSaCustomer; }
            set { this.isAcSaCustomer = value; OnPropertyChanged("IsAcSaCustomer"); }
        }

        public string PassSalary
        {
            get { return this.passSalary; }
            set { this.passSalary = value; OnPropertyChanged("PassSalary"); }
        }

        public string PassPosition
        {
            get { return this.passPosition; }
            set { this.passPosition = value; OnPropertyChanged("PassPosition"); }
        }

        public string PassCompanyName
        {
            get { return this.passCompanyName; }
            set { this.passCompanyName = value; OnPropertyChanged("PassCompanyName"); }
        }

        public string OtherIncomePerMonth
        {
            get { return this.otherIncomePerMonth; }
            set { this.otherIncomePerMonth = value; OnPropertyChanged("OtherIncomePerMonth"); }
        }

        public string Bonus
        {
            get { return this.bonus; }
            set { this.bonus = value; OnPropertyChanged("Bonus"); }
        }

        public string Commission
        {
            get { return this.commission; }
            set { this.commission = value; OnPropertyChanged("Commission"); }
        }

        public string SaSalary
        {
            get { return this.saSalary; }
            set { this.saSalary = value; OnPropertyChanged("SaSalary"); }
        }

        public string SeIncome
        {
            get { return this.seIncome; }
            set { this.seIncome = value; OnPropertyChanged("SeIncome"); }
        }

        public string Division
        {
            get { return this.division; }
            set { this.division = value; OnPropertyChanged("Division"); }
        }

        public string Position
        {
            get { return this.position; }
            set { this.position = value; OnPropertyChanged("Position"); }
        }

        public string CompanyName
        {
            get { return this.companyName; }
            set { this.companyName = value; OnPropertyChanged("CompanyName"); }
        }

        public bool IsAUCustomer
        {
            get { return this.isAUCustomer; }
            set { this.isAUCustomer = value; OnPropertyChanged("IsAUCustomer"); }
        }

        public bool IsShowOccupationInfo
        {
            get { return this.isShowOccupationInfo; }
            set { this.isShowOccupationInfo = value; OnPropertyChanged("IsShowOccupationInfo"); }
        }

        public bool IsNextButtonEnabled
        {
            get { return this.isNextButtonEnabled; }
            set { this.isNextButtonEnabled = value; OnPropertyChanged("IsNextButtonEnabled"); }
        }
        #endregion Property

        #region String
        // PageWorkInfoPage
        public string PageWorkInfoPage { get; } = "PageWorkInfoPage";
        /// <summary>
        /// Each read-only string in this region returns exactly its own property name, so renaming
        /// a property without changing its literal breaks that match.
        /// </summary>
        public string BtnNavigationClose { get; } = "BtnNavigationClose";
        public string StkStatusBar { get; } = "StkStatusBar";

        // StackJobInfo_SA
        public string LblAcSaTitlePage { get; } = "LblAcSaTitlePage";
        public string LblAcSaSubTitlePage { get; } = "LblAcSaSubTitlePage";
        public string LblAcSaJobInfo { get; } = "LblAcSaJobInfo";
        public string LblAcSaCompanyName { get; } = "LblAcSaCompanyName";
        public string EtyAcSaCompanyName { get; } = "EtyAcSaCompanyName";
        public string LblAcSaOccupation { get; } = "LblAcSaOccupation";
        public string PkrAcSaOccupation { get; } = "PkrAcSaOccupation";
        public string LblAcSaPosition { get; } = "LblAcSaPosition";
        public string EtyAcSaPosition { get; } = "EtyAcSaPosition";
        public string LblAcSaDivision { get; } = "LblAcSaDivision";
        public string EtyAcSaDivision { get; } = "EtyAcSaDivision";
        public string LblAcSaExperience { get; } = "LblAcSaExperience";
        public string LblAcSaExperienceYear { get; } = "LblAcSaExperienceYear";
        public string PkrAcSaExperienceYear { get; } = "PkrAcSaExperienceYear";
        public string LblAcSaExperienceMonth { get; } = "LblAcSaExperienceMonth";
        public string PkrAcSaExperienceMonth { get; } = "PkrAcSaExperienceMonth";
        public string BoxViewSeparateLine1 { get; } = "BoxViewSeparateLine1";
        public string LblAcSaIncomeInfo { get; } = "LblAcSaIncomeInfo";
        public string LblAcSaSalary { get; } = "LblAcSaSalary";
        public string EtyAcSaSalary { get; } = "EtyAcSaSalary";
        public string LblAcSaCountryOfIncome { get; } = "LblAcSaCountryOfIncome";
        public string PkrAcSaCountryOfIncome { get; } = "PkrAcSaCountryOfIncome";
        public string LblAcSaBonus { get; } = "LblAcSaBonus";
        public string EtyAcSaBonus { get; } = "EtyAcSaBonus";
        public string LblAcSaOT { get; } = "LblAcSaOT";
        public string EtyAcSaOT { get; } = "EtyAcSaOT";
        public string LblAcSaOtherIncome { get; } = "LblAcSaOtherIncome";
        public string EtyAcSaOtherIncome { get; } = "EtyAcSaOtherIncome";
        public string BoxViewSeparateLine2 { get; } = "BoxViewSeparateLine2";
        public string LblAcSaPassJobInfo { get; } = "LblAcSaPassJobInfo";
        public string LblAcSaPassCompanyName { get; } = "LblAcSaPassCompanyName";
        public string EtyAcSaPassCompanyName { get; } = "EtyAcSaPassCompanyName";
        public string LblAcSaPassOccupation { get; } = "LblAcSaPassOccupation";
        public string EtyAcSaPassOccupation { get; } = "EtyAcSaPassOccupation";
        public string LblAcSaPassExperience { get; } = "LblAcSaPassExperience";
        public string LblAcSaPassExperienceYear { get; } = "LblAcSaPassExperienceYear";
        public string PkrAcSaPassExperienceYear { get; } = "PkrAcSaPassExperienceYear";
        public string LblAcSaPassExperienceMonth { get; } = "LblAcSaPassExperienceMonth";
        public string PkrAcSaPassExperienceMonth { get; } = "PkrAcSaPassExperienceMonth";
        public string LblAcSaPassSalary { get; } = "LblAcSaPassSalary";
        public string EtyAcSaPassSalary { get; } = "EtyAcSaPassSalary";

        // StackJobInfo_SE
        public string LblAcSeTitlePage { get; } = "LblAcSeTitlePage";
        public string LblAcSeSubTitlePage { get; } = "LblAcSeSubTitlePage";
        public string LblAcSeBusinessInfo { get; } = "LblAcSeBusinessInfo";
        public string LblAcSeCompanyName { get; } = "LblAcSeCompanyName";
        public string EtyAcSeCompanyName { get; } = "EtyAcSeCompanyName";
        public string LblAcSeOccupation { get; } = "LblAcSeOccupation";
        public string PkrAcSeOccupation { get; } = "PkrAcSeOccupation";
        public string LblAcSeManage { get; } = "LblAcSeManage";
        public string LblAcSeManageYear { get; } = "LblAcSeManageYear";
        public string PkrAcSeManageYear { get; } = "PkrAcSeManageYear";
        public string LblAcSeManageMonth { get; } = "LblAcSeManageMonth";
        public string PkrAcSeManageMonth { get; } = "PkrAcSeManageMonth";
        public string BoxViewSeparateLine3 { get; } = "BoxViewSeparateLine3";
        public string LblAcSeIncomeInfo { get; } = "LblAcSeIncomeInfo";
        public string LblAcSeSalary { get; } = "LblAcSeSalary";
        public string EtyAcSeSalary { get; } = "EtyAcSeSalary";
        public string LblAcSeCountryOfIncome { get; } = "LblAcSeCountryOfIncome";
        public string PkrAcSeCountryOfIncome { get; } = "PkrAcSeCountryOfIncome";

        public string ScrollPage { get; } = "ScrollPage";
        public string BtnNextPage { get; } = "BtnNextPage";
        #endregion String

        private int lastSavePoint = 6;
        /// <summary>
        /// Holds the last occupation list fetched by GetIFinESigListJobType; it starts empty and is
        /// replaced only when a fetch runs.
        /// </summary>
        private ListOfValueList resultLovJob = new ListOfValueList();

        #region Constructor

        /// <summary>
        /// Builds the page, draws the step bar with step 2 of 6 marked as current, and binds the
        /// XAML to this instance.
        /// </summary>
        public WorkInfoPage()
        {
            try
            {
                // Must come first: named XAML elements such as StackStatusBar are assigned here,
                // and Add_StepBarControl adds children to it.
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                /* ----------------------------------
                 * StepBarControl (Step Bar ด้านบนหัวข้อ)
                 * ประกอบด้วย จำนวนขั้นตอน, ขั้นตอนที่กำลังทำ, รูปแบบที่จะใช้ (ดูรูปแบบได้ใน Custom.StepBarControl.StyleType)
                 ---------------------------------- */
                Add_StepBarControl(totalStep: 6, iActive: 2, styleX: Custom.StepBarControl.StyleType.ActiveChecked);

                // Binding to the page itself is what lets the notifying properties above drive the
                // XAML.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Any exception during setup is logged and swallowed, so the page can still be
                // shown partly built.
                Helper.DebugError(this, ex);
            }
        }
        #endregion Constructor

        #region StepBar

        /// <summary>
        /// Builds one DataModel per step and adds a StepBarControl to StackStatusBar. With
        /// totalStep 6 and iActive 2, steps 1 and 2 get IsActive true, only step 2 gets
        /// IsCurrentStep true, and steps 3 to 6 are inactive.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<Custom.StepBarControl.DataModel> list = new List<Custom.StepBarControl.DataModel>();
            // Every step receives the same title string.
            string title = IFinResources.esig_candidateinfo3_4;

            // Steps are numbered from 1, so the "#" format yields "1" to "6" for the constructor's
            // call.
            for (int i = 1; i <= totalStep; i++)
            {
                list.Add(new Custom.StepBarControl.DataModel
                {
                    IsActive = (i <= iActive),
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = i.ToString("#"),
                    DisplayTitle = title,
                });
            }

            StackStatusBar.Children.Add(new Views.DigitalLending.Custom.StepBarControl(list, styleX));
            // A 10-unit BoxView is added after the bar to leave space below it.
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        #endregion StepBar

        #region Throw value for button search and save and next and ocr journey

        /// <summary>
        /// Fills the SA or SE occupation picker, preferring the list cached in
        /// IFinSaveDraftModel.Instance and calling NewESignatureListJobType only when that cache is
        /// empty. Each entry shown is the ListOfValueNameTH of a ListOfValueEntity. If the category
        /// is neither Individual nor Juristic, nothing is changed.
        /// </summary>
        private async Task GetIFinESigListJobType(string jobCategory, string occupationType)
        {
            try
            {
                List<string> lovJob = new List<string>();
                if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Individual) //SA
                {
                    // When the cache is null this branch does nothing, so PickerOccupation keeps
                    // whatever ItemsSource it had.
                    if (IFinSaveDraftModel.Instance.ESigLovSAJob != null)
                    {
                        // An empty cache triggers a server call; its result is stored in the cache
                        // so later calls read it without fetching again.
                        if (IFinSaveDraftModel.Instance.ESigLovSAJob.Count <= 0)
                        {
                            resultLovJob = await PrinoMex.Current.Connection.NewESignatureListJobType(jobCategory, occupationType);

                            IFinSaveDraftModel.Instance.ESigLovSAJob = resultLovJob;
                            foreach (ListOfValueEntity temp in resultLovJob)
                            {
                                lovJob.Add(temp.ListOfValueNameTH);
                            }
                        }
                        else
                        {
                            foreach (ListOfValueEntity temp in IFinSaveDraftModel.Instance.ESigLovSAJob)
                            {
                                lovJob.Add(temp.ListOfValueNameTH);
                            }
                        }


                        // Any "Please Select" entry and the Thai-script entry checked next are
                        // removed before the platform-specific first entry is added; List.Remove
                        // drops only the first match of each.
                        if (lovJob.Contains("Please Select"))
                        {
                            lovJob.Remove("Please Select");
                        }
                        if (lovJob.Contains("กรุณาเลือก"))
                        {
                            lovJob.Remove("กรุณาเลือก");
                        }

                        // On iOS the first entry is an empty string; on other platforms it is a
                        // localized prompt, so index 0 never holds a real occupation.
                        if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS) 
                        {
                            // Picker iOS
                            lovJob.Insert(0, "");
                        }
                        else
                        {
                            // Picker Android , UWP
                            lovJob.Insert(0, IFinResources.ifinpersonalinfopage3_pleaseselect_occupation);
                        }

                        PickerOccupation.ItemsSource = lovJob;
                    }
                }
                else if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Juristic) // SE
                {
                    // Mirrors the SA branch using the ESigLovSEJob cache and PickerSeOccupation; a
                    // null cache again leaves the picker untouched.
                    if (IFinSaveDraftModel.Instance.ESigLovSEJob != null)
                    {
                        if (IFinSaveDraftModel.Instance.ESigLovSEJob.Count <= 0)
                        {
                            resultLovJob = await PrinoMex.Current.Connection.NewESignatureListJobType(jobCategory, occupationType);

                            IFinSaveDraftModel.Instance.ESigLovSEJob = resultLovJob;

                            foreach (ListOfValueEntity temp in resultLovJob)
                            {
                                lovJob.Add(temp.ListOfValueNameTH);
                            }
                        }
                        else
                        {
                            foreach (ListOfValueEntity temp in IFinSaveDraftModel.Instance.ESigLovSEJob)
                            {
                                lovJob.Add(temp.ListOfValueNameTH);
                            }
                        }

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
                            // Picker iOS
                            lovJob.Insert(0, "");
                        }
                        else
                        {
                            // Picker Android , UWP
                            lovJob.Insert(0, IFinResources.ifinpersonalinfopage3_pleaseselect_occupation);
                        }

                        PickerSeOccupation.ItemsSource = lovJob;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed fetch or picker update is logged only; the picker keeps its previous
                // ItemsSource and the cache keeps its previous contents.
                Helper.DebugError(this, ex);
            }
        }

        #endregion Throw value for button search and save and next and ocr journey

        #region Method

        /// <summary>
        /// Derives the two layout flags from the global job category; exactly one is true for
        /// Individual or Juristic, and neither for any other value.
        /// </summary>
        private void SetJobCategory()
        {
            IsAcSaCustomer = IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Individual;
            IsAcSeCustomer = IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Juristic; // SE
        }

        /// <summary>
        /// Gives the three year pickers the same WORK_YEARS list: iOS gets the helper that adds an
        /// empty entry, other platforms get the list with a Thai prompt passed as the first-entry
        /// text.
        /// </summary>
        private void SetPickerYear()
        {
            // PickerWorkYear
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerWorkYear.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_YEARS");
            }
            else
            {
                PickerWorkYear.ItemsSource = IFinHelper.GetListLovName("WORK_YEARS", true, "กรุณาเลือก", false);
            }

            // PickerPassWorkYear
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerPassWorkYear.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_YEARS");
            }
            else
            {
                PickerPassWorkYear.ItemsSource = IFinHelper.GetListLovName("WORK_YEARS", true, "กรุณาเลือก", false);
            }

            // PickerBusinessYear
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
        /// Same pattern as SetPickerYear, using the WORK_MONTH list for the current-job,
        /// PickerPassWorkMonth and business month pickers.
        /// </summary>
        private void SetPickerMonth()
        {
            // WorkMonth
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerWorkMonth.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_MONTH");
            }
            else
            {
                PickerWorkMonth.ItemsSource = IFinHelper.GetListLovName("WORK_MONTH", true, "กรุณาเลือก", false);
            }
            // PickerPassWorkMonth
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerPassWorkMonth.ItemsSource = IFinHelper.GetListLovNameAddEmpty("WORK_MONTH");
            }
            else
            {
                PickerPassWorkMonth.ItemsSource = IFinHelper.GetListLovName("WORK_MONTH", true, "กรุณาเลือก", false);
            }
            // PickerBusinessMonth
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
        /// The SA and SE country-of-income pickers share the SOURCE_OF_INCOME list; outside iOS the
        /// prompt text comes from a resource string instead of a literal.
        /// </summary>
        private void SetPickerCountryIncome()
        {
            // PickerCountryIncome
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerCountryIncome.ItemsSource = IFinHelper.GetListLovNameAddEmpty("SOURCE_OF_INCOME");
                PickerSeCountryIncome.ItemsSource = IFinHelper.GetListLovNameAddEmpty("SOURCE_OF_INCOME");
            }
            else
            {
                PickerCountryIncome.ItemsSource = IFinHelper.GetListLovName("SOURCE_OF_INCOME", true, IFinResources.ifinpersonalinfopage3_pleaseselect_countryofincome, false);
                PickerSeCountryIncome.ItemsSource = IFinHelper.GetListLovName("SOURCE_OF_INCOME", true, IFinResources.ifinpersonalinfopage3_pleaseselect_countryofincome, false);
            }
        }

        /// <summary>
        /// Combines the selected years and months into one figure, sets IsWorkExpUnderYear, copies
        /// the relevant picker values into the draft model and then refreshes the next button via
        /// CheckEnableButton.
        /// </summary>
        private void CalculateWorkExperience()
        {
            if (!isLoaded)
            {
                return;
            }

            // Selections are converted with a default of 0 passed to Helper.ObjToDouble.
            double wYear = Helper.ObjToDouble(PickerWorkYear.ctrPicker.SelectedItem, 0);
            // Months are divided by 100, not 12, so they only add a fraction: year 2 with month 6
            // gives 2.06, and year 0 with month 11 gives 0.11.
            double wMonth = Helper.ObjToDouble(PickerWorkMonth.ctrPicker.SelectedItem, 0) / 100;
            double wAllYear = wYear + wMonth;

            // Under a year means the total is below 1; for example year 0 with month 11 gives
            // 0.11, so the flag is true, while year 1 with month 0 gives 1.0, so it is false.
            IsWorkExpUnderYear = wAllYear < 1;

            // endIf lets at most one of the three branches below write to the draft model, in the
            // order written.
            bool endIf = true;
            // SA with at least a year: only the current job's year and month are stored, as
            // strings with "0" when nothing is selected; Pre_Work_Year and Pre_Work_Month are left
            // as they are.
            if (endIf && IsAcSaCustomer && IsWorkExpUnderYear == false) // SA ประสบการณ์ทำงาน มากกว่าหรือเท่ากับ 1 ปี
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerWorkYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerWorkMonth.ctrPicker.SelectedItem, "0");
                endIf = false;
            }

            // SA under a year: the previous job's year and month are stored as well, taken from
            // the PickerPassWork pickers.
            if (endIf && IsAcSaCustomer && IsWorkExpUnderYear == true) // SA ประสบการณ์ทำงาน น้อยกว่า 1 ปี
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerWorkYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerWorkMonth.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Year = Helper.ObjToStr(PickerPassWorkYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Month = Helper.ObjToStr(PickerPassWorkMonth.ctrPicker.SelectedItem, "0");
                endIf = false;
            }

            // SE customers store the business year and month pickers as Work_Year and Work_Month.
            if (endIf && IsAcSeCustomer) // SE
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerBusinessYear.ctrPicker.SelectedItem, "0");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerBusinessMonth.ctrPicker.SelectedItem, "0");
                endIf = false;
            }

            // Runs after any of the branches, and also when none applied because neither layout
            // flag is set.
            CheckEnableButton();
        }

        /// <summary>
        /// Shows the occupation section only for customers whose draft Customer_Status is PAYROLL,
        /// compared without regard to case; with no status the flag keeps its current value.
        /// </summary>
        private void CheckPayrollCustomer()
        {
            // เช็คว่า Customer เป็น Payroll ปกติ แต่ต้องการให้แสดงข้อมูลอาชีพของเก่า
            if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status) == false)
            {
                IsShowOccupationInfo = "PAYROLL".Equals(
                    Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status),
                    StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Checks newText one character at a time against an allowed set; when every character is
        /// allowed, Result is true and ResultValue is the text, otherwise Result is false and
        /// ResultValue is oldText, so a caller can restore the previous entry.
        /// </summary>
        private ResultEntity CheckThaiName(string newText, string oldText)
        {
            try
            {
                // Null or empty input gives Result false with an empty string, not oldText.
                if (string.IsNullOrEmpty(newText))
                    return new ResultEntity { Result = false, ResultValue = string.Empty };

                StringBuilder sbThai = new StringBuilder();
                foreach (char dChar in newText)
                {
                    // A one-character class listing Thai script characters, the space and a set of
                    // punctuation and currency symbols; ASCII letters and digits are not in it.
                    // Each character is tested on its own, so the trailing + never matches more
                    // than one.
                    string pattern = @"[ กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืุู฿ฺเแโใไๅๆ็่้๋๊์ํ๎๏\/%\*:;\(\)\[\]\'\?&\+!=\""\\"";!฿#¥€\$\^,<>•]+";
                    if (Regex.IsMatch(dChar.ToString(), pattern))
                    {
                        sbThai.Append(dChar);
                        continue;
                    }
                    else
                    {
                        // The first character outside the set ends the check: for "กA", "ก" passes
                        // and "A" fails, giving Result false with oldText.
                        return new ResultEntity { Result = false, ResultValue = oldText };
                    }
                }

                string resultFilter = sbThai.ToString();
                // Because every character that passed was appended in order, resultFilter equals
                // newText.
                return new ResultEntity { Result = true, ResultValue = resultFilter };
            }
            catch (Exception ex)
            {
                // A regex or other error is logged and treated as a rejection, returning oldText.
                Helper.DebugError(this, ex);
                return new ResultEntity { Result = false, ResultValue = oldText };
            }
        }

        #endregion Method
    }
}
