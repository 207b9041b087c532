/*
 * Shows a car's assessed price and lets the user pick a loan amount and a term, recomputing the
 * monthly installment, then starts the application flow. The constructor takes the car result
 * list: entries with ResultID 1 to 7 fill the term table, entry "0" gives the assessed price, and
 * entry "8" is read later as the car detail. On first appearance, Loading queues the UI setup on
 * the main thread, which fills the summary labels, sets the slider bounds and sets the requested
 * amount to the assessed price. Slider moves, plus/minus presses and term changes all update
 * UpperValue or _interest and end in CalInstallment. Apply is enabled only after scrolling to the
 * bottom; it saves the choices into Car4CashDraftModel, fetches the account and address data in
 * parallel, and picks the next page from the responses.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashCalculateCarPriceResult : ContentPage
    {
        private bool _isIndicatorRunning;

        /// <summary>
        /// Raises a change so the bound busy indicator follows it; Loading sets it only from the
        /// main thread.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Source of all price data: ResultID "0" is the assessed price, "1" to "7" feed the term
        /// table, and "8" holds JSON read by SaveData.
        /// </summary>
        private C4CCarResultList _carResultList;

        /// <summary>
        /// Cleared by Loading so that returning to this page does not rerun setup;
        /// SetCalculateCarPriceInfo appends to label texts, so a second run would duplicate them.
        /// </summary>
        private bool _isFirstLoad = true;

        /// <summary>
        /// Copied from the draft model in SetCalculateCarPriceInfo to build the summary labels.
        /// </summary>
        private string _carBrand;
        private string _carModel;
        private string _carYear;
        private string _carGear;
        private string _carEngineSize;
        private string _carSubModel;

        /// <summary>
        /// Stays 0 when the result list has no ResultID "0" entry; AssessPrice holds the same
        /// value.
        /// </summary>
        private int _assessPrice;
        /// <summary>
        /// Rate in percent, including any insurance and debt add-ons; set by the table's change
        /// handler and read by CalInstallment and SaveData.
        /// </summary>
        private double _interest;

        /// <summary>
        /// Amount added or removed per plus/minus press and the step that slider values snap to.
        /// </summary>
        public int StepPrice { get; set; } = 10000;

        /// <summary>
        /// Read by a field initializer, so Car4CashDetailModel.CurrentDetail must be loaded before
        /// this page is constructed; the cast drops any fraction.
        /// </summary>
        public int MinimumValue { get; set; } = (int) Car4CashDetailModel.CurrentDetail.C4CSystemConfig.C4CApplyMin;
        private int _maximumSliderPrice;
        private int _minimumSliderPrice;
        private int calUpperValue;

        /// <summary>
        /// Writes SliderCarPrice.Maximum directly as well as notifying, so the slider bound follows
        /// without a binding.
        /// </summary>
        public int MaximumSliderPrice
        {
            get => _maximumSliderPrice;
            set
            {
                _maximumSliderPrice = value;
                SliderCarPrice.Maximum = value;
                OnPropertyChanged(nameof(MaximumSliderPrice));
            }
        }

        public int MinimumSliderPrice
        {
            get => _minimumSliderPrice;
            set
            {
                _minimumSliderPrice = value;
                SliderCarPrice.Minimum = value;
                OnPropertyChanged(nameof(MinimumSliderPrice));
            }
        }


        public int AssessPrice { get; set; }

        /// <summary>
        /// Requested loan amount; SetCalculateCarPriceInfo replaces this start value with
        /// AssessPrice.
        /// </summary>
        private double _upperValue = 100001;

        public double UpperValue
        {
            get => _upperValue;

            // Recomputes the installment before notifying, so anything reacting to UpperValue
            // already sees the new InstallmentPrice.
            set
            {
                _upperValue = value;
                CalInstallment();
                OnPropertyChanged(nameof(UpperValue));
            }
        }


        private int _priceForCal;

        public int PriceForCal
        {
            get => _priceForCal;

            set
            {
                _priceForCal = value;
                OnPropertyChanged(nameof(PriceForCal));
            }
        }

        private int _installmentPrice;

        public int InstallmentPrice
        {
            get => _installmentPrice;

            set
            {
                _installmentPrice = value;
                OnPropertyChanged(nameof(InstallmentPrice));
            }
        }

        /// <summary>
        /// Part of AssessPrice above the last whole range-slider step; CalStepValue adds it back so
        /// the top of the slider reaches the exact price.
        /// </summary>
        private int _overPriceValue;

        private int _interestText;

        /// <summary>
        /// Plain auto-property; the table handler raises its change by hand after setting it.
        /// </summary>
        public string InterestText { get; set; }

        public Color SelectMonth = (Color) Xamarin.Forms.Application.Current.Resources["SunflowerYellowColor"];
        public Color DefaultColor = Color.Default;

        /// <summary>
        /// Created before InitializeComponent and added to STMonth after it.
        /// </summary>
        private CustomSelectValueInTable selectValueInTable;

        /// <summary>
        /// Order matters: the table is built and its handler subscribed before InitializeComponent,
        /// but it can only join STMonth after InitializeComponent creates it. Apply starts disabled
        /// until the user scrolls to the bottom. Any exception, such as duplicate result names, is
        /// logged and the page opens partly built.
        /// </summary>
        public Car4CashCalculateCarPriceResult(C4CCarResultList CarResultList)
        {
            try
            {
                _carResultList = CarResultList;
                SetValueInSelectValue();
                InitializeComponent();
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                this.CheckEnabledButton(false);
                this.BindingContext = this;
                STMonth.Children.Add(selectValueInTable);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("Car4CashInstallmentCalculation", "Car4CashApply");
                // Fire-and-forget on the thread pool; only the first appearance starts it.
                if (_isFirstLoad) _ = Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so the indicator and all label and slider work are queued to
        /// the main thread; _isFirstLoad is cleared once the work is queued, not after it runs.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { IsIndicatorRunning = true; });
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetCalculateCarPriceInfo();
                    this.BindingContext = this;
                    IsIndicatorRunning = false;
                });
                _isFirstLoad = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Keeps only entries whose ResultID parses as an integer from 1 to 7, keyed by ResultName,
        /// so non-numeric IDs, "0" and "8" are left out. ToDictionary throws on a repeated name.
        /// The handler is attached before Tap("84"), so any Month or Interest change raised by Tap
        /// sets _interest and the installment before the page shows.
        /// </summary>
        private void SetValueInSelectValue()
        {
            var p = _carResultList.CarResult.Where(x =>
                {
                    var result = Int32.TryParse(x.ResultID, out var id);
                    return result && id >= 1 && id <= 7;
                }).Select(x => new KeyValuePair<string, object>(x.ResultName, x.ResultValue))
                .ToDictionary(X => X.Key, X => X.Value);


            selectValueInTable = new CustomSelectValueInTable(p);

            selectValueInTable.PropertyChanged += SelectValueInTable_PropertyChanged;

            selectValueInTable.Tap("84");


            // Convert.ToInt32 throws if this value is not numeric.
            if (_carResultList.CarResult.FirstOrDefault(x => x.ResultID == "0") != null)
            {
                var tmp = _carResultList.CarResult.Find(x => x.ResultID == "0");
                _assessPrice = Convert.ToInt32(tmp.ResultValue);
                AssessPrice = _assessPrice;
            }
        }

        /// <summary>
        /// Touches controls, so it must run on the main thread; Loading queues it there.
        /// </summary>
        public void SetCalculateCarPriceInfo()
        {
            try
            {
                _carBrand = Car4CashDraftModel.Current.CalculateCarPrice.CarBrand;
                _carModel = Car4CashDraftModel.Current.CalculateCarPrice.CarModel;
                _carYear = Car4CashDraftModel.Current.CalculateCarPrice.CarYear;
                _carGear = Car4CashDraftModel.Current.CalculateCarPrice.CarGear;
                _carEngineSize = Car4CashDraftModel.Current.CalculateCarPrice.CarEngineSize;
                _carSubModel = Car4CashDraftModel.Current.CalculateCarPrice.CarSubModel;

                if (!_carBrand.IsNullOrEmptyOrWhiteSpace())
                {
                    // The first line is assigned, but the second and third lines use +=, so they
                    // add to any text the controls already hold.
                    CalculateCarPriceInfo1.Text =
                        Car4CashResources.car4cashcalculatecarpriceresult_car_text + " " + _carBrand;
                }

                if (!_carModel.IsNullOrEmptyOrWhiteSpace())
                {
                    CalculateCarPriceInfo1.Text += " " + _carModel;
                }

                if (!_carYear.IsNullOrEmptyOrWhiteSpace())
                {
                    CalculateCarPriceInfo2.Text += Car4CashResources.car4cashcalculatecarpriceresult_year_text +
                                                   " " + _carYear + " ";
                }

                if (!_carGear.IsNullOrEmptyOrWhiteSpace())
                {
                    CalculateCarPriceInfo2.Text += Car4CashResources.car4cashcalculatecarpriceresult_gear_text +
                                                   " " + _carGear;
                }

                if (!_carSubModel.IsNullOrEmptyOrWhiteSpace())
                {
                    CalculateCarPriceInfo3.Text += Car4CashResources.car4cashcalculatecarpriceresult_submodel_text +
                                                   " " + _carSubModel;
                }

                // The third line is shown only when the submodel produced text for it.
                if (CalculateCarPriceInfo3.Text.IsNullOrWhiteSpace() == false)
                {
                    CalculateCarPriceInfo3.IsVisible = true;
                }

                // N0 gives group separators and no decimals in the current culture, e.g. 345678
                // becomes "345,678" under en-US.
                CalculateCarPriceAssess.Text = Car4CashResources.car4cashcalculatecarpriceresult_assessprice_text +
                                               " " + string.Format("{0:N0}", _assessPrice) + " " +
                                               Car4CashResources.car4cashcalculatecarpriceresult_baht_text;

                // Remainder of AssessPrice over the range-slider step: with 345678 and a step of
                // 10000, 34.5678 % 1 = 0.5678, times 10000 gives 5678.
                _overPriceValue = (int) ((decimal) AssessPrice / (decimal) rangeSliderPoint.StepValue %
                                         1 * (decimal) (int) rangeSliderPoint.StepValue);

                // The maximum is set before the minimum, then UpperValue is set, which also
                // recomputes the installment.
                MaximumSliderPrice = AssessPrice;
                MinimumSliderPrice = MinimumValue;

                UpperValue = AssessPrice;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// SaveData runs on the UI thread before any request, so the draft holds the chosen values
        /// even if the calls fail.
        /// </summary>
        private void ApplyButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashInstallmentCalculation", "Y");
            FullWaitingSign.ShowWaitingSign(this);
            SaveData();
            _ = Task.Run(async () =>
            {
                // The two requests run concurrently and each writes its own draft property.
                var task1 = Task.Run(async () =>
                {
                    var valCheckAccount = await PrinoMex.Current.Connection.C4CCheckAccount();
                    Car4CashDraftModel.Current.CustomerInfo = valCheckAccount;
                });
                var task2 = Task.Run(async () =>
                {
                    var listAddressID = await PrinoMex.Current.Connection.C4CListDGLAddressValue();
                    Car4CashDraftModel.Current.ResponseDataAddressList = listAddressID;
                });
                // Blocks a worker thread until both the account check and the address list are
                // stored in the draft, because the branching below reads CustomerInfo. A fault in
                // either task makes WaitAll throw, and the catch below removes the waiting sign.
                try
                {
                    Task.WaitAll(task1, task2);
                    // Exceptions from the waits and from queuing to the main thread are caught by
                    // the outer catch. Faults inside the async lambda are caught inside it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        // A successful account check goes on to the consent check; known error
                        // codes pick their own page.
                        if (Car4CashDraftModel.Current.CustomerInfo.IsError() == false)
                        {
                            var jhwPdpAinfo = await PrinoMex.Current.Connection.GetPDPAConsentC4C();
                            if (jhwPdpAinfo != null)
                            {
                                // The consent page is pushed only when the consent result is true
                                // and at least one group is present.
                                if (jhwPdpAinfo.ConsentResult == true && jhwPdpAinfo.ConsentGroup != null &&
                                    jhwPdpAinfo.ConsentGroup.Count > 0)
                                {
                                    var callback = new Car4CashPDPAConsentCallback();
                                    await NavigationUtils.PushPageWithoutTabBar(this,
                                        new JHWPDPAConsentPage(jhwPdpAinfo, callback, true));
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                else if (jhwPdpAinfo.ErrorCode == "C003")
                                {
                                    // Error code "C003" leads to the terms acceptance page.
                                    await NavigationUtils.PushPageWithoutTabBar(this,
                                        new Car4CashAcceptTermConPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                else
                                {
                                    // Any other consent response shows the unsuccessful page with
                                    // empty texts and true.
                                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(
                                        Car4CashSuccessPage.Mode.Unsuccess, "", "", true));
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                            }
                        }
                        else if (Car4CashDraftModel.Current.CustomerInfo.ErrorCode == "M0479")
                        {
                            // "M0479" leads to the drop-lead page with the NonQualification
                            // sub-channel.
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashDropLead(Car4CashDropLead.SubChannel.NonQualification));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else if (Car4CashDraftModel.Current.CustomerInfo.ErrorCode == "M0480")
                        {
                            // "M0480" shows the unsuccessful page with the apply-unsuccess text
                            // and title, passing false.
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(
                                Car4CashSuccessPage.Mode.Unsuccess,
                                Car4CashResources.car4cashsuccesspage_applyunsuccess_text,
                                Car4CashResources.car4cashsuccesspage_applyunsuccess_title, false));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            // Any other account error shows the generic unsuccessful page.
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(
                                Car4CashSuccessPage.Mode.Unsuccess, "", "", true));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                            FullWaitingSign.RemoveWaitingSign(this);
                            await ErrorUtils.ShowErrorDialog(this, ex);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                }
            });
        }


        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Copies the current choices into the draft for the pages pushed after Apply.
        /// </summary>
        private void SaveData()
        {
            Car4CashDraftModel.Current.CalculateCarPriceResult.CarPrice = AssessPrice;
            // The cast drops any fractional part of the amount.
            Car4CashDraftModel.Current.CalculateCarPriceResult.CarRequestAmount = (int) UpperValue;
            Car4CashDraftModel.Current.CalculateCarPriceResult.Term = Convert.ToString(selectValueInTable.Month);
            Car4CashDraftModel.Current.CalculateCarPriceResult.Installment = InstallmentPrice;
            Car4CashDraftModel.Current.CalculateCarPriceResult.InterestRate = _interest;


            // Needs an entry with ResultID "8"; its value is turned into a string and parsed as
            // JSON into C4CCarDetail.
            var carRate = Helper.ObjToStr(_carResultList.CarResult.Find(x => x.ResultID == "8").ResultValue);
            var carRateDetailPerYear =
                DeserializeObject<C4CCarDetail>(carRate);
            Car4CashDraftModel.Current.CalculateCarPriceResult.CarDetail = carRateDetailPerYear;
        }

        /// <summary>
        /// Reacts only to Month and Interest changes; other table properties are ignored.
        /// </summary>
        private void SelectValueInTable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Month" || e.PropertyName == "Interest")
                {
                    PrinoMex.Current.PostElement("Car4CashApply", "Car4CashInstallmentCalculationAmountYear", "Y");
                    var interestValue = selectValueInTable.Interest;
                    _interest = interestValue;
                    // Add-ons apply only when the flag equals 1, e.g. base 2.5 with insurance 0.5
                    // and debt 1 gives 4.
                    if (Car4CashDraftModel.Current.CalculateCarPrice.CarInsurance == 1)
                    {
                        _interest += Car4CashDetailModel.CurrentDetail.C4CSystemConfig.CarInterestInsurance;
                    }

                    if (Car4CashDraftModel.Current.CalculateCarPrice.CarDebt == 1)
                    {
                        _interest += Car4CashDetailModel.CurrentDetail.C4CSystemConfig.CarInterestDebt;
                    }

                    // With _interest 4, the text is the first label, then "4%", then the second
                    // label.
                    InterestText = String.Format("{0} {1}% {2}",
                        BrasaRex.Resources.Car4CashResources.car4cashcalculatecarpriceresult_interest_text, _interest,
                        BrasaRex.Resources.Car4CashResources.car4cashcalculatecarpriceresult_interest_text2);
                    OnPropertyChanged("InterestText");
                    CalInstallment();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Has the same effect as assigning isEnabled to the button.
        /// </summary>
        private void CheckEnabledButton(bool isEnabled)
        {
            if (isEnabled)
            {
                ApplyButton.IsEnabled = true;
                return;
            }

            ApplyButton.IsEnabled = false;
        }

        /// <summary>
        /// Adds the remainder back to the range slider value and clamps it, e.g. 340000 + 5678 =
        /// 345678, limited to at most AssessPrice and at least MinimumValue.
        /// </summary>
        private void CalStepValue()
        {
            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashInstallmentCalculationAmountSlide", "Y");
            calUpperValue = (int) rangeSliderPoint.UpperValue;
            calUpperValue += _overPriceValue;

            UpperValue = Math.Max(Math.Min(AssessPrice, calUpperValue), MinimumValue);

            CalInstallment();
        }

        /// <summary>
        /// Steps down by StepPrice, or clamps to the minimum. Only the step branch sets fromPlus,
        /// which makes the slider handler skip its next change instead of snapping it.
        /// </summary>
        private void OnMinusClick(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashInstallmentCalculationAmountMinus", "Y");
            if ((UpperValue - StepPrice) >= MinimumSliderPrice)
            {
                fromPlus = true;
                UpperValue -= StepPrice;
            }
            else
            {
                UpperValue = MinimumSliderPrice;
            }
        }

        /// <summary>
        /// Mirror of OnMinusClick: only the step branch sets fromMinus, and otherwise the amount
        /// clamps to the maximum.
        /// </summary>
        private void OnPlusClick(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashInstallmentCalculationAmountPlus", "Y");
            if ((UpperValue + StepPrice) <= MaximumSliderPrice)
            {
                fromMinus = true;
                UpperValue += StepPrice;
            }
            else
            {
                UpperValue = MaximumSliderPrice;
            }
        }

        /// <summary>
        /// Flat interest over the term, spread per month, times 1.07 and rounded up: 100000 at 3%
        /// over 48 months gives 100000 + 12000 = 112000, /48 = 2333.33, *1.07 = 2496.67, so 2497.
        /// </summary>
        private void CalInstallment()
        {
            InstallmentPrice = (int) Math.Ceiling(((UpperValue * (_interest / 100) * (selectValueInTable.Month / 12) +
                                                    UpperValue) / selectValueInTable.Month) * 1.07);
        }

        /// <summary>
        /// Enables Apply once less than one unit of content is left below the view, e.g. content
        /// 1500, view 800, ScrollY 700 gives 0. It never disables it again.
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
        /// Newtonsoft.Json parses the text into T; SaveData uses it for the car detail.
        /// </summary>
        private T DeserializeObject<T>(string responseString)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseString);
        }

        /// <summary>
        /// Set by the plus/minus handlers to make SliderCarPrice_ValueChanged ignore one change;
        /// both are cleared together.
        /// </summary>
        private bool fromMinus = false;
        private bool fromPlus = false;

        /// <summary>
        /// Snaps a dragged value to a StepPrice multiple, or to the maximum near the top. With max
        /// 345678 the leftover is 5678: 337000 rounds to 34 steps, and 340000 + 5678 reaches the
        /// max, so it gives 345678; 322000 gives 320000. Snapped values map to themselves if fed
        /// back.
        /// </summary>
        private void SliderCarPrice_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (fromPlus || fromMinus)
            {
                fromPlus = false;
                fromMinus = false;
                return;
            }

            // Math.Round rounds midpoints to even, so 325000 gives 32 steps.
            double devide = Math.Round(e.NewValue / StepPrice);
            var monMax = MaximumSliderPrice % StepPrice;
            if (((devide * StepPrice) + monMax) >= MaximumSliderPrice)
            {

                UpperValue = MaximumSliderPrice;
            }
            else
            {
                UpperValue = (devide * StepPrice);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page is left only through
        /// btnBack.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

    }
}
