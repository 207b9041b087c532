/*
 * Lets the user choose a loan amount and repayment term from a table of precomputed calculation
 * rows, and shows the resulting installment and interest rate. The constructor builds the term
 * selector and the walkthrough steps. The first OnAppearing runs Loading, which picks the longest
 * term, sets the slider bounds from that term's rows and then starts the amount from the shared
 * IFinModel. Each assignment to UpperValue, whether from the slider, the plus/minus buttons or
 * code, enables or disables the 12 and 18 month terms against the income-period amount and reruns
 * LoanCalculationUpdateDisplay, which finds the row whose amount range contains the request. Month
 * or Interest changes on the selector feed back into LoanMonthSelect, and the apply button unlocks
 * only when the content fits on screen or the user scrolls to the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.Connections;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureLoanCalculate2Page : ContentPage
    {
        private bool _isIndicatorRunning;
        private int _maximumSliderPrice;
        private int _minimumSliderPrice;
        private int _assessPrice;
        private int _minimumValue;
        private double _upperValue;
        private int _installmentPrice;
        /// <summary>
        /// Cleared only at the end of a successful Loading; if Loading throws, this stays true and
        /// the next OnAppearing runs Loading again.
        /// </summary>
        private bool _isFirstLoad = true;
        private Color frameTableColor;
        /// <summary>
        /// Selected term in months; LoanCalculationUpdateDisplay only finds rows whose Term equals
        /// this value.
        /// </summary>
        private int loanMonthSelect;

        private string _interestRateTextInfo;

        /// <summary>
        /// Slider snapping granularity: SliderLoan_ValueChanged rounds drags to multiples of this,
        /// so 45,000 becomes 50,000.
        /// </summary>
        public int StepPrice { get; set; } = 10000;
        /// <summary>
        /// Increment for the plus and minus buttons; it is finer than StepPrice, so those buttons
        /// can reach amounts between slider snaps.
        /// </summary>
        public int FineStepPrice { get; set; } = 1000;

        public Color SelectMonth = (Color)Application.Current.Resources["SunflowerYellowColor"];
        public Color SliderMaxTrackColor = (Color)Application.Current.Resources["LightGrayColor"];
        public Color SliderMinTrackColor = (Color)Application.Current.Resources["SunflowerYellowColor"];

        private string _calculateLoanInfo1_1;
        private string _calculateLoanInfo2_1;
        private string _calculateLoanInfo1_2;
        private string _calculateLoanInfo2_2;
        private string _calculateLoanInfo3;
        private CustomSelectValueInTable selectValueInTable;

        /// <summary>
        /// True while the requested amount is below LoanIncomePeriodAmount, which is also when the
        /// 12 and 18 month options are disabled.
        /// </summary>
        private bool skipTerm { get; set; }
        private bool dataLoaded { get; set; }
        /// <summary>
        /// One-shot flags consumed by SliderLoan_ValueChanged. The minus handler sets fromPlus and
        /// the plus handler sets fromMinus; either one makes the next slider event clear both and
        /// return without snapping.
        /// </summary>
        private bool fromMinus, fromPlus;
        /// <summary>
        /// Interest percent of the last matched row, as opposed to the per-period rate used for the
        /// installment; it is saved as Request_Interest.
        /// </summary>
        private double interestRate;


        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        public int MaximumSliderPrice
        {
            get { return _maximumSliderPrice; }
            set
            {
                _maximumSliderPrice = value;
                // Writes the bound straight to the SliderLoan control as well as notifying
                // bindings.
                SliderLoan.Maximum = value;
                OnPropertyChanged(nameof(MaximumSliderPrice));
            }
        }

        public int MinimumSliderPrice
        {
            get { return _minimumSliderPrice; }
            set
            {
                _minimumSliderPrice = value;
                SliderLoan.Minimum = value;
                OnPropertyChanged(nameof(MinimumSliderPrice));
            }
        }

        public int AssessPrice
        {
            get { return _assessPrice; }
            set
            {
                _assessPrice = value;
                OnPropertyChanged(nameof(AssessPrice));
            }
        }

        public int MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                _minimumValue = value;
                OnPropertyChanged(nameof(MinimumValue));
            }
        }

        public double UpperValue
        {
            get { return _upperValue; }
            set
            {
                this._upperValue = value;

                // Amounts below the income-period amount can't use the 12 and 18 month terms. For
                // example, with LoanIncomePeriodAmount 50,000, a request of 40,000 disables both
                // options and 60,000 re-enables them.
                if (this._upperValue < IFinModel.Instance.LoanIncomePeriodAmount)
                {
                    this.skipTerm = true;

                    selectValueInTable.DisableMonth("12");
                    selectValueInTable.DisableMonth("18");
                }
                else
                {
                    this.skipTerm = false;

                    selectValueInTable.EnableMonth("12");
                    selectValueInTable.EnableMonth("18");
                }

                // If a now-disabled term is selected, switch to 60 months. LoanMonthSelect is set
                // before Tap, so the recalculation below uses 60 months whether or not the tap
                // raises its own change event.
                if (this.skipTerm)
                {
                    if (selectValueInTable.Month == 12 || selectValueInTable.Month == 18)
                    {
                        LoanMonthSelect = 60;

                        selectValueInTable.Tap("60");
                    }
                }

                // The setter has no equality check, so assigning an unchanged amount still reruns
                // the term check and refreshes the installment and rate.
                LoanCalculationUpdateDisplay(UpperValue);

                OnPropertyChanged(nameof(UpperValue));
            }
        }

        public int InstallmentPrice
        {
            get { return _installmentPrice; }
            set
            {
                _installmentPrice = value;
                OnPropertyChanged(nameof(InstallmentPrice));
            }
        }

        public Color FrameTableColor
        {
            get { return frameTableColor; }
            set
            {
                frameTableColor = value;
                OnPropertyChanged(nameof(FrameTableColor));
            }
        }

        public int LoanMonthSelect
        {
            get { return loanMonthSelect; }
            set
            {
                loanMonthSelect = value;
                OnPropertyChanged(nameof(LoanMonthSelect));
            }
        }

        public string InterestRateTextInfo
        {
            get
            {
                return _interestRateTextInfo;
            }
            set
            {
                _interestRateTextInfo = value;
                OnPropertyChanged(nameof(InterestRateTextInfo));
            }
        }

        public string CalculateLoanInfo1_1
        {
            get
            {
                return _calculateLoanInfo1_1;
            }
            set
            {
                _calculateLoanInfo1_1 = value;
                OnPropertyChanged(nameof(CalculateLoanInfo1_1));
            }
        }

        public string CalculateLoanInfo2_1
        {
            get
            {
                return _calculateLoanInfo2_1;
            }
            set
            {
                _calculateLoanInfo2_1 = value;
                OnPropertyChanged(nameof(CalculateLoanInfo2_1));
            }
        }

        public string CalculateLoanInfo1_2
        {
            get
            {
                return _calculateLoanInfo1_2;
            }
            set
            {
                _calculateLoanInfo1_2 = value;
                OnPropertyChanged(nameof(CalculateLoanInfo1_2));
            }
        }

        public string CalculateLoanInfo2_2
        {
            get
            {
                return _calculateLoanInfo2_2;
            }
            set
            {
                _calculateLoanInfo2_2 = value;
                OnPropertyChanged(nameof(CalculateLoanInfo2_2));
            }
        }

        public string CalculateLoanInfo3
        {
            get
            {
                return _calculateLoanInfo3;
            }
            set
            {
                _calculateLoanInfo3 = value;
                OnPropertyChanged(nameof(CalculateLoanInfo3));
            }
        }

        public string InterestText { get; set; }

        public IFinCalculationList LoanCalResult { get; set; }

        public List<WalkthroughStep> Steps { get; set; }

        /// <summary>
        /// The selector must exist before anything sets UpperValue, because the setter calls into
        /// it. STMonth only exists after InitializeComponent, so the selector is attached last. Any
        /// exception is logged, and the rest of construction is left undone.
        /// </summary>
        public ESignatureLoanCalculate2Page(IFinCalculationList _loanCalResult)
        {
            try
            {
                LoanCalResult = _loanCalResult;

                // Also preselects 60 months. A duplicate LOV ID makes ToDictionary throw, and the
                // catch below absorbs it before InitializeComponent runs.
                SetValueInSelectValue();

                Steps = new List<WalkthroughStep>();

                // Builds three walkthrough steps whose images and texts come from resources keyed
                // by step number. Step 2 also shows an account number, and only step 1 has
                // start-aligned description text.
                for (int i = 1; i <= 3; i++)
                {
                    WalkthroughStep step = new WalkthroughStep();
                    step.Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_step" + i + ".png");
                    step.TitleText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i + "_title");
                    step.DescriptionText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i + "_description");

                    if (i == 2)
                    {
                        step.AccountNo = "123456789";
                        step.IsAccountNoShown = true;
                    }

                    step.DescriptionTextAlignment = i == 1 ? TextAlignment.Start : TextAlignment.Center;
                    Steps.Add(step);
                }

                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                BindingContext = this;

                STMonth.Children.Add(selectValueInTable);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        // Show waiting sign and get data
        private void Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                // Waiting
                FullWaitingSign.ShowWaitingSign(this);

                //Get max term 
                foreach (var loanCalculation in LoanCalResult.Calculation)
                {
                    // The scan only raises LoanMonthSelect, starting from whatever term is already
                    // selected, so it ends at the largest of that term and every row's Term. For
                    // example, rows with terms 12, 36 and 60 plus a prior 60 leave 60.
                    if (loanCalculation.Term > LoanMonthSelect)
                    {
                        LoanMonthSelect = loanCalculation.Term;
                    }
                }

                // Rows for the chosen term. Each row overwrites the slider bounds, so with several
                // rows the last row's maximum and minimum win, while UpperValue keeps the largest
                // maximum seen.
                var firstTerm = LoanCalResult.Calculation.Where(loanCal => loanCal.Term == LoanMonthSelect).ToList();

                for (int i = 0; i < firstTerm.Count; i++)
                {
                    if (UpperValue < firstTerm[i].MaximumLoadAmount)
                    {
                        // Setting UpperValue also runs the term check and a recalculation. The
                        // largest maximum is stored in the shared model, where SetInitialValue
                        // later reads it as the starting amount.
                        UpperValue = firstTerm[i].MaximumLoadAmount;
                        IFinModel.Instance.IFinLoanCal.MaximumLoadAmount = firstTerm[i].MaximumLoadAmount;
                    }

                    MaximumSliderPrice = firstTerm[i].MaximumLoadAmount;
                    AssessPrice = firstTerm[i].MaximumLoadAmount;
                    MinimumSliderPrice = firstTerm[i].MinimumLoanAmount;
                    MinimumValue = firstTerm[i].MinimumLoanAmount;
                }

                // This lookup is keyed by AssessPrice, the last row's maximum, but the installment
                // it computes still uses UpperValue.
                LoanCalculationUpdateDisplay(AssessPrice);

                var screenHeight = DeviceInfo.Current.ScreenHeight;
                var backBarHeight = BackBar.Height;
                var labelHeaderHeight = LabelHeader.Height;
                var contentSizeHeight = ScrollViewPage.ContentSize.Height;

                // The apply button is enabled at once only if the whole content fits on screen.
                // Otherwise it stays disabled until the user scrolls to the bottom. Before the
                // first layout the heights are unknown, so the check waits for the content size.
                if (ScrollViewPage.Height <= 0)
                {
                    CheckEnabledButton(false);
                    ScrollViewPage.PropertyChanged += ScrollViewPage_ContentSizeChanged;
                }
                else
                    CheckEnabledButton((screenHeight > backBarHeight + labelHeaderHeight + contentSizeHeight) ? true : false);

                // Queued to the main thread; it fills the info labels and assigns UpperValue again
                // from the model value written above.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetInitialValue();
                });

                this.BindingContext = this;

                IsIndicatorRunning = false;
                _isFirstLoad = false;
            }
            catch (Exception ex)
            {
                // Returning here leaves _isFirstLoad true; the finally block still removes the
                // waiting sign.
                Helper.DebugError(this, ex);
                return;
            }
            finally
            {
                // End load
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void ScrollViewPage_ContentSizeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Skips other property changes and the early notifications that arrive before the
            // content has a height.
            if (e.PropertyName != nameof(ScrollView.ContentSize) || ScrollViewPage.ContentSize.Height <= 0)
                return;

            // Unsubscribing after the first usable size makes this check run once. It only ever
            // enables the button, because Loading has already disabled it.
            ScrollViewPage.PropertyChanged -= ScrollViewPage_ContentSizeChanged;

            if (DeviceInfo.Current.ScreenHeight > BackBar.Height + LabelHeader.Height + ScrollViewPage.ContentSize.Height)
                CheckEnabledButton(true);
        }

        private void CheckEnabledButton(bool isEnabled)
        {
            if (isEnabled)
            {
                ApplyButton.IsEnabled = true;
            }
            else
            {
                ApplyButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Takes the rows for the selected term and picks those whose inclusive
        /// LoanAmountFrom..LoanAmountTo range contains loanRequst, copying that row's limits,
        /// installment and rate into the page. If no row matches, nothing changes; if several
        /// match, the last one wins. Exceptions are swallowed.
        /// </summary>
        private void LoanCalculationUpdateDisplay(double loanRequst)
        {
            try
            {
                var results = LoanCalResult.Calculation.Where((loanCal) => loanCal.Term == LoanMonthSelect).Select(loanCal => new IFinCalculationEntity
                {
                    Term = loanCal.Term,
                    LoanAmountFrom = loanCal.LoanAmountFrom,
                    LoanAmountTo = loanCal.LoanAmountTo,
                    InterestRate = loanCal.InterestRate,
                    InterestPercent = loanCal.InterestPercent,
                    MaximumLoadAmount = loanCal.MaximumLoadAmount,
                    MinimumLoanAmount = loanCal.MinimumLoanAmount
                });

                foreach (var result in results)
                {
                    if (result.LoanAmountFrom <= loanRequst && loanRequst <= result.LoanAmountTo)
                    {
                        MinimumValue = result.MinimumLoanAmount;
                        AssessPrice = result.MaximumLoadAmount;
                        // The installment uses UpperValue rather than loanRequst and rounds up.
                        // For example, 30,000 at a rate of 0.04567 gives 1,370.1, which is shown
                        // as 1,371.
                        InstallmentPrice = (int)Math.Ceiling(Convert.ToDouble(UpperValue) * result.InterestRate);
                        // The label text is the resource caption, then the percent, then a fixed
                        // Thai suffix.
                        InterestRateTextInfo = $"{IFinResources.esig_interestrate} {result.InterestPercent}% ต่อปี";

                        // Keeps the percent rather than the installment rate, for SaveData.
                        this.interestRate = result.InterestPercent;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void SetValueInSelectValue()
        {
            // Only REQUEST_TERM entries with a non-zero Order become term options, keyed by
            // ListOfValueID and labelled with ListOfValueName.
            var getLoV = IFinSaveDraftModel.Instance.IFInLOV
                    .Where(lov => lov.ListOfValueType == "REQUEST_TERM" && lov.Order != 0)
                    .Select(x => new KeyValuePair<string, object>(x.ListOfValueID, x.ListOfValueName))
                    .ToList();

            var data = getLoV.ToDictionary(X => X.Key, X => X.Value);

            this.selectValueInTable = new CustomSelectValueInTable(data);
            this.selectValueInTable.PropertyChanged += SelectValueInTable_PropertyChanged;

            // Tap takes an option ID as a string; the default term is the option whose ID is "60".
            this.selectValueInTable.Tap("60");
        }

        private void SetInitialValue()
        {
            try
            {
                CalculateLoanInfo1_1 = $"{IFinResources.calculateloaninfo1}";
                CalculateLoanInfo2_1 = $"{IFinResources.calculateloaninfo2}";

                CalculateLoanInfo1_2 = $"{IFinModel.Instance.IFinLoanCal.JobCategory}";

                // The "#,#" format groups thousands with commas, so 25000 becomes "25,000"; an
                // income of zero formats as an empty string.
                CalculateLoanInfo2_2 = $"{IFinModel.Instance.IFinLoanCal.Income.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture)}";

                // Starts the amount at the maximum that Loading stored in the model, which also
                // reruns the term check and the display.
                UpperValue = IFinModel.Instance.IFinLoanCal.MaximumLoadAmount;


            }
            catch (Exception ex)
            {

            }
        }

        private void SaveData()
        {
            try
            {
                // Copies the current amount, limits, term, interest percent and installment into
                // the shared draft model that ReadData restores from.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt = this.UpperValue;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Min = this.MinimumValue;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Max = this.AssessPrice;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term = this.LoanMonthSelect;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest = this.interestRate;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment = this.InstallmentPrice;
            }
            catch (Exception ex)
            {

            }
        }

        private void ReadData()
        {
            try
            {
                // Limits are restored first and interestRate and InstallmentPrice last. Assigning
                // UpperValue and tapping the term can both recompute those two values from the
                // table, and would otherwise overwrite the saved ones.
                this.AssessPrice = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Max;
                this.MinimumValue = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Min;
                this.UpperValue = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt;
                // Converts Request_Term to the string ID form that the selector's Tap expects.
                this.selectValueInTable.Tap(
                    Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term)
                    );
                this.interestRate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest;
                this.InstallmentPrice = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sends the applicant's ID number and Thai names from the draft to the DOPA limit check
        /// and returns true only when the response is not an error. On an error it either replaces
        /// this page with the unsuccess page or shows an alert, both queued on the main thread, and
        /// returns false. An exception also yields false, and finally removes the waiting sign in
        /// every case.
        /// </summary>
        private async Task<bool> CheckDOPALimit()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                string id_No = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                string th_First_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
                string th_Last_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;

                var checkDOPALimitResult = await PrinoMex.Current.Connection.IFinESignatureCheckDOPALimit(id_No, th_First_Name,
                    th_Last_Name);

                if (checkDOPALimitResult.IsError())
                {
                    if (checkDOPALimitResult.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this,
                                new ESignatureNDIDUnsuccessPage(checkDOPALimitResult, null), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, checkDOPALimitResult);
                        });
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Loading runs only until it completes once. Every appearance, including a return from a
        /// hint page, recalculates from the current amount.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Title = "LoanCalculator";

                IFinHelper.TagPostPageView(this);

                if (this._isFirstLoad)
                    Loading();

                LoanCalculationUpdateDisplay(UpperValue);
                
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Steps down by FineStepPrice and clamps at the slider minimum. Setting fromPlus makes the
        /// next slider change skip snapping; otherwise 53,000 minus 1,000, which is 52,000, would
        /// be rounded by SliderLoan_ValueChanged to 50,000.
        /// </summary>
        private void OnMinusClick(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("LoanAmountMinus", "Y");

            this.fromPlus = true;

            UpperValue = UpperValue - FineStepPrice;

            if (UpperValue < MinimumSliderPrice)
            {
                UpperValue = MinimumSliderPrice;
            }

            LoanCalculationUpdateDisplay(UpperValue);
        }

        /// <summary>
        /// Mirror of OnMinusClick: steps up by FineStepPrice, clamps at the slider maximum, and
        /// sets fromMinus, which has the same skip effect as fromPlus.
        /// </summary>
        private void OnPlusClick(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("LoanAmountAdd", "Y");

            this.fromMinus = true;

            UpperValue = UpperValue + FineStepPrice;

            if (UpperValue > MaximumSliderPrice)
            {
                UpperValue = MaximumSliderPrice;
            }

            LoanCalculationUpdateDisplay(UpperValue);
        }

        private void OnUpperValueChanged(object sender, EventArgs e)
        {
            LoanCalculationUpdateDisplay(UpperValue);
        }

        /// <summary>
        /// Enables apply once the viewport's bottom is within one unit of the content's end, that
        /// is, when ContentSize.Height - Height - ScrollY &lt; 1. Scrolling back up does not
        /// disable it again.
        /// </summary>
        private void ScrollViewPage_Scrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;
            if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 1)
            {
                CheckEnabledButton(true);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving the page goes through
        /// btnBack_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void SelectValueInTable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("PaymentPeriodSlide", "Y");

                var csvit = (CustomSelectValueInTable)sender;

                Func<CustomSelectValueInTable, int> selectValue = csvit =>
                {
                    return csvit.Month;
                };

                // Only Month and Interest notifications change the term. Both branches set
                // LoanMonthSelect and recalculate; only when 12 and 18 months are available is
                // InterestText's change raised as well.
                if (e.PropertyName == "Month" || e.PropertyName == "Interest")
                {
                    if (this.skipTerm)
                    {
                        LoanMonthSelect = selectValue(csvit);
                        LoanCalculationUpdateDisplay(UpperValue);
                    }
                    else
                    {
                        LoanMonthSelect = selectValue(csvit);
                        LoanCalculationUpdateDisplay(UpperValue);

                        OnPropertyChanged(nameof(InterestText));
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void SliderLoan_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            IFinHelper.TagPostElement("LoanAmountSlicer", "Y");
            // Consumes the one-shot flag from the plus/minus handlers, so their fine step is not
            // re-snapped.
            if (this.fromPlus || this.fromMinus)
            {
                this.fromPlus = false;
                this.fromMinus = false;
                return;
            }

            // Snaps to the nearest StepPrice multiple, with halves rounded up. For example, 45,000
            // gives 4.5, which rounds to 5, that is, 50,000.
            double value_2 = Math.Round(e.NewValue / StepPrice, MidpointRounding.AwayFromZero);

            // The exact maximum is kept even when it is not a multiple of StepPrice.
            if (e.NewValue == MaximumSliderPrice)
            {
                UpperValue = MaximumSliderPrice;
            }
            else
            {
                // When the whole range fits inside one step, snapping could land outside it, so
                // the slider acts as a two-position switch: moving up selects the maximum, moving
                // down the minimum, and an unchanged value leaves UpperValue alone.
                if (MaximumSliderPrice - MinimumSliderPrice <= StepPrice)
                {
                    if (e.NewValue > e.OldValue)
                    {

                        UpperValue = MaximumSliderPrice;
                    }
                    else if (e.NewValue < e.OldValue)
                    {

                        UpperValue = MinimumSliderPrice;
                    }
                }
                else
                {
                    // Snapped values above the maximum are clamped. For example, with a maximum of
                    // 96,000, a drag to 95,500 rounds to 100,000 and becomes 96,000.
                    if ((value_2 * StepPrice) <= MaximumSliderPrice)
                    {
                        UpperValue = (value_2 * StepPrice);
                    }

                    if ((value_2 * StepPrice) > MaximumSliderPrice)
                    {
                        UpperValue = MaximumSliderPrice;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the loan-request hint page; the waiting sign covers the push and is removed once
        /// the push completes.
        /// </summary>
        private async void LoanRequest(object sender, EventArgs e)
        {
            try
            {
                // Waiting
                FullWaitingSign.ShowWaitingSign(this);

                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.LoanRequestHint));

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Opens the installment hint page, with the same waiting-sign handling as LoanRequest.
        /// </summary>
        private async void InstallmentPerMonth(object sender, EventArgs e)
        {
            try
            {
                // Waiting
                FullWaitingSign.ShowWaitingSign(this);

                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintPage(ESignatureHintPage.HintType.InstallmentHint));

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
