/*
 * Handles the events of one income-and-work-history form page in a loan application: it checks
 * input as the user types, keeps the Next button enabled only when the required fields are filled,
 * and saves the page into the shared IFinSaveDraftModel draft. Typing passes through
 * Entry_TextChanged, which reformats money fields and clamps year and month fields, then calls
 * ValidateData. Focus-loss handlers and AlertMessage show red lines and alerts along the way. On
 * Next, SaveData copies the fields into the draft. If IsIncomeUnderMinimum, a screenshot of
 * ContentGrid is also uploaded before moving to the bank-account page. ReadData fills the controls
 * back from the same draft model. The _isBackButtonEnabled flag is shared between AlertMessage and
 * BackButton_Clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using System.Threading.Tasks;
using BrasaRex.Resources;
using System.Text;
using System.Linq;
using static BrasaRex.Views.Custom.SyrorelEntryLineColor;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPage3_RevenuePage : ContentPage
    {
        /// <summary>
        /// Saves the page before any navigation, so the draft holds this page's values whichever
        /// branch runs.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            SAL.PrinoMex.Current.PostEvent("ApplyIFin", "iFinInputWorkExperienceDone", "Y");
            FullWaitingSign.ShowWaitingSign(this);
            SaveData();
            // Saves the draft right after SaveData fills the model, so it includes the values just
            // read from the controls.
            IFinHelper.SaveDraftData(5);
            if (IsIncomeUnderMinimum)
            {
                // BeginInvokeOnMainThread queues this block and returns at once, so the
                // RemoveWaitingSign at the end of the method runs first. That is why the block
                // shows the waiting sign again before its own long-running work.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        int sequence = 1;
                        // Captures the current screen as image bytes, shrinks it with ResizePhoto
                        // and saves a copy to the photo album before uploading it.
                        byte[] fileBytes = await CaptureScreen();
                        fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);
                        await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                        string fileExtension = "jpg";
                        string date = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                        string documentType = "PLNECDG001D0016";
                        // Builds a name shaped like
                        // <DraftId>_iFIN_<yyyyMMddHHmmss>_<documentType>.jpg, using the current
                        // local time formatted with Helper.CultureInfoEng.
                        string filename = IFinModel.Instance.DraftId + "_iFIN_" + date + "_" + documentType + "." + fileExtension.ToLower();
                        string cif = IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO;
                        ResultEntity result = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes, documentType, cif, filename);
                        // Navigation to the bank-account page happens only when the upload
                        // succeeds. On an error the user stays on this page after the dialog.
                        if (result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinPersonalInfoPage4_BankAccountPage());
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        Helper.DebugError(this, ex);
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                });
            }
            else
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new IFinPersonalInfoPage4_BankAccountPage());
            }
            // In the under-minimum branch this runs before the queued upload block has finished.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Waits five seconds, then renders ContentGrid to bytes through ICaptureService. On any
        /// exception it logs the error, shows a dialog and returns null.
        /// </summary>
        public async Task<byte[]> CaptureScreen()
        {
            byte[] fileBytes = null;
            try
            {
                await Task.Delay(5000);
                fileBytes = DependencyService.Get<ICaptureService>().ToImageData(ContentGrid);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                await ErrorUtils.ShowErrorDialog(this, e);
            }
            return fileBytes;
        }

        /// <summary>
        /// Keeps the two loan-approved radio buttons mutually exclusive. When No becomes checked,
        /// Yes is cleared, IsLoanApprove becomes false, the loan-count picker goes back to index 0
        /// and all four TotalLoan flags are cleared. The else path, run when No is unchecked,
        /// checks No again and clears Yes.
        /// </summary>
        void OnRadioButtonLoanApprovedNo_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonLoanApprovedNo.Checked)
            {                
                if (RadioButtonLoanApprovedYes.Checked == true)
                {
                    RadioButtonLoanApprovedYes.Checked = false;
                }

                IsLoanApprove = false;

                PickerTotalLoanApproved.ctrPicker.SelectedIndex = 0;
                TotalLoan1 = false;
                TotalLoan2 = false;
                TotalLoan3 = false;
                TotalLoan4 = false;
            }
            else
            {
                if (!RadioButtonLoanApprovedNo.Checked)
                {
                    RadioButtonLoanApprovedNo.Checked = true;
                }
                if (RadioButtonLoanApprovedYes.Checked)
                {
                    RadioButtonLoanApprovedYes.Checked = false;
                }               
                IsLoanApprove = false;
            }

            ValidateData();
        }

        /// <summary>
        /// Mirrors the No handler for Yes. When checked, it posts an analytics element, clears No
        /// and sets IsLoanApprove to true. The else path clears No, checks Yes again and resets the
        /// loan-count picker to index 0.
        /// </summary>
        void OnRadioButtonLoanApprovedYes_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonLoanApprovedYes.Checked)
            {
                SAL.PrinoMex.Current.PostElement("ApplyIFin", "CustomerApproveLoanIn2Months", "Y");
                if (RadioButtonLoanApprovedNo.Checked)
                {
                    RadioButtonLoanApprovedNo.Checked = false;
                }
                IsLoanApprove = true;
            }
            else
            {
                if (RadioButtonLoanApprovedNo.Checked)
                {
                    RadioButtonLoanApprovedNo.Checked = false;
                }
                if (!RadioButtonLoanApprovedYes.Checked)
                {
                    RadioButtonLoanApprovedYes.Checked = true;
                }
                IsLoanApprove = true;

                PickerTotalLoanApproved.ctrPicker.SelectedIndex = 0;
            }

            ValidateData();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert(IFinResources.txt_attention, IFinResources.ifinfullfill3_hint_income_source, IFinResources.ok);
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so this page can only be left through
        /// BackButton_Clicked or NextButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Copies each control into the shared draft model. Empty text fields become "" except the
        /// four work-duration fields, which become "0". Only Income has its thousands commas
        /// removed; Other_Income and Pre_Income keep the formatted text. Any exception stops the
        /// remaining assignments and is swallowed, so fields not yet written keep their earlier
        /// model values.
        /// </summary>
        private void SaveData()
        {
            try
            {                
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Income = Helper.ValidateNotNullWithoutRedLine(EntryIncomeSalary) ? Helper.ObjToStr(EntryIncomeSalary.Text).Replace(",", "") : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Other_Income = Helper.ValidateNotNullWithoutRedLine(EntryIncomeOther) ? Helper.ObjToStr(EntryIncomeOther.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Source_Other_Income = Helper.ValidateNotNullWithoutRedLine(EntryIncomeSource) ? Helper.ObjToStr(EntryIncomeSource.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Work_Month = Helper.ValidateNotNullWithoutRedLine(EntryWorkMonth) ? Helper.ObjToStr(EntryWorkMonth.Text) : "0";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Work_Year = Helper.ValidateNotNullWithoutRedLine(EntryWorkYear) ? Helper.ObjToStr(EntryWorkYear.Text) : "0";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Work_Month = Helper.ValidateNotNullWithoutRedLine(EntryOldWorkMonth) ? Helper.ObjToStr(EntryOldWorkMonth.Text) : "0";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Work_Year = Helper.ValidateNotNullWithoutRedLine(EntryOldWorkYear) ? Helper.ObjToStr(EntryOldWorkYear.Text) : "0";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Job_Type_Des = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupationName) ? Helper.ObjToStr(PickerOccupationName.ctrPicker.SelectedItem) : "";
                // Job_Type is derived from the description just stored, so this line must stay
                // after the Job_Type_Des assignment.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Job_Type = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Job_Type_Des, "JOB_TYPE");
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Income = Helper.ValidateNotNullWithoutRedLine(EntryOldCompanySalary) ? Helper.ObjToStr(EntryOldCompanySalary.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Company = Helper.ValidateNotNullWithoutRedLine(EntryOldCompanyName) ? Helper.ObjToStr(EntryOldCompanyName.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Position = Helper.ValidateNotNullWithoutRedLine(EntryOldCompanyJobTitle) ? Helper.ObjToStr(EntryOldCompanyJobTitle.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Department = Helper.ValidateNotNullWithoutRedLine(EntryOccupationDivision) ? Helper.ObjToStr(EntryOccupationDivision.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Position = Helper.ValidateNotNullWithoutRedLine(EntryOccupationTitle) ? Helper.ObjToStr(EntryOccupationTitle.Text) : "";

                // Maps the loan-count picker's text to a number. Only "1" to "4" count; anything
                // else, including a null selection, gives 0.
                switch (Helper.ObjToStr(PickerTotalLoanApproved.ctrPicker.SelectedItem))
                {
                    case "1":
                        totalApprovedLoan = 1;
                        break;
                    case "2":
                        totalApprovedLoan = 2;
                        break;
                    case "3":
                        totalApprovedLoan = 3;
                        break;
                    case "4":
                        totalApprovedLoan = 4;
                        break;
                    default:
                        totalApprovedLoan = 0;
                        break;
                }

                // Credit amounts are shown with commas, for example "12,500", so the commas are
                // stripped before int.Parse gives 12500. Text that still fails to parse throws,
                // and the catch below swallows it.
                creditLoan1 = Helper.ValidateNotNullWithoutRedLine(EntryLoanCredit1) ? int.Parse(Helper.ObjToStr(EntryLoanCredit1.Text).Replace(",", "")) : 0;
                creditLoan2 = Helper.ValidateNotNullWithoutRedLine(EntryLoanCredit2) ? int.Parse(Helper.ObjToStr(EntryLoanCredit2.Text).Replace(",", "")) : 0;
                creditLoan3 = Helper.ValidateNotNullWithoutRedLine(EntryLoanCredit3) ? int.Parse(Helper.ObjToStr(EntryLoanCredit3.Text).Replace(",", "")) : 0;
                creditLoan4 = Helper.ValidateNotNullWithoutRedLine(EntryLoanCredit4) ? int.Parse(Helper.ObjToStr(EntryLoanCredit4.Text).Replace(",", "")) : 0;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.IsApprovedLoan = IsLoanApprove;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan = totalApprovedLoan;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan1 = creditLoan1;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan2 = creditLoan2;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan3 = creditLoan3;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan4 = creditLoan4;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Restores the controls from the draft model on the main thread. The try only covers
        /// queuing that work, not running it.
        /// </summary>
        private void ReadData()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryIncomeSalary.Text = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.Income}" ?? string.Empty;
                    EntryIncomeOther.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Other_Income ?? string.Empty;
                    EntryIncomeSource.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Source_Other_Income ?? string.Empty;
                    EntryWorkMonth.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Work_Month ?? string.Empty;
                    EntryWorkYear.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Work_Year ?? string.Empty;
                    EntryOldWorkMonth.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Work_Month ?? string.Empty;
                    EntryOldWorkYear.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Work_Year ?? string.Empty;
                    // When the draft has no job description, the picker keeps its current
                    // selection instead of being cleared.
                    PickerOccupationName.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.saveAllPageDataModel.Job_Type_Des ?? PickerOccupationName.ctrPicker.SelectedItem;
                    EntryOldCompanySalary.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Income ?? string.Empty;
                    EntryOldCompanyName.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Company ?? string.Empty;
                    EntryOldCompanyJobTitle.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pre_Position ?? string.Empty;
                    EntryOccupationDivision.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Department ?? string.Empty;
                    EntryOccupationTitle.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Position ?? string.Empty;

                    // Loan credit rows are filled only when the draft records an approved loan.
                    // With TotalApprovedLoan 3, for example, rows 1 to 3 are filled and row 4 is
                    // left as it is. A count outside 1 to 4 fills none.
                    if (IFinSaveDraftModel.Instance.saveAllPageDataModel.IsApprovedLoan == true)
                    {
                        RadioButtonLoanApprovedYes.Checked = true;
                        RadioButtonLoanApprovedNo.Checked = false;

                        PickerTotalLoanApproved.ctrPicker.SelectedItem = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan) ?? PickerTotalLoanApproved.ctrPicker.SelectedItem;
                        switch (Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan))
                        {
                            case "1":
                                PickerTotalLoanApproved.ctrPicker.SelectedItem = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan);
                                EntryLoanCredit1.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan1);
                                break;
                            case "2":
                                PickerTotalLoanApproved.ctrPicker.SelectedItem = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan);
                                EntryLoanCredit1.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan1);
                                EntryLoanCredit2.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan2);
                                break;
                            case "3":
                                PickerTotalLoanApproved.ctrPicker.SelectedItem = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan);
                                EntryLoanCredit1.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan1);
                                EntryLoanCredit2.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan2);
                                EntryLoanCredit3.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan3);
                                break;
                            case "4":
                                PickerTotalLoanApproved.ctrPicker.SelectedItem = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.TotalApprovedLoan);
                                EntryLoanCredit1.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan1);
                                EntryLoanCredit2.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan2);
                                EntryLoanCredit3.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan3);
                                EntryLoanCredit4.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.CreditLoan4);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        RadioButtonLoanApprovedYes.Checked = false;
                        RadioButtonLoanApprovedNo.Checked = true;
                    }
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Recomputes every isCheck flag and enables Next only when all of them hold. The button is
        /// disabled first, so it stays off if anything below throws. The two CheckWorkCondition
        /// calls run before the flags are read, because the flags depend on IsIncomeUnderMinimum
        /// and IsWorkUnderSixMonth.
        /// </summary>
        private void ValidateData()
        {
            // These two calls use the red-line form of the check, so salary and occupation type
            // are marked in red on every validation pass. The checks below use the WithoutRedLine
            // form.
            Helper.ValidateNotNull(EntryIncomeSalary);
            Helper.ValidateNotNull(EntryOccupationType);
     
            NextButton.IsEnabled = false;

            CheckWorkConditionShowDisplayLoanInfo();
            CheckWorkConditionShowDisplayWorkInfo();
            isCheckEntryIncomeSalary = Helper.ValidateNotNullWithoutRedLine(EntryIncomeSalary);
            isCheckEntryOccupationType = Helper.ValidateNotNullWithoutRedLine(EntryOccupationType);
            isCheckEntryOccupationCompanyName = Helper.ValidateNotNullWithoutRedLine(EntryOccupationCompanyName);
            // Only employees must pick an occupation. The prompt item counts as no choice, so a
            // picker still showing the please-select text fails, as does a null selection.
            // Non-employees always pass this check.
            if (IsEmployee)
            {
                if (PickerOccupationName.ctrPicker.SelectedItem != null)
                {
                    isCheckPickerOccupationName = PickerOccupationName.ctrPicker.SelectedItem.ToString() != IFinResources.ifinpersonalinfopage3_pleaseselect_occupation ? true : false;
                }
                else
                {
                    isCheckPickerOccupationName = false;
                }
            }
            else
            {
                isCheckPickerOccupationName = true;
            }
            // The yes/no loan answer is only required when income is under the minimum. Then
            // either button being checked is enough, and both flags get the same value.
            isCheckRadioButtonLoanApprovedNo = IsIncomeUnderMinimum ? RadioButtonLoanApprovedNo.Checked || RadioButtonLoanApprovedYes.Checked : true;
            isCheckRadioButtonLoanApprovedYes = IsIncomeUnderMinimum ? RadioButtonLoanApprovedNo.Checked || RadioButtonLoanApprovedYes.Checked : true;
            // The loan count is required only when Yes is checked and the yes/no check above
            // passed. When Yes is not checked, the count always passes.
            isCheckPickerTotalLoanApproved = RadioButtonLoanApprovedYes.Checked ? isCheckRadioButtonLoanApprovedYes ? IFinHelper.ValidateNotNullWithoutRedLine(PickerTotalLoanApproved) : false : true;
            // Previous-employer name and salary are required only when IsWorkUnderSixMonth is
            // true.
            isCheckEntryOldCompanyName = IsWorkUnderSixMonth ? Helper.ValidateNotNullWithoutRedLine(EntryOldCompanyName) : true;
            isCheckEntryOldCompanySalary = IsWorkUnderSixMonth ? Helper.ValidateNotNullWithoutRedLine(EntryOldCompanySalary) : true;
            // Work duration passes when either years or months is filled, so 0 years and 5 months,
            // or 3 years with months empty, are both accepted.
            isCheckEntryWorkYear = Helper.ValidateNotNullWithoutRedLine(EntryWorkYear) || Helper.ValidateNotNullWithoutRedLine(EntryWorkMonth);
            isCheckEntryWorkMonth = Helper.ValidateNotNullWithoutRedLine(EntryWorkMonth) || Helper.ValidateNotNullWithoutRedLine(EntryWorkYear);
            // Previous-job duration follows the same either-field rule, but only applies when
            // IsWorkUnderSixMonth is true.
            isCheckEntryOldWorkYear = IsWorkUnderSixMonth ? Helper.ValidateNotNullWithoutRedLine(EntryOldWorkYear) || Helper.ValidateNotNullWithoutRedLine(EntryOldWorkMonth) : true;
            isCheckEntryOldWorkMonth = IsWorkUnderSixMonth ? Helper.ValidateNotNullWithoutRedLine(EntryOldWorkMonth) || Helper.ValidateNotNullWithoutRedLine(EntryOldWorkYear) : true;

            NextButton.IsEnabled = isCheckEntryIncomeSalary
                && isCheckEntryOccupationCompanyName
                && isCheckEntryOccupationType
                && isCheckEntryOldCompanyName
                && isCheckEntryOldCompanySalary
                && isCheckEntryOldWorkMonth
                && isCheckEntryOldWorkYear
                && isCheckEntryWorkMonth
                && isCheckEntryWorkYear
                && isCheckPickerOccupationName
                && isCheckPickerTotalLoanApproved
                && isCheckRadioButtonLoanApprovedNo
                && isCheckRadioButtonLoanApprovedYes;
        }

        /// <summary>
        /// Shows an alert on the main thread. On Android it shows only while _isBackButtonEnabled
        /// is true, so once BackButton_Clicked has cleared the flag, later Android alerts are not
        /// shown.
        /// </summary>
        private void AlertMessage(string messageError)
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    if (_isBackButtonEnabled)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                        });
                    }
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    // On iOS the flag is cleared first so a back tap is ignored until the queued
                    // alert runs. DisplayAlert is not awaited, so the flag becomes true as soon as
                    // the alert is shown, not when it is dismissed.
                    _isBackButtonEnabled = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                        _isBackButtonEnabled = true;
                    });
                }
            }
            catch (OperationCanceledException)
            {

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// The analytics event is posted before the iOS guard, so a tap that is then ignored is
        /// still recorded.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            SAL.PrinoMex.Current.PostEvent("ApplyIFin", "iFinCustomerRevenueBack", "Y");
            if (Device.RuntimePlatform == "iOS" && !_isBackButtonEnabled)
            {
                return;
            }

            if (Device.RuntimePlatform == "Android")
            {
                // On Android, clearing the flag here stops AlertMessage from showing alerts while
                // the page is being popped.
                _isBackButtonEnabled = false;
            }

            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PopPage(this);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Dispatches on the picker's AutomationId. Both branches, and any unknown picker, then run
        /// ValidateData.
        /// </summary>
        private void Picker_SelectedIndexChanged(object sender, object e)
        {
            SyrorelBindablePicker currentPicker = (SyrorelBindablePicker)sender;

            switch (currentPicker.AutomationId)
            {
                case "PickerOccupationName":
                    // Skips the occupation alert during the first load so that restoring data does
                    // not prompt the user.
                    if (!_isFirstLoad)
                    {
                        if (!IFinHelper.ValidateNotNull(PickerOccupationName))
                        {
                            AlertMessage(IFinResources.ifin_alert_message18);
                        }
                    }
                    break;
                case "PickerTotalLoanApproved":
                    // A count of n turns on the first n credit rows and turns off the rest. For
                    // example, "2" sets rows 1 and 2 on and rows 3 and 4 off. Any other value
                    // turns all four off.
                    switch (currentPicker.ctrPicker.SelectedItem as string)
                    {
                        case "1":
                            TotalLoan1 = true;
                            TotalLoan2 = false;
                            TotalLoan3 = false;
                            TotalLoan4 = false;
                            break;
                        case "2":
                            TotalLoan1 = true;
                            TotalLoan2 = true;
                            TotalLoan3 = false;
                            TotalLoan4 = false;
                            break;
                        case "3":
                            TotalLoan1 = true;
                            TotalLoan2 = true;
                            TotalLoan3 = true;
                            TotalLoan4 = false;
                            break;
                        case "4":
                            TotalLoan1 = true;
                            TotalLoan2 = true;
                            TotalLoan3 = true;
                            TotalLoan4 = true;
                            break;
                        default:
                            TotalLoan1 = false;
                            TotalLoan2 = false;
                            TotalLoan3 = false;
                            TotalLoan4 = false;
                            break;
                    }
                    // Runs after the flags are set, so it empties exactly the rows that were just
                    // turned off.
                    ClearEntryTextData();
                    break;
                default:
                    break;
            }

            ValidateData();
        }

        /// <summary>
        /// Colours the occupation picker's line red when nothing valid is selected and gray
        /// otherwise, but not during the first load.
        /// </summary>
        private void PickerOccupationName_Unfocused(object sender, FocusEventArgs e)
        {
            if (!_isFirstLoad)
            {
                if (!IFinHelper.ValidateNotNull(PickerOccupationName))
                    PickerOccupationName.ModeLineColor = ColorLineEntry.Red;
                else
                    PickerOccupationName.ModeLineColor = ColorLineEntry.Gray;
            }
        }

        private void PickerTotalLoanApproved_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!IFinHelper.ValidateNotNull(PickerTotalLoanApproved))
            {
                AlertMessage(IFinResources.ifin_alert_message20);
            }
        }

        /// <summary>
        /// Empties the text of every credit entry whose TotalLoan flag is off, so hidden rows do
        /// not keep amounts that SaveData would later parse.
        /// </summary>
        private void ClearEntryTextData()
        {
            if (TotalLoan1 == false)
            {
                EntryLoanCredit1.Text = "";
            }
            if (TotalLoan2 == false)
            {
                EntryLoanCredit2.Text = "";
            }
            if (TotalLoan3 == false)
            {
                EntryLoanCredit3.Text = "";
            }
            if (TotalLoan4 == false)
            {
                EntryLoanCredit4.Text = "";
            }
        }

        /// <summary>
        /// On losing focus, alerts if salary is empty, re-evaluates whether loan information is
        /// shown, and revalidates. Exceptions are only logged.
        /// </summary>
        private void EntryIncomeSalary_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (!Helper.ValidateNotNull(EntryIncomeSalary))
                {
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                }

                CheckWorkConditionShowDisplayLoanInfo();
                ValidateData();
            }
            catch (Exception e2)
            {
                Helper.DebugError(this, e2);
            }
        }

        /// <summary>
        /// Keeps digits and commas and reformats the amount with thousands separators. "12345"
        /// becomes "12,345" and "1,234" stays "1,234", because the invariant culture accepts commas
        /// as group separators. The first other character ends the kept text and raises an alert,
        /// so "12a3" becomes "12". Returns null if parsing throws.
        /// </summary>
        string NumberFormatted(SyrorelEntryLineColor syrorelEntryLineColor)
        {
            try
            {
                bool isOkay = true;
                StringBuilder str = new StringBuilder();
                string s = syrorelEntryLineColor.Text;
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    // Once isOkay turns false it stays false, so no character after the first
                    // invalid one is appended.
                    if (isOkay && ((c >= '0' && c <= '9') || c == ','))
                    {
                        isOkay = true;
                        str.Append(c);
                    }
                    else
                    {
                        isOkay = false;
                    }
                }
                if (!isOkay)
                {
                    AlertMessage(IFinResources.ifin_alert_message17);
                }
                if (isOkay)
                {
                    s = Convert.ToDouble(syrorelEntryLineColor.Text, System.Globalization.CultureInfo.InvariantCulture).ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    s = str.ToString();
                }

                return s;
            }
            catch (Exception)
            {
                return null;
            }
        }
        

        /// <summary>
        /// Handles text changes for every entry on the page. The income-source counter is refreshed
        /// on each change, whichever entry raised the event.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            SyrorelEntryLineColor text = (SyrorelEntryLineColor)sender;

            if (Helper.ValidateNotNullWithoutRedLine(EntryIncomeSource))
            {
                incomeSourceTextCount = EntryIncomeSource.Text.Length;
                updateIncomeSourceText();
            }
            else
            {
                incomeSourceTextCount = 0;
                updateIncomeSourceText();
            }

            // Assigning the rewritten text raises this handler again. On that second pass the text
            // is already in its final form, so it comes back unchanged and the value settles.
            if (!string.IsNullOrEmpty(text.Text) && !string.IsNullOrWhiteSpace(text.Text))
            {
                switch (text.AutomationId)
                {
                    case "EntryIncomeSalary":
                        text.Text = NumberFormatted(text);
                        break;
                    case "EntryIncomeOther":
                        text.Text = NumberFormatted(text);
                        break;
                    case "EntryOldCompanySalary":
                        text.Text = NumberFormatted(text);
                        break;
                    case "EntryIncomeSource":
                        incomeSourceTextCount = EntryIncomeSource.Text.Length;
                        updateIncomeSourceText();
                        break;
                    case "EntryWorkYear":
                        text.Text = CheckOverLimit(text, 100);
                        break;
                    case "EntryWorkMonth":
                        text.Text = CheckOverLimit(text, 12);
                        break;
                    case "EntryOldWorkYear":
                        text.Text = CheckOverLimit(text, 100);
                        break;
                    case "EntryOldWorkMonth":
                        text.Text = CheckOverLimit(text, 12);
                        break;
                    case "EntryLoanCredit1":
                        text.Text = NumberFormatted(text);
                        break;
                    case "EntryLoanCredit2":
                        text.Text = NumberFormatted(text);
                        break;
                    case "EntryLoanCredit3":
                        text.Text = NumberFormatted(text);
                        break;
                    case "EntryLoanCredit4":
                        text.Text = NumberFormatted(text);
                        break;
                    default:
                        break;
                }
            }

            ValidateData();
        }

        /// <summary>
        /// Keeps only a leading run of digits and returns it while the number is above zero and
        /// below the limit. Accepted values run from 1 to limit minus one: with limit 12, "11" is
        /// kept, "12" raises the over-limit alert, and "0" or "00" become empty. A non-digit raises
        /// an alert and also gives an empty result, so "5a" becomes "".
        /// </summary>
        string CheckOverLimit(SyrorelEntryLineColor entry, int limit)
        {
            bool isOkay = true;
            StringBuilder str = new StringBuilder();
            string s = entry.Text;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (isOkay && ((c >= '0' && c <= '9')))
                {
                    isOkay = true;
                    str.Append(c);
                }
                else
                {
                    isOkay = false;
                }
            }
            if (!isOkay)
            {
                AlertMessage(IFinResources.ifin_alert_message17);
            }
            if (isOkay)
            {
                double x = Convert.ToDouble(str.ToString());
                if (x <= 0)
                {
                    return string.Empty;
                }
                if (x < limit)
                {
                    return x.ToString();
                }
                else
                {
                    AlertMessage(IFinResources.ifin_alert_message19);
                }               
            }

            return string.Empty;
        }

        /// <summary>
        /// Alerts only when both current-job years and months are empty. Otherwise it resets both
        /// line colours. It then re-evaluates whether the previous-job section is shown and
        /// revalidates.
        /// </summary>
        void EntryWorkYear_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(EntryWorkYear) && !Helper.ValidateNotNull(EntryWorkMonth))
            {
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
            }
            else
            {
                EntryWorkYear.ResetColor();
                EntryWorkMonth.ResetColor();
            }
            CheckWorkConditionShowDisplayWorkInfo();
            ValidateData();
        }

        /// <summary>
        /// Same rule as the years handler, with the two fields' roles swapped.
        /// </summary>
        void EntryWorkMonth_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(EntryWorkMonth) && !Helper.ValidateNotNull(EntryWorkYear))
            {
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
            }
            else
            {
                EntryWorkYear.ResetColor();
                EntryWorkMonth.ResetColor();
            }
            CheckWorkConditionShowDisplayWorkInfo();
            ValidateData();
        }

        /// <summary>
        /// Previous-job duration uses the same both-empty alert rule. Unlike the current-job
        /// handlers, it does not re-evaluate the work-info display before validating.
        /// </summary>
        void EntryOldWorkYear_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(EntryOldWorkYear) && !Helper.ValidateNotNull(EntryOldWorkMonth))
            {
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
            }
            else
            {
                EntryOldWorkYear.ResetColor();
                EntryOldWorkMonth.ResetColor();
            }
            ValidateData();
        }

        /// <summary>
        /// Same rule as the previous-job years handler, with the two fields' roles swapped.
        /// </summary>
        void EntryOldWorkMonth_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(EntryOldWorkMonth) && !Helper.ValidateNotNull(EntryOldWorkYear))
            {
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
            }
            else
            {
                EntryOldWorkYear.ResetColor();
                EntryOldWorkMonth.ResetColor();
            }
            ValidateData();
        }
    }
}
