/*
 * Collects the card-versus-loan limit split, the cash amount, the repayment method, the
 * installment period, the pay day and the receiving bank account, all held in
 * RegisterDetailModel.Current.CreditCardPage4. The constructor hides sections according to product
 * and request flags, records the hidden state in that model, and fills in the label texts. On
 * first appearance, Loading fetches the bank list and the list of values, plus promotions and
 * cycle cuts when they are not already cached. It then restores the controls from the model
 * through SetLayoutInitial on the UI thread. SetRegisterModel copies the current control values
 * back into the same model, and the radio-label handlers switch between minimum and monthly
 * payment.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Globalization;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailPage4 : ContentPage
    {
        #region Constructor

        /// <summary>
        /// Backing field for IsIndicatorRunning.
        /// </summary>
        bool _isIndicatorRunning;
        /// <summary>
        /// Resource paths used as the unselected (PathImgOvel) and selected (PathImgtick) images of
        /// the two repayment options.
        /// </summary>
        const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        Xamarin.Forms.ImageSource _imgyes0;
        Xamarin.Forms.ImageSource _imgno0;
        string _Scale;

        /// <summary>
        /// True only for a credit card application whose product company code is ZENVARO; switches
        /// labels and buttons to the thaionly resource strings.
        /// </summary>
        bool thaiOnly = false;

        bool IsBankListExpanded;

        /// <summary>
        /// Auto-property with no notification of its own, so SetLayoutInitial raises
        /// OnPropertyChanged("SelectedBank") by hand after assigning it.
        /// </summary>
        public BankEntity SelectedBank { get; set; }

        /// <summary>
        /// Display names for the installment-period picker, rebuilt in place by
        /// LoadInstallmentPeriodNumberList.
        /// </summary>
        ObservableCollection<string> InstallmentPeriodNumberList { get; set; } =
      new ObservableCollection<string>();

        /// <summary>
        /// Display texts for the pay-day picker, rebuilt in place by LoadInstallmentPayDayList.
        /// </summary>
        ObservableCollection<string> InstallmentPayDayList { get; set; } =
          new ObservableCollection<string>();

        /// <summary>
        /// Bound busy indicator; Loading sets it through BeginInvokeOnMainThread because Loading
        /// runs on a pool thread.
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
        /// Image of the upper (minimum payment) option; LabelUpper0_Tapped sets it to the tick
        /// image and LabelLower0_Tapped sets it back to the unselected one.
        /// </summary>
        public ImageSource imgYes0
        {
            get { return _imgyes0; }
            set
            {
                _imgyes0 = value; OnPropertyChanged(nameof(imgYes0));
            }
        }

        /// <summary>
        /// Image of the lower (monthly payment) option, always set opposite to imgYes0 by the two
        /// tap handlers.
        /// </summary>
        public ImageSource imgNo0
        {
            get { return _imgno0; }
            set
            {
                _imgno0 = value; OnPropertyChanged(nameof(imgNo0));
            }
        }
        public string Scale
        {
            get { return _Scale; }
            set
            {
                _Scale = value;
                OnPropertyChanged(nameof(Scale));
            }
        }

        /// <summary>
        /// Stays true until Loading's UI-thread block runs, so OnAppearing restarts Loading on each
        /// appearance until a load has succeeded.
        /// </summary>
        bool IsFristLoad
        {
            get;
            set;
        } = true;

        private bool _isMinimumPaymentVisible = true;

        /// <summary>
        /// Starts true; SetLayoutInitial sets it false for the GCS GROUP 10 product, which allows
        /// only monthly payment.
        /// </summary>
        public bool IsMinimumPaymentVisible
        {
            get => _isMinimumPaymentVisible;
            set
            {
                _isMinimumPaymentVisible = value;
                OnPropertyChanged(nameof(IsMinimumPaymentVisible));
            }
        }

        /// <summary>
        /// The model's Product and CreditCardRequestDocumentPage must already be set, because the
        /// constructor reads them directly.
        /// </summary>
        public DigitalLendingOfCreditCardRegisterDetailPage4()
        {
            // Computed before InitializeComponent because it decides the label texts set later in
            // the constructor.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";

            try
            {
                // Both options start with the unselected image, so neither looks chosen until a
                // tap or a restored choice in SetLayoutInitial.
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgOvel);

                // Named controls exist only after InitializeComponent, so every visibility and
                // text change comes after it.
                InitializeComponent();
                // A null or false ThreeIn1Flag hides the slider; the model is written only in the
                // hidden case, so a true flag leaves IsSliderSet as it was.
                if (!RegisterDetailModel.Current.Product.ThreeIn1Flag.HasValue || !RegisterDetailModel.Current.Product.ThreeIn1Flag.Value)
                {
                    SliderSet.IsVisible = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsSliderSet = SliderSet.IsVisible;
                }

                // A null or false ShowDueDateFlag hides the due-date section, which is recorded in
                // IsDueDateFlag in the same way.
                if (!RegisterDetailModel.Current.Product.ShowDueDateFlag.HasValue || !RegisterDetailModel.Current.Product.ShowDueDateFlag.Value)
                {
                    DueDateFlag.IsVisible = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsDueDateFlag = DueDateFlag.IsVisible;
                }


                // The bank section stays visible when either CreditCardWithLoan or NeedLoanLater
                // is set. Loan info needs CreditCardWithLoan, so NeedLoanLater alone shows the
                // bank section but hides loan info.
                if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan && !RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater)
                {
                    SelectBankSet.IsVisible = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsSelectBankSetVisible = SelectBankSet.IsVisible;
                }
                if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan)
                {
                    LoanInfoSet.IsVisible = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsLoanInfoSetVisble = LoanInfoSet.IsVisible;
                }

                // Amount shown in the cash-limit text: 10000 by default, 20000 for GCS GROUP 10,
                // and 5000 for TCS GROUP 12 with card face TSF_NM.
                var amount = 10000;

                if (RegisterDetailModel.Current.Product?.CompanyCode == "GCS")
                {
                    if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 10")
                    {
                        amount = 20000;
                    }
                }

                if (RegisterDetailModel.Current.Product?.CompanyCode == "TCS")
                {
                    if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 12")
                    {
                        if (RegisterDetailModel.Current.Product?.CardFaceId == "TSF_NM")
                        {
                            amount = 5000;
                        }
                    }
                }

                // A fixed en-US culture keeps the comma grouping on any device, e.g. 20000 becomes
                // "20,000".
                var amountText = amount.ToString("N0", new CultureInfo("en-US"));

                if (thaiOnly)
                {
                    BackNavigationBar.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.back_thaionly;
                    TitleLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_title_thaionly;
                    RatioLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_header_thaionly;
                    ScaleLabelLeft.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_card_initial_thaionly;
                    ScaleLabelRight.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_loan_initial_thaionly;
                    RatioNoteLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_note_thaionly;
                    LoanCashLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_cash_title_thaionly;
                    InstallmentMethodLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_method_thaionly;
                    InstallmentMethodMinimumLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_method_minimum_thaionly;
                    InstallmentMethodMonthlyLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_method_monthy_thaionly;
                    InstallmentPeriodLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_period_number_thaionly;
                    DataLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_pay_per_period_thaionly;
                    InstallmentDayLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_day_thaionly;
                    BankLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_bank_account_recive_thaionly;
                    BankEntry.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.payee_placeholder_select_bank_thaionly;
                    AccountNoLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_account_recive_number_thaionly;
                    NextButton.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.next_thaionly;
                }

                // The {LIMIT} placeholder in the chosen resource string is replaced by the
                // formatted amount.
                CashLimitLabel.Text = thaiOnly ? BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_cash_limit_need_thaionly.Replace("{LIMIT}", amountText) : BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_loan_cash_limit_need.Replace("{LIMIT}", amountText);

                // The system navigation bar is hidden; the page provides its own
                // BackNavigationBar.
                NavigationPage.SetHasNavigationBar(this, false);

                // The XAML bindings resolve against this page's own properties.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Constructor failures are only logged, so the page can still open with part of
                // this setup missing.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// SaveScrollPosition fills these. The counter arms the Scrolled handler in OnAppearing to
        /// undo up to ten jumps back to the top after a layout change.
        /// </summary>
        private double _lastScrollPosY;
        private int _scrollingOnLayoutChange;

        /// <summary>
        /// A position at or near the top (ScrollY of 1 or less) is not saved and does not arm the
        /// counter.
        /// </summary>
        private void SaveScrollPosition()
        {
            if (ScrollViewList.ScrollY > 1)
            {
                _lastScrollPosY = ScrollViewList.ScrollY;
                _scrollingOnLayoutChange = 10;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFristLoad)
                {
                    // Loading runs on a pool thread and is not awaited, so OnAppearing returns at
                    // once while the data loads.
                    Task.Run(Loading);
                }
                ScrollViewList.Scrolled += (sender, e) =>
                {
                    // Example: after SaveScrollPosition sets the counter to 10, each of the next
                    // ten Scrolled events decrements it, and any that finds ScrollY near 0 scrolls
                    // back to the saved Y without animation.
                    if (_scrollingOnLayoutChange > 0)
                    {
                        if (Math.Abs(ScrollViewList.ScrollY) < 1)
                        {
                            ScrollViewList.ScrollToAsync(0, _lastScrollPosY, false);
                        }

                        _scrollingOnLayoutChange--;
                    }
                };

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Fetches the data in order, then queues SetLayoutInitial on the UI thread. Loading does
        /// not wait for that queued block to run.
        /// </summary>
        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                // The bank list and the list of values are fetched on every load. Promotions and
                // cycle cuts below are fetched only when the cached list is null or empty.
                RegisterDetailModel.Current.MyBankList = await PrinoMex.Current.Connection.ListBankZENVARO();
                RegisterDetailModel.Current.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);
                if (RegisterDetailModel.Current.PromotionZENVAROList == null || RegisterDetailModel.Current.PromotionZENVAROList.Promotions == null || RegisterDetailModel.Current.PromotionZENVAROList.Promotions.Count <= 0)
                {
                    RegisterDetailModel.Current.PromotionZENVAROList = await PrinoMex.Current.Connection.DigitalLending_ListPromotion();
                }
                if (RegisterDetailModel.Current.CycleCutList == null || RegisterDetailModel.Current.CycleCutList.CycleCut == null || RegisterDetailModel.Current.CycleCutList.CycleCut.Count <= 0)
                {
                    // An empty string is passed as the only argument, and the result replaces the
                    // cached cycle-cut list.
                    RegisterDetailModel.Current.CycleCutList = await PrinoMex.Current.Connection.DigitalLending_ListDGLCycleCut("");
                }
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();
                    // Cleared only here, so a failure before this point leaves IsFristLoad true
                    // and the next appearance retries the whole load.
                    IsFristLoad = false;
                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Runs once the queued UI block has been posted, on success and on failure alike.
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

        /// <summary>
        /// Copies the controls into the model. Example: a slider value of 7 stores LimitCreditCard
        /// "70" and LimitLoan "30".
        /// </summary>
        void SetRegisterModel()
        {
            try
            {
                RegisterDetailModel.Current.CreditCardPage4.LimitCreditCard = Helper.Trim((ScaleSlider.Value * 10).ToString() ?? "");
                RegisterDetailModel.Current.CreditCardPage4.LimitLoan = Helper.Trim((100 - ScaleSlider.Value * 10).ToString() ?? "");
                RegisterDetailModel.Current.CreditCardPage4.LimitNeed = EntryLoanCashLimitNeed.Text;
                // The promotion is matched by card face id and the period picker's displayed text.
                // It is then kept only when monthly payment is chosen.
                var promotionItem = Helper.GetPromotionZENVAROMappingOfTotalTerm(RegisterDetailModel.Current.PromotionZENVAROList, RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToStr(PickerinstallmentPeriodNumber.SelectedItem));
               
                RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber = Helper.ConvertPromotionZenvaroToSelectOptionModel(promotionItem);

                if (!RegisterDetailModel.Current.CreditCardPage4.MonthyPay)
                {
                    RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber = null;
                }

                // The cycle cut is matched by BusClassId and the pay-day picker's displayed text.
                // With no match, InstallmentPayDay becomes null.
                DGLCycleCutEntity cycleCutItem = Helper.GetCycleCutMapping(RegisterDetailModel.Current.CycleCutList, RegisterDetailModel.Current.Product.BusClassId, Helper.ObjToStr(PickerinstallmentDay.SelectedItem));

                // "#0" formats the dates as whole numbers, e.g. a ValueCycleDate of 25 gives Key
                // "25".
                RegisterDetailModel.Current.CreditCardPage4.InstallmentPayDay = cycleCutItem == null ? null : new SelectOptionModel
                {
                    Key = cycleCutItem.ValueCycleDate.ToString("#0"),
                    Value = cycleCutItem.ShowDueDate.ToString("#0"),
                    NameTh = cycleCutItem.DisplayDueDateTh,
                    NameEn = cycleCutItem.DisplayDueDateEn,
                };

                RegisterDetailModel.Current.CreditCardPage4.AccountNo = EntryLoanAccountReciveNumber.Text;
                // The cash-amount promotion is recomputed here only for minimum payment, from the
                // entered amount read as an int.
                if (RegisterDetailModel.Current.CreditCardPage4.MinimumPay)
                {
                    RegisterDetailModel.Current.CreditCardPage4.PromotionEntity = RegisterDetailModel.GetPromotionOfCashRe(RegisterDetailModel.Current.PromotionZENVAROList, RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToInt(EntryLoanCashLimitNeed.Text));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Periods are filtered by card face and the entered amount, which counts as zero when the
        /// text is not a number.
        /// </summary>
        void LoadInstallmentPeriodNumberList()
        {
            try
            {
                InstallmentPeriodNumberList.Clear();
                foreach (var item in Helper.LoadPromotionZENVAROListOfTotalTerm(RegisterDetailModel.Current.PromotionZENVAROList, RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToDecimal(EntryLoanCashLimitNeed.Text, decimal.Zero), true))
                {
                    InstallmentPeriodNumberList.Add(item.NameDisplay);
                }
                // ItemsSource is set to null before the same collection is assigned again, so the
                // picker rereads the refreshed items.
                PickerinstallmentPeriodNumber.ctrPicker.ItemsSource = null;
                PickerinstallmentPeriodNumber.ctrPicker.ItemsSource = InstallmentPeriodNumberList;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Pay days come from the cycle-cut list for the product's BusClassId; the ItemsSource is
        /// reset the same way as for the period picker.
        /// </summary>
        void LoadInstallmentPayDayList()
        {
            try
            {
                InstallmentPayDayList.Clear();
                foreach (var item in Helper.LoadCycleCutList(RegisterDetailModel.Current.CycleCutList, RegisterDetailModel.Current.Product.BusClassId, true))
                {
                    InstallmentPayDayList.Add(item.DisplayDueDate);
                }
                PickerinstallmentDay.ctrPicker.ItemsSource = null;
                PickerinstallmentDay.ctrPicker.ItemsSource = InstallmentPayDayList;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread from Loading and restores every control from the model.
        /// </summary>
        async void SetLayoutInitial()
        {
            try
            {
                // Integer division drops the last digit, e.g. a stored "75" gives slider value 7,
                // which SetRegisterModel would save back as "70".
                ScaleSlider.Value = Helper.ObjToInt(RegisterDetailModel.Current.CreditCardPage4.LimitCreditCard) / 10;
                EntryLoanCashLimitNeed.Text = RegisterDetailModel.Current.CreditCardPage4.LimitNeed;
                // A repayment choice is restored only when exactly one of MinimumPay and MonthyPay
                // is set. The null sender stops LabelLower0_Tapped from reloading the period list,
                // which is loaded below.
                if (RegisterDetailModel.Current.CreditCardPage4.MinimumPay || RegisterDetailModel.Current.CreditCardPage4.MonthyPay)
                {
                    if (RegisterDetailModel.Current.CreditCardPage4.MonthyPay == false && RegisterDetailModel.Current.CreditCardPage4.MinimumPay)
                    {
                        LabelUpper0_Tapped(null, null);
                    }
                    else if (RegisterDetailModel.Current.CreditCardPage4.MonthyPay && RegisterDetailModel.Current.CreditCardPage4.MinimumPay == false)
                    {
                        LabelLower0_Tapped(null, null);
                    }
                }

                // GCS GROUP 10 forces monthly payment and hides the minimum option, overriding any
                // restored choice.
                if (RegisterDetailModel.Current.Product?.CompanyCode == "GCS")
                {
                    if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 10")
                    {                       
                                        LabelLower0_Tapped(null, null);
                        IsMinimumPaymentVisible = false;
                    }
                }

                LoadInstallmentPeriodNumberList();
                // The display label is cleared, then the picker's selection is restored from the
                // saved option through SelectOptionModel.IndexOfDisplay.
                PickerinstallmentPeriodNumber.lblDisplayData.Text = "";
                PickerinstallmentPeriodNumber.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerinstallmentPeriodNumber.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber, 0);

                LoadInstallmentPayDayList();
                PickerinstallmentDay.lblDisplayData.Text = "";
                PickerinstallmentDay.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerinstallmentDay.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage4.InstallmentPayDay, 0);

                SelectedBank = RegisterDetailModel.Current.CreditCardPage4.BankReceive;
                // An error result or a missing bank array shows an error dialog; the list view
                // stays unfilled and SelectedBank stays as read from the model.
                if (RegisterDetailModel.Current.MyBankList.IsError() || RegisterDetailModel.Current.MyBankList.Bank == null)
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, RegisterDetailModel.Current.MyBankList);
                }
                else
                {
                    BankListView.ItemsSource = RegisterDetailModel.Current.MyBankList.Bank;
                    if (SelectedBank == null)
                    {
                        // With no bank chosen before, the first bank that
                        // AccountUtils.IsFenlarexBankCode accepts becomes the default and is saved to
                        // the model. If none matches, SelectedBank stays null and the user picks
                        // a bank from the list.
                        BankEntity defaultBank = RegisterDetailModel.Current.MyBankList.Bank.FirstOrDefault(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
                        SelectedBank = defaultBank;
                        RegisterDetailModel.Current.CreditCardPage4.BankReceive = SelectedBank;
                    }
                    // The account-number length follows the chosen bank's code, or a null code
                    // when no bank is chosen.
                    SetMaxLengthAccountNumber(SelectedBank?.BankCode);
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                }
                EntryLoanAccountReciveNumber.Text = RegisterDetailModel.Current.CreditCardPage4.AccountNo;
                // Unlike SetRegisterModel, this recomputes PromotionEntity whatever repayment
                // method is chosen.
                RegisterDetailModel.Current.CreditCardPage4.PromotionEntity = RegisterDetailModel.GetPromotionOfCashRe(RegisterDetailModel.Current.PromotionZENVAROList, RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToInt(EntryLoanCashLimitNeed.Text));
                UpdateDialog();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Selects minimum payment: ticks the upper option, updates both model flags, and hides the
        /// monthly-installment section.
        /// </summary>
        async void LabelUpper0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgtick);
                imgNo0 = ImageSource.FromResource(PathImgOvel);
                RegisterDetailModel.Current.CreditCardPage4.MinimumPay = true;
                RegisterDetailModel.Current.CreditCardPage4.MonthyPay = false;
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];

                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                MonthyDialogSet.IsVisible = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Selects monthly payment and shows the installment section. The period list is reloaded
        /// only for a real tap with a non-null sender, because SetLayoutInitial loads it itself.
        /// </summary>
        async void LabelLower0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgtick);
                RegisterDetailModel.Current.CreditCardPage4.MinimumPay = false;
                RegisterDetailModel.Current.CreditCardPage4.MonthyPay = true;
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];

                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                MonthyDialogSet.IsVisible = true;
                if (sender != null)
                {
                    LoadInstallmentPeriodNumberList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Leaves the page through NavigationUtils; nothing is written to the model here.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
        #endregion
    }
}
