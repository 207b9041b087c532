/*
 * Builds a waiting page for a credit card application. The page shows the applicant's profile and
 * bureau reference, loads up to three consent documents into web views, then captures each loaded
 * view as an image and uploads it to the application draft. The constructor fills the display
 * properties from RegisterDetailModel.Current. It starts a loader for each consent the applicant
 * accepted and marks every other slot as both finished and saved. Each LoadingFinish handler
 * captures its slot once, uploads it, sets its saved flag and calls GotoSuccessPage, while a
 * failed upload shows an error and pops the page. When no loader starts, the constructor calls
 * GotoSuccessPage itself.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Body;
using BrasaRex.DTO.Head;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Karma;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardWaitingPage : ContentPage
    {
        /// <summary>
        /// Counts reload attempts for the bureau consent view in WebView_LoadingError. The numbered
        /// counters have no reader in this class.
        /// </summary>
        private int retry;
        private int retry1;
        private int retry2;
        private int retry3;
        private int retry4;
        private int retry5;
        /// <summary>
        /// Each finished flag makes the matching LoadingFinish handler capture only once. The
        /// handler sets it on entry, or the constructor sets it for a slot with nothing to load, so
        /// any later load event for that slot returns at once.
        /// </summary>
        private bool finished = false;
        private bool finished1 = false;
        private bool finished2 = false;
        private bool finished3 = false;
        private bool finished4 = false;
        private bool finished5 = false;
        /// <summary>
        /// Each saved flag becomes true once its slot's image is uploaded, or in the constructor
        /// when the slot needs no upload. The constructor tests all six together to decide whether
        /// it must call GotoSuccessPage itself.
        /// </summary>
        private bool saved = false;
        private bool saved1 = false;
        private bool saved2 = false;
        private bool saved3 = false;
        private bool saved4 = false;
        private bool saved5 = false;
        private bool failed = false;
        /// <summary>
        /// At 0, the test in WebView_LoadingError is 0 &lt; 0, which is false, so the first load
        /// error goes straight to NotifyFailed with no reload.
        /// </summary>
        private const int MAX_RETRY = 0;
        public string CompanyName { get; set; }
        public string FullName { get; set; }
        public string BirthDate { get; set; }
        public string PersonalId { get; set; }
        public string PhoneNumber { get; set; }
        public string TrancDateTime { get; set; }
        public string TrancRefNo { get; set; }
        public string RefNo { get; set; }
        public string RefDateTime { get; set; }
        /// <summary>
        /// Caches consent URLs per sub type for GetTermUrl. Only successful lookups are stored, so
        /// a failed one is requested again on the next call.
        /// </summary>
        private Dictionary<SubTypeTermandConditions, string> termDict = new Dictionary<SubTypeTermandConditions, string>();
        /// <summary>
        /// True only for a credit card application whose product company code is ZENVARO. It
        /// switches the labels to the Thai-only resources and makes dates use the Thai format.
        /// </summary>
        private bool thaiOnly = false;
        public DigitalLendingOfCreditCardWaitingPage()
        {
            // This must be computed first, because SetCustomerProfile reads it for date formats
            // and the label block below depends on it.
            thaiOnly = (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO");
            try {
                CompanyName = RegisterDetailModel.Current.Product.CompanyNameThEn;
                // The bureau date is fetched only when the model does not already hold one.
                if (!RegisterDetailModel.Current.NCBRefDateTime.HasValue)
                {
                    // Wait blocks the constructor until the fetch ends, so SetCustomerProfile sees
                    // the new NCBRefDateTime. On error the date stays null and TrancDateTime
                    // becomes an empty string.
                    Task.Run(async () =>
                    {
                        var response = await PrinoMex.Current.Connection.DigitalLending_GetDateNCB();
                        if (response.IsError())
                        {
                            // Navigation is queued to the main thread because this code runs on a
                            // pool thread. The constructor still goes on building the page after
                            // the fetch returns.
                            Device.BeginInvokeOnMainThread(async () =>
                            {                                
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, response.ErrorMessage), 1);                                
                            });
                            return;
                        }

                        // Stored on the shared model, so later pages and later visits reuse it
                        // without fetching again.
                        RegisterDetailModel.Current.NCBRefDateTime = response.CreatedDate;

                        return;
                    }).Wait();
                }
                // Display values are filled before BindingContext is set at the end, so the
                // bindings read them when the context is assigned.
                SetCustomerProfile();

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                if (thaiOnly)
                {
                    MainTitle.Text = DigitalLendingCreditCardResources.registerdetail_confirm_ncb_main_title_thaionly;
                    // Replaces the combined company name assigned above with the Thai name for
                    // Thai-only applications.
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
                    TitleLabel.MessageTitle = DigitalLendingCreditCardResources.registerdetail_waiting_title_thaionly;
                }

                // Picks the apply-type text by card face id. Any of these six ids gives the loan
                // text, FCP_NM gives the 3-in-1 text, and any other id gives the credit card text.
                // A null product also lands in the last case, because the ?. yields null, which
                // matches neither test.
                if (new string[] { "FV_NM", "FPA_NM", "CFC_NM", "HF_NM", "MF_NM", "TSF_NM" }.Contains(RegisterDetailModel.Current.Product?.CardFaceId))
                {
                    this.ApplyTypeDetail.Text = thaiOnly ? DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_loan_thaionly : DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_loan;
                }
                else if (RegisterDetailModel.Current.Product?.CardFaceId == "FCP_NM")
                {
                    this.ApplyTypeDetail.Text = thaiOnly ? DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_3in1_thaionly : DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_3in1;
                }
                else
                {
                    this.ApplyTypeDetail.Text = thaiOnly ? DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_creditcard_thaionly : DigitalLendingCreditCardResources.register_detail_confirm_page_applytype_creditcard;
                }

                
                // The test-capture switch forces the bureau consent to load even when the
                // applicant did not accept it. Otherwise the slot counts as done and saved so it
                // does not hold up GotoSuccessPage.
                if (RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg || Helper.IsTestCapture)
                {
                    Task.Run(OnLoadTerms);
                    
                }
                else
                {
                    finished = true;
                    saved = true;
                }

                // Slot 1 is marked done whatever the flags say, so WebView1_LoadingFinish returns
                // at its first check and no loader for that slot starts here.
                finished1 = true;
                saved1 = true;

                // Credit scoring consent is loaded only when the applicant accepted it. Otherwise
                // the slot is counted as finished and saved.
                if (RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCreditScoringFlg)
                {
                    Task.Run(OnLoadTerms2);
                }
                else
                {
                    finished2 = true;
                    saved2 = true;
                }
                // Cross-sell consent follows the same rule as credit scoring.
                if (RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCrossSellFlg)
                {
                    Task.Run(OnLoadTerms3);
                }
                else
                {
                    finished3 = true;
                    saved3 = true;
                }

                // Slots 4 and 5 are also marked done unconditionally, so WebView4_LoadingFinish
                // returns at once if its view ever fires.
                finished4 = true;
                saved4 = true;
                finished5 = true;
                saved5 = true;

                // This is true only when no consent load was started. In that case nothing will
                // ever call GotoSuccessPage from a handler, so it is called once here.
                if (saved && saved1 && saved2 && saved3 && saved4 && saved5)
                {
                    Task.Run(GotoSuccessPage);
                }

                // Assigned last so the bindings pick up the properties already set above. The
                // properties are plain auto-properties and raise no change events.
                this.BindingContext = this;
            } catch (Exception e) { Helper.DebugError(this, e); }
        }

        /// <summary>
        /// Fills the profile and reference properties shown on the page. Dates use the Thai format
        /// when thaiOnly is set, so thaiOnly must be computed before this runs.
        /// </summary>
        public void SetCustomerProfile()
        {
            try {
                // Nationality is compared in upper case, so "th", "Thai" or "THAILAND" all select
                // the Thai name. If ConfirmProfileData is null, every test is false and the else
                // branch throws. The catch then logs the error and leaves the remaining properties
                // unset.
                if (RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "TH" ||
                    RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "THAI" ||
                    RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "THAILAND") { FullName = RegisterDetailModel.Current.ConfirmProfileData.DataNameTh; }
                else { FullName = RegisterDetailModel.Current.ConfirmProfileData.FullNameDisplay; }

                // A missing birth date shows as an empty string rather than a default date.
                BirthDate = RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.HasValue ? RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.Value.ToDateStringFormat(thaiOnly: thaiOnly) : "";
                PersonalId = Helper.FormatCitizenID(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdNo);
                // Reads through CustomerProfile.CustInfoBus with no null checks, so a missing part
                // throws into the catch below.
                PhoneNumber = Helper.FormatMobile(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP);
                // Empty when the bureau date fetch in the constructor failed or was never made.
                TrancDateTime = !RegisterDetailModel.Current.NCBRefDateTime.HasValue? "" : RegisterDetailModel.Current.NCBRefDateTime.Value.ToDateTimeStringFormat(thaiOnly: thaiOnly);
                TrancRefNo = RegisterDetailModel.Current.NCBRefNo;
                // The reference fields repeat the transaction values so the same data can appear
                // in two places on the page.
                RefDateTime = TrancDateTime;
                RefNo = RegisterDetailModel.Current.NCBRefNo;
            }
            catch (Exception e) { Helper.DebugError(this, e); }


            // This runs after the try, so test capture blanks the personal fields even if the
            // block above failed partway.
            if (Helper.IsTestCapture) { FullName = ""; BirthDate = ""; PersonalId = ""; PhoneNumber = ""; }
        }

        

        /// <summary>
        /// Loads the bureau consent into WebViewTerm. It prefers preloaded HTML and falls back to
        /// the URL. It returns a completed task so it can be passed to Task.Run.
        /// </summary>
        private Task OnLoadTerms()
        {
            try
            {
                var termUrl = RegisterDetailModel.Current.Product.NCBEconsentDisplay;

                // The product's display path is turned into a full URL before the emptiness check,
                // and that same URL also serves as the base for preloaded HTML.
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (!Helper.IsNoValue(termUrl))
                {
                    // Preloaded bytes under the key "ncb" are decoded as UTF-8. BaseUrl is set to
                    // the consent URL so relative links and images in the HTML resolve against it.
                    var buffer = Helper.GetPreloadedTermContent("ncb");
                    if (buffer != null)
                    {
                        WebViewTerm.Source = new HtmlWebViewSource { BaseUrl = termUrl, Html = Encoding.UTF8.GetString(buffer, 0, buffer.Length) };
                    }
                    else
                    {
                        // With no preloaded content, the view loads the URL directly and raises
                        // its own load events.
                        WebViewTerm.Uri = termUrl;
                    }
                }
                else
                {
                    // When Helper.IsNoValue reports no URL, NotifyFailed is run on the main thread
                    // and the view loads nothing.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NotifyFailed();
                    });
                }
            }
            catch (Exception e) { Helper.DebugError(this, e); }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns the consent URL for a sub type, from the cache when present or else from the
        /// content service. On a null or error response it queues an alert on the main thread and
        /// returns null without caching.
        /// </summary>
        private async Task<string> GetTermUrl(SubTypeTermandConditions subType)
        {
            if (termDict.ContainsKey(subType))
                return termDict[subType];
            
            // The request code is the hash code of the sub type, converted to text by
            // Helper.ObjToStr.
            var productCode = Helper.ObjToStr(subType.GetHashCode());
            WebContentEntity terms = await PrinoMex.Current.Connection.GetContentTermAndCond(productCode, PrinoMex.Current.Language);
            if (terms == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(null, StringResources.error_message_unexpected, StringResources.button_ok);
                });
                return null;

            }
            if (terms.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(null, terms.ErrorMessage, StringResources.button_ok);
                });
                return null;
                
            }

            // Language "th" picks the Thai path, and every other language gets the English path.
            // The result is cached only under the sub type, so a later language change still
            // returns the first URL.
            var url = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;
            termDict[subType] = url;
            return url;
        }

        /// <summary>
        /// Sets WebView1 to the application consent with a version query added. A null path goes to
        /// NotifyFailed instead. The other numbered loaders repeat this pattern for their own
        /// product field and view.
        /// </summary>
        private Task OnLoadTerms1()
        {
            var termUrl = RegisterDetailModel.Current.Product.ApplicationConsentDisplay;
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                // The version is appended with & when the URL already has a query and with ?
                // otherwise. For example, a.html becomes a.html?version= plus fourteen digits, and
                // a.html?x=1 becomes a.html?x=1&version= plus the same digits.
                if (termUrl.Contains("?"))
                {
                    // The digits are day, month, year, hour, minute and second in a fixed culture,
                    // so each call produces a different request URL and the digit form does not
                    // depend on the device locale.
                    termUrl += "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl += "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                // The view's Uri is set on the main thread, because this method is started through
                // Task.Run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView1.Uri = termUrl;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NotifyFailed();
                });

            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Loads the credit scoring consent into WebView2. Its load event drives
        /// WebView2_LoadingFinish.
        /// </summary>
        private Task OnLoadTerms2()
        {
            var termUrl = RegisterDetailModel.Current.Product.CreditScoringConsentDisplay;
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl += "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl += "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView2.Uri = termUrl;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NotifyFailed();
                });

            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Loads the cross-sell consent into WebView3. Its load event drives
        /// WebView3_LoadingFinish.
        /// </summary>
        private Task OnLoadTerms3()
        {
            var termUrl = RegisterDetailModel.Current.Product.CrossSellConsentDisplay;
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl += "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl += "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView3.Uri = termUrl;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NotifyFailed();
                });

            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Loads the CRC consent into WebView4 with the same version query rule.
        /// </summary>
        private Task OnLoadTerms4()
        {
            var termUrl = RegisterDetailModel.Current.Product.CRCConsentDisplay;
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl += "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl += "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView4.Uri = termUrl;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NotifyFailed();
                });

            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Loads the product's ManuConsentDisplay consent into WebView5 with the same version query
        /// rule.
        /// </summary>
        private Task OnLoadTerms5()
        {
            var termUrl = RegisterDetailModel.Current.Product.ManuConsentDisplay;
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl += "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl += "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView5.Uri = termUrl;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NotifyFailed();
                });

            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Handles the bureau consent slot. It captures ContentGrid rather than only WebViewTerm,
        /// unlike the other handlers, so the capture covers the grid as a whole. Then it saves the
        /// image to the album, uploads it at save point 8 with the bureau reference number, marks
        /// the slot saved and calls GotoSuccessPage.
        /// </summary>
        protected async void WebView_LoadingFinish(object sender, EventArgs e)
        {
            if (finished) return;
            // Set before the first await, so a second load event arriving during the delay or
            // upload returns at the guard.
            finished = true;
            try
            {
                // The capture is taken one second after the load event fires, not at the moment it
                // fires.
                await Task.Delay(1000);
                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(ContentGrid);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);

                // The album copy is written before the test switch check and before the upload, so
                // it exists even when the upload fails.
                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                // With this test switch the image only goes to the album. The slot is never marked
                // saved, so GotoSuccessPage is never reached from this slot.
                if (Helper.IsFixTestMyDeviceGUID) { return; }

                // Save point 8 is used only for the bureau image. The other consent images use 9.
                RegisterDetailModel.Current.LatestSavePoint = 8;
                var response = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "COS|4 NCB", RegisterDetailModel.Current.NCBRefNo);
                // On an upload error the page shows the error and pops. The finished flag stays
                // true, so this slot is not captured again on this page.
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                    await Navigation.PopAsync();
                    return;
                }
                // Set only after a successful upload, then GotoSuccessPage is called for this
                // slot.
                saved = true;
                await GotoSuccessPage();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Reloads the bureau consent after three seconds while retry is below MAX_RETRY, and
        /// otherwise calls NotifyFailed.
        /// </summary>
        protected async void WebView_LoadingError(object sender, EventArgs e)
        {
            if (retry < MAX_RETRY)
            {
                retry++;
                await Task.Delay(3000);
                // OnLoadTerms finishes its work synchronously, so leaving the returned task
                // unawaited loses nothing.
                OnLoadTerms();
            }
            else
            {
                await NotifyFailed();
            }
        }
        /// <summary>
        /// Captures only WebView1 and uploads it at save point 9. Because the constructor sets
        /// finished1, this handler returns at its guard on this page.
        /// </summary>
        protected async void WebView1_LoadingFinish(object sender, EventArgs e)
        {
            if (finished1) return;
            finished1 = true;
            try
            {
                await Task.Delay(1000);
                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView1);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);

                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                // Under the test switch the image only reaches the album, and saved1 is never set
                // from here.
                if (Helper.IsFixTestMyDeviceGUID) { return; }

                RegisterDetailModel.Current.LatestSavePoint = 9;
                var response = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0024|1 General Terms");
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                    await Navigation.PopAsync();
                    return;
                }
                saved1 = true;
                await GotoSuccessPage();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Captures WebView2 after the credit scoring consent loads, uploads it at save point 9 and
        /// then sets saved2.
        /// </summary>
        protected async void WebView2_LoadingFinish(object sender, EventArgs e)
        {
            if (finished2) return;
            finished2 = true;
            try
            {
                await Task.Delay(1000);
                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView2);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);

                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                if (Helper.IsFixTestMyDeviceGUID) { return; }

                RegisterDetailModel.Current.LatestSavePoint = 9;
                var response = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "CSC|3 Credit Scoring");
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                    await Navigation.PopAsync();
                    return;
                }
                saved2 = true;
                await GotoSuccessPage();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Captures WebView3 after the cross-sell consent loads, uploads it at save point 9 and
        /// then sets saved3.
        /// </summary>
        protected async void WebView3_LoadingFinish(object sender, EventArgs e)
        {
            if (finished3) return;
            finished3 = true;
            try
            {
                await Task.Delay(1000);
                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView3);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);

                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                if (Helper.IsFixTestMyDeviceGUID) { return; }

                RegisterDetailModel.Current.LatestSavePoint = 9;
                var response = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "XEL|2 Crosssell");
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                    await Navigation.PopAsync();
                    return;
                }
                saved3 = true;
                await GotoSuccessPage();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }
        /// <summary>
        /// Captures WebView4 and uploads it at save point 9. Because the constructor sets
        /// finished4, this handler returns at its guard on this page.
        /// </summary>
        protected async void WebView4_LoadingFinish(object sender, EventArgs e)
        {
            if (finished4) return;
            finished4 = true;
            try
            {
                await Task.Delay(1000);
                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView4);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);

                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                if (Helper.IsFixTestMyDeviceGUID) { return; }

                RegisterDetailModel.Current.LatestSavePoint = 9;
                var response = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "COS|5 CRC");
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                    await Navigation.PopAsync();
                    return;
                }
                saved4 = true;
                await GotoSuccessPage();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }
    }
}
