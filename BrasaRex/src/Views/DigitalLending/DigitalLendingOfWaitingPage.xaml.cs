/*
 * Shows a waiting screen while the loan consent documents are loaded, captured as images and
 * uploaded, then submits the loan application. The constructor puts the preloaded credit-bureau
 * terms HTML into WebViewTerm. Depending on two consent flags on RegisterDetailModel.Current, it
 * also starts background lookups that load the cross-sell and credit-scoring term pages into
 * WebView2 and WebView3. Each LoadingFinish handler captures its content once, saves it to the
 * photo album, uploads it as a draft image and sets its saved flag. NotifyImageSaved submits the
 * application only when all four saved flags are true. A load error, missing preloaded content or
 * failed term lookup leads to NotifyFailed, while an upload error shows a dialog and pops the
 * page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfWaitingPage : ContentPage
    {
        /// <summary>
        /// Retry counters, one per WebView slot: no suffix is WebViewTerm, 1 to 3 are WebView1 to
        /// WebView3. Each is compared against MAX_RETRY in the matching LoadingError handler.
        /// </summary>
        private int retry = 0;
        private int retry1 = 0;
        private int retry2 = 0;
        private int retry3 = 0;

        /// <summary>
        /// Set when a slot's LoadingFinish handler starts, so the capture and upload for that slot
        /// run at most once per page.
        /// </summary>
        private bool finished = false;
        private bool finished1 = false;
        private bool finished2 = false;
        private bool finished3 = false;

        /// <summary>
        /// Set once a slot's image has uploaded without error. The constructor also sets them for
        /// slots that are not loaded, so the all-saved check in NotifyImageSaved can still pass.
        /// </summary>
        private bool saved = false;
        private bool saved1 = false;
        private bool saved2 = false;
        private bool saved3 = false;

        /// <summary>
        /// Latches the first failure so NotifyFailed pushes its result page only once, even if
        /// several loads fail.
        /// </summary>
        private bool failed = false;

        /// <summary>
        /// With this at 0, the `retry &lt; MAX_RETRY` checks are false from the start, so every
        /// LoadingError handler goes straight to NotifyFailed.
        /// </summary>
        private const int MAX_RETRY = 0;

        #region Content Binding

        public string CompanyName { get; set; }
        public string FullName { get; set; }
        public string BirthDate { get; set; }
        public string PersonalId { get; set; }
        public string PhoneNumber { get; set; }
        public string TrancDateTime { get; set; }
        public string TrancRefNo { get; set; }
        public string RefNo { get; set; }
        public string RefDateTime { get; set; }

        #endregion

        /// <summary>
        /// Builds the page state before BindingContext is assigned at the end. The bound properties
        /// raise no change notifications, so they must hold their values by the time binding reads
        /// them.
        /// </summary>
        public DigitalLendingOfWaitingPage()
        {
            try
            {
                CompanyName = RegisterDetailModel.Current.Product.CompanyNameTh;
                // SetCustomerProfile reads NCBRefDateTime.Value, which would throw on null.
                // Defaulting it here keeps the profile fields from being cut short.
                if (RegisterDetailModel.Current.NCBRefDateTime == null)
                {
                    RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                }
                // Runs before InitializeComponent, so the profile properties are filled before any
                // XAML binding is created.
                SetCustomerProfile();
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                // OnLoadTerms runs synchronously on the constructing thread. WebViewTerm's
                // LoadingFinish later drives the credit-bureau capture.
                OnLoadTerms();
                // Marking the WebView1 slot finished and saved up front means NotifyImageSaved
                // does not wait for a WebView1 capture.
                finished1 = true;
                saved1 = true;

                // The lookup runs on a thread-pool task because GetTermUrl awaits a network call.
                // The discarded task is not observed, so the constructor returns without waiting.
                if (RegisterDetailModel.Current.IsLoanAcceptTermOfConsentCrossSellFlg)
                {
                    _ = Task.Run(OnLoadTerms2);
                }
                else
                {
                    finished2 = true;
                    saved2 = true;
                }

                if (RegisterDetailModel.Current.IsLoanAcceptTermOfConsentCreditScoringFlg)
                {
                    _ = Task.Run(OnLoadTerms3);
                }
                else
                {
                    finished3 = true;
                    saved3 = true;
                }

                // Assigned last, so every bound property is already set when the bindings first
                // evaluate.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Formats profile values from RegisterDetailModel.Current for display. An exception is
        /// logged and leaves the remaining fields unset, with no rethrow.
        /// </summary>
        public void SetCustomerProfile()
        {
            try
            {
                FullName = RegisterDetailModel.Current.ConfirmProfileData.FullNameDisplay;
                BirthDate = RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate == null ? "" : RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.Value.ToDateStringFormat();
                PersonalId = Helper.FormatCitizenID(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdNo);
                PhoneNumber = Helper.FormatMobile(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP);
                TrancDateTime = RegisterDetailModel.Current.NCBRefDateTime.Value.ToDateTimeStringFormat(true);
                TrancRefNo = RegisterDetailModel.Current.NCBRefNo;
                // The reference date/time and number show the same values as the transaction
                // date/time and number.
                RefDateTime = TrancDateTime;
                RefNo = RegisterDetailModel.Current.NCBRefNo;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            // Runs after the try block, so in test-capture mode every personal field is blanked
            // even if the block above threw partway.
            if (Helper.IsTestCapture)
            {
                FullName = "";
                BirthDate = "";
                PersonalId = "";
                PhoneNumber = "";
                TrancDateTime = "";
                TrancRefNo = "";
                RefDateTime = TrancDateTime;
                RefNo = TrancRefNo;
            }
        }

        /// <summary>
        /// Loads the preloaded "ncb" terms content into WebViewTerm as HTML. No download happens
        /// here; the network URL serves only as the base address.
        /// </summary>
        private void OnLoadTerms()
        {
            try
            {
                var url = RegisterDetailModel.Current.NCBTerms;
                // With HtmlWebViewSource, BaseUrl is where relative links and resources inside the
                // HTML resolve.
                url = Helper.GetFullSourceUrl(url);
                byte[] bytes = Helper.GetPreloadedTermContent("ncb");
                // Missing preloaded content is treated as a load failure. NotifyFailed is
                // marshalled to the main thread because it navigates.
                if (bytes != null)
                {
                    WebViewTerm.Source = new HtmlWebViewSource()
                    {
                        BaseUrl = url,
                        Html = Encoding.UTF8.GetString(bytes, 0, bytes.Length)
                    };
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NotifyFailed();
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Caches the resolved term path per document type. Only successful lookups are stored, so
        /// a failed lookup is tried again on the next call.
        /// </summary>
        Dictionary<SubTypeTermandConditions, string> termDict = new Dictionary<SubTypeTermandConditions, string>();

        /// <summary>
        /// Resolves the term page path for a document type, from the cache or from the server. The
        /// Thai path is used when the language is "th", otherwise the English one.
        /// </summary>
        private async Task<string> GetTermUrl(SubTypeTermandConditions subType)
        {
            if (termDict.ContainsKey(subType))
            {
                return termDict[subType];
            }
            // The id sent to the server is the enum value's hash code converted to a string.
            var id = Helper.ObjToStr(subType.GetHashCode());
            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(id, PrinoMex.Current.Language);
            // A null or error response shows an alert and returns null; callers then leave the
            // WebView unloaded, so the failure screen is shown here after the alert.
            if (terms == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(null, StringResources.error_message_unexpected, StringResources.button_ok);
                    await NotifyFailed();
                });
                return null;
            }
            if (terms.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(null, terms.ErrorMessage, StringResources.button_ok);
                    await NotifyFailed();
                });
                return null;
            }

            var termUrl = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;
            // Stored before returning, so a later call for the same subType, such as a retry,
            // skips the network call.
            termDict[subType] = termUrl;
            return termUrl;
        }

        /// <summary>
        /// Resolves the term URL and appends a version query parameter made of the current time as
        /// 14 digits (ddMMyyyyHHmmss). For example, "x.html" becomes "x.html?version=" plus the
        /// digits, and "x.html?a=1" becomes "x.html?a=1&amp;version=" plus the digits. A fresh
        /// value gives each load a distinct URL.
        /// </summary>
        private async Task OnLoadTerms1()
        {
            var termUrl = await GetTermUrl(SubTypeTermandConditions.InterestRatesAndFeesDetails);
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl = termUrl + "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl = termUrl + "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }

                // This method can run on a thread-pool task, so the WebView property is set on the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView1.Uri = termUrl;
                });
            }
        }

        /// <summary>
        /// Same steps as OnLoadTerms1 for the cross-sell consent document, loading into WebView2. A
        /// null path leaves WebView2 unloaded, because GetTermUrl has already raised the failure.
        /// </summary>
        private async Task OnLoadTerms2()
        {
            var termUrl = await GetTermUrl(SubTypeTermandConditions.CreditInformationDisclosureConsent);
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl = termUrl + "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl = termUrl + "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView2.Uri = termUrl;
                });
            }
        }

        /// <summary>
        /// Same steps as OnLoadTerms1 for the credit-scoring document, loading into WebView3.
        /// </summary>
        private async Task OnLoadTerms3()
        {
            var termUrl = await GetTermUrl(SubTypeTermandConditions.CreditRiskModels);
            if (termUrl != null)
            {
                termUrl = Helper.GetFullSourceUrl(termUrl);
                if (termUrl.Contains("?"))
                {
                    termUrl = termUrl + "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }
                else
                {
                    termUrl = termUrl + "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    WebView3.Uri = termUrl;
                });
            }
        }

        /// <summary>
        /// Handles the credit-bureau terms load. The handler waits one second, captures the whole
        /// ContentGrid rather than only the WebView, resizes the image, saves it to the album, and
        /// uploads it as a draft image at save point 9 with the NCB reference number.
        /// </summary>
        protected async void WebView_LoadingFinish(object sender, EventArgs e)
        {
            if (finished)
            {
                return;
            }
            finished = true;
            try
            {
                await Task.Delay(1000);
                var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(ContentGrid);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);
                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");

                // LatestSavePoint is set on the shared model before the upload, which reads it
                // back as an argument. The other three slots use 8.
                RegisterDetailModel.Current.LatestSavePoint = 9;
                var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0024|4 NCB", RegisterDetailModel.Current.NCBRefNo);
                // An upload error shows the error and pops this page, so NotifyImageSaved is not
                // reached and saved stays false.
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    await Navigation.PopAsync();
                    return;
                }

                saved = true;
                // Every slot calls this after its own upload. Only the call that finds all four
                // saved flags true goes on to submit.
                await NotifyImageSaved();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Reloads the preloaded HTML after a 3-second delay while retries remain. With MAX_RETRY
        /// at 0, this handler always goes to NotifyFailed.
        /// </summary>
        protected async void WebView_LoadingError(object sender, EventArgs e)
        {
            if (retry < MAX_RETRY)
            {
                retry++;
                await Task.Delay(3000);
                OnLoadTerms();
            }
            else
            {
                await NotifyFailed();
            }
        }

        /// <summary>
        /// Captures only WebView1, with no resize, and uploads it at save point 8 under its own
        /// label. The finished1 guard also returns at once when the constructor has already set the
        /// flag.
        /// </summary>
        protected async void WebView1_LoadingFinish(object sender, EventArgs e)
        {
            if (finished1)
            {
                return;
            }
            finished1 = true;
            try
            {
                await Task.Delay(1000);
                var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView1);
                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");

                RegisterDetailModel.Current.LatestSavePoint = 8;
                var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0024|1 General Terms");
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    await Navigation.PopAsync();
                    return;
                }

                saved1 = true;
                await NotifyImageSaved();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Captures and uploads the cross-sell consent view at save point 8. It returns at once
        /// when the constructor marked this slot done because the cross-sell flag was off.
        /// </summary>
        protected async void WebView2_LoadingFinish(object sender, EventArgs e)
        {
            if (finished2)
            {
                return;
            }
            finished2 = true;
            try
            {
                await Task.Delay(1000);
                var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView2);
                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");

                RegisterDetailModel.Current.LatestSavePoint = 8;
                var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0024|2 Crosssell");
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    await Navigation.PopAsync();
                    return;
                }

                saved2 = true;
                await NotifyImageSaved();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Captures and uploads the credit-scoring view at save point 8. It returns at once when
        /// the constructor marked this slot done because the credit-scoring flag was off.
        /// </summary>
        protected async void WebView3_LoadingFinish(object sender, EventArgs e)
        {
            if (finished3)
            {
                return;
            }
            finished3 = true;
            try
            {
                await Task.Delay(1000);
                var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView3);
                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");

                RegisterDetailModel.Current.LatestSavePoint = 8;
                var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0024|3 Credit Scoring");
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    await Navigation.PopAsync();
                    return;
                }

                saved3 = true;
                await NotifyImageSaved();
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Retries through OnLoadTerms1, which goes back through GetTermUrl and its cache, after 3
        /// seconds. The same retry pattern applies to WebView2 and WebView3 below.
        /// </summary>
        protected async void WebView1_LoadingError(object sender, EventArgs e)
        {
            if (retry1 < MAX_RETRY)
            {
                retry1++;
                await Task.Delay(3000);
                await OnLoadTerms1();
            }
            else
            {
                await NotifyFailed();
            }
        }

        protected async void WebView2_LoadingError(object sender, EventArgs e)
        {
            if (retry2 < MAX_RETRY)
            {
                retry2++;
                await Task.Delay(3000);
                await OnLoadTerms2();
            }
            else
            {
                await NotifyFailed();
            }
        }

        protected async void WebView3_LoadingError(object sender, EventArgs e)
        {
            if (retry3 < MAX_RETRY)
            {
                retry3++;
                await Task.Delay(3000);
                await OnLoadTerms3();
            }
            else
            {
                await NotifyFailed();
            }
        }

        /// <summary>
        /// Submits the loan once every slot is saved. Example: with cross-sell off and credit
        /// scoring on, saved1 and saved2 start true. When the NCB upload finishes, saved3 is still
        /// false and this returns. When WebView3's upload finishes, all four are true and
        /// submission proceeds.
        /// </summary>
        private async Task NotifyImageSaved()
        {
            if (!saved || !saved1 || !saved2 || !saved3)
            {
                return;
            }

            // The draft is saved locally before the apply call, so a failed application still
            // leaves the draft stored.
            RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

            DGLRequestLoanTempEntity request;
            // In "sim" mode no request entity is built and null is passed to
            // DigitalLending_ApplyLoan.
            if (PrinoMex.Current.Mode == "sim")
            {
                request = null;
            }
            else
            {
                request = RegisterDetailModel.GetDGLRequestLoanTempEntity(RegisterDetailModel.Current);
            }

            // An apply error replaces the navigation with the error result page and skips the
            // draft deletion.
            var result = await PrinoMex.Current.Connection.DigitalLending_ApplyLoan((int)RegisterDetailModel.Current.ApplyType, request);
            if (result.IsError())
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, result.ErrorMessage));
                return;
            }

            try
            {
                // Deletion is skipped when there is no DraftId or when IsFixTestMyDeviceGUID is
                // set.
                if (!Helper.IsNoValue(RegisterDetailModel.Current.DraftId) && !Helper.IsFixTestMyDeviceGUID)
                {
                    var deleteResult = await PrinoMex.Current.Connection.DigitalLending_DeleteDraft(RegisterDetailModel.Current.DraftId);
                    Helper.PrintDebugJSON(" -> Delete Draft : On Server : ResponseData", deleteResult);
                    // Looks up the local draft entry by a case-insensitive DraftId match. When the
                    // in-memory list lacks it, the list is reloaded through GetDraftList and
                    // searched again before any local delete.
                    var d = RegisterDetailModel.Current.ResponseDraftDataList.DataList.FirstOrDefault(o => RegisterDetailModel.Current.DraftId.Equals(o.DraftId, StringComparison.OrdinalIgnoreCase));
                    if (d == null)
                    {
                        RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                        d = RegisterDetailModel.Current.ResponseDraftDataList.DataList.FirstOrDefault(o => RegisterDetailModel.Current.DraftId.Equals(o.DraftId, StringComparison.OrdinalIgnoreCase));
                    }
                    Helper.PrintDebugJSON(" -> Delete Draft : On Mobile : ResponseData", deleteResult);
                    if (d != null)
                    {
                        RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, d);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs in finally, so a failure while deleting drafts is only logged and the
                // success page is still shown.
                await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Success, ""));
            }
        }

        /// <summary>
        /// Shows the credit-bureau error result page at most once per page instance. It is reached
        /// from load errors, missing preloaded HTML and failed term lookups.
        /// </summary>
        private async Task NotifyFailed()
        {
            if (failed)
            {
                return;
            }
            failed = true;

            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(
                ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                DigitalLendingResources.register_result_error_title,
                DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                null,
                DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                DigitalLendingResources.register_detail_confirm_page_ncb_error_message4,
                DigitalLendingResources.register_result_back_to_main_page));
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so back does not leave this
        /// page during the uploads.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
