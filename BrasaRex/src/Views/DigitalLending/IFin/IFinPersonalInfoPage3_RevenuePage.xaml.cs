/*
 * Fills the income, employment and previous-loan step of a multi-page application form from a
 * saved draft and recomputes which sections apply as values change. The constructor wires every
 * input's focus event to post an element name through PrinoMex.Current, adds the status bar and
 * binds the page to itself. On first appearance, OnAppearing runs the loan-income check, decides
 * employee versus owner from the draft, sets the matching header texts and then copies draft
 * values into the controls. The draft is read through the shared
 * IFinSaveDraftModel.Instance.saveAllPageDataModel, and bound flags such as IsIncomeUnderMinimum
 * and IsWorkUnderSixMonth drive what the page shows.
 */
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoPage3_RevenuePage : ContentPage
    {
        private const int lastSavePoint = 5;
        BrasaRex.Views.Custom.CustomStatusBar StatusBar;
        private bool _isBackButtonEnabled = true;
        private CancellationTokenSource TokenSource1 = new CancellationTokenSource();
        bool _isFirstLoad = true;

        /// <summary>
        /// Thresholds used by the checks below: minIncome is compared with the parsed salary,
        /// numberOfLoan sets how many numeric choices the loan-count picker gets, and
        /// minWorkExperience is a count of months.
        /// </summary>
        private int minIncome = 30000;
        private int numberOfLoan = 4;
        private int minWorkExperience = 12;

        private List<string> jobTypeList = new List<string>();
        private List<string> jobTypeListID = new List<string>();
        private List<string> numberOfLoanList = new List<string>();

        /// <summary>
        /// One flag per loan-credit entry, each raising OnPropertyChanged for the XAML bindings;
        /// CheckWorkConditionShowDisplayLoanInfo sets all four back to false once income reaches
        /// minIncome.
        /// </summary>
        private bool totalLoan1 = false;
        public bool TotalLoan1
        {
            get
            {
                return totalLoan1;
            }
            set
            {
                totalLoan1 = value;
                OnPropertyChanged("TotalLoan1");
            }
        }

        private bool totalLoan2 = false;
        public bool TotalLoan2
        {
            get
            {
                return totalLoan2;
            }
            set
            {
                totalLoan2 = value;
                OnPropertyChanged("TotalLoan2");
            }
        }

        private bool totalLoan3 = false;
        public bool TotalLoan3
        {
            get
            {
                return totalLoan3;
            }
            set
            {
                totalLoan3 = value;
                OnPropertyChanged("TotalLoan3");
            }
        }

        private bool totalLoan4 = false;
        public bool TotalLoan4
        {
            get
            {
                return totalLoan4;
            }
            set
            {
                totalLoan4 = value;
                OnPropertyChanged("TotalLoan4");
            }
        }

        /// <summary>
        /// Holds the Yes/No answer restored from the draft's nullable IsApprovedLoan; it is forced
        /// to false whenever income is at or above minIncome.
        /// </summary>
        private bool isLoanApprove = false;
        public bool IsLoanApprove
        {
            get
            {
                return isLoanApprove;
            }
            set
            {
                isLoanApprove = value;
                OnPropertyChanged("IsLoanApprove");
            }
        }

        /// <summary>
        /// Set to true when total work months are below minWorkExperience (12), for example 0 years
        /// and 8 months gives 8 &lt; 12.
        /// </summary>
        private bool isWorkUnderSixMonth = false;
        public bool IsWorkUnderSixMonth
        {
            get
            {
                return isWorkUnderSixMonth;
            }
            set
            {
                isWorkUnderSixMonth = value;
                // When neither the month nor the year entry passes
                // Helper.ValidateNotNullWithoutRedLine, the stored value is forced to false
                // whatever was assigned, so both empty gives false even though 0 < 12 would give
                // true.
                if (!Helper.ValidateNotNullWithoutRedLine(EntryWorkMonth) && !Helper.ValidateNotNullWithoutRedLine(EntryWorkYear))
                {
                    isWorkUnderSixMonth = false;
                }
                OnPropertyChanged("IsWorkUnderSixMonth");
            }
        }

        private bool isIncomeUnderMinimum = false;
        public bool IsIncomeUnderMinimum
        {
            get
            {
                return isIncomeUnderMinimum;
            }
            set
            {
                isIncomeUnderMinimum = value;
                // When income is not below the minimum, both loan-approved radio buttons are
                // unchecked, so no Yes/No answer is kept while the question does not apply.
                if (!isIncomeUnderMinimum)
                {
                    RadioButtonLoanApprovedNo.Checked = false;
                    RadioButtonLoanApprovedYes.Checked = false;
                }
                OnPropertyChanged("IsIncomeUnderMinimum");
            }
        }

        /// <summary>
        /// Chooses between employee and owner wording; it is only set by CheckJobCatagoryCondition,
        /// so it stays false when the draft's customer type matches neither resource text.
        /// </summary>
        private bool isEmployee = false;
        public bool IsEmployee
        {
            get
            {
                return isEmployee;
            }
            set
            {
                isEmployee = value;
                OnPropertyChanged("IsEmployee");
            }
        }

        private int totalApprovedLoan = 0;
        private int creditLoan1 = 0;
        private int creditLoan2 = 0;
        private int creditLoan3 = 0;
        private int creditLoan4 = 0;

        private int incomeSourceTextCount = 0;

        private bool isCheckEntryIncomeSalary = false;
        private bool isCheckEntryOccupationType = false;
        private bool isCheckEntryOccupationCompanyName = false;
        private bool isCheckPickerOccupationName = false;
        private bool isCheckEntryWorkYear = false;
        private bool isCheckEntryWorkMonth = false;
        private bool isCheckEntryOldCompanyName = false;
        private bool isCheckEntryOldCompanySalary = false;
        private bool isCheckEntryOldWorkYear = false;
        private bool isCheckEntryOldWorkMonth = false;
        private bool isCheckRadioButtonLoanApprovedNo = false;
        private bool isCheckRadioButtonLoanApprovedYes = false;
        private bool isCheckPickerTotalLoanApproved = false;

        private string workDuration;
        public string WorkDuration
        {
            get => workDuration;
            set
            {
                workDuration = value;
                OnPropertyChanged(nameof(WorkDuration));
            }
        }

        private string workInfo;
        public string WorkInfo
        {
            get => workInfo;
            set
            {
                workInfo = value;
                OnPropertyChanged(nameof(WorkInfo));
            }
        }

        private string oldWorkInfo;
        public string OldWorkInfo
        {
            get => oldWorkInfo;
            set
            {
                oldWorkInfo = value;
                OnPropertyChanged(nameof(OldWorkInfo));
            }
        }

        private string oldWorkDuration;
        public string OldWorkDuration
        {
            get => oldWorkDuration;
            set
            {
                oldWorkDuration = value;
                OnPropertyChanged(nameof(OldWorkDuration));
            }
        }

        private string incomeSourceText;

        /// <summary>
        /// Bound label text built by updateIncomeSourceText, showing a character counter against a
        /// limit of 50.
        /// </summary>
        public string IncomeSourceText
        {
            get
            {
                return incomeSourceText;
            }
            set
            {
                incomeSourceText = value;
                OnPropertyChanged(nameof(IncomeSourceText));
            }
        }

        public IFinPersonalInfoPage3_RevenuePage()
        {
            // The status bar is built before InitializeComponent but can only be attached to
            // STStatusBar after it, because the XAML-named elements are assigned there.
            StatusBar = new BrasaRex.Views.Custom.CustomStatusBar(4, IFinModel.Instance.StatusBarText, 1, false);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each focus handler posts a fixed element name under "ApplyIFin" with "Y"; the
            // handlers only report focus and change no page state.
            EntryIncomeSalary.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingSalary", "Y");
            };
            EntryIncomeOther.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingOtherIncome", "Y");
            };
            EntryIncomeSource.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingOtherIncomeSource", "Y");
            };
            EntryOccupationType.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingJobType", "Y");
            };
            EntryOccupationCompanyName.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingCompany", "Y");
            };
            PickerOccupationName.PickerFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingOccupation", "Y");
            };
            EntryOccupationTitle.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingPosition", "Y");
            };
            EntryOccupationDivision.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingDepartment", "Y");
            };
            EntryWorkYear.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingYear", "Y");
            };
            EntryWorkMonth.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerWorkingMonth", "Y");
            };

            EntryOldCompanyName.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousWorkingCompany", "Y");
            };
            EntryOldCompanyJobTitle.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousWorkingPosition", "Y");
            };
            EntryOldCompanySalary.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousWorkingSalary", "Y");
            };
            EntryOldWorkYear.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousWorkingYear", "Y");
            };
            EntryOldWorkMonth.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousWorkingMonth", "Y");
            };

            PickerTotalLoanApproved.PickerFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousLoanNumberOfLoan", "Y");
            };
            EntryLoanCredit1.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousLoanNumber1", "Y");
            };
            EntryLoanCredit2.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousLoanNumber2", "Y");
            };
            EntryLoanCredit3.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousLoanNumber3", "Y");
            };
            EntryLoanCredit4.EntryFocused += delegate {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPreviousLoanNumber4", "Y");
            };
            STStatusBar.Children.Add(StatusBar);
            // Set last so bindings to TotalLoan1–4, IsEmployee, WorkInfo and the other properties
            // resolve against this page.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("iFinInputWorkAddress", "ApplyIFin");

                // The draft is applied only on the first appearance, so returning to the page
                // keeps whatever the user has typed since.
                if (_isFirstLoad)
                {
                    // Runs before SetDisplay copies the draft into the entries, so it sees the
                    // salary entry as it stands before restoration.
                    CheckWorkConditionShowDisplayLoanInfo();
                    // Must precede Loading, because Loading chooses header texts from IsEmployee.
                    CheckJobCatagoryCondition();

                    Loading();
                    SetDisplay();
                }

                // Validation runs on every appearance, not just the first.
                ValidateData();

                if (_isFirstLoad)
                {
                    // On the first load only, after validation, IsLoanApprove is set back to
                    // false; the radio buttons checked in SetDisplay are not touched here.
                    IsLoanApprove = false;
                    _isFirstLoad = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed number conversion in SetDisplay, stops the
                // remaining steps and is passed to Helper.DebugError instead of propagating.
                Helper.DebugError(this, ex);
            }
        }

        private void Loading()
        {
            // Each of the three texts takes the employee resource when IsEmployee is true and the
            // owner resource otherwise.
            WorkInfo = IsEmployee ? IFinResources.ifinpersonalinfopage3_work_header : IFinResources.ifinpersonalinfopage3_work_owner_header;
            WorkDuration = IsEmployee ? IFinResources.ifinpersonalinfopage3_oldwork_work_time : IFinResources.ifinpersonalinfopage3_oldwork_work_owner_time;
            OldWorkInfo = IsEmployee ? IFinResources.ifinpersonalinfopage3_oldwork_header : IFinResources.ifinpersonalinfopage3_oldwork_owner_header;

            updateIncomeSourceText();
        }

        private void updateIncomeSourceText()
        {
            string txt = string.Empty;
            if (IsEmployee)
            {
                // The counter shows incomeSourceTextCount against 50, for example "(12/50)"; only
                // the label resource differs between employee and owner.
                txt = $"{IFinResources.ifinpersonalinfopage3_income_source} ({incomeSourceTextCount}/50)";
            }
            else
            {
                txt = $"{IFinResources.ifinpersonalinfopage3_income_owner_source} ({incomeSourceTextCount}/50)";
            }

            IncomeSourceText = txt;
        }

        private void SetDisplay()
        {
            // A non-empty draft Income string takes priority over Request_Income; either is shown
            // with thousands separators in invariant culture, so 45000 becomes "45,000" and a
            // value of 0 becomes an empty string.
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Income))
            {
                var income = Convert.ToDouble(IFinSaveDraftModel.Instance.saveAllPageDataModel.Income);
                EntryIncomeSalary.Text = income.ToString("#,#", CultureInfo.InvariantCulture);
            }
            else if (!Helper.IsNoValue(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Income)))
            {
                var salary = (double)IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Income;
                EntryIncomeSalary.Text = salary.ToString("#,#", CultureInfo.InvariantCulture);
            }

            EntryIncomeOther.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Other_Income ?? string.Empty;
            EntryIncomeSource.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Source_Other_Income ?? string.Empty;

            // Missing work month and year values in the draft show as "0" rather than empty, for
            // both the current and the previous job.
            EntryWorkMonth.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Work_Month ?? "0";

            EntryWorkYear.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Work_Year ?? "0";

            EntryOldWorkMonth.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Work_Month ?? "0";

            EntryOldWorkYear.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Work_Year ?? "0";

            EntryOldCompanySalary.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Income ?? string.Empty;
            EntryOldCompanyName.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Company ?? string.Empty;
            EntryOldCompanyJobTitle.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Position ?? string.Empty;

            EntryOccupationDivision.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Department ?? string.Empty;
            EntryOccupationTitle.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Position ?? string.Empty;

            // Unlike the entries above, these two have no fallback, so a null draft value is
            // assigned as is.
            EntryOccupationType.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des;
            EntryOccupationCompanyName.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Name;
            PickerOccupationName.ItemsSource = IFinHelper.GetListLovName("JOB_TYPE", true, IFinResources.ifinpersonalinfopage3_pleaseselect_occupation, false);
            IFinHelper.GetLovId(Helper.ObjToStr(PickerOccupationName.SelectedItem), "JOB_TYPE");
            // A null Job_Type_Des keeps the picker's current selection instead of clearing it.
            PickerOccupationName.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.saveAllPageDataModel.Job_Type_Des ?? PickerOccupationName.ctrPicker.SelectedItem;

            // Same months calculation as CheckWorkConditionShowDisplayWorkInfo, but without
            // clearing the previous-job entries, so restored previous-job data is kept; year "1"
            // and month "0" give 12, which is not under 12.
            var workMonth = Helper.ValidateNotNullWithoutRedLine(EntryWorkMonth) ? Convert.ToInt16(EntryWorkMonth.Text) : 0;
            var workYear = Helper.ValidateNotNullWithoutRedLine(EntryWorkYear) ? Convert.ToInt16(EntryWorkYear.Text) : 0;
            IsWorkUnderSixMonth = workMonth + (workYear * 12) < minWorkExperience;

            // Builds "1" to "4" and then puts the placeholder at index 0, giving five items, so
            // index 0 always means nothing chosen and the value of index n is n.
            for (int i = 1; i <= numberOfLoan; i++)
            {
                numberOfLoanList.Add(i.ToString());
            }

            numberOfLoanList.Insert(0, IFinResources.ifinpersonalinfopage3_pleaseselect_totalloan);
            PickerTotalLoanApproved.ItemsSource = numberOfLoanList;
            // Yes and No are always set opposite to each other from the stored answer; when the
            // draft has no answer, both stay unchecked.
            if (IFinSaveDraftModel.Instance.saveAllPageDataModel.IsApprovedLoan != null)
            {
                IsLoanApprove = (bool)IFinSaveDraftModel.Instance.saveAllPageDataModel.IsApprovedLoan;
                RadioButtonLoanApprovedYes.Checked = IsLoanApprove ? true : false;
                RadioButtonLoanApprovedNo.Checked = IsLoanApprove ? false : true;
            }
            else
            {
                RadioButtonLoanApprovedYes.Checked = false;
                RadioButtonLoanApprovedNo.Checked = false;
            }

            // Loan count and credit entries are restored only when the answer is Yes and the
            // stored count is from 1 to 4, which matches the picker's numeric items.
            if ((IsLoanApprove && IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan > 0) &&
                IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan <= 4)
            {
                PickerTotalLoanApproved.ctrPicker.SelectedItem = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan);
                EntryLoanCredit1.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan1);
                EntryLoanCredit2.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan2);
                EntryLoanCredit3.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan3);
                EntryLoanCredit4.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan4);
            }
        }

        #region Logic
        /// <summary>
        /// Compares the draft's customer type text with two resource strings; any other value
        /// leaves IsEmployee unchanged.
        /// </summary>
        private void CheckJobCatagoryCondition()
        {
            if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des == IFinResources.ifin_job_catagory_employee)
            {
                IsEmployee = true;
            }
            else if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des == IFinResources.ifin_job_catagory_owner)
            {
                IsEmployee = false;
            }
        }

        /// <summary>
        /// Recomputes the work-months flag from the current entries and, when experience is at
        /// least minWorkExperience, blanks all five previous-job entries.
        /// </summary>
        private void CheckWorkConditionShowDisplayWorkInfo()
        {
            try
            {
                // A non-numeric or out-of-range entry makes Convert.ToInt16 throw; the empty catch
                // below then leaves both the flag and the entries unchanged.
                var workMonth = Helper.ValidateNotNullWithoutRedLine(EntryWorkMonth) ? Convert.ToInt16(EntryWorkMonth.Text) : 0;
                var workYear = Helper.ValidateNotNullWithoutRedLine(EntryWorkYear) ? Convert.ToInt16(EntryWorkYear.Text) : 0;
                IsWorkUnderSixMonth = workMonth + (workYear * 12) < minWorkExperience;

                if (!IsWorkUnderSixMonth)
                {
                    EntryOldCompanyName.Text = "";
                    EntryOldCompanyJobTitle.Text = "";
                    EntryOldCompanySalary.Text = "";
                    EntryOldWorkMonth.Text = "";
                    EntryOldWorkYear.Text = "";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Parses the salary entry after removing commas, so "45,000" becomes 45000, which is not
        /// below 30000, and the loan section is reset.
        /// </summary>
        private void CheckWorkConditionShowDisplayLoanInfo()
        {
            try
            {
                var incomeString = Helper.ValidateNotNullWithoutRedLine(EntryIncomeSalary) ? Convert.ToDouble(Helper.ObjToStr(EntryIncomeSalary.Text).Replace(",", "")) : 0;
                IsIncomeUnderMinimum = incomeString < minIncome;

                if (!IsIncomeUnderMinimum)
                {
                    // Reset order: the approval flag, the text entries, the loan-count picker back
                    // to its placeholder at index 0, then all four per-loan flags.
                    IsLoanApprove = false;

                    ClearEntryTextData();
                    PickerTotalLoanApproved.ctrPicker.SelectedIndex = 0;

                    TotalLoan1 = false;
                    TotalLoan2 = false;
                    TotalLoan3 = false;
                    TotalLoan4 = false;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
