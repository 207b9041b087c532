/*
 * Drives a page for requesting an account statement for one account. On first appearance it asks
 * the connection for the customer's request conditions, then fills in the email, the date-picker
 * bounds and the month-period radios from that result. The user picks dates or a period, a
 * language and an email, and the request button validates them before submitting and moving to a
 * result or unsuccessful page. The bounds and includeToday stored at load time are reused by the
 * period radios and by validation. A shared flag stops the pickers' handlers from clearing the
 * radio selection, and an interlocked integer stops repeated submits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO.Statement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.Statement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestStatementPage : ContentPage
    {
        /// <summary>
        /// The language codes serve both as radio selection values and for comparison with
        /// PrinoMex.Current.Language, and the checked one is sent with the request.
        /// </summary>
        public const string ThaiLanguageValue = "th";
        public const string EngLanguageValue = "en";

        #region Public Bindable Properties 
        string email;
        /// <summary>
        /// Bound by the page's XAML through BindingContext = this. The setter raises change
        /// notification so the entry shows values assigned from code, such as the loaded email or
        /// the copy with zero-width spaces removed.
        /// </summary>
        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }

        ColorLineEntry lineColorEmail;
        /// <summary>
        /// Only ever set to Red here, when email validation fails in btnRequest_Clicked.
        /// </summary>
        public ColorLineEntry LineColorEmail
        {
            get { return lineColorEmail; }
            set
            {
                lineColorEmail = value;
                OnPropertyChanged("LineColorEmail");
            }
        }

        bool isShowTimePeriodRadio;
        /// <summary>
        /// Stays false until a successful load with a true Result, so the period options stay
        /// hidden otherwise.
        /// </summary>
        public bool IsShowTimePeriodRadio
        {
            get { return isShowTimePeriodRadio; }
            set
            {
                isShowTimePeriodRadio = value;
                OnPropertyChanged("IsShowTimePeriodRadio");
            }
        }

        #endregion


        #region Private Member
        /// <summary>
        /// OnAppearing runs each time the page is shown, and this flag limits the condition load to
        /// the first time.
        /// </summary>
        bool isFirstLoad = true;
        /// <summary>
        /// Raised only around the radio handler's own date assignments, so the DateSelected
        /// handlers can tell those changes from the user's and keep the chosen radio.
        /// </summary>
        bool isDateChangedByRadio = false;
        /// <summary>
        /// One radio is built for each entry in the constructor, and these Value strings become the
        /// SelectionValue read on submit.
        /// </summary>
        List<RadioSelectionData> languageRadioDataList = new List<RadioSelectionData>()
        {
            new RadioSelectionData()
            {
            Display = StatementResources.thai,
            Value = ThaiLanguageValue,
            RadioButtonAutomationId = "rdoThaiStatement"
            },
            new RadioSelectionData()
            {
            Display = StatementResources.eng,
            Value = EngLanguageValue,
            RadioButtonAutomationId = "rdoEngStatement"
            }
        };
        /// <summary>
        /// 0 means free and 1 means a submit is in progress. It is an int so that
        /// Interlocked.Exchange can swap it atomically.
        /// </summary>
        int usingSubmitRequestButton = 0;
        bool includeToday = false;
        /// <summary>
        /// These stay null until a successful load. While they are null, C#'s lifted comparisons
        /// against them are false, so the min/max checks on submit reject nothing.
        /// </summary>
        DateTime? minDate;
        DateTime? maxDate;
        private readonly BrasaRex.DTO.AccountEntity account;


        #endregion

        #region "Contructor & Override Method"

        /// <summary>
        /// Builds the two language radios and preselects Thai when the app language is "th",
        /// otherwise English, so a language is selected before submit reads it.
        /// </summary>
        public RequestStatementPage(BrasaRex.DTO.AccountEntity account)
        {
            this.account = account;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            List<StatementRadioButton> radioButtonsLanguageList = new List<StatementRadioButton>();

            foreach (RadioSelectionData data in languageRadioDataList)
            {
                radioButtonsLanguageList.Add(new StatementRadioButton()
                {
                    TitleMargin = new Thickness(15, 0, 0, 0),
                    TitleName = data.Display,
                    SelectionValue = data.Value,
                    Margin = new Thickness(0, 15, 0, 0),
                    CustomAutomationId = data.RadioButtonAutomationId
                });
            }
            languageRadioGroup.InitializeComponent(radioButtonsLanguageList, 2);
            if (PrinoMex.Current.Language == ThaiLanguageValue)
            {
                languageRadioGroup.FindRadioByValue(ThaiLanguageValue).IsCheck = true;
            }
            else
            {
                languageRadioGroup.FindRadioByValue(EngLanguageValue).IsCheck = true;

            }
            // A dynamic resource is used so the inner text box follows later changes to that style
            // resource.
            entryEmail.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {

                base.OnAppearing();

                if (isFirstLoad)
                {
                    // Run off the calling thread so OnAppearing is not held up by the network
                    // call. Loading marshals its UI work back to the main thread.
                    Task.Run(async () => { await Loading(); });
                }


            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Shows the waiting sign, checks the request conditions for account.AccNo, then on the
        /// main thread either fills the page or shows an error and pops the page when the result is
        /// null or an error. A thrown exception also shows a generic error and pops.
        /// </summary>
        private async Task Loading()
        {

            try
            {
                // Cleared first, so any later appearance of the page does not start another load.
                isFirstLoad = false;
                FullWaitingSign.ShowWaitingSign(this);

                var checkResult = await PrinoMex.Current.Connection.CheckReqStmtCustCondition(account.AccNo);


                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (checkResult == null || checkResult.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, checkResult);
                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        UpdateBindingData(checkResult);
                    }
                });
            }
            catch (Exception E)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, (BrasaRex.DTO.ResultEntity)null);
                    await NavigationUtils.PopPage(this);
                });
            }
        }


        #endregion


        #region Method

        /// <summary>
        /// Reads the condition result's fields as follows: ResultValue is the email, ResultID is
        /// the maximum number of months, ResultFlag is includeToday, and ResultObjectValue is a
        /// comma-separated list of period options. When Result is false, only the email is cleared,
        /// and the bounds and periods stay unset.
        /// </summary>
        private void UpdateBindingData(BrasaRex.DTO.ResultEntity checkResult)
        {
            if (checkResult.Result)
            {
                Email = checkResult.ResultValue;

                // Initialize maxMonths value
                int maxMonths = 0;
                // A ResultID that is not numeric leaves maxMonths at 0, which GetDateRange turns
                // into a one-day range.
                if (int.TryParse(checkResult.ResultID, out int tempMaxMonthInt))
                {
                    maxMonths = tempMaxMonthInt;
                }

                // Initialize includeToday value
                includeToday = checkResult.ResultFlag;

                // Calculate date range by includeToday
                var (calculateMinDateForImplementAndDatePicker, calculateMaxDateForImplementAndDatePicker) = GetDateRange(maxMonths, includeToday);

                // Stored for the submit checks. Both pickers share the same bounds and both start
                // on the latest allowed day.
                minDate = calculateMinDateForImplementAndDatePicker;
                maxDate = calculateMaxDateForImplementAndDatePicker;
                datePickerStart.MinDate = calculateMinDateForImplementAndDatePicker;
                datePickerStart.MaxDate = calculateMaxDateForImplementAndDatePicker;
                datePickerEnd.MinDate = calculateMinDateForImplementAndDatePicker;
                datePickerEnd.MaxDate = calculateMaxDateForImplementAndDatePicker;
                datePickerStart.Date = calculateMaxDateForImplementAndDatePicker;
                datePickerEnd.Date = calculateMaxDateForImplementAndDatePicker;

                // Init month radio options
                IEnumerable<int> monthOptions = ExtentionStaticClass.GetValueOrDefault(checkResult.ResultObjectValue, "")
                    .Split(',')
                    .Select(month =>
                    {
                        if (string.IsNullOrWhiteSpace(month) || !int.TryParse(month, out int setOfMonth))
                        {
                            return (int?)null;
                        }
                        return setOfMonth;
                    })
                    .Where(month => month != null)
                    .Select(month => month.Value);
                InitMonthRadioGroup(monthOptions);



                // Show TimePeriod Option
                IsShowTimePeriodRadio = true;
            }
            else
            {
                Email = "";
            }
        }


        /// <summary>
        /// Computes the allowed range from today. If today is 15 Mar with months 3: when
        /// includeToday is true the result is 16 Dec to 15 Mar, and when it is false it is 15 Dec
        /// to 14 Mar. If today is 31 May, AddMonths(-3) clamps to the end of February, which is a
        /// last day, so no extra day is added.
        /// </summary>
        private (DateTime min, DateTime max) GetDateRange(int months, bool includeToday)
        {
            DateTime Today = DateTime.Today;

            DateTime maxDate = includeToday ? Today : Today.AddDays(-1);
            // A zero or negative count gives a single-day range on the latest allowed day.
            if (months < 1)
            {
                return (maxDate, maxDate);
            }

            DateTime minDate = Today.AddMonths(-months);
            if (!IsLastDayOfMonth(minDate) && includeToday)
            {
                minDate = minDate.AddDays(1);
            }

            return (minDate, maxDate);

            bool IsLastDayOfMonth(DateTime date)
            {
                int daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
                return date.Day == daysInMonth;
            }
        }
        /// <summary>
        /// Builds one radio per period, with the label text formatted from the period and a plural
        /// suffix for periods above 1, and automation ids such as rdoLast3Month. The change handler
        /// maps the selected radio back to its period by comparing label text, so with duplicate
        /// periods the first match wins.
        /// </summary>
        private void InitMonthRadioGroup(IEnumerable<int> setOfPeriodInMonth)
        {
            List<RadioSelectionData> monthRadioDataList = new List<RadioSelectionData>();

            foreach (int period in setOfPeriodInMonth)
            {
                string pluralSuffix = (period > 1 ? StatementResources.month_pural_suffix : "");
                monthRadioDataList.Add(new RadioSelectionData()
                {
                    Display = String.Format(StatementResources.last_x_month, period, pluralSuffix),
                    Value = period,
                    LabelAutomationId = String.Format("lblLast{0}Month", period),
                    RadioButtonAutomationId = String.Format("rdoLast{0}Month", period)
                });
            }

            List<SyrorelRadioSelection> monthRadioList = new List<SyrorelRadioSelection>();
            foreach (RadioSelectionData radioData in monthRadioDataList)
            {
                SyrorelRadioSelection syrorelRadioOption = new SyrorelRadioSelection()
                {
                    TitleText = radioData.Display,
                    HeightRequest = 46,
                    Margin = new Thickness(0, 5, 0, 0),
                    LabelAutomationId = radioData.LabelAutomationId,
                    RadioButtonAutomationId = radioData.RadioButtonAutomationId
                };
                // set radio uncheck disable
                syrorelRadioOption.SetRadioEnableUncheck(false);
                monthRadioList.Add(syrorelRadioOption);
            }

            // Each call adds another GroupSelectChanged handler, so the group is meant to be
            // initialised from one load.
            monthRadioGroup.InitializeComponent(monthRadioList, 1);

            monthRadioGroup.GroupSelectChanged += (sender, e) =>
            {
                SyrorelRadioSelection selectedRadio = monthRadioGroup.SelectedItem;
                if (selectedRadio != null)
                {
                    RadioSelectionData currentSelectRadioData = monthRadioDataList.FirstOrDefault(radio => radio.Display == selectedRadio.TitleText);
                    if (currentSelectRadioData != null)
                    {
                        // Cast back from the stored radio value, which was set from the int period
                        // above.
                        int selectedMonth = (int)currentSelectRadioData.Value;
                        // Uses the includeToday saved at load time, so a period's range lines up
                        // with the picker bounds set in UpdateBindingData.
                        var (calculateMinDate, calculateMaxDate) = GetDateRange(selectedMonth, includeToday);
                        // Set datePickerStart & datePickerEnd
                        isDateChangedByRadio = true;
                        datePickerStart.Date = calculateMinDate;
                        datePickerEnd.Date = calculateMaxDate;
                        isDateChangedByRadio = false;
                    }
                }
            };
        }
        #endregion

        /// <summary>
        /// A manual date change clears the period radio because the dates may no longer match it.
        /// Both lines are reset to gray to undo any red left by failed validation.
        /// </summary>
        private void DatePickerStart_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (!isDateChangedByRadio)
            {
                monthRadioGroup.ClearAllSelection();
            }
            datePickerStart.ModeLineColor = ColorLineEntry.Gray;
            datePickerEnd.ModeLineColor = ColorLineEntry.Gray;

        }

        private void DatePickerEnd_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (!isDateChangedByRadio)
            {
                monthRadioGroup.ClearAllSelection();
            }

            datePickerStart.ModeLineColor = ColorLineEntry.Gray;
            datePickerEnd.ModeLineColor = ColorLineEntry.Gray;
        }

        /// <summary>
        /// Closes the page without submitting, and any navigation exception is swallowed.
        /// </summary>
        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
                return;
            }
            catch (Exception Ex)
            { 

            }
        }
         

        /// <summary>
        /// Validates dates and then email, submits, and navigates away. The interlocked gate lets
        /// only one tap proceed at a time, and the finally block releases it either at once or one
        /// second after a submit attempt.
        /// </summary>
        private async void btnRequest_Clicked(object sender, EventArgs e)
        {
            bool needResetButton = false;
            bool needDelayResetButton = false;

            // Removes zero-width spaces (U+200B) and writes the result back through the property,
            // so validation and the request both use the cleaned text.
            Email = ExtentionStaticClass.GetValueOrDefault(Email, "").Replace("\u200b", "");
            try
            {
                // Exchange returns the previous value, so only a caller that finds 0 goes on.
                // needResetButton is set only there, so a tap that is turned away never releases a
                // gate another tap holds.
                if (Interlocked.Exchange(ref usingSubmitRequestButton, 1) == 0)
                {
                    needResetButton = true;

                    DateTime? dateFrom = datePickerStart.Date;
                    DateTime? dateTo = datePickerEnd.Date;
                    bool isProcess = true;

                    if (isProcess)
                    {
                        // The checks run in order: missing date, from after to, below minDate,
                        // then above maxDate. Only the first failure is shown, and any failure
                        // turns both picker lines red.
                        bool isValidDateRange = true;
                        if (dateFrom == null || dateTo == null)
                        {
                            isValidDateRange = false;
                            await DisplayAlert(null, StatementResources.invalid_date_range, StringResources.error_button_ok);
                        }
                        else if (dateFrom > dateTo)
                        {
                            isValidDateRange = false;
                            await DisplayAlert(null, StatementResources.invalid_date_range_date_from_more_than_date_to, StringResources.error_button_ok);
                        }
                        else if (dateFrom < minDate || dateTo < minDate)
                        {
                            isValidDateRange = false;
                            await DisplayAlert(null, StatementResources.invalid_date_range_less_than_min_date, StringResources.error_button_ok);
                        }
                        else if (dateFrom > maxDate || dateTo > maxDate)
                        {
                            isValidDateRange = false;
                            await DisplayAlert(null, StatementResources.invalid_date_range_more_than_max_date, StringResources.error_button_ok);
                        }
                        if (!isValidDateRange)
                        {
                            isProcess = false;
                            datePickerStart.ModeLineColor = ColorLineEntry.Red;
                            datePickerEnd.ModeLineColor = ColorLineEntry.Red;
                        }
                    }


                    if (isProcess)
                    {
                        // Runs only if the dates passed. It checks for an empty email first and
                        // then the format, and a failure turns the email line red.
                        bool isValidDateRange = true;
                        if (string.IsNullOrWhiteSpace(Email))
                        {
                            isValidDateRange = false;
                            await DisplayAlert(null, StatementResources.invalid_email_empty, StringResources.error_button_ok);
                        }
                        else if (!IsValidEmail(Email))
                        {
                            isValidDateRange = false;
                            await DisplayAlert(null, StatementResources.invalid_email_format, StringResources.error_button_ok);
                        }

                        if (!isValidDateRange)
                        {
                            isProcess = false;
                            LineColorEmail = ColorLineEntry.Red;
                        }

                    }

                    if (isProcess)
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        // Reads the language from the group's selected radio, which depends on the
                        // preselection made in the constructor.
                        RequestStatementResultEntity result = await PrinoMex.Current.Connection.SubmitRequestStatement(account.AccNo, dateFrom.Value, dateTo.Value, (string)languageRadioGroup.SelectedItem.SelectionValue, Email);
                        FullWaitingSign.RemoveWaitingSign(this);
                        // Both outcomes push a new page with PushAndRemoveNavigationStack, and the
                        // overview tab is then selected.
                        if (result.IsError())
                        {
                            var page = new TransferUnsuccessPage(new DTO.TransactionEntity() { ErrorMessage = result.ErrorMessage }, true);
                            page.ResultTitle = StatementResources.request_statement_unsuccessful;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, page, 1);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new RequestStatementResultPage(account, result), 1);
                        }

                        NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.OverviewTab);
                        // After a submit the gate is released only after a delay, so taps that
                        // land while the page is changing are ignored.
                        needDelayResetButton = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception the gate is released at once and the waiting sign is removed,
                // because the exception may have interrupted the submit before it removed the
                // sign.
                needResetButton = true;
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, (BrasaRex.DTO.ResultEntity)null);
            }
            finally
            {
                if (needResetButton)
                {
                    if (needDelayResetButton)
                    {
#pragma warning disable CS4014
                        Task.Run(async () =>
                        {
                            // protect double click
                            await Task.Delay(1000);
                            Interlocked.Exchange(ref usingSubmitRequestButton, 0);
                        });
#pragma warning restore CS4014
                    }
                    else
                    {
                        Interlocked.Exchange(ref usingSubmitRequestButton, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the emoji pattern matches, otherwise returns the email-format match.
        /// Both matches ignore case, and any exception from matching counts as invalid.
        /// </summary>
        private bool IsValidEmail(string email)
        {
            try
            {
                // Check Emoji
                if (System.Text.RegularExpressions.Regex.IsMatch(email, RegularExpresstionResources.Emoji_Pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    return false;
                }

                return System.Text.RegularExpressions.Regex.IsMatch(email, RegularExpresstionResources.Email_Format_New, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }

}
