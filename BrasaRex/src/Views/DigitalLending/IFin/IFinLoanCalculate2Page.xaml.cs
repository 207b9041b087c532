/*
 * Drives a loan calculator screen: from a list of rate bands keyed by term, it picks a loan term
 * and amount, then works out the interest text, the limits and a monthly installment. The
 * constructor builds the term selector before the XAML loads, because the UpperValue setter and
 * the display update both read that selector and the selected term. On the first appearance,
 * Loading picks the longest term and the largest band maximum, then posts SetInitialValue, which
 * sets UpperValue again. Each UpperValue change enables or disables short terms and calls
 * LoanCalculationUpdateDisplay. The results are copied to and from the shared IFinSaveDraftModel
 * and IFinModel singletons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.Settings;
using BrasaRex.DTO.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinLoanCalculate2Page : ContentPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning; Loading sets it to true while the first
        /// calculation runs.
        /// </summary>
        private bool _isIndicatorRunning;
        /// <summary>
        /// True while the requested amount is below LoanIncomePeriodAmount; the UpperValue setter
        /// then forces the term away from 12 or 18 months.
        /// </summary>
        private bool skipTerm { get; set; }
        /// <summary>
        /// Term selector built in SetValueInSelectValue before InitializeComponent and added to
        /// STMonth afterwards; the UpperValue setter dereferences it, so it must exist before
        /// UpperValue is first assigned.
        /// </summary>
        private CustomSelectValueInTable selectValueInTable;
        private bool fromMinus;
        private bool fromPlus;
        public int StepPrice { get; set; } = 10000;
        public int FineStepPrice { get; set; } = 1000;
        /// <summary>
        /// Cleared at the end of Loading, so OnAppearing runs the full load only once; if Loading
        /// throws before that line, the next appearance loads again.
        /// </summary>
        private bool _isFirstLoad = true; 

        private bool dataLoaded { get; set; }
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        private int _maximumSliderPrice;
        public int MaximumSliderPrice
        {
            get { return _maximumSliderPrice; }
            set
            {
                _maximumSliderPrice = value;
                // Writes straight to the XAML slider as well as raising the change, so SliderLoan
                // must already exist (after InitializeComponent).
                SliderLoan.Maximum = value;
                OnPropertyChanged("MaximumSliderPrice");
            }
        }

        private int _minimumSliderPrice;
        public int MinimumSliderPrice
        {
            get { return _minimumSliderPrice; }
            set
            {
                _minimumSliderPrice = value;
                // Loading sets MaximumSliderPrice before this, so the slider's maximum is moved
                // before its minimum is.
                SliderLoan.Minimum = value;
                OnPropertyChanged("MinimumSliderPrice");
            }
        }


        private int _assessPrice;
        /// <summary>
        /// Upper limit of the band that matched the requested amount; LoanCalculationUpdateDisplay
        /// updates it, and SaveData stores it as Request_Max.
        /// </summary>
        public int AssessPrice
        {
            get { return _assessPrice; }
            set
            {
                _assessPrice = value;
                OnPropertyChanged("AssessPrice");
            }
        }

        /// <summary>
        /// Lower limit of the matched band; stored as Request_Min.
        /// </summary>
        private int _minimumValue;
        public int MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                _minimumValue = value;
                OnPropertyChanged("MinimumValue");
            }
        }

        private double _upperValue;//ค่าเริ่มต้น ค่าที่ไม่ต่ำกว่าที่รับได้
        /// <summary>
        /// Requested loan amount; every assignment reruns the term rules and the band lookup, so
        /// assigning it has side effects on the selector and on every derived display value.
        /// </summary>
        public double UpperValue
        {
            get { return _upperValue; }
            set
            {
                _upperValue = value;
                // Example: with LoanIncomePeriodAmount 30000, an amount of 20000 disables the 12
                // and 18 month options, and 30000 or more enables them again.
                if(_upperValue < IFinModel.Instance.LoanIncomePeriodAmount)
                {
                    skipTerm = true;
                    selectValueInTable.DisableMonth("12");
                    selectValueInTable.DisableMonth("18");

                }
                else
                {
                    skipTerm = false;
                    selectValueInTable.EnableMonth("12");
                    selectValueInTable.EnableMonth("18");
                }
                // If a disabled short term is still selected, selection moves to 60 months: both
                // the field and the selector change, so LoanMonthSelect is right before the band
                // lookup below.
                if (skipTerm)
                {
                    if (selectValueInTable.Month == 12 || selectValueInTable.Month == 18)
                    {
                        LoanMonthSelect = 60;
                        selectValueInTable.Tap("60");
                    }
                }
                // Recalculates with the term that is current after any switch above; the band is
                // chosen for this amount.
                LoanCalculationUpdateDisplay(UpperValue);
                OnPropertyChanged("UpperValue");
            }
        }

        private int _installmentPrice;
        public int InstallmentPrice
        {
            get { return _installmentPrice; }
            set
            {
                _installmentPrice = value;
                OnPropertyChanged("InstallmentPrice");
            }
        }
        private Color frameTableColor;
        public Color FrameTableColor
        {
            get { return frameTableColor; }
            set
            {
                frameTableColor = value;
                OnPropertyChanged("FrameTableColor");
            }
        }

        private int loanMonthSelect;

        /// <summary>
        /// Selected term in months; it filters the calculation rows in Loading and in
        /// LoanCalculationUpdateDisplay, and it is saved as Request_Term.
        /// </summary>
        public int LoanMonthSelect
        {
            get { return loanMonthSelect; }
            set
            {
                
                loanMonthSelect = value;
                
                OnPropertyChanged("LoanMonthSelect");
            }
        }

        private string _interestRateTextInfo;
        public string InterestRateTextInfo
        {
            get { return _interestRateTextInfo; }
            set
            {
                _interestRateTextInfo = value;
                OnPropertyChanged("InterestRateTextInfo");
            }
        }

        private string _calculateLoanInfo1_1;
        public string CalculateLoanInfo1_1
        {
            get { return _calculateLoanInfo1_1; }
            set
            {
                _calculateLoanInfo1_1 = value;
                OnPropertyChanged("CalculateLoanInfo1_1");
            }
        }

        private string _calculateLoanInfo2_1;
        public string CalculateLoanInfo2_1
        {
            get { return _calculateLoanInfo2_1; }
            set
            {
                _calculateLoanInfo2_1 = value;
                OnPropertyChanged("CalculateLoanInfo2_1");
            }
        }



        private string _calculateLoanInfo1_2;
        public string CalculateLoanInfo1_2
        {
            get { return _calculateLoanInfo1_2; }
            set
            {
                _calculateLoanInfo1_2 = value;
                OnPropertyChanged("CalculateLoanInfo1_2");
            }
        }

        private string _calculateLoanInfo2_2;
        public string CalculateLoanInfo2_2
        {
            get { return _calculateLoanInfo2_2; }
            set
            {
                _calculateLoanInfo2_2 = value;
                OnPropertyChanged("CalculateLoanInfo2_2");
            }
        }

        private string _calculateLoanInfo3;
        public string CalculateLoanInfo3
        {
            get { return _calculateLoanInfo3; }
            set
            {
                _calculateLoanInfo3 = value;
                OnPropertyChanged("CalculateLoanInfo3");
            }
        }

        public string InterestText { get; set; }
        /// <summary>
        /// Rate table passed in by the caller; each row gives a term, an amount band, a rate, a
        /// percentage and min/max loan limits.
        /// </summary>
        public IFinCalculationList LoanCalResult { get; set; }
        /// <summary>
        /// These colors are read from application resources when the page is created, so the keys
        /// must exist in Application.Current.Resources by then.
        /// </summary>
        public Color SelectMonth = (Color)Application.Current.Resources["SunflowerYellowColor"];
        public Color SliderMaxTrackColor = (Color)Application.Current.Resources["LightGrayColor"];
        public Color SliderMinTrackColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
        /// <summary>
        /// Order matters: the selector is built first because its initial Tap and later UpperValue
        /// updates do not depend on XAML, while STMonth and ApplyButton only exist after
        /// InitializeComponent.
        /// </summary>
        public IFinLoanCalculate2Page(IFinCalculationList _loanCalResult)
        {
            try
            {
                LoanCalResult = _loanCalResult;
                SetValueInSelectValue();
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // Apply starts disabled; nothing shown on this page enables it again.
                CheckEnabledButton(false);
                // The page binds to itself, so each property setter's OnPropertyChanged refreshes
                // the XAML.
                this.BindingContext = this;

                STMonth.Children.Add(selectValueInTable);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// First-load routine: picks the longest term, sets the amount and slider limits from that
        /// term's rows, then shows initial text.
        /// </summary>
        private void Loading()
        {
            try
            {
                IsIndicatorRunning = true;
                
                FullWaitingSign.ShowWaitingSign(this);
                // Starts from the current LoanMonthSelect (60 after the constructor's Tap, if the
                // handler set it) and keeps raising it to the largest Term; example: terms 12, 36,
                // 84 give 84.
                foreach (var loanCal in LoanCalResult.Calculation)
                {
                    if (loanCal.Term > LoanMonthSelect)
                    {
                        LoanMonthSelect = loanCal.Term;
                    }
                }
                // Rows for the chosen term; with an empty table this is empty and the limits keep
                // their defaults of 0.
                var loanCalSelectMonth = LoanCalResult.Calculation.Where(loanCal => loanCal.Term == LoanMonthSelect).ToList();

                for (int i = 0; i < loanCalSelectMonth.Count; i++)
                {
                    // Raises UpperValue only upward, so it ends at the largest MaximumLoadAmount
                    // among the rows, and mirrors that into IFinModel for SetInitialValue to read
                    // later. Example: maxima 50000 then 100000 raise it twice, ending at 100000.
                    if(UpperValue< loanCalSelectMonth[i].MaximumLoadAmount)
                    {
                        UpperValue = loanCalSelectMonth[i].MaximumLoadAmount;
                        IFinModel.Instance.IFinLoanCal.MaximumLoadAmount = loanCalSelectMonth[i].MaximumLoadAmount;
                    }
                    // These four assignments run for every row without a comparison, so the last
                    // row in the list decides the slider range and limits, not the largest one.
                    MaximumSliderPrice = loanCalSelectMonth[i].MaximumLoadAmount;
                    AssessPrice = loanCalSelectMonth[i].MaximumLoadAmount;
                    MinimumSliderPrice = loanCalSelectMonth[i].MinimumLoanAmount;
                    MinimumValue = loanCalSelectMonth[i].MinimumLoanAmount;                   
                }
                // Band lookup for the assessed maximum; note that the installment inside is still
                // computed from UpperValue.
                LoanCalculationUpdateDisplay(AssessPrice);
                // Posted to the main thread, so SetInitialValue runs after this method returns and
                // after the finally block removes the waiting sign.
                Device.BeginInvokeOnMainThread(() => {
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
                // Runs even if the load throws, so the waiting overlay is never left showing.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Asks the service whether the user qualifies; it returns false and navigates or shows an
        /// error when not, or copies the returned profile into the shared models and returns true.
        /// </summary>
        private async Task<bool> GetValidationUser()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The call is awaited while the waiting sign shown above stays visible; the
                // finally block removes it on every path, including exceptions.
                IFinAllPageDataModel validateUserResult = await PrinoMex.Current.Connection.IFinValidationUser();
                // Only when IFinHelper flags the code as an error does the switch run; any other
                // code falls through to the profile copy below.
                if (IFinHelper.IFinCheckIsError(validateUserResult.ErrorCode))
                {
                    PrinoMex.Current.PostPageView("iFinNotPassCriteria", "ApplyIFin");
                    // Codes are upper-cased first, so "m0481" and "M0481" take the same branch.
                    switch (validateUserResult.ErrorCode.ToUpper())
                    {
                        case "M0481"://คุณสมบัตไม่ผ่านเกณฑ์
                            // Navigation is posted to the main thread and not awaited, so the
                            // method returns false before the new page appears.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, IFinResources.ifin_calculation2_success1,
                 IFinResources.ifinsuccesspage_applyunsuccess_title, false, true, IFinResources.homebutton, false), 1);
                            });
                            break;
                                    
                    case "M0480"://Droplead
                                        // Maps the server's drop-lead code to the enum passed to
                                        // the result page; any code not listed, including null,
                                        // becomes RM_FAIL.
                                        IFinDropLeadType dropLeadType;
                                        switch (validateUserResult.DropleadCode)
                                        {
                                            case "DOPA_ABNORMAL":
                                                dropLeadType = IFinDropLeadType.DOPA_ABNORMAL;
                                                break;
                                            case "DOPA_LASER":
                                                dropLeadType = IFinDropLeadType.DOPA_LASER;
                                                break;
                                            case "INCORRECTINFO":
                                                dropLeadType = IFinDropLeadType.INCORRECTINFO;
                                                break;
                                            case "NONBAY":
                                                dropLeadType = IFinDropLeadType.NONBAY;
                                                break;
                                            case "NOTNCB":
                                                dropLeadType = IFinDropLeadType.NOTNCB;
                                                break;
                                            case "RM_FAIL":
                                                dropLeadType = IFinDropLeadType.RM_FAIL;
                                                break;
                            default:
                                            dropLeadType = IFinDropLeadType.RM_FAIL;
                                            break;
                                        }
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, IFinResources.ifin_calculation2_success2,
                 IFinResources.ifinsuccesspage_applyunsuccess_title, true, true, false, dropLeadType), 1);
                                        });
                                        break;

                                    // Shows the server's own ErrorMessage as the first message
                                    // instead of a resource text.
                                    case "M0507":
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, validateUserResult.ErrorMessage,
                 IFinResources.ifinsuccesspage_systemerror_message, false, true, false, IFinDropLeadType.RM_FAIL), 1);
                                        });
                                        break;
                                    // Any other error either opens a result page that leads on to
                                    // the product detail page, or, when IsUnsuccessPage is false,
                                    // shows a dialog built from the same code and message.
                                    default:
                                        if (validateUserResult.IsUnsuccessPage)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                 IFinResources.ifinsuccesspage_systemerror_message, IFinResources.errorsystem, false, true, IFinResources.ifin_alertcancel,
                 false, new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD)), 1);
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                BrasaRex.DTO.BaseEntity baseErrorUtil = new BaseEntity()
                                                {
                                                    ErrorCode = validateUserResult.ErrorCode,
                                                    ErrorMessage = validateUserResult.ErrorMessage,
                                                    IsUnsuccessPage = validateUserResult.IsUnsuccessPage
                                                };
                                                await ErrorUtils.ShowErrorDialog(this, baseErrorUtil);
                                            });
                                        }
                                        break;
                                }
                                // Every error branch ends here, so callers see false whichever
                                // screen was shown.
                                return false;
                }
                // Each text field uses "" in place of null or empty, so later string use does not
                // meet null; dates and Age are copied as they come.
                IFinModel.Instance.CustomerInfo.FirstNameTH =!string.IsNullOrEmpty(validateUserResult.Th_First_Name) ? validateUserResult.Th_First_Name:"";
                IFinModel.Instance.CustomerInfo.LastNameTH = !string.IsNullOrEmpty(validateUserResult.Th_Last_Name) ? validateUserResult.Th_Last_Name : "";
                IFinModel.Instance.CustomerInfo.FirstNameEN = !string.IsNullOrEmpty(validateUserResult.En_First_Name) ? validateUserResult.En_First_Name : "";
                IFinModel.Instance.CustomerInfo.LastNameEN = !string.IsNullOrEmpty(validateUserResult.En_Last_Name) ? validateUserResult.En_Last_Name : "";
                IFinModel.Instance.CustomerInfo.Nationality = !string.IsNullOrEmpty(validateUserResult.Nationality) ? validateUserResult.Nationality : "";
                IFinModel.Instance.CustomerInfo.DOB = validateUserResult.Birth_Date;
                IFinModel.Instance.CustomerInfo.CitizenID = !string.IsNullOrEmpty(validateUserResult.Id_No) ? validateUserResult.Id_No : "";
                IFinModel.Instance.CustomerInfo.Gender = !string.IsNullOrEmpty(validateUserResult.Gender) ? validateUserResult.Gender : "";
                IFinModel.Instance.CustomerInfo.Age = validateUserResult.Age;
                // Full names are built from the values just stored, so an empty part leaves a
                // leading or trailing space.
                IFinModel.Instance.IFinDropLead.ContactFullNameEN = $"{IFinModel.Instance.CustomerInfo.FirstNameEN} {IFinModel.Instance.CustomerInfo.LastNameEN}";
                IFinModel.Instance.IFinDropLead.ContactFullNameTH = $"{IFinModel.Instance.CustomerInfo.FirstNameTH} {IFinModel.Instance.CustomerInfo.LastNameTH}";
                IFinModel.Instance.IFinDropLead.MobileNoOTP = !string.IsNullOrEmpty(validateUserResult.Phone) ? validateUserResult.Phone : "";
                IFinModel.Instance.IFinDropLead.Email = !string.IsNullOrEmpty(validateUserResult.Email) ? validateUserResult.Email : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name = !string.IsNullOrEmpty(validateUserResult.Th_Title_Name) ? validateUserResult.Th_Title_Name : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name = !string.IsNullOrEmpty(validateUserResult.Th_First_Name) ? validateUserResult.Th_First_Name : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name = !string.IsNullOrEmpty(validateUserResult.Th_Last_Name) ? validateUserResult.Th_Last_Name : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.En_First_Name = !string.IsNullOrEmpty(validateUserResult.En_First_Name) ? validateUserResult.En_First_Name : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.En_Last_Name = !string.IsNullOrEmpty(validateUserResult.En_Last_Name) ? validateUserResult.En_Last_Name : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Nationality = !string.IsNullOrEmpty(validateUserResult.Nationality) ? validateUserResult.Nationality : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Birth_Date = validateUserResult.Birth_Date;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_No = !string.IsNullOrEmpty(validateUserResult.Id_No) ? validateUserResult.Id_No : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Gender = !string.IsNullOrEmpty(validateUserResult.Gender) ? validateUserResult.Gender : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Age = validateUserResult.Age;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Email = !string.IsNullOrEmpty(validateUserResult.Email) ? validateUserResult.Email : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address = !string.IsNullOrEmpty(validateUserResult.Address) ? validateUserResult.Address : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status = !string.IsNullOrEmpty(validateUserResult.Address_Status) ? validateUserResult.Address_Status : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status_Des = !string.IsNullOrEmpty(validateUserResult.Address_Status_Des) ? validateUserResult.Address_Status_Des : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.District = !string.IsNullOrEmpty(validateUserResult.District) ? validateUserResult.District : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.District_Des = !string.IsNullOrEmpty(validateUserResult.District_Des) ? validateUserResult.District_Des : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District = !string.IsNullOrEmpty(validateUserResult.Sub_District) ? validateUserResult.Sub_District : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District_Des = !string.IsNullOrEmpty(validateUserResult.Sub_District_Des) ? validateUserResult.Sub_District_Des : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Province = !string.IsNullOrEmpty(validateUserResult.Province) ? validateUserResult.Province : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Province_Des = !string.IsNullOrEmpty(validateUserResult.Province_Des) ? validateUserResult.Province_Des : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode = !string.IsNullOrEmpty(validateUserResult.Zipcode) ? validateUserResult.Zipcode : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode_Des = !string.IsNullOrEmpty(validateUserResult.Zipcode_Des) ? validateUserResult.Zipcode_Des : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone = !string.IsNullOrEmpty(validateUserResult.Phone) ? validateUserResult.Phone : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Email = !string.IsNullOrEmpty(validateUserResult.Email) ? validateUserResult.Email : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_Type = !string.IsNullOrEmpty(validateUserResult.Id_Type) ? validateUserResult.Id_Type : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO = !string.IsNullOrEmpty(validateUserResult.CIF_NO) ? validateUserResult.CIF_NO : "";
                // True only after all fields are copied; an exception part way leaves earlier
                // fields set and returns false.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Sets Apply's enabled state to the given flag.
        /// </summary>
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
        /// Finds the band of the selected term whose inclusive range holds loanRequst and sets
        /// limits, installment and interest text from it; nothing changes if no band matches, and
        /// any exception is swallowed.
        /// </summary>
        private void LoanCalculationUpdateDisplay(double loanRequst)
        {
            try
            {
                // Rows are copied into new entities, so the LoanCalResult table itself is never
                // changed here.
                var loanCalSelectMonthSelect = LoanCalResult
                .Calculation.Where(loanCal => loanCal.Term == LoanMonthSelect)
                .Select(loanCal => new IFinCalculationEntity()
                {
                    Term = loanCal.Term,
                    LoanAmountFrom = loanCal.LoanAmountFrom,
                    LoanAmountTo = loanCal.LoanAmountTo,
                    InterestRate = loanCal.InterestRate,
                    InterestPercent = loanCal.InterestPercent,
                    MaximumLoadAmount = loanCal.MaximumLoadAmount,
                    MinimumLoanAmount = loanCal.MinimumLoanAmount
                })
                .ToList();
                foreach (var loanCal in loanCalSelectMonthSelect)
                {
                    // Both ends are inclusive: with bands 10000 to 50000 and 50000 to 100000, a
                    // request of 50000 matches both and the later one wins. The installment is
                    // ceil(UpperValue times InterestRate); example: 100000 at 0.023456 gives
                    // 2345.6, rounded up to 2346.
                    if (loanCal.LoanAmountFrom <= loanRequst && loanRequst <= loanCal.LoanAmountTo)
                    {
                        // set MinimumPrice
                        MinimumValue = loanCal.MinimumLoanAmount;
                        AssessPrice = loanCal.MaximumLoadAmount;
                        // set InstallmentPrice
                        InstallmentPrice = (int)Math.Ceiling(Convert.ToDouble(UpperValue) * loanCal.InterestRate);
                        // set InterestText
                        InterestRateTextInfo = $"{IFinResources.ifinloancalculate2_interest_text} {loanCal.InterestPercent}{IFinResources.ifinloancalculate2_interest2_text}";
                        // Keeps the percentage, not the per-period rate used for the installment;
                        // SaveData stores it as Request_Interest.
                        interestRate = loanCal.InterestPercent;
                    }
                }

                
            }
            catch(Exception)
            {

            }
            
        }

        /// <summary>
        /// Builds the term choices from the LOV entries of type REQUEST_TERM, skipping those with
        /// Order 0, keyed by ListOfValueID with the name as display value.
        /// </summary>
        private void SetValueInSelectValue()
        {
            // ToDictionary throws on a repeated ListOfValueID, which would make the constructor's
            // catch log it and skip the rest of setup.
            var IFinLOVMonthApplyDictionary = IFinSaveDraftModel.Instance.IFInLOV.Where(lov => lov.ListOfValueType == "REQUEST_TERM" && lov.Order != 0).ToList()
                .Select(x => new KeyValuePair<string, object>(x.ListOfValueID, x.ListOfValueName))
            .ToDictionary(X => X.Key, X => X.Value);

            // The handler is attached before the first Tap, so the initial "60" selection is
            // raised through it too.
            selectValueInTable = new CustomSelectValueInTable(IFinLOVMonthApplyDictionary);
            selectValueInTable.PropertyChanged += SelectValueInTable_PropertyChanged;
            // 60 is the default term; the UpperValue setter also falls back to this key when short
            // terms are disabled.
            selectValueInTable.Tap("60");
        }

        /// <summary>
        /// Fills the summary labels and resets the amount to the maximum stored by Loading;
        /// exceptions are ignored.
        /// </summary>
        private void SetInitialValue()
        {
            try
            {
                CalculateLoanInfo1_1 = $"{IFinResources.calculateloaninfo1}";
                CalculateLoanInfo2_1 = $"{IFinResources.calculateloaninfo2}";
                CalculateLoanInfo1_2 = $"{IFinModel.Instance.IFinLoanCal.JobCategory}";
                // Example: 25000 shows as "25,000" with invariant grouping; the "#,#" pattern
                // prints nothing for 0.
                CalculateLoanInfo2_2 = $"{IFinModel.Instance.IFinLoanCal.Income.ToString("#,#", CultureInfo.InvariantCulture)}";
                // Goes through the UpperValue setter, so term rules and the band lookup run again
                // with this amount.
                UpperValue = IFinModel.Instance.IFinLoanCal.MaximumLoadAmount;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies the current amount, limits, term, interest percentage and installment into the
        /// draft model; ReadData restores the same six fields.
        /// </summary>
        private void SaveData()
        {
            try
            {
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Amt = UpperValue;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Min = MinimumValue;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Max = AssessPrice;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Term = LoanMonthSelect;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Interest = interestRate;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Installment = InstallmentPrice;
            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// Restores a saved draft; order matters because each UpperValue assignment recalculates
        /// from the current term.
        /// </summary>
        private void ReadData()
        {
            try
            {
                AssessPrice = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Max;
                MinimumValue = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Min;
                // The setter runs the band lookup with whatever term is selected now, before the
                // saved term is tapped below.
                UpperValue = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Amt;
                // The saved term is tapped by its number as text, for example 36 becomes "36",
                // which must match a selector key.
                selectValueInTable.Tap(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Term));
                interestRate = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Interest;
                // Interest and installment are restored last, so they replace any values
                // recalculated by the UpperValue setter above.
                InstallmentPrice = IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Installment;
            }
            catch (Exception)
            {

            }
            
        }
        /// <summary>
        /// Percentage from the last matched band, 0 until a band matches.
        /// </summary>
        double interestRate = 0;

        /// <summary>
        /// Logs the page view each time, runs the full load only on the first appearance, and then
        /// recalculates for the current amount, so coming back to the page refreshes the display.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                PrinoMex.Current.PostPageView("iFinCustomCalculateLoan", "ApplyIFin");
                if (_isFirstLoad)
                {
                    Loading();
                }
                // Runs after Loading as well, but SetInitialValue is still queued at this point,
                // so this pass uses the UpperValue set inside Loading.
                LoanCalculationUpdateDisplay(UpperValue);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
