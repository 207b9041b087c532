/*
 * Lets a user pick a loan amount and a repayment term from a table of calculation bands, and shows
 * the monthly installment and yearly interest rate for that choice. The constructor builds the
 * term selector from REQUEST_TERM list-of-values entries and selects 60 months. On first
 * appearance, Loading picks the largest term, takes slider bounds from that term's rows, then sets
 * the starting amount on the main thread. The UpperValue setter drives the page: it enables or
 * disables the 12 and 18 month terms, may force 60 months, and recomputes the installment. The
 * slider, the plus and minus buttons and the term selector all feed into UpperValue or
 * LoanMonthSelect, and SaveData and ReadData copy the result to and from the shared draft model.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.DTO.DigitalLending.IFin.RequestIFin;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanCalculate2Page : ContentPage
    {
        /// <summary>
        /// Each read-only string property from here down to BtnNext returns a string equal to its
        /// own name.
        /// </summary>
        public string PageLoanCalculate2Page { get; } = "PageLoanCalculate2Page";

        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string ScrollPage { get; } = "ScrollPage";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string FrameJob { get; } = "FrameJob";
        public string LblJobQuestion { get; } = "LblJobQuestion";
        public string LblJobAnswer { get; } = "LblJobAnswer";
        public string LblIncomeQuestion { get; } = "LblIncomeQuestion";
        public string LblIncomeAnswer { get; } = "LblIncomeAnswer";

        public string LblRequestLoan { get; } = "LblRequestLoan";
        public string ImgRequestLoanHint { get; } = "ImgRequestLoanHint";
        public string BtnRequestLoanHint { get; } = "BtnRequestLoanHint";
        public string ImgPlus { get; } = "ImgPlus";
        public string ImgMinus { get; } = "ImgMinus";
        public string BtnImgPlus { get; } = "BtnImgPlus";
        public string BtnImgMinus { get; } = "BtnImgMinus";
        public string LblBigRequestLoan { get; } = "LblBigRequestLoan";
        public string SliderRequestLoan { get; } = "SliderRequestLoan";
        public string SliderMinimum { get; } = "SliderMinimum";
        public string SliderMaximum { get; } = "SliderMaximum";

        public string LblInstallmentPerMonth { get; } = "LblInstallmentPerMonth";
        public string ImgInstallmentPerMonthHint { get; } = "ImgInstallmentPerMonthHint";
        public string BtnImgInstallmentPerMonthHint { get; } = "BtnImgInstallmentPerMonthHint";

        public string StackLoanTable { get; } = "StackLoanTable";
        public string LblInstallmentDetails { get; } = "LblInstallmentDetails";
        public string FrameInterestDetails { get; } = "FrameInterestDetails";
        public string LblNormalInterest { get; } = "LblNormalInterest";
        public string BoxViewSeparateLine { get; } = "BoxViewSeparateLine";
        public string LblPerMonth { get; } = "LblPerMonth";
        public string LblBigPerMonth { get; } = "LblBigPerMonth";
        public string LblUnitBaht { get; } = "LblUnitBaht";
        public string LblInterestRatePerYear { get; } = "LblInterestRatePerYear";
        public string LblRemark { get; } = "LblRemark";

        public string BtnNext { get; } = "BtnNext";

        /// <summary>
        /// OnAppearing runs Loading only while this is true. Loading clears it as the last step of
        /// its try block, so if Loading throws earlier, the next appearance runs it again.
        /// </summary>
        bool _isFirstLoad = true;
        bool _isIndicatorRunning;

        int _maximumSliderPrice;
        int _minimumSliderPrice;
        int _assessPrice;
        int _minimumValue;
        double _upperValue;
        int _installmentPrice;
        Color frameTableColor;
        /// <summary>
        /// True when the requested amount is below IFinModel.Instance.LoanIncomePeriodAmount, which
        /// is when the 12 and 18 month terms are disabled.
        /// </summary>
        bool skipTerm { get; set; }
        bool dataLoaded { get; set; }

        /// <summary>
        /// StepPrice is the grid that slider drags snap to. FineStepPrice is how much each plus or
        /// minus tap changes the amount.
        /// </summary>
        public int StepPrice { get; set; } = 10000;
        public int FineStepPrice { get; set; } = 1000;
        /// <summary>
        /// Term in months; every lookup in LoanCalResult.Calculation keeps only the rows whose Term
        /// equals this value.
        /// </summary>
        int loanMonthSelect;

        string _interestRateTextInfo;
        string _calculateLoanInfo1_1;
        string _calculateLoanInfo2_1;
        string _calculateLoanInfo1_2;
        string _calculateLoanInfo2_2;
        string _calculateLoanInfo3;

        /// <summary>
        /// Created in SetValueInSelectValue before InitializeComponent. The UpperValue setter calls
        /// into it, so it must exist before UpperValue is first assigned.
        /// </summary>
        CustomSelectValueInTable selectValueInTable;

        /// <summary>
        /// Colours are read from Application.Current.Resources when the page is constructed, so
        /// these keys must already be present there.
        /// </summary>
        public Color SelectMonth = (Color)Application.Current.Resources["SunflowerYellowColor"];
        public Color SliderMaxTrackColor = (Color)Application.Current.Resources["LightGrayColor"];
        public Color SliderMinTrackColor = (Color)Application.Current.Resources["SunflowerYellowColor"];

        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Also pushes the bound to the XAML slider, so this can only be set after
        /// InitializeComponent has created SliderLoan.
        /// </summary>
        public int MaximumSliderPrice
        {
            get => _maximumSliderPrice;
            set
            {
                _maximumSliderPrice = value;
                SliderLoan.Maximum = value;
                OnPropertyChanged();
            }
        }
        public int MinimumSliderPrice
        {
            get => _minimumSliderPrice;
            set
            {
                _minimumSliderPrice = value;
                SliderLoan.Minimum = value;
                OnPropertyChanged();
            }
        }
        public int AssessPrice
        {
            get => _assessPrice;
            set
            {
                _assessPrice = value;
                OnPropertyChanged();
            }
        }
        public int MinimumValue
        {
            get => _minimumValue;
            set
            {
                _minimumValue = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Every assignment runs the whole setter, including from the slider, plus and minus,
        /// Loading, SetInitialValue and ReadData. It can switch the term and recompute the display,
        /// not just store the value.
        /// </summary>
        public double UpperValue
        {
            get => _upperValue;
            set
            {
                _upperValue = value;
                // The 12 and 18 month terms are offered only when the amount is at least the
                // income-period threshold. For example, with a threshold of 50000, an amount of
                // 40000 disables both terms and sets skipTerm.
                if (_upperValue >= IFinModel.Instance.LoanIncomePeriodAmount)
                {
                    skipTerm = false;
                    selectValueInTable.EnableMonth("12"); 
                    selectValueInTable.EnableMonth("18");
                }
                else 
                {
                    skipTerm = true;
                    selectValueInTable.DisableMonth("12");
                    selectValueInTable.DisableMonth("18");
                }
                
                // If a term that was just disabled is still selected, the term moves to 60.
                // LoanMonthSelect is set before the recompute below so that it looks up the
                // 60-month rows.
                if (skipTerm)
                {
                    if (selectValueInTable.Month == 12 || selectValueInTable.Month == 18)
                    {
                        LoanMonthSelect = 60;
                        selectValueInTable.Tap("60");
                    }
                } 
                // Recomputes with the current term, which may be the 60 set just above.
                LoanCalculationUpdateDisplay(UpperValue); 
                OnPropertyChanged();
            }
        }
        public int InstallmentPrice
        {
            get => _installmentPrice;
            set
            {
                _installmentPrice = value;
                OnPropertyChanged();
            }
        }  
        public Color FrameTableColor
        {
            get => frameTableColor;
            set
            {
                frameTableColor = value;
                OnPropertyChanged();
            }
        }
        public int LoanMonthSelect
        {
            get => loanMonthSelect;
            set
            {
                loanMonthSelect = value;
                OnPropertyChanged();
            }
        }
        public string InterestRateTextInfo
        {
            get => _interestRateTextInfo;
            set
            {
                _interestRateTextInfo = value;
                OnPropertyChanged();
            }
        }
        public string CalculateLoanInfo1_1
        {
            get => _calculateLoanInfo1_1;
            set
            {
                _calculateLoanInfo1_1 = value;
                OnPropertyChanged();
            }
        }
        public string CalculateLoanInfo2_1
        {
            get => _calculateLoanInfo2_1;
            set
            {
                _calculateLoanInfo2_1 = value;
                OnPropertyChanged();
            }
        }
        public string CalculateLoanInfo1_2
        {
            get => _calculateLoanInfo1_2;
            set
            {
                _calculateLoanInfo1_2 = value;
                OnPropertyChanged();
            }
        }
        public string CalculateLoanInfo2_2
        {
            get => _calculateLoanInfo2_2;
            set
            {
                _calculateLoanInfo2_2 = value;
                OnPropertyChanged();
            }
        }
        public string CalculateLoanInfo3
        {
            get => _calculateLoanInfo3;
            set
            {
                _calculateLoanInfo3 = value;
                OnPropertyChanged();
            }
        }
        

        public string InterestText { get; set; }
        public IFinCalculationList LoanCalResult { get; set; }
        public List<WalkthroughStep> Steps { get; set; }

        bool fromMinus;
        bool fromPlus;
        double interestRate;

        /// <summary>
        /// The steps run in a fixed order. The selector is built first, then the walkthrough data,
        /// then the XAML, and only then is the selector placed into STMonth, which exists only
        /// after InitializeComponent.
        /// </summary>
        public LoanCalculate2Page(IFinCalculationList _loanCalResult)
        {
            try
            {
                LoanCalResult = _loanCalResult;
                // The handler is subscribed before Tap("60"), so any change that tap raises
                // reaches SelectValueInTable_PropertyChanged.
                SetValueInSelectValue();

                Steps = new List<WalkthroughStep>();
                // Builds three walkthrough steps. The image and the title and description text for
                // each come from resources keyed by the step number i.
                for (int i = 1; i <= 3; i++)
                {
                    var step = new WalkthroughStep();

                    step.Source = ImageSource.FromResource($"BrasaRex.Images.NDID.walkthrough_step{i}.png");
                    step.TitleText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i + "_title");
                    step.DescriptionText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i + "_description");

                    // Only step 2 sets an account number and shows it. Step 1 starts-aligns its
                    // description, and the others centre it.
                    if (i == 2)
                    {
                        step.AccountNo = "123456789";
                        step.IsAccountNoShown = true;
                    }
                    if (i == 1)
                    {
                        step.DescriptionTextAlignment = TextAlignment.Start;
                    }
                    else
                    {
                        step.DescriptionTextAlignment = TextAlignment.Center;
                    }

                    Steps.Add(step);
                }

                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // The XAML bindings read the properties of this page.
                BindingContext = this;
                
                STMonth.Children.Add(selectValueInTable);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// First-load setup: it picks a term, sets the slider bounds and starting amount, and
        /// decides whether Next starts enabled. The waiting sign is removed in finally even if a
        /// step fails.
        /// </summary>
        void Loading()
        {
            try
            {
                IsIndicatorRunning = true;
                FullWaitingSign.ShowWaitingSign(this);

                // Find maximum Term
                foreach (var item in LoanCalResult.Calculation)
                {
                    if (item.Term > LoanMonthSelect)
                    {
                        LoanMonthSelect = item.Term;
                    }
                }

                var calculationBetweenAmount = LoanCalResult.Calculation
                    .Where(loanCal => loanCal.Term == LoanMonthSelect).ToList();

                // UpperValue ends at the largest MaximumLoadAmount among the rows, and that value
                // is copied to IFinLoanCal.MaximumLoadAmount. The slider bounds, AssessPrice and
                // MinimumValue end up from the last row in list order. For example, rows with
                // maximums of 100000 then 80000 give an UpperValue of 100000 but a slider maximum
                // of 80000.
                for (int i = 0; i < calculationBetweenAmount.Count; i++)
                {
                    if (UpperValue < calculationBetweenAmount[i].MaximumLoadAmount)
                    {
                        UpperValue = calculationBetweenAmount[i].MaximumLoadAmount;
                        IFinModel.Instance.IFinLoanCal.MaximumLoadAmount = calculationBetweenAmount[i].MaximumLoadAmount;
                    }
                    MaximumSliderPrice = calculationBetweenAmount[i].MaximumLoadAmount;
                    AssessPrice = calculationBetweenAmount[i].MaximumLoadAmount;
                    MinimumSliderPrice = calculationBetweenAmount[i].MinimumLoanAmount;
                    MinimumValue = calculationBetweenAmount[i].MinimumLoanAmount;
                }

                // The band is chosen by AssessPrice here, but the installment inside
                // LoanCalculationUpdateDisplay is still computed from UpperValue.
                LoanCalculationUpdateDisplay(AssessPrice);

                // Next is enabled at once only if the back bar, the header and the scroll content
                // together fit within the screen height. Otherwise ScrollViewPage_Scrolled enables
                // it once the user reaches the bottom.
                var devicesHeight = DeviceInfo.Current.ScreenHeight;
                var stackContentHeight = BackBar.Height + LabelHeader.Height + ScrollViewPage.ContentSize.Height;

                CheckEnabledButton(devicesHeight > stackContentHeight);

                // Queued on the main thread, so it runs after this method. SetInitialValue then
                // reads the MaximumLoadAmount that the loop above wrote into IFinLoanCal.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetInitialValue();
                });

                BindingContext = this;

                IsIndicatorRunning = false;
                _isFirstLoad = false;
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
        /// Sets ApplyButton.IsEnabled to the argument.
        /// </summary>
        void CheckEnabledButton(bool isEnabled)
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
        /// Finds the band for the current term whose inclusive range LoanAmountFrom to LoanAmountTo
        /// contains loanRequst, and fills the display values from it. If no band matches, the
        /// previous values stay. If several match, the last one wins.
        /// </summary>
        void LoanCalculationUpdateDisplay(double loanRequst)
        {
            try
            {
                var calculationBetweenAmount = LoanCalResult.Calculation.Where(loanCal => loanCal.Term == LoanMonthSelect)
                .Select(loanCal => new IFinCalculationEntity
                {
                    Term = loanCal.Term,
                    LoanAmountFrom = loanCal.LoanAmountFrom,
                    LoanAmountTo = loanCal.LoanAmountTo,
                    InterestRate = loanCal.InterestRate,
                    InterestPercent = loanCal.InterestPercent,
                    MaximumLoadAmount = loanCal.MaximumLoadAmount,
                    MinimumLoanAmount = loanCal.MinimumLoanAmount
                });

                foreach (var item in calculationBetweenAmount)
                {
                    if (loanRequst >= item.LoanAmountFrom && loanRequst <= item.LoanAmountTo)
                    {
                        MinimumValue = item.MinimumLoanAmount;
                        AssessPrice = item.MaximumLoadAmount;
                        // The installment is UpperValue times the band's InterestRate, rounded up.
                        // For example, 100000 × 0.012345 = 1234.5, which becomes 1235.
                        InstallmentPrice = (int)Math.Ceiling((Convert.ToDouble(UpperValue) * item.InterestRate));
                        InterestRateTextInfo = $"{IFinResources.esig_interestrate} {item.InterestPercent}% ต่อปี";
                        // Keeps the percent, not the multiplier; SaveData stores this value as
                        // Request_Interest.
                        interestRate = item.InterestPercent;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds the term options from list-of-values entries of type REQUEST_TERM whose Order is
        /// not 0, keyed by ListOfValueID. ToDictionary throws if two entries share an ID.
        /// </summary>
        void SetValueInSelectValue()
        {
            var requestTermDDL = IFinSaveDraftModel.Instance.IFInLOV.Where(lov => lov.ListOfValueType == "REQUEST_TERM" && lov.Order != 0).ToList()
                .Select(x => new KeyValuePair<string, object>(x.ListOfValueID, x.ListOfValueName))
                .ToDictionary(X => X.Key, X => X.Value);

            selectValueInTable = new CustomSelectValueInTable(requestTermDDL);
            selectValueInTable.PropertyChanged += SelectValueInTable_PropertyChanged;
            // Preselects the entry whose key is "60" as the starting term.
            selectValueInTable.Tap("60");
        }

        void SetInitialValue()
        {
            try
            {
                CalculateLoanInfo1_1 = $"{IFinResources.calculateloaninfo1}";
                CalculateLoanInfo2_1 = $"{IFinResources.calculateloaninfo2}";
                CalculateLoanInfo1_2 = $"{IFinModel.Instance.IFinLoanCal.JobCategory}";
                // Formats the income with thousands separators; for example, 25000 becomes
                // "25,000".
                CalculateLoanInfo2_2 = $"{IFinModel.Instance.IFinLoanCal.Income.ToString("#,#", CultureInfo.InvariantCulture)}";
                // Goes through the UpperValue setter, so the term availability and the installment
                // are updated for this starting amount.
                UpperValue = IFinModel.Instance.IFinLoanCal.MaximumLoadAmount;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Copies the current amount, bounds, term, interest percent and installment into the
        /// shared draft model.
        /// </summary>
        void SaveData()
        {
            try
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt = UpperValue;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Min = MinimumValue;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Max = AssessPrice;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term = LoanMonthSelect;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest = interestRate;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment = InstallmentPrice;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Restores values from the draft model. UpperValue is assigned before the saved term is
        /// tapped, and the interest and installment are assigned last. A recompute triggered by
        /// these assignments does not replace the saved interest and installment.
        /// </summary>
        void ReadData()
        {
            try
            {
                AssessPrice = (int)IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Max;
                MinimumValue = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Min;
                UpperValue = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt;
                selectValueInTable.Tap(Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term));
                interestRate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest;
                InstallmentPrice = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Records a page view. Only the first appearance runs Loading, but every appearance
        /// recomputes from UpperValue, including returns from the hint pages.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                IFinHelper.TagPostPageView(this, null);
                if (_isFirstLoad)
                {
                    Loading();
                }
                LoanCalculationUpdateDisplay(UpperValue);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        async void btnBack_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Lowers the amount by FineStepPrice and clamps it to the slider minimum; for example,
        /// 56000 − 1000 = 55000. Setting either fromPlus or fromMinus makes SliderLoan_ValueChanged
        /// skip its snapping once, so the amount is not rounded to the StepPrice grid.
        /// </summary>
        void OnMinusClick(object sender, EventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("LoanAmountMinus", "Y");
                fromPlus = true;
                UpperValue -= FineStepPrice;

                if (UpperValue < MinimumSliderPrice)
                {
                    UpperValue = MinimumSliderPrice;
                }
                LoanCalculationUpdateDisplay(UpperValue);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Raises the amount by FineStepPrice and clamps it to the slider maximum. It sets one of
        /// the same two flags, which SliderLoan_ValueChanged handles alike.
        /// </summary>
        void OnPlusClick(object sender, EventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("LoanAmountAdd", "Y");
                fromMinus = true;
                UpperValue += FineStepPrice;

                if (UpperValue > MaximumSliderPrice)
                {
                    UpperValue = MaximumSliderPrice;
                }
                LoanCalculationUpdateDisplay(UpperValue);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void OnUpperValueChanged(object sender, EventArgs e)
        {
            try
            {
                LoanCalculationUpdateDisplay(UpperValue);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Enables Next once the scroll position is within 1 unit of the end and an installment has
        /// been computed. This handler never disables Next.
        /// </summary>
        void ScrollViewPage_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView scrollView = sender as ScrollView;

                var endScroll = scrollView.ContentSize.Height - scrollView.Height;
                if ((endScroll - e.ScrollY < 1) && InstallmentPrice > 0)
                {
                    CheckEnabledButton(true);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true blocks the hardware back button, so only btnBack_Clicked leaves the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// A tag is posted for every property change. The amount is recomputed only when Month or
        /// Interest changes, and both branches take the new term. Only when the 12 and 18 month
        /// terms are available is InterestText also announced as changed.
        /// </summary>
        void SelectValueInTable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("PaymentPeriodSlide", "Y");
                var instance = (CustomSelectValueInTable)sender;
                Func<CustomSelectValueInTable, int> getMonth = (csvit) => { return csvit.Month; };
                if (e.PropertyName == "Month" || e.PropertyName == "Interest")
                {
                    if (skipTerm)
                    {
                        LoanMonthSelect = getMonth(instance);
                        LoanCalculationUpdateDisplay(UpperValue);
                    }
                    else
                    {
                        LoanMonthSelect = getMonth(instance);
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

        /// <summary>
        /// If a plus or minus tap set a flag, the first slider change after it only clears both
        /// flags. Any other change snaps the value as follows. The top position gives the maximum.
        /// A range no wider than StepPrice jumps to the maximum or the minimum by drag direction.
        /// Otherwise the value is the nearest StepPrice multiple, capped at the maximum.
        /// </summary>
        private void SliderLoan_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {

                IFinHelper.TagPostElement("LoanAmountSlicer", "Y");
                if (fromPlus || fromMinus)
                {
                    fromPlus = false;
                    fromMinus = false;
                }
                else
                {
                    // The midpoint rounds up. For example, 45000 / 10000 = 4.5, which becomes 5
                    // and gives 50000, and 57400 becomes 60000, or 55000 when that is the maximum.
                    var cal = Math.Round(e.NewValue / StepPrice, MidpointRounding.AwayFromZero);

                    if (e.NewValue == MaximumSliderPrice)
                    {
                        UpperValue = MaximumSliderPrice;
                    }
                    else if (MaximumSliderPrice - MinimumSliderPrice <= StepPrice)
                    {
                        // If the new value equals the old one, UpperValue is left unchanged.
                        if (e.NewValue > e.OldValue)
                        {
                            UpperValue = MaximumSliderPrice;
                        }
                        else if (e.NewValue < e.OldValue)
                        {
                            UpperValue = MinimumSliderPrice;
                        }
                    }
                    else if (cal * StepPrice <= MaximumSliderPrice)
                    {
                        UpperValue = cal * StepPrice;
                    }
                    else if (cal * StepPrice > MaximumSliderPrice)
                    {
                        UpperValue = MaximumSliderPrice;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Shows the waiting sign while the loan-request hint page is pushed, and removes it after
        /// the push completes.
        /// </summary>
        private async void LoanRequest(object sender, EventArgs e)
        {
            try
            {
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
        /// Same pattern as LoanRequest, but for the installment hint page.
        /// </summary>
        private async void InstallmentPerMonth(object sender, EventArgs e)
        {
            try
            {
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
