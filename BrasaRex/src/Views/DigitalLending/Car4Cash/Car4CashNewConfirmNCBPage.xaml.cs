/*
 * Shows the applicant's details and a newly fetched NCB reference for the Car4Cash flow, and
 * records whether the user consents. On first appearance, Loading reads the draft list and
 * GetNcbReference fetches a reference and timestamp from the server. BindingData then fills the
 * bindable properties from Car4CashDraftModel.Current, and the page is its own BindingContext.
 * Both buttons stay disabled until OnScrolled sees the user near the bottom of the terms. Either
 * choice calls SaveData and then CheckSum, which stamps a CRC-16 code over the serialized detail.
 * Disagree submits the application directly, while agree requests an OTP reference and opens the
 * OTP page.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Car4CashNewConfirmNCBPage : ContentPage
    {
        /// <summary>
        /// Built before InitializeComponent from the current draft's status text and added to
        /// STStatusBar once the layout exists.
        /// </summary>
        private CustomStatusBar StatusBar;
        /// <summary>
        /// Parsed timestamp of the NCB reference; it stays null until GetNcbReference parses a
        /// response, and SaveData copies it into the draft whatever its state.
        /// </summary>
        private DateTime? _NCBstampDate;
        /// <summary>
        /// Raw response of C4CGetNCBReference; its ResultValue carries the reference and the
        /// timestamp separated by '|'.
        /// </summary>
        private ResultEntity _ncbReferenceData;

        bool _isIndicatorRunning = false;
        /// <summary>
        /// Raises PropertyChanged because the page is its own BindingContext, so XAML bindings
        /// follow the flag; Loading changes it only on the main thread.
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

        #region Property
        private string transectionChannels;
        /// <summary>
        /// Like the other bindable properties in this region, it raises PropertyChanged on every
        /// set, even for an unchanged value; BindingData and GetNcbReference fill them on the main
        /// thread.
        /// </summary>
        public string TransectionChannels
        {
            get => transectionChannels;
            set
            {
                transectionChannels = value;
                OnPropertyChanged(nameof(TransectionChannels));
            }
        }

        private string transectionDate;
        public string TransectionDate
        {
            get => transectionDate;
            set
            {
                transectionDate = value;
                OnPropertyChanged(nameof(TransectionDate));
            }
        }

        private string transectionTime;
        public string TransectionTime
        {
            get => transectionTime;
            set
            {
                transectionTime = value;
                OnPropertyChanged(nameof(TransectionTime));
            }
        }

        private string referenceNoNCB;
        public string ReferenceNoNCB
        {
            get => referenceNoNCB;
            set
            {
                referenceNoNCB = value;
                OnPropertyChanged(nameof(ReferenceNoNCB));
            }
        }

        private string loanType;
        public string LoanType
        {
            get => loanType;
            set
            {
                loanType = value;
                OnPropertyChanged(nameof(LoanType));
            }
        }

        private string email;
        public string Email
        {
            get => email;
            set
            {
                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private string mobileNumber;
        public string MobileNumber
        {
            get => mobileNumber;
            set
            {
                mobileNumber = value;
                OnPropertyChanged(nameof(MobileNumber));
            }
        }

        private string fullName;
        public string FullName
        {
            get => fullName; set
            {
                fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        private string citizenID;
        public string CitizenID
        {
            get => citizenID;
            set
            {
                citizenID = value;
                OnPropertyChanged(nameof(CitizenID));
            }
        }

        private string dob;
        public string DOB
        {
            get => dob; set
            {
                dob = value;
                OnPropertyChanged(nameof(DOB));
            }
        }

        #endregion

        /// <summary>
        /// Default terms text from resources; the constructor copies these into the labels once, so
        /// later sets through TextBeforeBold or TextBold change only these fields.
        /// </summary>
        private string _TermTextNormal = Car4CashResources.car4cashncb_contentremark;
        private string _TermTextBold = Car4CashResources.car4cashncb_remark;

        public string TextBeforeBold
        {
            get => _TermTextNormal;
            set
            {
                // Null or empty values are ignored, so the resource default is kept.
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextNormal = value;
                }
            }
        }

        public string TextBold
        {
            get => _TermTextBold;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextBold = value;
                }
            }
        }
        /// <summary>
        /// Cleared only at the end of the first load, so later appearances, such as returning from
        /// a pushed page, do not fetch a new reference.
        /// </summary>
        private bool _isFirstLoad = true;

        public Car4CashNewConfirmNCBPage()
        {
            StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 3);
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to itself lets the properties above feed the XAML.
            BindingContext = this;

            STStatusBar.Children.Add(StatusBar);

            #region LayoutInitial
            // Font scale comes from the screen width: 414 or wider gives 1.04, 375 to 413 gives
            // 1.0, and narrower gives 0.9. For example, width 390 with EnlargeFont gives 1.0 × 1.1
            // = 1.1, so the term labels use 17 × 1.1 = 18.7.
            double ScreenSize = DeviceInfo.Current.ScreenWidth;
            double fontRatio;
            if (ScreenSize >= 414)
            {
                fontRatio = 1.04;
            }
            else if (ScreenSize >= 375)
            {
                fontRatio = 1.0;
            }
            else
            {
                fontRatio = .9;
            }

            if (PrinoMex.Current.EnlargeFont)
            {
                fontRatio = fontRatio * 1.1;
            }
            // iOS takes the font family name directly, while the other branch uses the
            // "file#family" form for bundled font files.
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;
                TermTextNormal.FontSize = 17 * fontRatio;
                TermTextNormal.FontFamily = "DalviroCondensed";
                TermTextBold.FontSize = 17 * fontRatio;
                TermTextBold.FontFamily = "DalviroCondensedBold";
            }
            else
            {
                TermIOS.IsVisible = true;
                TermAndriod.IsVisible = false;
                TermTextNormal.FontSize = 17 * fontRatio;
                TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                TermTextBold.FontSize = 17 * fontRatio;
                TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
            }
            TermTextNormal.Text = _TermTextNormal;
            TermTextBold.Text = _TermTextBold;

            // TermAndriod gets the bold and normal text joined into one string, with the bold part
            // first.
            TermAndriod.Text = $"{_TermTextBold} {_TermTextNormal}";
            #endregion
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("Car4CashFenlarexConfirmNcb", "Car4CashApply");
                if (_isFirstLoad)
                {
                    // Loading runs on a thread-pool task, which is why it dispatches every UI
                    // change back to the main thread.
                    Task.Run(() => Loading());
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                FullWaitingSign.ShowWaitingSign(this);

                // Refreshes the static draft list from storage before the reference request.
                Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();

                // The continuation runs once GetNcbReference completes, which it always does
                // because that method catches its own exceptions; binding and clearing the
                // indicator are queued on the main thread.
                await GetNcbReference().ContinueWith((task) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindingData();

                        SetLayoutInitial();
                        BindingContext = this;
                        IsIndicatorRunning = false;
                        _isFirstLoad = false;
                    });
                });

                // GetNcbReference already removes the waiting sign in its finally, so this second
                // removal covers the path through Loading.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void BindingData()
        {
            // The title and first name are joined with no separator, and the last name follows
            // after one space.
            FullName = Helper.Trim(Car4CashDraftModel.Current.Page1PersonalInfo.TitleName + Car4CashDraftModel.Current.Page1PersonalInfo.ThaiFirstName + " " + Car4CashDraftModel.Current.Page1PersonalInfo.ThaiLastName);

            CitizenID = Car4CashDraftModel.Current.ConfirmInformation.CitizenID;
            DOB = Car4CashDraftModel.Current.ConfirmInformation.DOB.ToDateStringFormatDisplayOnlyThaiBE();
            MobileNumber = Car4CashDraftModel.Current.Page2AddressInfo.PhoneNo;
            // Email, loan type and channel show fixed resource text, not draft values.
            Email = Car4CashResources.car4cashconfirmncb_dash;
            LoanType = Car4CashResources.car4cashconfirmncb_loantype_data;
            TransectionChannels = Car4CashResources.car4cashncb_channelkma;
        }

        private void SetLayoutInitial()
        {
        }

        #region Event

        /// <summary>
        /// Enables both buttons once the remaining scroll distance is under 21. For example,
        /// content 1500 high in a 700 viewport at ScrollY 790 leaves 10, so both buttons are
        /// enabled; nothing here disables them again.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;
            if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
            {
                DisagreeButton.IsEnabled = true;
                AgreeButton.IsEnabled = true;
            }
        }

        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // DisplayAlert returns true for the accept text; cancel skips the submission and
                // only shows and removes the waiting sign.
                var resultConfirm = await DisplayAlert(Car4CashResources.car4cashncb_disagree_alert_title, Car4CashResources.car4cashncb_disagree_alert_message, Car4CashResources.car4cash_accepttext, Car4CashResources.car4cash_canceltext);
                FullWaitingSign.ShowWaitingSign(this);
                if (resultConfirm)
                {
                    // SaveData must run before CheckSum because the code is calculated over the
                    // serialized detail, including the NCB decision; any change to the detail
                    // after CheckSum would leave Code out of step with the submitted data.
                    SaveData(false);

                    CheckSum();

                    // Submits the detail together with the Code just calculated.
                    var result = await PrinoMex.Current.Connection.C4CSubmitApplication(Car4CashDetailModel.CurrentDetail, Car4CashDetailModel.CurrentDetail.Code);
                    if (!result.IsError())
                    {
                        // A true result means success: the success page is pushed first, then the
                        // draft is cleared, saved back and its file deleted, so the flow cannot be
                        // resumed from a draft.
                        if (result.Result)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Success
                                , Car4CashResources.car4cashsuccesspage_droplead_text
                                , Car4CashResources.car4cashsuccesspage_droplead_title
                                , false
                                , true
                                , Car4CashResources.homebutton
                                , false));

                            Car4CashDraftModel.Current.Clear();
                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                            Car4CashDraftHelper.DeleteDraftFile();
                        }
                        else
                        {
                            // A false result and an error result branch the same way:
                            // IsUnsuccessPage selects the red error page, and otherwise an error
                            // dialog is shown.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, result.ErrorMessage, Car4CashResources.car4cashsuccesspage_systemerror_title, true, true, Car4CashResources.homebutton));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                    }
                    else
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, result.ErrorMessage, Car4CashResources.car4cashsuccesspage_systemerror_title, true, true, Car4CashResources.homebutton));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    }
                }
                FullWaitingSign.RemoveWaitingSign(this);

            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Saves consent and calculates the checksum before the OTP request, so
                // Car4CashDetailModel.CurrentDetail already carries IsNCBGranted true and its Code
                // before the OTP page opens.
                SaveData(true);
                CheckSum();

                ConfirmOTPNewPage OTPPage;

                // The callback is given this page so that the OTP step can reach it.
                var callback = new Car4CashNewConfirmNCBPage_OTPCallback();
                callback.C4CNCBPage = this;

                var OTPReguestResult = await PrinoMex.Current.Connection.C4CGetOTPRefByUsername();
                if (!OTPReguestResult.IsError())
                {
                    // The push is queued on the main thread, so the waiting sign below is removed
                    // right after queueing, not after the push finishes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        OTPPage = new ConfirmOTPNewPage(Car4CashResources.backbutton, Car4CashResources.car4cash_otptext, OTPReguestResult.ResultValue, callback);
                        await NavigationUtils.PushPageWithTabBar(this, OTPPage);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Here IsUnsuccessPage selects the generic error dialog, while other
                        // errors show the server's ErrorMessage in a plain alert.
                        if (OTPReguestResult.IsUnsuccessPage == true)
                        {
                            await ErrorUtils.ShowErrorDialog(this, OTPReguestResult);
                        }
                        else
                        {
                            await DisplayAlert(RegisterResources.ErrorAlertMessage, OTPReguestResult.ErrorMessage, Car4CashResources.ok);
                        }
                    });
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        #endregion

        #region Function

        /// <summary>
        /// Fetches the reference and handles it on the main thread; request exceptions are shown as
        /// an error dialog, and the finally removes the waiting sign in every case.
        /// </summary>
        private async Task GetNcbReference()
        {
            try
            {
                _ncbReferenceData = await PrinoMex.Current.Connection.C4CGetNCBReference();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An error with code M0507 and IsUnsuccessPage replaces the navigation stack
                    // with the red error page and returns; every other error shows a connection
                    // alert and pops back to the previous page.
                    if (_ncbReferenceData.IsError())
                    {                        
                        //Set system unsucces page
                        if (_ncbReferenceData.ErrorCode == "M0507")
                        {
                            if (_ncbReferenceData.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, Car4CashResources.errorsystem, Car4CashResources.car4cashunsuccesspage_systemerror_title, true, true, Car4CashResources.homebutton));
                                return;
                            }
                        }
                        await DisplayAlert(Car4CashResources.error_header, Car4CashResources.connection_error, Car4CashResources.ok);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // ResultValue is read as the reference, a '|', and then a timestamp in the
                        // invariant format M/dd/yyyy h:mm:ss tt; ParseExact throws if the text
                        // differs. The same string is parsed three times: once for the date
                        // display, once for the time display and once for the stored timestamp.
                        string[] splitReferenceAndTimestamp = _ncbReferenceData.ResultValue.Split('|');
                        ReferenceNoNCB = splitReferenceAndTimestamp[0];
                        string _dateTimeString = splitReferenceAndTimestamp[1];
                        DateTime _dateTime = DateTime.ParseExact(_dateTimeString, "M/dd/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                        DateTime _time = DateTime.ParseExact(_dateTimeString, "M/dd/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                        _NCBstampDate = DateTime.ParseExact(_dateTimeString, "M/dd/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                        TransectionDate = _dateTime.ToDateStringFormatDisplayOnlyThaiBE();
                        // The time text gets the suffix shown here appended after a space.
                        TransectionTime = $"{_time.ToTimeStringFormat()} น.";
                    }
                });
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
        /// Writes the NCB reference, timestamp and consent into the current draft, then sets
        /// CurrentDetail from the draft, so CheckSum and the submission or OTP step read the same
        /// values.
        /// </summary>
        private void SaveData(bool isNCBGranted)
        {
            Car4CashDraftModel.Current.ConfirmNCB.NCBReferenceNumber = ReferenceNoNCB;
            Car4CashDraftModel.Current.ConfirmNCB.NCBTimeStamp = _NCBstampDate;
            Car4CashDraftModel.Current.ConfirmNCB.IsNCBGranted = isNCBGranted;

            Car4CashDetailModel.CurrentDetail = Car4CashDraftModel.Current;
        }

        /// <summary>
        /// Renders NCBCapture to bytes through the platform ICaptureService; if rendering throws,
        /// it shows an error dialog and returns null.
        /// </summary>
        public async Task<byte[]> CaptureScreen()
        {
            byte[] fileBytes = null;
            try
            {
                fileBytes = DependencyService.Get<ICaptureService>().ToImageData(NCBCapture);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            return fileBytes;
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so the page is left only through the
        /// buttons or the error paths.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #endregion

        #region CRC16
        /// <summary>
        /// Stores in CurrentDetail.Code the CRC of the detail's JSON with a fixed key appended;
        /// DisagreeButton_Clicked sends this Code with the submission.
        /// </summary>
        private void CheckSum()
        {
            //Key SKey Name
            string Skey = "Car4Cash";

            //Update CRC16
            Car4CashDetailModel.CurrentDetail.Code = CalcCRC16(Newtonsoft.Json.JsonConvert.SerializeObject(Car4CashDetailModel.CurrentDetail) + Skey);
        }

        /// <summary>
        /// Computes a bitwise CRC-16, most significant bit first, over the UTF-8 bytes of the
        /// input, with polynomial 0x1021 and initial value 0xFFFF by default. For example, empty
        /// input skips the loop and returns "FFFF".
        /// </summary>
        internal string CalcCRC16(string input, ushort polynominal = 0x1021, ushort initialValue = 0xFFFF)
        {
            try
            {

                ushort crc = initialValue;
                byte[] arrayByte = System.Text.Encoding.UTF8.GetBytes(input);
                for (int i = 0; i < arrayByte.Length; i++)
                {
                    // Each byte is XORed into the high byte and then shifted eight times; when the
                    // top bit 0x8000 is set before a shift, the polynomial is XORed in after it.
                    // The ushort casts drop the bits that the int shifts push past 16.
                    crc ^= (ushort)(arrayByte[i] << 8);
                    for (int x = 0; x < 8; x++)
                    {
                        if ((crc & 0x8000) > 0)
                        {
                            crc = (ushort)((crc << 1) ^ polynominal);
                        }
                        else
                        {
                            crc <<= 1;
                        }
                    }
                }
                // "X4" gives at least four uppercase hex digits, padding with zeros, so 0xA3
                // becomes "00A3".
                return crc.ToString("X4");
            }
            catch (Exception)
            {
                // Any exception returns this fixed string instead of propagating.
                return "96300";
            }
        }
        #endregion
    }
}
