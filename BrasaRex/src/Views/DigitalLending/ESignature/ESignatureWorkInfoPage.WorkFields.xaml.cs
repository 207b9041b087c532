/*
 * Fills, checks and saves the work and income step of the e-signature flow, keeping every value in
 * the shared IFinSaveDraftModel.Instance draft. OnAppearing sets up the pickers and customer type
 * once, prefills the fields from the draft, and may preselect an occupation from RM_Job_Code.
 * Field events re-run CheckEnableButton. Next copies the fields back with SaveData, loads the bank
 * and account lists if they are not cached, and saves the draft. It then opens one of two account
 * pages, chosen by whether income is under 30000. Two branches, IsAcSaCustomer and IsAcSeCustomer,
 * decide which fields are read and written.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureWorkInfoPage
    {
        /// <summary>
        /// Fetches the bank list only when the cached MyBankList.Bank is null or empty, so later
        /// visits reuse it. It returns true when the list was already cached or has just been
        /// loaded. It returns false after showing an error alert or logging an exception, which
        /// stops NextButton_OnClicked before the draft is saved. MyBankList itself must be
        /// non-null, because only its Bank property is tested.
        /// </summary>
        private async Task<bool> GetBankList()
        {
            try
            {
                bool isProcess = true;
                if (isProcess && IFinSaveDraftModel.Instance.MyBankList.Bank == null)
                {
                    // The response replaces the whole cached MyBankList only when it is not an
                    // error, so a failed call leaves the old null list in place and the next tap
                    // fetches again.
                    BankList res = await PrinoMex.Current.Connection.IFinBankList();
                    isProcess = false;
                    if (res.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, res);
                        return false;
                    }
                    IFinSaveDraftModel.Instance.MyBankList = res;
                    return true;
                }
                // An empty list is treated like a missing one and fetched again, so a previous
                // empty response does not stick.
                if (isProcess && IFinSaveDraftModel.Instance.MyBankList.Bank.Count <= 0)
                {
                    isProcess = false;
                    BankList res = await PrinoMex.Current.Connection.IFinBankList();
                    if (res.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, res);
                        return false;
                    }
                    IFinSaveDraftModel.Instance.MyBankList = res;
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, network or otherwise, is logged and turned into false rather than
                // thrown to the caller.
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Works like GetBankList, but for the customer's account list in MyAccountList. It fetches
        /// only when Account is null or empty, stores the response only on success, and returns
        /// false after an alert or a logged exception. MyAccountList must be non-null.
        /// </summary>
        private async Task<bool> GetAccountList()
        {
            try
            {
                bool isProcess = true;
                if (isProcess && IFinSaveDraftModel.Instance.MyAccountList.Account == null)
                {
                    isProcess = false;
                    AccountList res = await PrinoMex.Current.Connection.IFinListAccByCustID();
                    if (res.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, res);
                        return false;
                    }
                    IFinSaveDraftModel.Instance.MyAccountList = res;
                    return true;
                }
                if (isProcess && IFinSaveDraftModel.Instance.MyAccountList.Account.Count <= 0)
                {
                    isProcess = false;
                    AccountList res = await PrinoMex.Current.Connection.IFinListAccByCustID();
                    if (res.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, res);
                        return false;
                    }
                    IFinSaveDraftModel.Instance.MyAccountList = res;
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Copies draft values into the page fields. It depends on CheckCustomerType having set the
        /// two customer flags and on the pickers already holding their items, which is the order
        /// OnAppearing uses.
        /// </summary>
        private void PrefillData()
        {
            // Set outside the try, so the company name is shown even if the income fields below
            // fail; a null Office_Name becomes an empty string.
            CompanyName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name ?? string.Empty;
            try
            {
                #region isAcSaCustomer

                if (IsAcSaCustomer)
                {
                    // SaveData stores Other_Income as bonus + commission + other, so bonus and
                    // commission are subtracted here to get the user's own other income back. For
                    // example, Other_Income "6000", bonus 3000 and commission 2000 give 1000. If
                    // the stored parts exceed the total, the field shows a negative amount.
                    double dataIncome = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income;
                    double dataBonus = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.BonusIncome, 0);
                    double dataCommission = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CommissionIncome, 0);
                    //"Other_Income" is the returned sum of all income  that not "Request_Income" we need to subtracted
                    double dataOtherIncome = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Other_Income, 0) - dataBonus - dataCommission;
                    // The "#,#" format with invariant culture adds comma separators, so 45000
                    // becomes "45,000". A value of 0 formats as an empty string, so zero amounts
                    // appear as blank fields.
                    SaSalary = dataIncome.ToString("#,#", CultureInfo.InvariantCulture);
                    Bonus = dataBonus.ToString("#,#", CultureInfo.InvariantCulture);
                    Commission = dataCommission.ToString("#,#", CultureInfo.InvariantCulture);
                    OtherIncomePerMonth = dataOtherIncome.ToString("#,#", CultureInfo.InvariantCulture);

                    PositionEntry.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position;
                    DivisionEntry.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Department;
                    // Pickers are selected by item value, so the draft's month and year must equal
                    // an item that SetPickerMonth or SetPickerYear added. A value that matches no
                    // item leaves the picker unselected.
                    PickerWorkMonth.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month;
                    PickerWorkYear.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year;

                    EntryPassCompanyName.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Company;
                    // Pre_Income is kept as text in the draft and is reformatted here with
                    // separators. Missing or unparsable text falls back to 0 and shows blank.
                    EntryPassSalary.Text = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Income, 0).ToString("#,#", CultureInfo.InvariantCulture);
                    EntryPassPosition.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Position;
                    PickerPassWorkMonth.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Month;
                    PickerPassWorkYear.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Year;

                    // Country and occupation are restored by their description text, not their ID.
                    // SaveData recomputes the IDs from these descriptions.
                    PickerCountryIncome.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des;

                    PickerOccupation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des;
                }

                #endregion

                #region isAcSeCustomer

                // The IsAcSeCustomer branch reuses the same draft fields as the IsAcSaCustomer
                // branch, including Request_Income, Work_Month/Work_Year, CountryOfIncome_Des and
                // Job_Type_Des, but puts them into its own business pickers.
                if (IsAcSeCustomer)
                {
                    SeIncome = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", CultureInfo.InvariantCulture);

                    PickerBusinessMonth.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month;
                    PickerBusinessYear.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year;
                    PickerSeCountryIncome.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des;
                    PickerSeOccupation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The exception is logged only. Fields set before the failing line keep their new
                // values, and the rest stay as they were.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Writes the page inputs back into the draft; NextButton_OnClicked calls it before saving
        /// the draft. Only the branch for the current customer type runs. An exception is logged,
        /// and any fields already written stay changed in the draft.
        /// </summary>
        private void SaveData()
        {
            try
            {
                if (IsAcSaCustomer)
                {
                    // Each amount falls back to 0 when its entry is empty or cannot be converted,
                    // so a blank bonus still adds nothing to the total.
                    double sa = Helper.ObjToDouble(EntrySalary.Text, 0);
                    double bonus = Helper.ObjToDouble(EntryBonus.Text, 0);
                    double commission = Helper.ObjToDouble(EntryCommission.Text, 0);
                    double otherIncome = Helper.ObjToDouble(EntryOtherIncomePerMonth.Text, 0);

                    // Other_Income holds the combined sum, while EtcIncome keeps only the user's
                    // own part. For example, bonus 3000, commission 2000 and other 1000 store
                    // Other_Income "6000" and EtcIncome "1000". PrefillData reverses this.
                    double totalOtherIncome = bonus + commission + otherIncome;

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.BonusIncome = Helper.ObjToStr(bonus, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CommissionIncome = Helper.ObjToStr(commission, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.EtcIncome = Helper.ObjToStr(otherIncome, "0");

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income = sa;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Income = Helper.ObjToStr(sa);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Other_Income = Helper.ObjToStr(totalOtherIncome);
                    // The free-text source of other income is cleared on every save from this
                    // page.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Source_Other_Income = "";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des = Helper.ObjToStr(PickerCountryIncome.ctrPicker.SelectedItem);
                    // The country ID is looked up from the chosen description in the
                    // "SOURCE_OF_INCOME" value list.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des, "SOURCE_OF_INCOME");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des = Helper.ObjToStr(PickerOccupation.ctrPicker.SelectedItem);
                    // The occupation ID comes from the ESigLovSAJob entry whose ListOfValueNameTH
                    // equals the chosen text; no match stores an empty string. SingleOrDefault
                    // throws if two entries share that name, and the catch then leaves the later
                    // fields unsaved.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type = IFinSaveDraftModel.Instance.ESigLovSAJob.SingleOrDefault(o => o.ListOfValueNameTH == IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des)?.ListOfValueID ?? string.Empty;

                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position = Helper.ObjToStr(PositionEntry.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Department = Helper.ObjToStr(DivisionEntry.Text);
                    // Month and year default to "0" when nothing is selected.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Month = Helper.ObjToStr(PickerWorkMonth.ctrPicker.SelectedItem, "0");
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Work_Year = Helper.ObjToStr(PickerWorkYear.ctrPicker.SelectedItem, "0");

                    // JobDesByCus keeps the occupation text the customer chose, alongside the
                    // draft's Job_Type_Des.
                    IFinSaveDraftModel.Instance.JobDesByCus = Helper.ObjToStr(PickerOccupation.ctrPicker.SelectedItem);

                    // Previous-job fields are written only when IsWorkExpUnderYear is set.
                    // Otherwise the draft keeps whatever previous-job values it already held.
                    if (IsWorkExpUnderYear)
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Company = EntryPassCompanyName.Text ?? string.Empty;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Income = EntryPassSalary.Text ?? string.Empty;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Position = EntryPassPosition.Text ?? string.Empty;
                        // Unlike the current work month and year, the previous ones get no "0"
                        // default.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Month = Helper.ObjToStr(PickerPassWorkMonth.ctrPicker.SelectedItem);
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pre_Work_Year = Helper.ObjToStr(PickerPassWorkYear.ctrPicker.SelectedItem);
                    }
                }

                if (IsAcSeCustomer)
                {
                    // Request_Income gets the parsed number, while Income gets the entry text
                    // through ObjToStr rather than the parsed value.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income = Helper.ObjToDouble(EntrySEIncome.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Income = Helper.ObjToStr(EntrySEIncome.Text);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des = Helper.ObjToStr(PickerSeOccupation.ctrPicker.SelectedItem);
                    // Same name-to-ID lookup as the salaried branch, but against ESigLovSEJob.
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
        /// Preselects the occupation picker from a server lookup of RM_Job_Code, but only while the
        /// draft has no occupation description yet. This keeps a saved or prefilled choice from
        /// being overwritten. It returns false on an error result or exception and true otherwise,
        /// including when the server maps no occupation.
        /// </summary>
        private async Task<bool> GetRMOccupation()
        {
            try
            {
                if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des))
                {
                    return true;
                }

                string defaultJobCateId = GetJobCategoryDescriptionFlowNew();
                // The request sends the same default job category that OnAppearing uses to load
                // the job type lists, together with the draft's RM_Job_Code.
                ResultEntity result = await PrinoMex.Current.Connection.IFinESigRMOccupation(defaultJobCateId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_Job_Code);
                if (result.IsError())
                {
                    // Errors lead either to replacing the stack with the unsuccess page or to an
                    // alert. Both are queued on the main thread without being awaited, so false is
                    // returned before the user sees either.
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    return false;
                }
                // An empty ResultValue means no mapped occupation; the picker stays as it is and
                // the call counts as successful.
                if (string.IsNullOrEmpty(result.ResultValue))
                {
                    return true;
                }

                if (IsAcSaCustomer)
                {
                    // The ID is matched against the loaded job list and the picker is selected by
                    // its display name. If no entry matches, the picker is left unchanged.
                    foreach (ListOfValueEntity lov in IFinSaveDraftModel.Instance.ESigLovSAJob)
                    {
                        if (lov.ListOfValueID == result.ResultValue)
                        {
                            PickerOccupation.ctrPicker.SelectedItem = lov.ListOfValueNameTH;
                        }
                    }
                    return true;
                }

                if (IsAcSeCustomer)
                {
                    foreach (ListOfValueEntity lov in IFinSaveDraftModel.Instance.ESigLovSEJob)
                    {
                        if (lov.ListOfValueID == result.ResultValue)
                        {
                            PickerSeOccupation.ctrPicker.SelectedItem = lov.ListOfValueNameTH;
                        }
                    }
                    return true;
                }

                return true;
            }
            catch (Exception)
            {
                // Exceptions here are swallowed without logging; OnAppearing ignores the returned
                // value.
                return false;
            }
        }

        /// <summary>
        /// Runs every time the page becomes visible, including returns from hint pages and later
        /// steps. The isLoaded flag limits setup to the first visit so user edits are not replaced
        /// by draft values. Setup order matters: lists and pickers are filled, then
        /// CheckCustomerType sets the branch flags, and only then can PrefillData select items.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                Title = "WorkInfo";
                IFinHelper.TagPostPageView(this);
                if (!isLoaded)
                {
                    string defaultJobCateId = GetJobCategoryDescriptionFlowNew();
                    GetIFinESigListJobType(defaultJobCateId);
                    SetPickerYear();
                    SetPickerMonth();
                    SetPickerCountryIncome();
                    CheckCustomerType();
                    PrefillData();
                    isLoaded = true;
                }
                // The RM lookup is attempted on every appearance, but GetRMOccupation returns at
                // once once Job_Type_Des holds a value.
                if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_Job_Code))
                {
                    await GetRMOccupation();
                }

                // Runs after the prefill and the optional RM preselection so the Next button state
                // reflects the values just loaded.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button; leaving the page goes through
        /// BackButton_Clicked instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Opens the position hint page under a waiting sign, which is removed after the push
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

        /// <summary>
        /// Same pattern as the position hint, showing the division hint.
        /// </summary>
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

        /// <summary>
        /// Same pattern, showing the other-income hint.
        /// </summary>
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

        /// <summary>
        /// The previous-job position field reuses the same PositionHint as the current position
        /// field.
        /// </summary>
        private async void EntryPassPosition_IconImageClicked(object sender, EventArgs e)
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

        /// <summary>
        /// Same pattern, showing the income hint for the business income field.
        /// </summary>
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
        /// Goes back to the address step. It pops if the page directly below this one is
        /// ESignatureAddressInfoPage. Otherwise it replaces the navigation stack with a new address
        /// page.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureAddressInfoPage)
                {
                    await NavigationUtils.PopPage(this);
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureAddressInfoPage(), 0);
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The buttonPressed flag drops repeated taps while a save is still running.
        /// </summary>
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (buttonPressed)
                {
                    return;
                }

                buttonPressed = true;
                // The work is queued on the main thread and the handler returns right away.
                // buttonPressed is cleared only once the queued save and navigation have run.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);


                        // SaveData runs first so the draft saved below holds the current field
                        // values.
                        SaveData();

                        bool isProcess = true;
                        // Each step runs only if the previous one succeeded. A failed list load
                        // therefore skips the draft save and the navigation, and the user stays on
                        // this page.
                        if (isProcess) { isProcess = await GetBankList(); }
                        if (isProcess) { isProcess = await GetAccountList(); }

                        // Income is taken from the Request_Income value SaveData just wrote. For
                        // example, 25000 gives save point 6 and ESignatureAccountMoreInfoPage,
                        // while 30000 or more gives save point 7 and ESignatureAccountInfoPage.
                        double income = Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income);
                        if (income < 30000)
                        {
                            lastSavePoint = 6;
                        }
                        else
                        {
                            lastSavePoint = 7;
                        }
                        // lastSavePoint is set even when a list load failed, but the draft is
                        // saved only if both lists loaded.
                        if (isProcess) { isProcess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance); }


                        // Both customer types go to the same pages for the same income range;
                        // navigation happens only after a successful draft save.
                        if (isProcess && IsAcSaCustomer)
                        {
                            if (income < 30000)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureAccountMoreInfoPage());
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureAccountInfoPage());
                            }
                        }
                        if (isProcess && IsAcSeCustomer)
                        {
                            if (income < 30000)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureAccountMoreInfoPage());
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureAccountInfoPage());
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
                        // Releasing the flag in finally lets the button work again after success,
                        // failure or an exception.
                        buttonPressed = false;
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // The work could not be queued, so the button is released here.
                buttonPressed = false;
            }
        }

        /// <summary>
        /// Re-checks the Next button whenever the occupation selection changes.
        /// </summary>
        private void PickerOccupation_SelectedIndexChanged(object sender, object e)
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
        /// Sends the "Job" tag, then shows the selected value with a dark blue line if the picker
        /// has one. With no value it shows the placeholder and a red line.
        /// </summary>
        private void PickerOccupation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("Job", "Y");
                PickerOccupation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerOccupation);
                PickerOccupation.ModeLineColor = PickerOccupation.lblDisplayData.IsVisible ? ColorLineEntry.DarkBlue : ColorLineEntry.Red;
                PickerOccupation.lblDisplayPlaceholder.IsVisible = !PickerOccupation.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Re-checks the Next button as the position text changes.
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
        /// Sends the "JobTitle" tag when the position field loses focus and re-checks the Next
        /// button.
        /// </summary>
        private void PositionEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("JobTitle", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Re-checks the Next button as the division text changes.
        /// </summary>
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

        /// <summary>
        /// Sends the "Department" tag when the division field loses focus and re-checks the Next
        /// button.
        /// </summary>
        private void DivisionEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("Department", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Sends the years-of-service tag on each selection change; work experience is recalculated
        /// only when the picker loses focus.
        /// </summary>
        private void PickerWorkYear_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("YearsOfService_NumberOfYears", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Uses the same validation styling as the occupation picker. It then calls
        /// CalculateWorkExperience, so the years-of-service result is refreshed only when this
        /// picker loses focus.
        /// </summary>
        private void PickerWorkYear_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerWorkYear.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerWorkYear);
                PickerWorkYear.ModeLineColor = PickerWorkYear.lblDisplayData.IsVisible ? ColorLineEntry.DarkBlue : ColorLineEntry.Red;
                PickerWorkYear.lblDisplayPlaceholder.IsVisible = !PickerWorkYear.lblDisplayData.IsVisible;
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Sends the months-of-service tag on each selection change and re-checks the Next button.
        /// </summary>
        private void PickerWorkMonth_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("YearsOfService_NuberOfMonths", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Validates the month picker like the year picker, then recalculates work experience from
        /// the current month and year selections.
        /// </summary>
        private void PickerWorkMonth_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerWorkMonth.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerWorkMonth);
                PickerWorkMonth.ModeLineColor = PickerWorkMonth.lblDisplayData.IsVisible ? ColorLineEntry.DarkBlue : ColorLineEntry.Red;
                PickerWorkMonth.lblDisplayPlaceholder.IsVisible = !PickerWorkMonth.lblDisplayData.IsVisible;
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
