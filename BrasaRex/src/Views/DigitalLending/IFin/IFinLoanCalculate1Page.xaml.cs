/*
 * Collects an occupation type from a picker and a monthly income from an entry, checks the income
 * against a minimum for the chosen category, and asks a loan calculation service for figures
 * before opening the next calculation page. On first appearance it fetches a list of values from
 * one of two connection calls, chosen by the e-signature flow, keeps it on the draft singleton and
 * fills the picker from the OCCUPATION_TYPE group. Every picker and income event goes through
 * GetJobCategoryDescriptionFlowNew, which maps the selected text to a description and ID and
 * writes the e-signature job category onto both shared models. UpdateMinimumIncomeText,
 * ShowMinimumTextAlert and CheckEnableNextButton then take the threshold, message and Next state
 * from that description. Next either asks a yes/no question first (new-customer Juristic) or goes
 * straight to DoNextProcess, which calls the service off the UI thread, saves the entries into the
 * models and then navigates or shows an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.Maya;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinLoanCalculate1Page : ContentPage
    {
        /// <summary>
        /// Set to true once the list of values has arrived, so later appearances of the page skip
        /// the fetch and do not refill the picker.
        /// </summary>
        private bool _dataLoaded;
        /// <summary>
        /// Shared by AlertMessage and BackButton_Clicked. On iOS, AlertMessage clears it while
        /// posting an alert and BackButton_Clicked ignores taps while it is false. On Android,
        /// BackButton_Clicked clears it, and AlertMessage's Android branch only shows alerts while
        /// it is true.
        /// </summary>
        private bool _isBackButtonEnabled = true;

        private bool nextButtonClicked = true;
        /// <summary>
        /// Set from the model's per-category minimum by UpdateMinimumIncomeText and
        /// ShowMinimumTextAlert. When the description matches neither category it keeps its last
        /// value, and it is used for the minimum-income error text.
        /// </summary>
        private double minimumIncome;
        /// <summary>
        /// Inclusive upper bound in CheckEnableNextButton: an income of 10,000,000 keeps Next
        /// disabled, while 9,999,999 can still enable it.
        /// </summary>
        private double maximumIncome = 9999999;
        private double income;
        private string minimumIncomeText;
        /// <summary>
        /// ListOfValueID of the picked occupation, filled as a side effect of
        /// GetJobCategoryDescriptionFlowNew and written to both draft models by SaveData. It keeps
        /// its previous value when the lookup finds nothing.
        /// </summary>
        string jobCategoryID;

        ListOfValueList lovResult = new ListOfValueList();

        /// <summary>
        /// Raises PropertyChanged so that XAML bound to it refreshes; the binding resolves against
        /// the page because the constructor makes the page its own BindingContext.
        /// </summary>
        public string Remark
        {
            set
            {
                remark = value;
                OnPropertyChanged("Remark");
            }
            get
            {
                return remark;
            }
        }
        public string MinimumIncomeText
        {
            set
            {
                minimumIncomeText = value;
                OnPropertyChanged("MinimumIncomeText");
            }
            get
            {
                return minimumIncomeText;
            }
        }

        List<string> jobCategoryList = new List<string>();
        List<string> jobCategoryListID = new List<string>();
        private string remark;

        /// <summary>
        /// Hides the navigation bar, so leaving the page goes through BackButton_Clicked. Setting
        /// the page as BindingContext lets Remark and MinimumIncomeText bind.
        /// </summary>
        public IFinLoanCalculate1Page()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Resets the income label to the Individual wording on every appearance and then
        /// recomputes the label, remark and Next state from the current picker selection. The
        /// finally block removes the waiting sign even when the fetch throws.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {

                IFinHelper.TagPostPageView(this);

                MinimumIncomeText = IFinResources.ifinincome_part1;
                if (!_dataLoaded)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The lookup runs on a worker thread and is awaited, so the UI thread stays
                    // free while it runs and the picker below is only filled after the list of
                    // values has arrived; a failure inside is caught below.
                    await Task.Run(async () => {
                        if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                        {
                            lovResult = await PrinoMex.Current.Connection.NewESignatureListOfValue();
                        }
                        else
                        {
                            lovResult = await PrinoMex.Current.Connection.IFinListOfValue();
                        }

                        // The finally block of OnAppearing removes the sign again, which covers a
                        // service call that throws before this line.
                        FullWaitingSign.RemoveWaitingSign(this);
                        _dataLoaded = true;
                    });

                    IFinSaveDraftModel.Instance.IFInLOV = lovResult;

                    // Both lists feed the same picker. CheckEnableNextButton requires
                    // SelectedIndex above 0, so the first entry of either list never enables Next.
                    if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
                    {
                        PickerJobCatagory.ItemsSource = IFinHelper.GetListLovNameAddEmpty("OCCUPATION_TYPE");
                    }
                    else
                    {
                        PickerJobCatagory.ItemsSource = IFinHelper.GetListLovName("OCCUPATION_TYPE", true, IFinResources.txtaddselect_occupation_type);
                    }
                }

                UpdateMinimumIncomeText();
                CheckEnableNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the system back key does nothing
        /// here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Looks the picker's selected text up in the OCCUPATION_TYPE group and returns its
        /// description, or an empty string when nothing matches. When there is a match it also sets
        /// jobCategoryID. For the Individual and Juristic descriptions it sets EsigJobCategory on
        /// both IFinModel and IFinSaveDraftModel, and other descriptions leave those untouched.
        /// Because most handlers call it, each check rewrites this shared state from the current
        /// selection.
        /// </summary>
        private string GetJobCategoryDescriptionFlowNew()
        {
            string jobCategoryDescription = "";
            ListOfValueEntity lov = IFinHelper.GetLov(Helper.ObjToStr(PickerJobCatagory.SelectedItem), "OCCUPATION_TYPE");
            if (lov != null)
            {
                jobCategoryID = IFinHelper.ObjToStr(lov.ListOfValueID);
                jobCategoryDescription = IFinHelper.ObjToStr(lov.Description);
            }

            switch (jobCategoryDescription)
            {
                case IfinCode.ProfessionType.Individual:

                    IFinModel.Instance.EsigJobCategory = ESignatureJobCategory.Individual;
                    IFinSaveDraftModel.Instance.EsigJobCategory = ESignatureJobCategory.Individual;
                    break;
                case IfinCode.ProfessionType.Juristic:

                    IFinModel.Instance.EsigJobCategory = ESignatureJobCategory.Juristic;
                    IFinSaveDraftModel.Instance.EsigJobCategory = ESignatureJobCategory.Juristic;
                    break;
            }
            return jobCategoryDescription;
        }

        /// <summary>
        /// Individual takes the SA minimum, income label and remark; Juristic takes the SE minimum,
        /// the net-income label and the SE remark. Any other description only resets Remark to the
        /// SA text and leaves minimumIncome and MinimumIncomeText as they were.
        /// </summary>
        private void UpdateMinimumIncomeText()
        {
            string jobCategory = Helper.ObjToStr(PickerJobCatagory.ctrPicker.SelectedItem);
            string jobCategoryDescription = "";

            jobCategoryDescription = GetJobCategoryDescriptionFlowNew();

            switch (jobCategoryDescription)
            {
                case IfinCode.ProfessionType.Individual: //"Individual"
                    minimumIncome = IFinModel.Instance.LoanMinIncomeSa;
                    MinimumIncomeText = IFinResources.ifinincome_part1;
                    Remark = IFinResources.esig_remark_precalculate_sa;
                    break;
                case IfinCode.ProfessionType.Juristic: //"Juristic"
                    minimumIncome = IFinModel.Instance.LoanMinIncomeSe;
                    MinimumIncomeText = IFinResources.esig_new_netincome;
                    Remark = IFinResources.esig_remark_precalculate_se;
                    break;
                default:
                    Remark = IFinResources.esig_remark_precalculate_sa;
                    break;
            }
        }

        /// <summary>
        /// Next is enabled only when a real category is picked, the income is not empty, and the
        /// converted income lies between the category minimum and maximumIncome, both inclusive.
        /// With a minimum of 10000, an income of 9999 disables Next and 10000 enables it. A
        /// description other than the two categories leaves IsEnabled unchanged.
        /// </summary>
        private void CheckEnableNextButton()
        {
            if (PickerJobCatagory.SelectedIndex > 0 && !Helper.IsNoValue(EntryIncome.Text))
            {
                string jobCategoryDescription = "";
                jobCategoryDescription = GetJobCategoryDescriptionFlowNew();
                switch (jobCategoryDescription)
                {
                    case IfinCode.ProfessionType.Individual:
                        NextButton.IsEnabled = Helper.ObjToDouble(EntryIncome.Text) >= IFinModel.Instance.LoanMinIncomeSa && Helper.ObjToDouble(EntryIncome.Text) <= maximumIncome;
                        break;
                    case IfinCode.ProfessionType.Juristic:
                        NextButton.IsEnabled = Helper.ObjToDouble(EntryIncome.Text) >= IFinModel.Instance.LoanMinIncomeSe && Helper.ObjToDouble(EntryIncome.Text) <= maximumIncome;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Strips grouping commas before converting, then writes the category text and income to
        /// IFinLoanCal and to both draft data models, so either flow reads the same values. The
        /// category ID comes from the most recent GetJobCategoryDescriptionFlowNew call.
        /// </summary>
        private void SaveData()
        {
            try
            {
                string incomeString = Helper.ObjToStr(EntryIncome.Text).Replace(",", "");
                income = Helper.ObjToDouble(incomeString);
                IFinModel.Instance.IFinLoanCal.JobCategory = Helper.ObjToStr(PickerJobCatagory.SelectedItem);
                IFinModel.Instance.IFinLoanCal.Income = income;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type = jobCategoryID;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des = Helper.ObjToStr(PickerJobCatagory.SelectedItem);
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Income = income;

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = jobCategoryID;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des = Helper.ObjToStr(PickerJobCatagory.SelectedItem);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income = income;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The reverse of SaveData for saveAllPageDataModel: it selects the picker item by its
        /// saved description text and writes the saved number back into the entry.
        /// </summary>
        private void ReadData()
        {
            PickerJobCatagory.SelectedItem = IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des;
            EntryIncome.Text = Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Income);
        }

        /// <summary>
        /// Rewrites the entry with invariant grouping, so 25000 becomes "25,000" and an amount of 0
        /// becomes an empty string under the "#,#" pattern. It recomputes the category minimum, and
        /// for a positive amount below it logs a FailIncomeRequirement event and shows a red line
        /// with the minimum. With a minimum of 15000 and an amount of 12000, the message is the
        /// minimum-income text, then "15,000", then the baht text.
        /// </summary>
        private void ShowMinimumTextAlert()
        {
            try
            {
                double amount = Helper.ObjToDouble(EntryIncome.Text, 0);
                EntryIncome.Text = amount.ToString("#,#", CultureInfo.InvariantCulture);

                string jobCategory = Helper.ObjToStr(PickerJobCatagory.ctrPicker.SelectedItem);

                string jobCategoryDescription = "";

                jobCategoryDescription = GetJobCategoryDescriptionFlowNew();

                switch (jobCategoryDescription)
                {
                    case IfinCode.ProfessionType.Individual:
                        minimumIncome = IFinModel.Instance.LoanMinIncomeSa;
                        break;
                    case IfinCode.ProfessionType.Juristic:
                        minimumIncome = IFinModel.Instance.LoanMinIncomeSe;
                        break;
                }

                // Amounts of zero or less leave the line colour and message as the caller set
                // them, for example the "please specify" error from EntryIncome_Unfocused.
                if (amount > 0)
                {
                    if (amount < minimumIncome)
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "FailIncomeRequirement", "FAIL");

                        EntryIncome.ModeLineColor = ColorLineEntry.Red;
                        EntryIncome.ErrorMessage = String.Format("{0} {1} {2}", IFinResources.esig_minimum_income, minimumIncome.ToString("#,#", CultureInfo.InvariantCulture), IFinResources.ifincurrency_baht_text);
                    }
                    else
                    {
                        EntryIncome.ModeLineColor = ColorLineEntry.Gray;
                        EntryIncome.ErrorMessage = "";
                    }
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Both branches post the alert to the main thread through BeginInvokeOnMainThread, so the
        /// method can be called from any thread. On iOS the flag is cleared before posting and set
        /// back inside the posted callback.
        /// </summary>
        private void AlertMessage(string messageError)
        {
            try
            {
                if (Device.RuntimePlatform == "Android" && _isBackButtonEnabled)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                    });
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    _isBackButtonEnabled = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                        _isBackButtonEnabled = true;
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Scans the entry's characters, collecting digits and commas and clearing forContinue on
        /// any other character. If forContinue is still true at the end, the text is parsed without
        /// commas and regrouped, so "1234567" becomes "1,234,567". If it is false,
        /// ifin_alert_message17 is shown and the collected characters are returned instead. It
        /// returns null when an exception is caught, for example when Text is null.
        /// </summary>
        private string NumberFormatted(SyrorelEntryLineColor syrorelEntryLineColor)
        {
            String text = null;
            try
            {
                bool forContinue = true;
                StringBuilder numberAfterTextChange = new StringBuilder();
                String syrorelEntryLineColorText = syrorelEntryLineColor.Text;
                for (int i = 0; i < syrorelEntryLineColorText.Length; i++)
                {
                    char data = syrorelEntryLineColorText[i];
                    if (forContinue && (data >= '0' && data <= '9') || (data == ','))
                    {
                        forContinue = true;
                        numberAfterTextChange.Append(data);
                    }
                    else
                    {
                        forContinue = false;
                    }
                }
                if (!forContinue)
                {
                    AlertMessage(IFinResources.ifin_alert_message17);
                }

                if (forContinue)
                {
                    double syrorelEntryLineColorData = Helper.ObjToDouble(syrorelEntryLineColor.Text.Replace(",", ""));
                    text = syrorelEntryLineColorData.ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    text = Helper.ObjToStr(numberAfterTextChange);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            return text;
        }

        /// <summary>
        /// Logs a page view, then shows a two-button question built with the
        /// money-transfer-business text. A new dialog is built on each call, so the handlers
        /// attached after Show belong only to that instance.
        /// </summary>
        private void ShowDisplayAlert()
        {
            IFinHelper.TagPostPageView("CheckOCCRisk");
            DglDisplayAlert dglDisplayAlert = new DglDisplayAlert(string.Empty, IFinResources.new_esig_moneytransferbusniess, IFinResources.esig_fatcaqa_yes, IFinResources.esig_fatcaqa_no, 256);
            DglDisplayAlert.Show(this, dglDisplayAlert);

            dglDisplayAlert.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
            dglDisplayAlert.BtnLeftClicked += DglDisplayAlert_BtnLeftClicked;
        }

        /// <summary>
        /// Builds a result carrying the ErrorCode "ErrorIncomeSE" and logs FailOCC with "OCC "
        /// followed by the current description. It then replaces the stack entry with the
        /// unsuccessful page on the main thread. The dialog is closed right away, while the
        /// navigation is still queued.
        /// </summary>
        private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
        {
            var errorCode = "ErrorIncomeSE";
            ResultEntity result = new ResultEntity()
            {
                ErrorCode = errorCode
            };
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                string payload = "OCC";
                payload = payload + " " + GetJobCategoryDescriptionFlowNew();
                IFinHelper.TagPostEvent("FailOCC", payload);
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null), 1);
                FullWaitingSign.RemoveWaitingSign(this);
            });
            DglDisplayAlert.Close(this);
        }
        /// <summary>
        /// Reads the description again from the picker and continues with the calculation exactly
        /// as NextButton_Clicked does for other categories, then closes the dialog.
        /// </summary>
        private void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            string jobCategoryDescription = "";
            jobCategoryDescription = GetJobCategoryDescriptionFlowNew();

            DoNextProcess(jobCategoryDescription);


            DglDisplayAlert.Close(this);
        }

        /// <summary>
        /// Reads the income on the calling thread before starting the task. The task is not
        /// awaited, so callers return before the service answers, and all handling of the result
        /// happens inside it. New-customer flows use NewESignatureLoanCalculation and
        /// LoanCalculate2Page; other flows use IFinLoanCalculation and
        /// ESignatureLoanCalculate2Page.
        /// </summary>
        private void DoNextProcess(string jobCategoryDescription)
        {
            string incomeString = EntryIncome.Text.Replace(",", "");
            income = Helper.ObjToDouble(incomeString);

            IFinCalculationList loanCalResult = new IFinCalculationList();
            Task.Run(async () => {
                FullWaitingSign.ShowWaitingSign(this);

                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    loanCalResult = await PrinoMex.Current.Connection.NewESignatureLoanCalculation(jobCategoryDescription, income);
                }
                else
                {
                    loanCalResult = await PrinoMex.Current.Connection.IFinLoanCalculation(jobCategoryDescription, income);
                }
                // Saved before checking the result, so the draft keeps the entered category and
                // income even when the calculation fails. SaveData reads the entry and the picker,
                // so it runs on the main thread.
                Device.BeginInvokeOnMainThread(SaveData);
                // Navigation needs a Calculation object and no error; otherwise the error dialog
                // is shown. Both are done on the main thread.
                if (loanCalResult.Calculation != null && !loanCalResult.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new LoanCalculate2Page(loanCalResult));
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureLoanCalculate2Page(loanCalResult));
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, loanCalResult);
                    });
                }
            });
        }

        /// <summary>
        /// Recomputes the Next state, then routes through three mutually exclusive checks. A new
        /// customer with the Juristic description gets the confirmation dialog first. A new
        /// customer with any other description goes straight to the calculation. Every other flow
        /// goes straight to the calculation whatever the category.
        /// </summary>
        private void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinHelper.TagPostEvent("ClickCalculateLoanButton", "Y");
                CheckEnableNextButton();

                nextButtonClicked = false;
                string jobCategoryDescription = "";

                jobCategoryDescription = GetJobCategoryDescriptionFlowNew();
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer && jobCategoryDescription == IfinCode.ProfessionType.Juristic)
                {
                    ShowDisplayAlert();
                }

                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer && jobCategoryDescription != IfinCode.ProfessionType.Juristic)
                {
                    DoNextProcess(jobCategoryDescription);
                }

                if (IFinModel.Instance.EsigFlow != ESignatureFlow.NewCustomer)
                {
                    DoNextProcess(jobCategoryDescription);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// On iOS, taps are ignored while an AlertMessage alert is pending. If the previous stack
        /// entry is an IFinProductDetailPage it is popped. Otherwise, or when this page is alone on
        /// the stack, a new product detail page is pushed. isProcess makes sure only one of the two
        /// navigation branches runs.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS" && !_isBackButtonEnabled)
                {
                    return;
                }
                if (Device.RuntimePlatform == "Android")
                {
                    _isBackButtonEnabled = false;
                }
                FullWaitingSign.ShowWaitingSign(this);

                bool isProcess = true;
                if (isProcess && Navigation.NavigationStack.Count > 1)
                {
                    isProcess = false;
                    if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is IFinProductDetailPage)
                    {
                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD));
                    }
                }

                if (isProcess)
                {
                    isProcess = false;
                    await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Recomputes the minimum and labels before the button check, so the check sees the newly
        /// picked category.
        /// </summary>
        private void OnJobCatagoryIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("OccupationType", "Y");
                UpdateMinimumIncomeText();
                CheckEnableNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// An empty or zero income first gets the red "please specify" error. ShowMinimumTextAlert
        /// then reformats the entry and, for a positive amount, replaces that line and message with
        /// either the minimum-income error or a cleared grey state.
        /// </summary>
        private void EntryIncome_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                double result = Helper.ObjToDouble(EntryIncome.Text, 0);
                if (result <= 0)
                {
                    EntryIncome.ModeLineColor = ColorLineEntry.Red;
                    EntryIncome.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                ShowMinimumTextAlert();
                CheckEnableNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Regroups the text on every change, so typing 1234 shows "1,234". Setting Text here
        /// raises TextChanged again with the formatted string, and a converted value of 0 becomes
        /// an empty string.
        /// </summary>
        private void EntryIncome_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("MonthlyIncome", "Y");
                double result = Helper.ObjToDouble(e.NewTextValue, 0);
                EntryIncome.Text = result.ToString("#,#", CultureInfo.InvariantCulture);
                CheckEnableNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Shows the selected-value label and a grey line when validation passes; otherwise it
        /// shows the placeholder and a red line. The minimum, message and Next state are then
        /// recomputed, in that order.
        /// </summary>
        private void PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerJobCatagory.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerJobCatagory);
                PickerJobCatagory.ModeLineColor = PickerJobCatagory.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerJobCatagory.lblDisplayPlaceholder.IsVisible = !PickerJobCatagory.lblDisplayData.IsVisible;

                UpdateMinimumIncomeText();
                ShowMinimumTextAlert();
                CheckEnableNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
