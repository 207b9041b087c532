/*
 * Runs a consent page for NCB terms, with all state kept in the shared
 * RegisterDetailModel.Current. The constructor copies profile and NCB reference values from that
 * model into bound properties, loads the terms into WebViewTerm, then binds the page to itself. On
 * the first appearance it shows an alert naming the company. The agree and disagree buttons record
 * the choice on the model, request an OTP, store its reference, and push ConfirmOTPNewPage with a
 * callback that matches the choice.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailConfirmNCBPage: ContentPage
    {
        /// <summary>
        /// Display values bound from the XAML; SetCustomerProfile fills them before
        /// InitializeComponent runs.
        /// </summary>
        public string CompanyName { get; set; }
        public string FullName { get; set; }
        public string BirthDate { get; set; }
        public string PersonalId { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Both pairs hold the same model values: TrancDateTime and RefDateTime share one formatted
        /// string, and TrancRefNo and RefNo share NCBRefNo.
        /// </summary>
        public string TrancDateTime { get; set; }
        public string TrancRefNo { get; set; }

        public string RefNo { get; set; }
        public string RefDateTime { get; set; }

        /// <summary>
        /// OnAppearing can run again, for example after returning from the pushed OTP page, so this
        /// flag limits the alert to one per page instance.
        /// </summary>
        private bool _alertShown = false;

        public DigitalLendingOfRegisterDetailConfirmNCBPage()
        {
            try
            {
                // Must be set here because OnAppearing puts it into the alert text.
                this.CompanyName = RegisterDetailModel.Current.Product.CompanyNameTh;
                // Properties are filled first and BindingContext is set last, so the bindings read
                // filled values. OnLoadTerms comes after InitializeComponent because WebViewTerm
                // is created there. An exception at any step skips every later step, so a throw at
                // this line leaves the XAML unloaded.
                this.SetCustomerProfile();
                this.InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                this.OnLoadTerms();
                base.BindingContext = (object)this;
            }
            catch (Exception ex)
            {
                Helper.DebugError((object)this, ex);
            }
        }

        public void SetCustomerProfile()
        {
            try
            {
                this.FullName = RegisterDetailModel.Current.ConfirmProfileData.FullNameDisplay;
                // A missing birth date shows as an empty string; otherwise it is formatted with
                // ToDateStringFormat(0, false).
                this.BirthDate = RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.HasValue ? RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.Value.ToDateStringFormat(0, new bool?(false)) : "";
                this.PersonalId = Helper.FormatCitizenID(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdNo);
                this.PhoneNumber = Helper.FormatMobile(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP);
                // Formatted once and reused for RefDateTime.
                this.TrancDateTime = RegisterDetailModel.Current.NCBRefDateTime.ToDateTimeStringFormat(true, false, 0);
                this.TrancRefNo = RegisterDetailModel.Current.NCBRefNo;
                this.RefDateTime = this.TrancDateTime;
                this.RefNo = RegisterDetailModel.Current.NCBRefNo;
            }
            catch (Exception ex)
            {
                Helper.DebugError((object)this, ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this._alertShown)
                return;
            this._alertShown = true;
            // Only the {COMPANY1} placeholder is replaced. A null CompanyName makes String.Replace
            // remove the placeholder.
            string message = DigitalLendingResources.register_detail_confirm_page_ncbalert_text.Replace("{COMPANY1}", this.CompanyName);
            // Not awaited, so OnAppearing returns while the alert is still open.
            this.DisplayAlert(DigitalLendingResources.register_detail_confirm_page_ncbalert_title, message, DigitalLendingResources.accept);
        }

        private void OnLoadTerms()
        {
            string url = RegisterDetailModel.Current.NCBTerms;
            // With no terms URL the web view gets no source.
            if (Helper.IsNoValue(url))
                return;
            try
            {
                url = Helper.GetFullSourceUrl(url);
                // The URL is checked again because the full-URL resolution can itself return no
                // value.
                if (Helper.IsNoValue(url))
                    return;
                // Preloaded "ncb" content is rendered as UTF-8 HTML with BaseUrl set to the
                // resolved URL, so relative references resolve against it. Without preloaded
                // content the web view loads the URL directly.
                byte[] preloadedTermContent = Helper.GetPreloadedTermContent("ncb");
                if (preloadedTermContent != null)
                {
                    this.WebViewTerm.Source = new HtmlWebViewSource()
                    {
                        BaseUrl = url,
                        Html = System.Text.Encoding.UTF8.GetString(preloadedTermContent, 0, preloadedTermContent.Length)
                    };
                }
                else
                    this.WebViewTerm.Uri = url;
            }
            catch (Exception ex)
            {
                Helper.DebugError((object)this, ex);
            }
        }

        private async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The finally block removes the waiting sign on every path, including errors.
                FullWaitingSign.ShowWaitingSign((ContentPage)this);
                // Both consent flags are set before the OTP request and stay set if the request
                // fails.
                RegisterDetailModel.Current.IsNCBConsentModel = true;
                RegisterDetailModel.Current.IsLoanAcceptTermOfEConsentFlg = true;
                DTO.ResultEntity digitalLendingGetOtp = await PrinoMex.Current.Connection.DigitalLending_GetOTP((int)RegisterDetailModel.Current.ApplyType);
                if (digitalLendingGetOtp.IsError())
                {
                    await ErrorUtils.ShowErrorDialog((Page)this, (BaseEntity)digitalLendingGetOtp);
                }
                else
                {
                    // The OTP reference is saved on the model and OTPPassword is reset to empty
                    // before the OTP page is built from that reference.
                    RegisterDetailModel.Current.OTPRefNo = digitalLendingGetOtp.ResultValue;
                    RegisterDetailModel.Current.OTPPassword = "";
                    DigitalLendingOfRegisterDetailConfirmNCBPage.MyOTPCallback otpCallback = new DigitalLendingOfRegisterDetailConfirmNCBPage.MyOTPCallback();
                    string stringResources = StringResources.OTPPage_header_page;
                    SyrorelOTPBox.OTPFlow normal = SyrorelOTPBox.OTPFlow.Normal;
                    var otpPage = new ConfirmOTPNewPage(StringResources.button_back, stringResources, RegisterDetailModel.Current.OTPRefNo, otpCallback, normal, null, null, false, false, false);
                    // The push is queued on the main thread and not awaited, so the finally block
                    // can remove the waiting sign before the OTP page appears.
                    Device.BeginInvokeOnMainThread((Action)(async () => await NavigationUtils.PushPageWithTabBar(((Page)this), otpPage)));
                    // A page view is posted on the agree path only.
                    PrinoMex.Current.PostPageView("confirmOTP", "ApplyIFin");
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError((object)this, ex);
                await ErrorUtils.ShowErrorDialog((Page)this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign((ContentPage)this);
            }
        }

        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign((ContentPage)this);
                // Disagree clears only IsNCBConsentModel and leaves IsLoanAcceptTermOfEConsentFlg
                // as it was.
                RegisterDetailModel.Current.IsNCBConsentModel = false;
                DTO.ResultEntity digitalLendingGetOtp = await PrinoMex.Current.Connection.DigitalLending_GetOTP((int)RegisterDetailModel.Current.ApplyType);
                if (digitalLendingGetOtp.IsError())
                {
                    await ErrorUtils.ShowErrorDialog((Page)this, (BaseEntity)digitalLendingGetOtp);
                }
                else
                {
                    RegisterDetailModel.Current.OTPRefNo = digitalLendingGetOtp.ResultValue;
                    RegisterDetailModel.Current.OTPPassword = "";
                    // Same OTP flow as agree, but with MyOTPDisagreeCallback so the OTP page acts
                    // on the refusal.
                    DigitalLendingOfRegisterDetailConfirmNCBPage.MyOTPDisagreeCallback disagreeCallback = new DigitalLendingOfRegisterDetailConfirmNCBPage.MyOTPDisagreeCallback();
                    string stringResources = StringResources.OTPPage_header_page;
                    SyrorelOTPBox.OTPFlow normal = SyrorelOTPBox.OTPFlow.Normal;
                    var otpPage = new ConfirmOTPNewPage(StringResources.button_back, stringResources, RegisterDetailModel.Current.OTPRefNo, disagreeCallback, normal, null, null, false, false, false);
                    Device.BeginInvokeOnMainThread((Action)(async () => await NavigationUtils.PushPageWithTabBar(((Page)this), otpPage)));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError((object)this, ex);
                await ErrorUtils.ShowErrorDialog((Page)this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign((ContentPage)this);
            }
        }

        protected void WebView_LoadingFinish(object sender, EventArgs e)
        {
            try
            {
                // The agree button is enabled once the terms web view reports that loading has
                // finished. A failure here is silently ignored.
                this.AgreeButtonswap.IsEnabled = true;
            }
            catch (Exception)
            {
            }
        }

        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        private void WebView_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
        }
    }
}
