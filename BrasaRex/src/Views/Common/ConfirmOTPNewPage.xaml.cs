/*
 * Shows a screen for entering an OTP or PIN, with a masked mobile number, the OTP reference and
 * optionally a step bar, and hands every user action to a ConfirmOTPCallbackNew callback. The
 * constructor stores the callback and mode, then picks the input: PIN-style modes use OTPBox1,
 * while LoginOTP and every other mode use NewOTPBox1 with a number pad. Number-pad digits build up
 * in DisplayText, which drives six dot images. At six digits the page submits them through
 * OTPBox1_OTPCompleted, which awaits the callback's OnConfirmOTP on a worker thread. Flag fields
 * drop repeat submits and clicks while a callback runs, and lifecycle events are passed on to the
 * callback.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmOTPNewPage : ContentPage
    {
        ConfirmOTPCallbackNew _callback;
        SyrorelOTPBox.OTPFlow otpMode;

        public string FirstPin { get; set; }

        string otpNote;
        bool isShowOtpNote;

        bool isShowStatusBar;
        readonly bool showStatusBar;

        /// <summary>
        /// Raises PropertyChanged because the page is its own BindingContext, so XAML bindings
        /// follow changes made after construction.
        /// </summary>
        public bool IsShowStatusBar {
            get { return isShowStatusBar; }
            set {

                isShowStatusBar = value;
                OnPropertyChanged("IsShowStatusBar");

            }
        }

        /// <summary>
        /// Setting the note also sets IsShowOtpNote, so a null, empty or whitespace-only note hides
        /// the note area.
        /// </summary>
        public string OtpNote {
            get { return otpNote; }
            set {
                otpNote = value;

                //Đặt trạng thái Show Note OTP
                IsShowOtpNote = !String.IsNullOrWhiteSpace(otpNote);

                OnPropertyChanged("OtpNote");
            }
        }

        /// <summary>
        /// The setter is private, so visibility can only change through OtpNote.
        /// </summary>
        public bool IsShowOtpNote {
            get { return isShowOtpNote; }
            private set {
                isShowOtpNote = value;
                OnPropertyChanged("IsShowOtpNote");
            }
        }

        string[] ErrorOTP_Expired = new string[] { "M0043", "M0291" };
        string[] ErrorOTP_Failed = new string[] { "M0044", "M0292" };
        string[] ErrorOTP_Locked = new string[] { "M0045", "M0293" };

        string DisplayText = "";

        /// <summary>
        /// These flags are true while no matching callback is running, and are set false for the
        /// length of a call so that a repeated trigger is dropped.
        /// </summary>
        bool isNotSubmitClick = true;
        bool isNotChangeMobileClick = true;
        bool isNotActionClick = true;

        public string OTP_ReferenceNo = "";
        
        string formatMobile = StringResources.OTPBox_mobile_no_format;
        string formatMobileInter = StringResources.OTPBox_mobile_no_inter_format;
        public ConfirmOTPNewPage(string backButtonLabel, string titlePageHeader, string otpReference, ConfirmOTPCallbackNew callback, SyrorelOTPBox.OTPFlow mode = SyrorelOTPBox.OTPFlow.Normal, string __firstpin = null, string mobileNo = null, bool thaiOnly = false, bool isNewESig = false, bool showStatusBar = false)
        {
            FirstPin = __firstpin;

            OTP_ReferenceNo = otpReference;
            _callback = callback;
            otpMode = mode;

            InitializeComponent();

            // The step bar is shown only when all three hold: isNewESig is false, the mode is
            // New_PIN or Confirm_PIN, and showStatusBar is true.
            if ((!isNewESig
                 && (otpMode == SyrorelOTPBox.OTPFlow.New_PIN
                     || otpMode == SyrorelOTPBox.OTPFlow.Confirm_PIN))
                && showStatusBar
            ) {

                IsShowStatusBar = true;
                Add_StepBarControl(totalStep: 6, iActive: 4, styleX: Views.DigitalLending.Custom.StepBarControl.StyleType.ActiveChecked);

            }
            else {

                IsShowStatusBar = false;

            }

            // Assigned after IsShowStatusBar is set, so bindings read its value when the context
            // attaches.
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            OTPBox1.OTPReference = OTP_ReferenceNo;

            lblOTPReferenceNo.Text = OTP_ReferenceNo;
            OTPBox1.OTPMode = mode;

            // A non-empty mobileNo argument takes priority over the stored MobileNoOTP; a null
            // stored value becomes "" so the Length checks below cannot throw.
            string _mobile = SAL.PrinoMex.Current.MobileNoOTP ?? "";
            if (!String.IsNullOrEmpty(mobileNo)) {
                _mobile = mobileNo;
            }

            //đổi format mobile ถ้าเป็นเบอร์ต่างประเทศ
            if(SAL.PrinoMex.Current.CustomerProfile != null 
               && SAL.PrinoMex.Current.CustomerProfile.MobileCountryCode.GetValueOrDefault("66") != "66") {
                // Only the last four digits are shown. For "0812345678" with country code "1",
                // formatMobileInter gets "5678" as {0} and "1" as {1}. A number shorter than four
                // characters is passed whole.
                if(_mobile.Length >= 4)
                    _mobile = String.Format(formatMobileInter, _mobile.Substring(_mobile.Length - 4, 4), SAL.PrinoMex.Current.CustomerProfile.MobileCountryCode);
                else
                    _mobile = String.Format(formatMobileInter, _mobile, SAL.PrinoMex.Current.CustomerProfile.MobileCountryCode);

                lblMobileNoOTP.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            }
            else {

                // Any country code equal to "66", or a null profile, takes this branch:
                // "0812345678" becomes the format applied to "5678".
                if(_mobile.Length >= 4)
                    _mobile = String.Format(formatMobile, _mobile.Substring(_mobile.Length - 4, 4));
                else
                    _mobile = String.Format(formatMobile, _mobile);

                lblMobileNoOTP.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            }
            lblMobileNoOTP.Text = _mobile;

            SyrorelBackPage.Text = backButtonLabel;
            lblHeaderPage.Text = titlePageHeader;

            if (thaiOnly) {
                lblSendMobileNoTitle.Text = StringResources.OTPPage_send_mobile_thaionly;
                lblChangeMobile.Text = StringResources.OTPPage_changemobile_thaionly;
                lblExpire.Text = StringResources.Form_label_otp_expire_thaionly;
                lblRef.Text = StringResources.Form_label_reference_no_thaionly;
            }

            // Runs after the thaiOnly block and the titlePageHeader assignment, so for new
            // e-signature flows this header replaces the caller's title.
            if (isNewESig) {
                lblHeaderPage.Text = StringResources.OTPPage_header_page_thaionly;
            }

            // Default style and margins; the switch below may override them per mode.
            lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
            lblMobileNoOTP.Margin = new Thickness(0);

            //Chỉnd màu : lblSendMobileNoTitle ,lblMobileNoOTP , lblChangeMobile
            switch (otpMode) {
                case SyrorelOTPBox.OTPFlow.Register_Promptpay:
                case SyrorelOTPBox.OTPFlow.Change_New_PIN:
                case SyrorelOTPBox.OTPFlow.New_PIN:
                case SyrorelOTPBox.OTPFlow.PIN:
                case SyrorelOTPBox.OTPFlow.Confirm_PIN:
                case SyrorelOTPBox.OTPFlow.Current_PIN:
                case SyrorelOTPBox.OTPFlow.LoginPIN:
                case SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN:
                    OTPBox1.IsVisible = true;
                    NewOTPBox1.IsVisible = false;
                    break;

                case SyrorelOTPBox.OTPFlow.LoginOTP:
                default:
                    OTPBox1.IsVisible = false;
                    NewOTPBox1.IsVisible = true;

                    //Cho phép click ChangeMobile ได้ ตอน Login เท่านั้น
                    if (otpMode == SyrorelOTPBox.OTPFlow.LoginOTP) {

                        btnChangeMobile.IsVisible = true;

                        lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                        lblSendMobileNoTitle.Margin = new Thickness(0);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                        if (SAL.PrinoMex.Current.Language == "th") {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, -4);
                            btnChangeMobile.WidthRequest = 57;

                        }
                        else {
                            lblChangeMobile.Margin = new Thickness(0);
                            btnChangeMobile.WidthRequest = 52;
                        }
                    }
                    else {

                        lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
                        lblSendMobileNoTitle.Margin = new Thickness(0, 0, 0, -2);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                    }

                    // Evaluated after the LoginOTP branch, so for this mode it hides the
                    // change-mobile button and replaces the MainBody styling from the else branch
                    // with the SubBody layout.
                    if (otpMode == SyrorelOTPBox.OTPFlow.MutaulFundAccountOpening) {

                        btnChangeMobile.IsVisible = false;

                        lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                        lblSendMobileNoTitle.Margin = new Thickness(0);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                        if (SAL.PrinoMex.Current.Language == "th") {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, -4);
                            btnChangeMobile.WidthRequest = 57;

                        }
                        else {
                            lblChangeMobile.Margin = new Thickness(0);
                            btnChangeMobile.WidthRequest = 52;
                        }
                    }
                    break;
            }

            //Load
            UpdateLoadPage();
        }


        /// <summary>
        /// Builds one entry per step with the same title for each. With totalStep 6 and iActive 4,
        /// steps 1 to 4 are active, step 4 is the current step, and they are numbered "1" to "6". A
        /// 10-unit spacer follows the bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, DigitalLending.Custom.StepBarControl.StyleType styleX)
        {

            var labelText = IFinResources.ifinconfirminformation_regis_confirm_button;

            DigitalLending.Custom.StepBarControl.StyleType style = styleX;

            var ListDataModel = new System.Collections.Generic.List<DigitalLending.Custom.StepBarControl.DataModel>();
            for (var f = 1; f <= totalStep; f++) {
                ListDataModel.Add(new DigitalLending.Custom.StepBarControl.DataModel {
                    IsActive = f <= iActive,
                    IsCurrentStep = (f == iActive),
                    DisplayNumber = $"{f:#}",
                    DisplayTitle = labelText
                });
            }

            StackStatusBar.Children.Add(new DigitalLending.Custom.StepBarControl(ListDataModel, style));
            StackStatusBar.Children.Add(new BoxView {
                HeightRequest = 10
            });
        }

        /// <summary>
        /// Moves the dot update onto the UI thread, because OTPBox1_OTPCompleted calls it from a
        /// Task.Run worker thread.
        /// </summary>
        private void InitialOTPBox(string otpPassword)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        /// <summary>
        /// Each image is checked when the length passes its position. With "123", dots 1 to 3 are
        /// checked and 4 to 6 are not, and any length of six or more checks all six. A null input
        /// throws, the catch swallows it, and the images stay as they were.
        /// </summary>
        private void InitialOTPBoxOrg(string otpPassword)
        {

            try {
                int otpLenght = otpPassword.Length;

                imgOTP1.Checked = otpLenght > 0;
                imgOTP2.Checked = otpLenght > 1;
                imgOTP3.Checked = otpLenght > 2;
                imgOTP4.Checked = otpLenght > 3;
                imgOTP5.Checked = otpLenght > 4;
                imgOTP6.Checked = otpLenght > 5;

                ForceLayout();

            }
            catch (Exception) {

            }
        }

        /// <summary>
        /// Shows or removes a full-page waiting indicator on this page; the page itself does not
        /// call it.
        /// </summary>
        public void UpdateWaitingSign(bool isShow)
        {
            if (isShow)
                FullWaitingSign.ShowWaitingSign(this);
            else
                FullWaitingSign.RemoveWaitingSign(this);
        }

        public void ClearOTP()
        {

            // Must match the constructor's split: PIN-style modes clear SyrorelOTPBox, others
            // reset the typed text and dots. Change_New_PIN clears SyrorelOTPBox here, as in the
            // constructor.
            switch (otpMode) {
                case SyrorelOTPBox.OTPFlow.Register_Promptpay:
                case SyrorelOTPBox.OTPFlow.Change_New_PIN:
                case SyrorelOTPBox.OTPFlow.New_PIN:
                case SyrorelOTPBox.OTPFlow.PIN:
                case SyrorelOTPBox.OTPFlow.Confirm_PIN:
                case SyrorelOTPBox.OTPFlow.Current_PIN:
                case SyrorelOTPBox.OTPFlow.LoginPIN:
                case SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN:

                    OTPBox1.ClearOTP();

                    break;

                case SyrorelOTPBox.OTPFlow.LoginOTP:
                default:
                    DisplayText = "";
                    InitialOTPBox("");
                    break;
            }
        }

        /// <summary>
        /// Calls both OnLoadPage overloads in turn, first without and then with the mobile label,
        /// so a callback can implement either one.
        /// </summary>
        private void UpdateLoadPage()
        {

            _callback?.OnLoadPage(this, OTPBox1, SyrorelBackPage);
            _callback?.OnLoadPage(this, OTPBox1, SyrorelBackPage, lblMobileNoOTP);
        }

        /// <summary>
        /// The page does not navigate itself; leaving the page is left to the callback.
        /// </summary>
        void BackButton_Clicked(object sender, EventArgs e)
        {
            _callback?.OnBackNaviagePage(this);
        }

        /// <summary>
        /// Keys "." and "CM" are ignored, and "&lt;" removes the last digit, doing nothing when the
        /// entry is empty.
        /// </summary>
        async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try {
                int lenMax = 6;

                // The guard admits lengths up to 6 inclusive so backspace still works with six
                // digits held; a further digit is ignored. Completion fires only at exactly 6.
                if (DisplayText.Length <= lenMax) {
                    if (ne.KeyValue == "<") {
                        if (DisplayText != "") {
                            var dataSource = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = dataSource;
                        }
                    }
                    else if (ne.KeyValue == ".") {
                        return;
                    }
                    else if (ne.KeyValue == "CM") {
                        return;
                    }
                    else {
                        if (DisplayText.Length >= lenMax) {
                            return;
                        }
                        DisplayText += ne.KeyValue;
                    }

                    // The dots are refreshed after every accepted key, including backspace.
                    InitialOTPBox(DisplayText);

                    if (DisplayText.Length == 6) {

                        // The short delay lets the sixth dot appear before submitting.
                        await Task.Delay(System.TimeSpan.FromMilliseconds(100));
                        var otpCompleteEventArgs = new OTPCompletedEventArgs(DisplayText);
                        // The returned task is not awaited, so IsValid is read as soon as the call
                        // returns; a false value clears the entry straight away.
                        OTPBox1_OTPCompleted(this, otpCompleteEventArgs);
                        if (!otpCompleteEventArgs.IsValid) {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }
                    }

                }


            }
            catch (Exception) {

            }
        }

        /// <summary>
        /// The confirm runs on a worker thread. A false result from OnConfirmOTP clears the digits
        /// through InitialOTPBox, which hands the dot update to the UI thread.
        /// </summary>
        private Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            return Task.Run(async () => {

                if (_callback != null) {

                    try {

                        // A second six-digit completion arriving while OnConfirmOTP is pending is
                        // dropped, not queued.
                        if (isNotSubmitClick) {
                            isNotSubmitClick = false;

                            if (!await _callback?.OnConfirmOTP(this, OTP_ReferenceNo, e.OTPPasswod)) {
                                DisplayText = "";
                                InitialOTPBox(DisplayText);
                            }

                            isNotSubmitClick = true;
                        }


                    }
                    catch (Exception) {
                    }
                    finally {
                        // Runs even when the callback throws, so one failed confirm does not block
                        // later submits.
                        isNotSubmitClick = true;
                    }
                }
            });
        }

        /// <summary>
        /// The flag is reset as soon as OnActionClick returns, so it only drops clicks that arrive
        /// during that synchronous call.
        /// </summary>
        private void OTPBox1_ActionClick(object sender, EventArgs e)
        {
            if (!isNotActionClick)
                return;

            isNotActionClick = false;

            _callback?.OnActionClick(this);

            isNotActionClick = true;
        }

        /// <summary>
        /// Same guard as the action click, around OnChangeMobileClick.
        /// </summary>
        private void OTPBox1_ChangeMobileClick(object sender, EventArgs e)
        {
            if (!isNotChangeMobileClick)
                return;

            isNotChangeMobileClick = false;

            _callback?.OnChangeMobileClick(this);

            isNotChangeMobileClick = true;

        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the default pop does not happen and
        /// the callback's back handling runs instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(this, null);
            return true;
        }

        /// <summary>
        /// The base call runs first, then the callback is notified.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _callback?.OnAppearing(this);
        }

        /// <summary>
        /// The base call runs first, then the callback is notified, matching OnAppearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _callback?.OnDisappearing(this);
        }
    }
}
