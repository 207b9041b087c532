/*
 * Shows the Car4Cash applicant a read-only summary of the loan application and, on confirm,
 * records that summary on the current draft and saves it to the server. On first appearance,
 * Loading runs on a background task and posts its UI work to the main thread: it reloads the
 * stored draft list, BindingData resolves each value, and SetLayoutInitial writes it into the
 * labels. Each value comes from the saved draft's confirm section when it has one, otherwise from
 * the answers held on Car4CashDraftModel.Current. ConfirmButton_Clicked copies the resolved fields
 * back through SaveData before the save call, then navigates depending on whether the save
 * succeeded.
 */
namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    using System;
    using System.Threading.Tasks;
    using BrasaRex.Services;
    using BrasaRex.Views.Custom;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using BrasaRex.Resources;
    using BrasaRex.DTO;
    using BrasaRex.SAL;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashConfirmInformation : ContentPage

    {
        /// <summary>
        /// Backing field for IsIndicatorRunning; the setter raises PropertyChanged so bound XAML
        /// indicators update.
        /// </summary>
        bool _isIndicatorRunning = false;
        CustomStatusBar StatusBar;

        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// The resource text stores line breaks as a literal backslash-n pair, which is turned into
        /// the platform newline for display.
        /// </summary>
        public string InterestRateAcceptText => Car4CashResources.car4cashconfirminformation_interest_rate_accept_text.Replace("\\n", Environment.NewLine);
        public bool IsCheckBox1 { get; set; }
        public Car4CashDraftModel Model { get; set; }

        public Car4CashConfirmInformation()
        {
            try
            {
                // Built before InitializeComponent but only added to the STStatusBar container
                // after it, since that container exists only once the XAML is loaded.
                StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 3, false);

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding to itself lets the XAML read IsIndicatorRunning and
                // InterestRateAcceptText from this page.
                BindingContext = this;

                STStatusBar.Children.Add(StatusBar);
                UpdateCheckBoxImage(BtnCheckBox1, IsCheckBox1);
                // IsCheckBox1 starts false, so the confirm button begins disabled; OnScrolled can
                // enable it later.
                CheckEnabledButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Cleared inside Loading's main-thread block, so coming back from the terms modal does not
        /// reload the page or overwrite the values already shown.
        /// </summary>
        bool _isFirstLoad = true;
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("Car4CashFenlarexConfirmInformation", "Car4CashApply");

                if (_isFirstLoad)
                {
                    // Loading runs off the UI thread; anything that touches controls inside it is
                    // marshalled back with BeginInvokeOnMainThread.
                    Task.Run(Loading);
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Composite format with group separators and no decimals, e.g. 150000 becomes "150,000"
        /// (separator depends on the current culture).
        /// </summary>
        const string _numberFormat = "{0:n0}";
        string _titleName;
        string _firstName;
        string _lastName;
        DateTime? _custDOB;
        string _custCitizenID;
        /// <summary>
        /// Fields that follow hold the values resolved by BindingData; SetLayoutInitial displays
        /// them and SaveData writes them back to the draft.
        /// </summary>
        string _custFullAddress;

        string _custTotalIncome;
        string _requestAmount;
        string _repaymentDualation;
        string _repaymentAmountPerMonth;
        string _interestRate;
        string _accNoToRecieve;
        BankEntity _bankToRecieve;

        private async Task Loading()
        {
            try
            {   
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // DraftData must be refreshed before BindingData, which reads its ConfirmNCB
                    // and ConfirmInformation sections first.
                    Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                    BindingData();
                    SetLayoutInitial();
                    // Reassigning BindingContext makes the bindings re-read the page's properties
                    // after the data has been filled in.
                    BindingContext = this;
                    IsIndicatorRunning = false;
                    _isFirstLoad = false;
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // The waiting sign is removed here too, so a failure does not leave it covering
                // the page before the error dialog.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Each field takes the saved draft value when it is non-empty (or, for the date and bank,
        /// non-null), and otherwise falls back to Current: the personal-info page, the selected
        /// account, the income page or the car price calculation.
        /// </summary>
        private void BindingData()
        {
            try
            {
                _titleName = Car4CashDraftModel.DraftData.ConfirmNCB.TitleName.IsNullOrEmpty() ? Car4CashDraftModel.Current.Page1PersonalInfo.TitleName : Car4CashDraftModel.DraftData.ConfirmNCB.TitleName;
                _firstName = Car4CashDraftModel.DraftData.ConfirmNCB.FirstName.IsNullOrEmpty() ? Car4CashDraftModel.Current.Page1PersonalInfo.ThaiFirstName : Car4CashDraftModel.DraftData.ConfirmNCB.FirstName;
                _lastName = Car4CashDraftModel.DraftData.ConfirmNCB.LastName.IsNullOrEmpty() ? Car4CashDraftModel.Current.Page1PersonalInfo.ThaiLastName : Car4CashDraftModel.DraftData.ConfirmNCB.LastName;
                _custDOB = Car4CashDraftModel.DraftData.ConfirmInformation.DOB.HasValue ? Car4CashDraftModel.DraftData.ConfirmInformation.DOB : Car4CashDraftModel.Current.Page1PersonalInfo.DateOfBirth;
                _custCitizenID = Car4CashDraftModel.DraftData.ConfirmInformation.CitizenID.IsNullOrEmpty() ? Car4CashDraftModel.Current.Page1PersonalInfo.CitizenID : Car4CashDraftModel.DraftData.Page1PersonalInfo.CitizenID;
                _accNoToRecieve = Car4CashDraftModel.DraftData.ConfirmInformation.AccNoToRecieve.IsNullOrEmpty() ? Car4CashDraftModel.Current.Page5SelectAccount.BankAccountNo : Car4CashDraftModel.DraftData.ConfirmInformation.AccNoToRecieve;
                _repaymentDualation = Car4CashDraftModel.DraftData.ConfirmInformation.RepaymentDulation.IsNullOrEmpty() ? Car4CashDraftModel.Current.CalculateCarPriceResult.Term : Car4CashDraftModel.DraftData.ConfirmInformation.RepaymentDulation;
                // Fallback numeric values are formatted with _numberFormat here, so the stored
                // strings are already display-ready, e.g. "150,000".
                _custTotalIncome = Car4CashDraftModel.DraftData.ConfirmInformation.TotalIncome.IsNullOrEmpty() ? string.Format(_numberFormat, Car4CashDraftModel.Current.Page3IncomeInfo.TotalIncome) : Car4CashDraftModel.DraftData.ConfirmInformation.TotalIncome;
                _requestAmount = Car4CashDraftModel.DraftData.ConfirmInformation.RequestAmount.IsNullOrEmpty() ? string.Format(_numberFormat, Car4CashDraftModel.Current.CalculateCarPriceResult.CarRequestAmount) : Car4CashDraftModel.DraftData.ConfirmInformation.RequestAmount;
                _repaymentAmountPerMonth = Car4CashDraftModel.DraftData.ConfirmInformation.RepaymentAmountPerMonth.IsNullOrEmpty() ? string.Format(_numberFormat, Car4CashDraftModel.Current.CalculateCarPriceResult.Installment) : Car4CashDraftModel.DraftData.ConfirmInformation.RepaymentAmountPerMonth;
                // The "0.#####" format drops trailing zeros and keeps up to five decimals: 2
                // becomes "2", 1.25 becomes "1.25".
                _interestRate = Car4CashDraftModel.DraftData.ConfirmInformation.InterestRate.IsNullOrEmpty() ? Car4CashDraftModel.Current.CalculateCarPriceResult.InterestRate.ToString("0.#####") : Car4CashDraftModel.DraftData.ConfirmInformation.InterestRate;
                _bankToRecieve = Car4CashDraftModel.DraftData.ConfirmInformation.BankOfAccToReviece != null ? Car4CashDraftModel.DraftData.ConfirmInformation.BankOfAccToReviece : Car4CashDraftModel.Current.Page5SelectAccount.BankReceive;

                // When the draft holds no full address, one is built from the registered-address
                // parts, each preceded by its resource label, ending with the zip code.
                if (Car4CashDraftModel.DraftData.ConfirmInformation.FullAddress.IsNullOrEmpty())
                {
                    var zipCode = Car4CashDraftModel.Current.Page2AddressInfo.RegisterZipCode;
                    var province = Car4CashDraftModel.Current.Page2AddressInfo.RegisterProvince;
                    var district = Car4CashDraftModel.Current.Page2AddressInfo.RegisterDistrict;
                    var subDistrict = Car4CashDraftModel.Current.Page2AddressInfo.RegisterSubDistrict;
                    var regisAddress = Car4CashDraftModel.Current.Page2AddressInfo.RegisterAddress;
                    _custFullAddress = regisAddress + " " + Car4CashResources.car4cashdroplead_subdistrict_text + " " + subDistrict + " " + Car4CashResources.car4cashdroplead_district_text + " " + district + " " + Car4CashResources.car4cashdroplead_province_text + " " + province + " " + zipCode;
                }
                else
                {
                    _custFullAddress = Car4CashDraftModel.DraftData.ConfirmInformation.FullAddress;
                }

            }
            catch (Exception ex)
            {
                // An exception here is only logged, so any fields assigned before the failure keep
                // their values and the rest stay at their previous state.
                Helper.DebugError(this, ex);
            }
        }

        private void SetLayoutInitial()
        {
            // Helper.Trim is applied to the joined name, so empty parts do not leave stray outer
            // spaces.
            LabelFullName.Text = Helper.Trim(_titleName + " " + _firstName + " " + _lastName);
            LabelDOB.Text = _custDOB.ToDateStringFullFormatDisplayOnlyThaiBE();
            // Splits the citizen ID into groups of 1-4-5-2-1 characters, e.g. "1234567890123"
            // becomes "1-2345-67890-12-3"; the ID needs at least 13 characters or Substring
            // throws.
            LabelCitizanID.Text = _custCitizenID.Substring(0, 1) + "-" + _custCitizenID.Substring(1, 4) + "-" + _custCitizenID.Substring(5, 5) + "-" + _custCitizenID.Substring(10, 2) + "-" + _custCitizenID.Substring(12, 1);
            LabelFullAddress.Text = _custFullAddress;
            LabelTotalIncome.Text = _custTotalIncome;
            LabelRequestAmount.Text = _requestAmount;
            // Appends a fixed Thai unit suffix after the term value.
            LabelRepaymentDulation.Text = string.Format("{0} เดือน", _repaymentDualation);
            LabelRepaymentAmountPerMonth.Text = _repaymentAmountPerMonth;
            LabelInterestRate.Text = string.Format("{0}%", _interestRate);
            // A blank or whitespace-only account number is shown as "-" rather than formatted.
            LabelAccountNumberToRecieve.Text = _accNoToRecieve.IsNullOrEmptyOrWhiteSpace() ? "-" : Helper.GetDisplayAccountNo(_accNoToRecieve);
            LabelBankToRecieveName.Text = _bankToRecieve.BankNameTH;
            ImageBankToRecieveLogo.Source = _bankToRecieve.CircleImageSource;
            // PaymentMethod is a nullable bool read with .Value: true selects the by-myself
            // bank-account text, false the NCB payment-method text.
            LabelReplaymentMethod.Text = Car4CashDraftModel.Current.Page5SelectAccount.PaymentMethod.Value ? Car4CashResources.car4cashpersonalinfopage5_bankaccount_bymyself_radio : Car4CashResources.car4cashncb_payment_method;
        }

        private void UpdateCheckBoxImage(Image checkBoxImage, bool isCheck)
        {
            checkBoxImage.Source = isCheck ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
        }

        /// <summary>
        /// Toggling also updates the shared Car4CashCrossSellModel singleton, so the cross-sell
        /// choice is visible outside this page.
        /// </summary>
        private void OnCheckBoxClicked1(object sender, EventArgs e)
        {
            IsCheckBox1 = !IsCheckBox1;
            Car4CashCrossSellModel.Instance.IsCrossSell = IsCheckBox1;
            UpdateCheckBoxImage(BtnCheckBox1, IsCheckBox1);
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            // Check if user has scrolled to the bottom of the last view and enable the button
            var scrollView = sender as ScrollView;
            // Remaining scroll distance is content height minus viewport height minus offset; with
            // content 1200, viewport 800 and ScrollY 385 it is 15, under 21, so the button is
            // enabled.
            if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
            {
                ConfirmButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Sets the button state from IsCheckBox1 alone.
        /// </summary>
        private void CheckEnabledButton()
        {
            if (IsCheckBox1)
            {
                ConfirmButton.IsEnabled = true;
            }
            else
            {
                ConfirmButton.IsEnabled = false;
            }
        }

        private async void OnTermClick(object sender, EventArgs e)
        {
            try
            {
                var newPage = new Car4CashTermAndCon(Car4CashTermAndCon.TermAndCon.Car4CashConfirmInformation_termCon);
                // Shown as a modal, so returning from it triggers OnAppearing again, where
                // _isFirstLoad stops a reload.
                await Navigation.PushModalAsync(newPage);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so the page stays open.
            return true;
        }

        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Runs synchronously before the background task, so ConfirmInformation on Current
            // already holds the displayed values when the save starts.
            SaveData();
            Task.Run(async () =>
            {
                // Records this step as the draft's latest save point together with a timestamp
                // before the server save is requested.
                Car4CashDraftModel.Current.LatestSavePoint = 9;
                Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                var res = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The local draft list is stored whether or not the server save reported
                        // an error.
                        Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        if (!res.IsError())
                        {
                            // On success the user sees an attention alert, then moves on to the
                            // NCB confirmation page; on error the success page is opened in
                            // Unsuccess mode.
                            await DisplayAlert(Car4CashResources.txt_attention, Car4CashResources.text_ncb_warning, Car4CashResources.ok);
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashNewConfirmNCBPage());
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess));
                        }
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                finally
                {
                }
            });

        }

        /// <summary>
        /// Copies every resolved field into Current.ConfirmInformation, the same section
        /// BindingData prefers next time, so a reopened draft shows these values first.
        /// </summary>
        private void SaveData()
        {
            Car4CashDraftModel.Current.ConfirmInformation.TitleName          = _titleName;
            Car4CashDraftModel.Current.ConfirmInformation.FirstName          = _firstName;
            Car4CashDraftModel.Current.ConfirmInformation.LastName           = _lastName;
            Car4CashDraftModel.Current.ConfirmInformation.DOB                = _custDOB;
            Car4CashDraftModel.Current.ConfirmInformation.CitizenID          = _custCitizenID;
            Car4CashDraftModel.Current.ConfirmInformation.FullAddress        = _custFullAddress;
            Car4CashDraftModel.Current.ConfirmInformation.TotalIncome        = _custTotalIncome;
            Car4CashDraftModel.Current.ConfirmInformation.RequestAmount      = _requestAmount;
            Car4CashDraftModel.Current.ConfirmInformation.RepaymentDulation  = _repaymentDualation;
            Car4CashDraftModel.Current.ConfirmInformation.RepaymentAmountPerMonth = _repaymentAmountPerMonth;
            Car4CashDraftModel.Current.ConfirmInformation.InterestRate       = _interestRate;
            Car4CashDraftModel.Current.ConfirmInformation.BankOfAccToReviece = _bankToRecieve;
            Car4CashDraftModel.Current.ConfirmInformation.AccNoToRecieve     = _accNoToRecieve;
        }
    }
}
