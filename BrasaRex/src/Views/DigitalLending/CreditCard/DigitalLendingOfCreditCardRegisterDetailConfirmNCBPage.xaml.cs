/*
 * Shows a confirmation page where the applicant checks their personal details and reads an NCB
 * consent text, then agrees or disagrees. The constructor reads the shared
 * RegisterDetailModel.Current and works in this order: it sets the Thai-only flag, fills the
 * display properties, swaps label texts when in Thai-only mode, picks the apply-type text from the
 * card face, loads the terms web view, and finally binds the page to itself. OnAppearing shows a
 * consent alert the first time the page appears. Both buttons store the consent choice on the
 * shared model, request an OTP and push an OTP page; they differ only in the flag value and the
 * callback passed along.
 */
namespace BrasaRex.Views.DigitalLending.CreditCard
{
    using System;
    using System.Linq;
    using System.Text;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using BrasaRex.DTO;
    using BrasaRex.SAL;
    using BrasaRex.Extensions;
    using BrasaRex.Services;
    using BrasaRex.Views.Common;
    using BrasaRex.Views.Custom;
    using static BrasaRex.Views.Custom.SyrorelOTPBox;
    using BrasaRex.Resources;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailConfirmNCBPage : ContentPage
    {
        /// <summary>
        /// True only when the apply type is credit card and the product's company code is
        /// "ZENVARO". It is set before SetCustomerProfile runs, because that method passes it on to
        /// the date formatting.
        /// </summary>
        private bool thaiOnly;
        public string CompanyName { get; set; }
        public string FullName { get; set; }
        public string BirthDate { get; set; }
        public string PersonalId { get; set; }
        public string PhoneNumber { get; set; }
        public string TrancDateTime { get; set; }
        public string TrancRefNo { get; set; }
        public string RefNo { get; set; }
        public string RefDateTime { get; set; }
        private DigitalLendingOfCreditCardRegisterDetailConfirmPage MyPage { get; set; }

        public DigitalLendingOfCreditCardRegisterDetailConfirmNCBPage(DigitalLendingOfCreditCardRegisterDetailConfirmPage mypage)
        {

            // The null-conditional on Product makes a missing product give false instead of
            // throwing here.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard
                && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
            try
            {
                this.MyPage = mypage;
                // Starts from the combined Thai/English company name. Thai-only mode replaces it
                // below, and OnAppearing later puts the value into the alert text.
                CompanyName = RegisterDetailModel.Current.Product.CompanyNameThEn;
                // The properties are plain auto-properties that raise no change notification, so
                // they must hold their final values before BindingContext is set at the end of the
                // constructor.
                this.SetCustomerProfile();
                
                this.InitializeComponent();


                NavigationPage.SetHasNavigationBar(this, false);

                if (thaiOnly)
                {
                    // In Thai-only mode, every label and button text set by the XAML is replaced
                    // with its Thai-only resource, and the company name switches to the Thai-only
                    // name.
                    MainTitle.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_main_title_thaionly;
                    CompanyName = RegisterDetailModel.Current.Product.CompanyNameTh;
                    FullNameLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_fullname_thaionly;
                    DobLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_dob_thaionly;
                    CitizenIdLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_citizenid_thaionly;
                    MobileLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_mobile_phone_number_thaionly;
                    TransactionDateLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_transaction_datetime_thaionly;
                    NcbRefLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_ref_number_thaionly;
                    ApplyTypeLabel.Text = DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_thaionly;
                    SubTitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_sub_title_thaionly;
                    NcbRefNoLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_ps_refno_thaionly;
                    NcbRefDateLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_ps_refdate_thaionly;
                    NcbPsTitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_ps_title_thaionly;
                    NcbPsDetailLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_ps_detail_thaionly;

                    DisagreeButtonswap.Text = DigitalLendingCreditCardResources.disagree_thaionly;
                    AgreeButtonswap.Text = DigitalLendingCreditCardResources.agree_thaionly;
                }

                #region support FV_NM
                // Card faces in this list show the loan apply-type text and "FCP_NM" shows the
                // 3-in-1 text. Every other value, including a null product or card face, falls
                // through to the credit card text.
                if (new[] { "FV_NM", "FPA_NM", "CFC_NM", "HF_NM", "MF_NM", "TSF_NM" }.Contains(RegisterDetailModel.Current.Product?.CardFaceId))
                {
                    ApplyTypeDetail.Text = thaiOnly
                        ? DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_loan_thaionly
                        : DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_loan;
                }
                #endregion support FV_NM
                else
                if (RegisterDetailModel.Current.Product?.CardFaceId == "FCP_NM")
                {
                    ApplyTypeDetail.Text = thaiOnly
                        ? DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_3in1_thaionly
                        : DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_3in1;
                }
                else
                {
                    ApplyTypeDetail.Text = thaiOnly 
                        ? DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_creditcard_thaionly 
                        : DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_creditcard;
                }

                this.OnLoadImage();
                // Product is read outside OnLoadTerms' try block, so a null product throws out of
                // that method and lands in the constructor's catch.
                this.OnLoadTerms();
                // Bindings are evaluated now, reading the values that SetCustomerProfile and the
                // branches above have already assigned.
                this.BindingContext = this;

            }
            catch (Exception ex)
            {
                // Log
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The Thai name is used when the nationality, compared in upper case, is "TH", "THAI" or
        /// "THAILAND"; otherwise the display full name is used. A null ConfirmProfileData leaves
        /// FullName null, while a missing birth date gives an empty string.
        /// </summary>
        public void SetCustomerProfile()
        {
            try
            {
                if (RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "TH" ||
                    RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "THAI" ||
                    RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "THAILAND")
                {
                    FullName = RegisterDetailModel.Current.ConfirmProfileData?.DataNameTh;
                }
                else
                {
                    FullName = RegisterDetailModel.Current.ConfirmProfileData?.FullNameDisplay;
                }
                BirthDate = RegisterDetailModel.Current.ConfirmProfileData?.Extra_BirthDate.HasValue == true
                        ? RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.Value.ToDateStringFormat(0, thaiOnly)
                        : "";
                PersonalId = Helper.FormatCitizenID(RegisterDetailModel.Current.ConfirmProfileData?.Extra_IdNo);
                PhoneNumber = Helper.FormatMobile(RegisterDetailModel.Current.CustomerProfile?.CustInfoBus?.MobileNoOTP);
                // NCBRefDateTime.Value throws when no date is set. The catch then leaves
                // TrancRefNo, RefDateTime and RefNo null, while the properties assigned above keep
                // their values.
                TrancDateTime = RegisterDetailModel.Current.NCBRefDateTime.Value.ToDateTimeStringFormat(true, false, 0, thaiOnly);

                TrancRefNo = RegisterDetailModel.Current.NCBRefNo;
                // Both display pairs use the same NCB reference number and date-time. For example,
                // reference "X1" at a given time shows identically in the transaction rows and in
                // the reference rows.
                RefDateTime = TrancDateTime;
                RefNo = RegisterDetailModel.Current.NCBRefNo;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// OnAppearing also runs again when the user comes back from a pushed page such as the OTP
        /// page. This flag limits the alert to the first appearance of each page instance.
        /// </summary>
        private bool _alertShown = false;
        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Handle OnAppearing is invoked multiple time
            if (_alertShown == false)
            {
                _alertShown = true;
                var title = thaiOnly
                    ? DigitalLendingCreditCardResources.register_detail_confirm_page_ncbalert_title_thaionly
                    : DigitalLendingCreditCardResources.register_detail_confirm_page_ncbalert_title;
                var body = thaiOnly
                    ? DigitalLendingCreditCardResources.register_detail_confirm_page_ncbalert_text_thaionly
                    : DigitalLendingCreditCardResources.register_detail_confirm_page_ncbalert_text;
                var close = thaiOnly
                    ? DigitalLendingCreditCardResources.accept_thaionly
                    : DigitalLendingCreditCardResources.accept;
                // The "{COMPANY1}" placeholder in the alert body is filled with CompanyName, which
                // is the Thai-only name in Thai-only mode. DisplayAlert is not awaited, so
                // OnAppearing returns while the alert is still open.
                body = body.Replace("{COMPANY1}", this.CompanyName);
                this.DisplayAlert(title, body, close);
            }
        }

        private void OnLoadImage()
        {
        }

        /// <summary>
        /// Returns without changing the web view when the product has no NCB e-consent value, or
        /// when resolving it to a full URL gives no value.
        /// </summary>
        private void OnLoadTerms()
        {
            string termUri = RegisterDetailModel.Current.Product.NCBEconsentDisplay;
            if (Helper.IsNoValue(termUri))
                return;
            try
            {
                termUri = Helper.GetFullSourceUrl(termUri);
                if (Helper.IsNoValue(termUri))
                    return;
                // -- Modify WebView --

                byte[] data = Helper.GetPreloadedTermContent("ncb");
                // When preloaded "ncb" content exists, its bytes are decoded as UTF-8 and shown
                // with the resolved URL as BaseUrl, so relative links in the HTML resolve against
                // that URL. Otherwise the URL itself is assigned and the content loads over the
                // network.
                if (data != null)
                {
                    // Preloaded content
                    WebViewTerm.Source = new HtmlWebViewSource
                    {
                        BaseUrl = termUri,
                        Html = Encoding.UTF8.GetString(data, 0, data.Length)
                    }; ;
                }
                else
                {
                    // OTA content
                    WebViewTerm.Uri = termUri;
                }
            }
            catch (Exception ex)
            {
                // Log
                Helper.DebugError(this, ex);
            }
        }


        /// <summary>
        /// Order matters: the consent flag is stored, then an OTP is requested for the apply type's
        /// integer value, and only on success is the OTP page built. On an error result, the early
        /// return still passes through finally, which removes the waiting sign.
        /// </summary>
        async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Need to show otp
                bool agreeFlg = true;
                RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg = agreeFlg;
                ResultEntity otpResult = await PrinoMex.Current.Connection.DigitalLending_GetOTP(
                    (int)RegisterDetailModel.Current.ApplyType);
                if (otpResult.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, otpResult);
                    return;
                }

                // Show OTP
                RegisterDetailModel.Current.OTPRefNo = otpResult.ResultValue;
                // The stored OTP password is reset to empty, so no value from an earlier attempt
                // carries over into this new OTP request.
                RegisterDetailModel.Current.OTPPassword = "";

                // This callback is handed to the OTP page and is what separates the agree path
                // from the disagree path after OTP entry.
                MyOTPCallback myCallback = new MyOTPCallback();

                var title = thaiOnly
                    ? StringResources.OTPPage_header_page_thaionly
                    : StringResources.OTPPage_header_page;
                OTPFlow onConfirmFlow = OTPFlow.Normal;

                var otpPage = new ConfirmOTPNewPage(
                    thaiOnly ? DigitalLendingCreditCardResources.back_thaionly : DigitalLendingCreditCardResources.back,
                    title,
                    RegisterDetailModel.Current.OTPRefNo,
                    myCallback,
                    onConfirmFlow,
                    null, null, thaiOnly);

                // The push is only queued on the main thread and not awaited. Finally can
                // therefore remove the waiting sign before navigation completes, and any exception
                // inside the lambda is not caught by this try.
                Device.BeginInvokeOnMainThread(async () =>
                {
                   await NavigationUtils.PushPageWithTabBar(this, otpPage);
                });
            }
            catch (Exception ex)
            {
                // Log
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Same steps as AgreeButton_Clicked, except that the stored consent flag is false and the
        /// OTP page gets a MyOTPDisagreeCallback built with the Thai-only flag.
        /// </summary>
        async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Need to show otp
                bool agreeFlg = false;
                RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg = agreeFlg;
                ResultEntity otpResult = await PrinoMex.Current.Connection.DigitalLending_GetOTP(
                    (int)RegisterDetailModel.Current.ApplyType);
                if (otpResult.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, otpResult);
                    return;
                }

                // Show OTP
                RegisterDetailModel.Current.OTPRefNo = otpResult.ResultValue;
                RegisterDetailModel.Current.OTPPassword = "";

                MyOTPDisagreeCallback myCallback = new MyOTPDisagreeCallback(thaiOnly);

                var title = thaiOnly
                    ? StringResources.OTPPage_header_page_thaionly
                    : StringResources.OTPPage_header_page;
                OTPFlow onConfirmFlow = OTPFlow.Normal;

                var otpPage = new ConfirmOTPNewPage(
                    thaiOnly ? DigitalLendingCreditCardResources.back_thaionly : DigitalLendingCreditCardResources.back,
                    title,
                    RegisterDetailModel.Current.OTPRefNo,
                    myCallback,
                    onConfirmFlow,
                    null, null, thaiOnly);

                // As on the agree path, the push is queued rather than awaited, so the surrounding
                // catch and finally do not cover it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                   await NavigationUtils.PushPageWithTabBar(this, otpPage);
                });
            }
            catch (Exception ex)
            {
                // Log
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Enables the agree button once the terms web view reports that it has finished loading.
        /// Any exception while doing so is swallowed.
        /// </summary>
        protected void WebView_LoadingFinish(object sender, System.EventArgs e)
        {
            try
            {
                AgreeButtonswap.IsEnabled = true;
            }
            catch (Exception) { }
        }
        void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {
                // Not use
            }
            catch (Exception) { }
        }
        void WebView_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
        }
    }
}
