/*
 * Collects the work and income details of a new e-signature applicant on one page, with separate
 * field sets for Individual (salaried) and Juristic (self-employed) applicants. On its first
 * appearance, OnAppearing loads the job-type lists and picker contents, then PrefillData copies
 * the saved draft in IFinSaveDraftModel.Instance.ESignSaveAllDataModel into the controls. Every
 * field event then calls CheckEnableButton, which sets IsNextButtonEnabled. NextButton_OnClicked
 * writes the controls back into the same draft model through SaveData, saves the draft remotely
 * and picks the next page from the saved income. The isLoaded flag ties these together: validation
 * does nothing until loading has finished.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class WorkInfoPage : ContentPage
    {
        /// <summary>
        /// Decides whether Next may be pressed by running a chain of rules, each gated on the
        /// applicant type (IsAcSaCustomer or IsAcSeCustomer) and, for some rules, on whether a grid
        /// is visible. Each rule runs only while isValid is still true, so the first rule that
        /// fails decides the result and later rules are skipped.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                // Until OnAppearing has finished loading and prefilling, the method only clears
                // IsWorkExpUnderYear and returns, leaving IsNextButtonEnabled as it was. Any call
                // raised by controls being filled during loading therefore changes nothing.
                if (!isLoaded)
                {
                    IsWorkExpUnderYear = false;
                    return;
                }


                // The button is disabled before any rule runs, so an exception thrown partway
                // through leaves Next disabled rather than enabled.
                IsNextButtonEnabled = false;
                #region Validator

                bool isValid = true;

                // ObjToDouble falls back to 0, so an empty or unparsable salary counts as 0 and
                // fails any positive LoanMinIncomeSa minimum.
                if (isValid
                    && IsAcSaCustomer
                    && Helper.ObjToDouble(SaSalary, 0) < IFinSaveDraftModel.Instance.LoanMinIncomeSa)
                {
                    isValid = false;
                }

                if (isValid
                    && IsAcSeCustomer
                    && Helper.ObjToDouble(SeIncome, 0) < IFinSaveDraftModel.Instance.LoanMinIncomeSe)
                {
                    isValid = false;
                }

                // isSalaryLower is a page flag set outside this method; when it is true, the form
                // is invalid no matter what the fields hold.
                if (isValid)
                {
                    isValid = !isSalaryLower;
                }

                // The occupation and country-of-income pickers are only required while their grids
                // are shown, so a hidden picker never blocks Next.
                if (isValid
                    && IsAcSeCustomer
                    && GridSeOccupation.IsVisible)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeOccupation);
                }

                if (isValid
                    && IsAcSeCustomer
                    && GridSeCountryIncome.IsVisible)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeCountryIncome);
                }

                if (isValid
                    && IsAcSaCustomer
                    && GridSaCountryIncome.IsVisible)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerCountryIncome);
                }

                if (isValid
                    && IsAcSeCustomer)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntrySEIncome);
                }

                if (isValid
                    && IsAcSeCustomer)
                {
                    // Years and months are combined as years + months/100, and the result is only
                    // tested for being above zero. For example, 0 years and 6 months gives 0.06,
                    // which passes, while 0 years and 0 months gives 0, which fails.
                    double aSeWorkedYear = Helper.ObjToDouble(PickerBusinessYear.ctrPicker.SelectedItem, 0);
                    double aSeWorkedMonth = Helper.ObjToDouble(PickerBusinessMonth.ctrPicker.SelectedItem, 0) / 100.0;

                    isValid = aSeWorkedYear + aSeWorkedMonth > 0;
                }

                if (isValid
                    && IsAcSaCustomer)
                {
                    double aSaWorkedYear = Helper.ObjToDouble(PickerWorkYear.ctrPicker.SelectedItem, 0);
                    double aSaWorkedMonth = Helper.ObjToDouble(PickerWorkMonth.ctrPicker.SelectedItem, 0) / 100.0;

                    isValid = aSaWorkedYear + aSaWorkedMonth > 0;
                    if (!isValid)
                    {
                        // Posts the FailYearsOfWork tag only on the salaried path; the
                        // self-employed check just above fails without posting anything.
                        IFinHelper.TagPostEvent("FailYearsOfWork", "FAIL");
                    }
                }

                if (isValid
                    && IsAcSaCustomer)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupation);
                }

                if (isValid
                    && IsAcSaCustomer)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntrySalary);
                }

                // The previous-employer fields (company, experience, salary) are required only
                // when IsWorkExpUnderYear is true.
                if (isValid
                    && IsAcSaCustomer
                    && IsWorkExpUnderYear)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntryPassCompanyName);
                }

                if (isValid
                    && IsAcSaCustomer
                    && IsWorkExpUnderYear)
                {
                    double aSaWorkedYear = Helper.ObjToDouble(PickerWorkYear.ctrPicker.SelectedItem, 0);
                    double aSaWorkedMonth = Helper.ObjToDouble(PickerWorkMonth.ctrPicker.SelectedItem, 0) / 100.0;
                    double aSaWorkExp = aSaWorkedYear + aSaWorkedMonth;

                    double aSaPassWorkedYear = Helper.ObjToDouble(PickerPassWorkYear.ctrPicker.SelectedItem, 0);
                    double aSaPassWorkedMonth = Helper.ObjToDouble(PickerPassWorkMonth.ctrPicker.SelectedItem, 0) / 100.0;
                    double aSaPassWorkExp = aSaPassWorkedYear + aSaPassWorkedMonth;

                    // Repeats the current-experience test and adds the same test for the previous
                    // job. Both totals must be above zero, so a previous job left at 0 years and 0
                    // months blocks Next.
                    isValid = (aSaWorkExp > 0) && (aSaPassWorkExp > 0);
                }

                if (isValid
                    && IsAcSaCustomer
                    && IsWorkExpUnderYear)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntryPassSalary);
                }

                // Only a chain in which every applicable rule passed reaches this point with
                // isValid still true.
                IsNextButtonEnabled = isValid;
                #endregion Validator
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception; the button stays disabled from the earlier
                // assignment.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Copies the draft model into the page's controls and bound properties, using the
        /// Individual field set or the Juristic field set according to EsigJobCategory. Picker
        /// selections are assigned directly, so the pickers should already hold their lists, which
        /// OnAppearing fills first.
        /// </summary>
        private void PrefillData()
        {
            // Runs outside the try block, so an exception here reaches the caller's catch instead
            // of this method's.
            CompanyName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name ?? string.Empty;

            try
            {
                if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Individual)
                {
                    double income = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income;
                    double incomeBonus = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.BonusIncome, 0);
                    double incomeCommission = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CommissionIncome, 0);
                    // The stored Other_Income is the total that SaveData builds from bonus,
                    // commission and other income, so bonus and commission are subtracted back
                    // out. For example, a total of 8000 with a bonus of 3000 and a commission of
                    // 2000 shows 3000 as other income.
                    double incomeOther = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Other_Income, 0) - incomeBonus - incomeCommission;

                    // The custom format "#,#" adds thousands separators and prints zero as an
                    // empty string: 12500 becomes "12,500", while 0 leaves the field blank.
                    SaSalary = income.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
                    Bonus = incomeBonus.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
                    Commission = incomeCommission.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
                    OtherIncomePerMonth = incomeOther.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);

                    PositionEntry.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position;
                    DivisionEntry.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Department;
                    PickerWorkMonth.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month;
                    PickerWorkYear.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year;
                    EntryPassCompanyName.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Company;
                    EntryPassSalary.Text = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Income, 0).ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
                    EntryPassPosition.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Position;
                    PickerPassWorkMonth.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Month;
                    PickerPassWorkYear.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Year;
                    // When the draft has no country-of-income description, a fixed default label
                    // is selected instead.
                    PickerCountryIncome.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des ?? "ไทย";
                    PickerOccupation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des;
                }

                // This is a separate if rather than an else, so a category that is neither
                // Individual nor Juristic prefills no income or work fields at all.
                if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Juristic)
                {
                    SeIncome = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
                    PickerBusinessMonth.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month;
                    PickerBusinessYear.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year;
                    PickerSeCountryIncome.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des ?? "ไทย";
                    PickerSeOccupation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Writes the controls back into IFinSaveDraftModel.Instance for the current job category.
        /// It does not validate anything; NextButton_OnClicked calls it just before the draft is
        /// saved, and relies on CheckEnableButton having gated the button.
        /// </summary>
        private void SaveData()
        {
            try
            {
                if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Individual)
                {
                    double income = Helper.ObjToDouble(EntrySalary.Text, 0);
                    double incomeBonus = Helper.ObjToDouble(EntryBonus.Text, 0);
                    double incomeCommission = Helper.ObjToDouble(EntryCommission.Text, 0);
                    double incomeOther = Helper.ObjToDouble(EntryOtherIncomePerMonth.Text, 0);
                    // Other_Income stores the sum of the three extra incomes, while each part is
                    // also stored on its own. PrefillData depends on this layout to split the
                    // total back apart.
                    double summaryOtherIncom = incomeBonus + incomeCommission + incomeOther;

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.BonusIncome = Helper.ObjToStr(incomeBonus, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CommissionIncome = Helper.ObjToStr(incomeCommission, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.EtcIncome = Helper.ObjToStr(incomeOther, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income = income;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Income = Helper.ObjToStr(income);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Other_Income = Helper.ObjToStr(summaryOtherIncom);
                    // The source-of-other-income text is cleared on every save on this path.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Source_Other_Income = "";

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des = Helper.ObjToStr(PickerCountryIncome.ctrPicker.SelectedItem);
                    // The description is stored first and then resolved to its list-of-values id
                    // under the SOURCE_OF_INCOME group.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des, "SOURCE_OF_INCOME");

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des = Helper.ObjToStr(PickerOccupation.ctrPicker.SelectedItem);
                    // Finds the job id by matching the Thai name. No match stores an empty string.
                    // More than one match makes SingleOrDefault throw, which ends the method in
                    // the catch and skips the writes that follow.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type = IFinSaveDraftModel.Instance.ESigLovSAJob.SingleOrDefault(o => o.ListOfValueNameTH == IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des)?.ListOfValueID ?? string.Empty;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position = Helper.ObjToStr(PositionEntry.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Department = Helper.ObjToStr(DivisionEntry.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerWorkMonth.ctrPicker.SelectedItem, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerWorkYear.ctrPicker.SelectedItem, "0");
                    IFinSaveDraftModel.Instance.JobDesByCus = Helper.ObjToStr(PickerOccupation.ctrPicker.SelectedItem);

                    // The previous-employer fields are written only when IsWorkExpUnderYear is
                    // true; otherwise the draft keeps whatever values it already had.
                    if (IsWorkExpUnderYear)
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Company = EntryPassCompanyName.Text ?? string.Empty;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Income = EntryPassSalary.Text ?? string.Empty;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Position = EntryPassPosition.Text ?? string.Empty;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Month = Helper.ObjToStr(PickerPassWorkMonth.ctrPicker.SelectedItem);
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Year = Helper.ObjToStr(PickerPassWorkYear.ctrPicker.SelectedItem);
                    }
                }

                if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Juristic)
                {
                    // The self-employed path stores only income, occupation, country of income and
                    // business duration. It has no bonus, commission or previous-employer fields.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income = Helper.ObjToDouble(EntrySEIncome.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Income = Helper.ObjToStr(EntrySEIncome.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des = Helper.ObjToStr(PickerSeOccupation.ctrPicker.SelectedItem);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type = IFinSaveDraftModel.Instance.ESigLovSEJob.SingleOrDefault(o => o.ListOfValueNameTH == IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des)?.ListOfValueID ?? string.Empty;

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des = Helper.ObjToStr(PickerSeCountryIncome.ctrPicker.SelectedItem);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des, "SOURCE_OF_INCOME");

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerBusinessMonth.ctrPicker.SelectedItem, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerBusinessYear.ctrPicker.SelectedItem, "0");
                    IFinSaveDraftModel.Instance.JobDesByCus = Helper.ObjToStr(PickerSeOccupation.ctrPicker.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Loads the page only on its first appearance, guarded by isLoaded, and re-runs validation
        /// on every appearance. The loading steps are ordered: the job category and the job-type
        /// list come first, then the year, month and country pickers are filled, and PrefillData
        /// runs last so it selects from populated pickers.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                Title = "WorkInfo";
                IFinHelper.TagPostPageView(this);
                if (!isLoaded)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // Only the NewCustomer flow looks up occupationType and jobCatagory from the
                    // customer type under OCCUPATION_TYPE. In other flows, or when no entry is
                    // found, both keep their current values for the job-type request.
                    if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                    {
                        DTO.ListOfValueEntity lov = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
                        if (lov != null)
                        {
                            occupationType = IFinHelper.ObjToStr(lov.ListOfValueID);
                            jobCatagory = IFinHelper.ObjToStr(lov.Description);
                        }
                    }
                    SetJobCategory();
                    await GetIFinESigListJobType(jobCategory: jobCatagory, occupationType: occupationType);
                    SetPickerYear();
                    SetPickerMonth();
                    SetPickerCountryIncome();
                    PrefillData();
                    // Set only after prefilling has finished, so CheckEnableButton ignores the
                    // events fired by PrefillData and starts validating from here.
                    isLoaded = true;
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Removes the waiting sign on every appearance, including later appearances where
                // it was never shown and loads that failed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so it does nothing on this page;
        /// backward navigation goes only through BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// This handler and the hint handlers below follow one pattern: show the waiting sign, push
        /// an ESignatureHintPage of the matching hint type, then remove the sign once the push
        /// completes.
        /// </summary>
        private async void PositionEntry_IconImageClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.PositionHint));
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void DivisionEntry_IconImageClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.DivisionHint));
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void EntryOtherIncomePerMonth_IconImageClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.OtherIncomeHint));
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void EntryPassPosition_IconImageClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The previous-position field reuses the same PositionHint page as the current
                // position.
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.PositionHint));
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void EntrySEIncome_IconImageClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.IncomeHint));
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The inner catch handles navigation failures, and the outer finally removes the waiting
        /// sign whichever branch ran.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // Reads the page just below this one. When the stack holds fewer than two
                    // pages, this index is out of range and the inner catch takes the fallback.
                    Page prevPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    // When AddressInfoPage is directly below, the page is popped back to it;
                    // otherwise a new AddressInfoPage is pushed and the stack is rebuilt.
                    if (prevPage is AddressInfoPage)
                    {
                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new AddressInfoPage());
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    // Whatever failed, the fallback pushes a fresh AddressInfoPage and rebuilds
                    // the stack.
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new AddressInfoPage());
                }
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // This guard drops a repeated tap until the save and navigation, which run later
                // inside the main-thread callback, have finished.
                if (buttonPressed)
                {
                    return;
                }

                buttonPressed = true;

                // The save and navigation run in a queued main-thread callback, so the handler
                // returns before they finish; buttonPressed stays set until the callback's finally
                // block runs.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        SaveData();

                        // success starts true so the draft save always runs; the save's result
                        // then decides whether any navigation happens.
                        bool success = true;

                        double income = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income);
                        // Request_Income has just been written by SaveData. For example, 25,000
                        // gives save point 6 and leads to AccountMoreInfoPage, while 45,000 gives
                        // save point 7 and leads onward by the FATCA flag.
                        if (income < 30000)
                        {
                            lastSavePoint = 6;
                        }
                        else
                        {
                            lastSavePoint = 7;
                        }

                        if (success)
                        {
                            // The draft is saved with the current DraftId and the chosen save
                            // point; if the save returns false, the user stays on this page.
                            success = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                        }


                        if (success)
                        {
                            if (income < 30000)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new AccountMoreInfoPage());
                            }
                            else
                            {
                                // Above the threshold, DoFatcaFlag decides between the FATCA
                                // questionnaire and AccountInfoPage.
                                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new Fatca.FatcaQAPage());
                                }
                                else
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new AccountInfoPage());
                                }
                            }
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    finally
                    {
                        // Runs on success, on failure and after an exception, so the next tap is
                        // accepted once this attempt has finished.
                        buttonPressed = false;
                    }
                });


            }
            catch (Exception ex)
            {
                // Reached only if queuing the callback itself throws; the flag is reset here
                // because the callback's finally block will not run.
                Helper.DebugError(this, ex);
                buttonPressed = false;
            }
        }

        /// <summary>
        /// Posts the Job element tag and re-runs validation whenever the occupation selection
        /// changes.
        /// </summary>
        private void PickerOccupation_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("Job");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerOccupation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // When the picker loses focus, a picker that passes validation shows its value
                // with a green line; one that fails hides the value, shows the placeholder and
                // switches to the error line.
                PickerOccupation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupation);
                PickerOccupation.ModeLineColor = PickerOccupation.lblDisplayData.IsVisible ? ColorLineEntry.GreenModeLine : ColorLineEntry.ErrorModeLine;
                PickerOccupation.lblDisplayPlaceholder.IsVisible = !PickerOccupation.lblDisplayData.IsVisible;

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Position and division text changes re-run validation, although neither field is among
        /// the rules CheckEnableButton checks.
        /// </summary>
        private void PositionEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Leaving the position field posts the JobTitle element tag before validation runs.
        /// </summary>
        private void PositionEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("JobTitle");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void DivisionEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void DivisionEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Leaving the division field posts the Department element tag before validation
                // runs.
                IFinHelper.TagPostElement("Department");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerWorkYear_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                // Changing the years of service posts its element tag and re-runs validation.
                IFinHelper.TagPostElement("YearsOfService_NumberOfYears");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerWorkYear_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Applies the same pass or fail styling as the occupation picker, this time to the
                // years-of-service picker.
                PickerWorkYear.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerWorkYear);
                PickerWorkYear.ModeLineColor = PickerWorkYear.lblDisplayData.IsVisible ? ColorLineEntry.GreenModeLine : ColorLineEntry.ErrorModeLine;
                PickerWorkYear.lblDisplayPlaceholder.IsVisible = !PickerWorkYear.lblDisplayData.IsVisible;


                CheckEnableButton();
                // Runs after CheckEnableButton, so the validation in this handler uses the
                // IsWorkExpUnderYear value from before CalculateWorkExperience runs.
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }

        private void PickerWorkMonth_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                // Changing the months of service posts its own element tag and re-runs validation;
                // unlike the years picker, it does not call CalculateWorkExperience here.
                IFinHelper.TagPostElement("YearsOfService_NuberOfMonths");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
