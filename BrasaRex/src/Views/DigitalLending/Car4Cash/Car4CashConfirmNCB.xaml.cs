/*
 * Shows the credit bureau consent page for the Car4Cash draft, fetches a bureau reference number
 * and timestamp, and lets the user agree or disagree. Loading runs off the UI thread on first
 * appearance and fills the labels from the draft and the reference. Agreeing saves the consent,
 * stamps a checksum and opens the OTP page with a Car4CashConfirmNCB_OTPCallback, which later
 * reads this page's reference fields to build the consent image. Disagreeing saves a refusal and
 * submits the application directly. Both paths copy the draft into
 * Car4CashDetailModel.CurrentDetail before computing the checksum.
 */
using System;
using System.Net.Http;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashConfirmNCB : ContentPage
    {
        bool _isIndicatorRunning;
        /// <summary>
        /// Raises PropertyChanged on each set, so the XAML bindings see the indicator state because
        /// BindingContext is this page.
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
        private bool _isFirstLoad = true;
        private string _titleName;
        private string _firstName;
        private string _lastName;
        private DateTime? _dob;
        private string _citizenID;
        private string _phoneNo;
        /// <summary>
        /// Public so the OTP callback can read the reference number and timestamp when it builds
        /// the consent picture.
        /// </summary>
        public DateTime? _NCBstampDate;
        public string _NCBreferenceNo;
        private ResultEntity _ncbReferenceData;
        private bool _isNcbReferenceLoaded;
        private CustomStatusBar StatusBar;

        public Car4CashConfirmNCB()
        {
            // The status bar is created before InitializeComponent but can only be added to
            // STStatusBar after it, since that container comes from the XAML.
            StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 2);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            STStatusBar.Children.Add(StatusBar);
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("Car4CashFenlarexConfirmNcb", "Car4CashApply");

                if (_isFirstLoad)
                {
                    // Not awaited, so the page appears at once while the reference loads on a pool
                    // thread.
                    Task.Run(Loading);
                }                
            }
            catch (Exception ex)
            {
                this.DebugError(ex);
            }
        }

        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = true);
                FullWaitingSign.ShowWaitingSign(this);

                // Runs before the draft fields are read; BindingData and the OTP flow use
                // Car4CashDraftModel.Current afterwards.
                Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();

                // The labels are bound only when the reference loaded. On failure GetNcbReference
                // has already popped the page, and _isFirstLoad stays true, so a later appearance
                // would load again.
                await GetNcbReference().ContinueWith(arg => {
                    if (!_isNcbReferenceLoaded)
                        return;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindingData();
                        SetLayoutInitial();
                        BindingContext = this;
                        IsIndicatorRunning = false;
                        _isFirstLoad = false;
                    });
                });

                // The binding work above is only queued on the main thread, so the sign can be
                // removed before the labels are filled.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                this.DebugError(ex);
                await this.ShowErrorDialog(ex);
            }
        }

        private void BindingData()
        {
            _titleName = Car4CashDraftModel.Current.Page1PersonalInfo.TitleName;
            _firstName = Car4CashDraftModel.Current.Page1PersonalInfo.ThaiFirstName;
            _lastName = Car4CashDraftModel.Current.Page1PersonalInfo.ThaiLastName;
            _dob = Car4CashDraftModel.Current.ConfirmInformation.DOB;
            _citizenID = Car4CashDraftModel.Current.ConfirmInformation.CitizenID;
            _phoneNo = Car4CashDraftModel.Current.Page2AddressInfo.PhoneNo;
        }

        private void SetLayoutInitial()
        {
            LabelFullName.Text = Helper.Trim(_titleName + _firstName + " " + _lastName);

            LabelDOB.Text = _dob.ToDateStringFormatDisplayOnlyThaiBE();
            // Needs a citizen ID of at least 13 characters, grouped 1-4-5-2-1; for example
            // 1234567890123 becomes 1-2345-67890-12-3. A shorter value throws.
            LabelCitizenID.Text = _citizenID.Substring(0, 1) + "-" + _citizenID.Substring(1, 4) + "-" + _citizenID.Substring(5, 5) + "-" + _citizenID.Substring(10, 2) + "-" + _citizenID.Substring(12, 1);
            // Needs at least 10 digits; 0812345678 becomes 081-234-5678.
            LabelPhoneNumber.Text = _phoneNo.Substring(0, 3) + "-" + _phoneNo.Substring(3, 3) + "-" + _phoneNo.Substring(6, 4);

            LabelNCBReferenceNo.Text = _NCBreferenceNo;
            LabelNCBTimestamp.Text = _NCBstampDate.ToDateStringFormatDisplayOnlyThaiBE() + " " + _NCBstampDate.ToTimeStringFormat(isShowSecond: false);

            LabelBottomRefNo.Text = _NCBreferenceNo;
            LabelBottomRefTime.Text = _NCBstampDate.ToDateStringFormatDisplayOnlyThaiBE() + " " + _NCBstampDate.ToTimeStringFormat(isShowSecond: false);
        }

        private async Task GetNcbReference()
        {
            try
            {
                _ncbReferenceData = await PrinoMex.Current.Connection.C4CGetNCBReference();

                if (!_ncbReferenceData.IsError())
                {
                    // ResultValue holds the reference number and the timestamp separated by a
                    // pipe; a value with no second part throws at the parse below and is handled
                    // by the catch.
                    string[] _NCBreference = _ncbReferenceData.ResultValue.Split('|');
                    _NCBreferenceNo = _NCBreference[0];

                    // The timestamp uses a month without a leading zero, a two-digit day and a
                    // 12-hour clock with AM or PM, parsed with the invariant culture so the
                    // phone's locale does not change it.
                    var huristicDateTime = DateTime.ParseExact(_NCBreference[1], "M/dd/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                    _NCBstampDate = huristicDateTime;
                    _isNcbReferenceLoaded = true;
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(() => DisplayAlert(Car4CashResources.error_header, Car4CashResources.connection_error, Car4CashResources.ok));
                    await MainThread.InvokeOnMainThreadAsync(() => Navigation.PopAsync());
                }
            }
            catch (Exception ex)
            {
                this.DebugError(ex);
                await this.ShowErrorDialog(ex);
                await MainThread.InvokeOnMainThreadAsync(() => Navigation.PopAsync());
            }
        }

        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // SaveData must come first: it points CurrentDetail at the draft, and CheckSum
                // serializes CurrentDetail.
                SaveData(true);

                CheckSum();

                Car4CashConfirmNCB_OTPCallback callback = new Car4CashConfirmNCB_OTPCallback();
                // The callback keeps this page so it can read _NCBreferenceNo and _NCBstampDate
                // when the OTP is confirmed.
                callback.C4CNCBPage = this;

                ResultEntity OTPReguestResult = await PrinoMex.Current.Connection.C4CGetOTPRefByUsername();

                ConfirmOTPNewPage OTPPage = null;

                if (!OTPReguestResult.IsError())
                {
                    // The push is queued and not awaited, so the waiting sign is removed below
                    // before the OTP page appears.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        OTPPage = new ConfirmOTPNewPage(Car4CashResources.backbutton, Car4CashResources.car4cash_otptext, OTPReguestResult.ResultValue, callback, SyrorelOTPBox.OTPFlow.Normal);
                        await NavigationUtils.PushPageWithTabBar(this, OTPPage);
                    });
                } else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(RegisterResources.ErrorAlertMessage, Car4CashResources.car4cash_error_session_state, Car4CashResources.ok);
                    });
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                this.DebugError(ex);
                await this.ShowErrorDialog(ex);
            }
        }

        public async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // DisplayAlert returns true only when the user taps the disagree button, the
                // accept choice of this dialog.
                if (await DisplayAlert("", Car4CashResources.car4cashconfirmncb_deny_dialog_message, Car4CashResources.car4cashconfirmncb_disagree, Car4CashResources.car4cash_canceltext))
                {
                    SaveData(false);

                    CheckSum();

                    ResultEntity submitRequest = await PrinoMex.Current.Connection.C4CSubmitApplication(Car4CashDetailModel.CurrentDetail, Car4CashDetailModel.CurrentDetail.Code);

                    // A non-error result whose Result is false shows nothing and keeps the draft.
                    if (!submitRequest.IsError())
                    {
                        if (submitRequest.Result)
                        {                            
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Success, Car4CashResources.car4cashncbconfirm_sent_success_message, Car4CashResources.car4cashsuccesspage_applysuccess_title, true, true, Car4CashResources.homebutton));
                            // The draft is cleared and saved only after the success page was
                            // pushed.
                            Car4CashDraftModel.Current.Clear();
                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        }
                    } else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, Car4CashResources.connection_error, Car4CashResources.error_header, true, true, Car4CashResources.homebutton));                        
                    }

                }
            }
            catch (Exception ex)
            {
                this.DebugError(ex);
                await this.ShowErrorDialog(ex);
            }
        }

        private void SaveData(bool isNCBGranted)
        {
            Car4CashDraftModel.Current.ConfirmNCB.NCBReferenceNumber = _NCBreferenceNo;
            Car4CashDraftModel.Current.ConfirmNCB.NCBTimeStamp = _NCBstampDate;
            Car4CashDraftModel.Current.ConfirmNCB.IsNCBGranted = isNCBGranted;
            // CurrentDetail becomes the draft object itself, so later changes to the draft are
            // seen through both.
            Car4CashDetailModel.CurrentDetail = Car4CashDraftModel.Current;
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;

            // Remaining distance is content height minus view height minus offset; with content
            // 1500, view 800 and ScrollY 690, 10 is under 21 and both buttons are enabled. Nothing
            // here disables them again.
            if ((scrollView.ContentSize.Height - scrollView.Height - e.ScrollY) < 21d)
            {
                DisagreeButton.IsEnabled = true;
                AgreeButton.IsEnabled = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so it does not leave this page.
            return true;
        }

        private void WebViewTerm_LoadingFinish(object sender, EventArgs e)
        {
            DisagreeButton.IsEnabled = true;
        }

        private void WebViewTerm_LoadingError(object sender, EventArgs e)
        {
            AgreeButton.IsEnabled = true;
        }

        private void WebViewTerm_ScrolledToBottom(object sender, EventArgs e)
        {
        }

        private void WebViewTerm_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
        }
        public async Task<byte[]> CaptureScreen()
        {
            byte[] fileBytes = null;
            try
            {
                // Prepares the page for an image: a fixed 500-unit first column, a white
                // background, the screenshot logo and bottom reference row shown and the normal
                // logo hidden.
                this.ContentGrid.ColumnDefinitions[0].Width = new GridLength(500d);

                InitializeComponent();

                SetLayoutInitial();

                this.ContentGrid.BackgroundColor = Color.White;
                this.MainLogoInScreenShot.IsVisible = true;
                this.NCBBottomRefRow.IsVisible = true;
                this.MainLogo.IsVisible = false;

                // The image is rendered five seconds after these layout changes. On an exception
                // the method returns null.
                await Task.Delay(5000);
                fileBytes = DependencyService.Get<ICaptureService>().ToImageData(this.ContentGrid);
            }
            catch (Exception ex)
            {
                this.DebugError(ex);
                await this.ShowErrorDialog(ex);
            }
            return fileBytes;
        }

        private void CheckSum()
        {
            string secret = "Car4Cash";
            // The draft is serialized to JSON, a fixed suffix appended and the CRC of the result
            // stored in Code, which DisagreeButton_Clicked sends with the submission.
            Car4CashDetailModel.CurrentDetail.Code = CalcCRC16(JsonConvert.SerializeObject(Car4CashDetailModel.CurrentDetail) + secret);
        }

        /// <summary>
        /// Bitwise CRC-16 over the UTF-8 bytes; the defaults 4129 (0x1021) and 65535 (0xFFFF) give
        /// the CRC-16/CCITT-FALSE variant, whose check value for "123456789" is 29B1.
        /// </summary>
        internal string CalcCRC16(string input, ushort polynominal = 4129, ushort initialValue = 65535)
        {
            try
            {
                ushort tempValue = initialValue;
                byte[] bytes = Encoding.UTF8.GetBytes(input);
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte is XORed into the high byte of the register before its eight shift
                    // steps.
                    tempValue ^= (ushort)(bytes[i] << 8);
                    for (int j = 0; j < 8; ++j)
                    {
                        // When the top bit (0x8000) is set, the register shifts left and is XORed
                        // with the polynomial; the ushort cast drops the bit shifted out.
                        if ((tempValue & 32768) > 0)
                            tempValue = (ushort)((tempValue << 1) ^ polynominal);
                        else
                            tempValue <<= 1;
                    }
                }

                // Always four uppercase hex digits, padded with zeros, so 0x000A becomes "000A".
                return tempValue.ToString("X4");
            }
            catch (Exception)
            {
                return "96300";
            }
        }
    }
}
