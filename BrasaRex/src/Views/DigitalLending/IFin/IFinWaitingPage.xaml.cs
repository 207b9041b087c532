/*
 * Shows the applicant's saved profile and consent reference, captures screenshots of the page and
 * of its term web views, uploads each image, and then creates the loan application. The
 * constructor fills the bound properties and starts background work: a capture of ContentGrid,
 * plus loading of WebView1 and WebView2 when their consents are set. Each WebView's LoadingFinish
 * handler captures that view and uploads it, and its LoadingError handler reloads it a limited
 * number of times. The finished*, saved*, retry* and guard flags are shared by all of these paths.
 * Each successful upload calls NotifyImageSaved, and only the call that finds all five saved flags
 * true goes on to create the application and navigate to the result.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinWaitingPage : ContentPage
    {
        /// <summary>
        /// Bound through BindingContext = this. These are plain auto-properties that raise no
        /// change notification, so the XAML only shows the values they hold when the binding is set
        /// up.
        /// </summary>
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
        /// Cache for GetTermUrl, keyed by term subtype. Only successful lookups are stored, so a
        /// failed lookup is tried again on the next call.
        /// </summary>
        Dictionary<SubTypeTermandConditions, string> termDict = new Dictionary<SubTypeTermandConditions, string>();
        /// <summary>
        /// Number of reloads a WebView gets after a load error before the page gives up through
        /// NotifyFailed.
        /// </summary>
        const int MAX_RETRY = 2;
        /// <summary>
        /// Milliseconds to wait before capturing a rendered view.
        /// </summary>
        const int delayTime = 2000;
        /// <summary>
        /// Milliseconds to wait before reloading a WebView after a load error.
        /// </summary>
        const int delayTimeError = 3000;

        /// <summary>
        /// Flags with no suffix belong to the ContentGrid capture, and suffixes 1 to 4 belong to
        /// WebView1 to WebView4. A finished flag stops a capture from running twice. A saved flag
        /// means that image was uploaded. NotifyImageSaved waits for all five saved flags.
        /// </summary>
        bool finished, finished1, finished2, finished3, finished4;
        int retry, retry1, retry2, retry3, retry4;
        bool saved, saved1, saved2, saved3, saved4;
        /// <summary>
        /// Each of these three flags makes its step happen at most once: the failure page, the
        /// error-and-pop, and the create-application call.
        /// </summary>
        bool failed = false;
        bool popped = false;
        bool isCallTryCreateApplication = false;


        public IFinWaitingPage()
        {
            try
            {
                // The profile values are filled before BindingContext is assigned below, so the
                // first binding pass reads them already populated.
                SetCustomerProfile();
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                BindingContext = this;

                // Starts the full-page capture on a background thread. It delays before capturing,
                // which gives InitializeComponent's layout time to render.
                Task.Run(CaptureTermAndCon);
                if(IFinSaveDraftModel.Instance.saveAllPageDataModel.Content_Consent)
                {
                    Task.Run(OnLoadTerms1);
                }
                else
                {
                    // When this consent is off, WebView1 is never loaded, so its flags are set
                    // here so that NotifyImageSaved does not wait for it.
                    finished1 = true;
                    saved1 = true;
                }
                if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Content_Credit_Risk)
                {
                    Task.Run(OnLoadTerms2);
                }
                else
                {
                    finished2 = true;
                    saved2 = true;
                }
                
                // WebView3 and WebView4 are never loaded from the constructor. Setting their flags
                // here counts them as done, and their LoadingFinish handlers then return at their
                // first check.
                finished3 = true;
                saved3 = true;
                finished4 = true;
                saved4 = true;
            }
            catch (Exception ex)
            {
                // A failure here is only logged. Any flags not yet set stay false.
                Helper.DebugError(this, ex);
            }

        }
        public void SetCustomerProfile()
        {
            try
            {
                string _thname;
                // Replaces one specific title value with its short form. Any other title is used
                // as stored.
                if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name == "นางสาว")
                {
                    _thname = "น.ส.";
                }
                else
                    _thname = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name;//Title Name in Thai

                // Joins the title and first name with no space between them, and puts one space
                // before the last name. For example, title "A", first "B" and last "C" give "AB
                // C".
                FullName = _thname + IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name + " " + IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name;


                BirthDate = ExtentionStaticClass.ToDateStringFormatDisplayOnlyThaiBE(IFinSaveDraftModel.Instance.saveAllPageDataModel.Birth_Date);
                PersonalId = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_No);
                PhoneNumber = Helper.FormatMobile(IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone);

                var refDateTime = IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Date;

                // Both TrancDateTime and RefDateTime come from Ncb_Consent_Date: its date in Thai
                // Buddhist-era display form, a space, and then its time.
                TrancDateTime = ExtentionStaticClass.ToDateStringFormatDisplayOnlyThaiBE(refDateTime) + " " + ExtentionStaticClass.ToTimeStringFormat(refDateTime);
                TrancRefNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Model;

                RefDateTime = TrancDateTime;
                RefNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Model;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so any property not yet assigned is left null on
                // the page.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Captures the whole ContentGrid as the consent record and uploads it under the NCB
        /// consent reference. The upload goes straight to IFinSaveImageToFileServer, so unlike the
        /// WebView handlers an X09 error gets no polling retry here.
        /// </summary>
        async void CaptureTermAndCon()
        {
            // Guard so the capture runs once, even if the method is invoked again.
            if (finished) return;
            finished = true;

            try
            {
                // Waits 2000 + 3000 = 5000 ms, and then 2000 ms more below, so the grid is
                // captured about seven seconds after the page is constructed.
                await Task.Delay(delayTime + 3000);

                IFinModel.Instance.LatestSavePoint = (int)SaveDraftStatus.AcceptConsent;

                await Task.Delay(delayTime);

                var fileBytes = Xamarin.Forms.DependencyService.Get<ICaptureService>().ToImageData(ContentGrid);
                // The image is resized with the arguments 1080 and 6000 before it is saved to the
                // device album, so both the album copy and the upload use the resized image.
                fileBytes = Xamarin.Forms.DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                int sequence = 1;
                await Xamarin.Forms.DependencyService.Get<ICaptureService>()
                    .SaveToPhotoAlbum(fileBytes, "Dalviro");

                var ext = "jpg";

                var ncbRefNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Model;

                // The file name is the NCB consent reference plus ".jpg", for example "R1.jpg" for
                // reference "R1".
                var fileName = (ncbRefNo + "." + ext.ToLower());

                string docCode = "PLNECDG001D0024";

                string cifNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO;

                var result = new ResultEntity();
                await Task.Run(async () =>
                {
                    try
                    {
                        result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(
                            IFinModel.Instance.DraftId, sequence, fileBytes,
                            docCode, cifNo, fileName);

                        // On an error result, the error is shown and the page is popped at most
                        // once, and saved stays false, so NotifyImageSaved never proceeds.
                        if (result.IsError())
                        {
                            ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, result));
                            return;
                        }

                        saved = true;

                        // Every successful upload calls NotifyImageSaved. Only the last of the
                        // five to finish finds all the saved flags true.
                        await NotifyImageSaved();
                    }
                    catch (Exception ex)
                    {
                        ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, ex));
                    }
                });
            }
            catch (Exception ex)
            {
                ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, ex));
            }
        }

        /// <summary>
        /// Gets the localized term page URL for a subtype and caches it. The enum's hash code,
        /// converted to a string, is sent as the subtype key together with the current language.
        /// </summary>
        async Task<string> GetTermUrl(SubTypeTermandConditions subType)
        {
            if (termDict.ContainsKey(subType))
            {
                return termDict[subType];
            }

            var subTypeStr = Helper.ObjToStr(subType.GetHashCode());

            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subTypeStr, PrinoMex.Current.Language);
            // A null response and an error response both show an alert on the main thread and
            // return null without caching. The caller must handle the null.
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

            // Any language other than "th" gets the English path.
            var url = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;
            termDict[subType] = url;
            return url;
        }


        /// <summary>
        /// Loads the consent content into WebView1. This runs from Task.Run and from the error
        /// handler, so the Uri is set through the main thread.
        /// </summary>
        void OnLoadTerms1()
        {
            string sourceContentUrl = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentConsent);

            // With no configured URL the method returns and WebView1 is never given a Uri.
            if (sourceContentUrl == null)
            {
                
                return;
            }

            
            var termUrl = Helper.GetFullSourceUrl(sourceContentUrl);

            // A fixed culture makes the timestamp use Gregorian digits, whatever the device
            // culture's calendar is.
            var cultureUS = new System.Globalization.CultureInfo("en-AU");
            // Gives 14 digits: day, month and four-digit year, then hour, minute and second.
            // Appending it makes each load request a different URL, down to the second.
            var dateStr = DateTime.Now.ToString("ddMMyyyyHHmmss", cultureUS);

            // The version is appended as an extra query parameter if the URL already has a query,
            // and as the first one otherwise. For example, "page.html" becomes
            // "page.html?version=…" and "page.html?a=1" becomes "page.html?a=1&version=…".
            if (termUrl.Contains("?"))
            {
                termUrl += "&version=" + dateStr;
            }
            else
            {
                termUrl += "?version=" + dateStr;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                WebView1.Uri = termUrl;
            });
        }

        /// <summary>
        /// Same steps as OnLoadTerms1, for the credit-risk content and WebView2.
        /// </summary>
        void OnLoadTerms2()
        {
            string sourceContentUrl = null;
            sourceContentUrl = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentCreditRisk);

            if (sourceContentUrl == null)
            {
                return;
            }


            var termUrl = Helper.GetFullSourceUrl(sourceContentUrl);

            var cultureUS = new System.Globalization.CultureInfo("en-AU");
            var dateStr = DateTime.Now.ToString("ddMMyyyyHHmmss", cultureUS);

            if (termUrl.Contains("?"))
            {
                termUrl += "&version=" + dateStr;
            }
            else
            {
                termUrl += "?version=" + dateStr;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                WebView2.Uri = termUrl;
            });
        }

        /// <summary>
        /// Same steps as OnLoadTerms1, for the interest content and WebView3. The only caller is
        /// WebView3's error handler.
        /// </summary>
        void OnLoadTerms3()
        {
            var sourceContentUrl = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentInterest);


            if (sourceContentUrl == null)
            {
                return;
            }


            var termUrl = Helper.GetFullSourceUrl(sourceContentUrl);

            var cultureUS = new System.Globalization.CultureInfo("en-AU");
            var dateStr = DateTime.Now.ToString("ddMMyyyyHHmmss", cultureUS);

            if (termUrl.Contains("?"))
            {
                termUrl += "&version=" + dateStr;
            }
            else
            {
                termUrl += "?version=" + dateStr;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                WebView3.Uri = termUrl;
            });
        }

        /// <summary>
        /// Same steps as OnLoadTerms1, for the terms-and-conditions content and WebView4. The only
        /// caller is WebView4's error handler.
        /// </summary>
        void OnLoadTerms4()
        {
            var sourceContentUrl = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentTermsCondition);

            if (sourceContentUrl == null)
            {
                return;
            }


            var termUrl = Helper.GetFullSourceUrl(sourceContentUrl);

            var cultureUS = new System.Globalization.CultureInfo("en-AU");
            var dateStr = DateTime.Now.ToString("ddMMyyyyHHmmss", cultureUS);

            if (termUrl.Contains("?"))
            {
                termUrl += "&version=" + dateStr;
            }
            else
            {
                termUrl += "?version=" + dateStr;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                WebView4.Uri = termUrl;
            });
        }

        /// <summary>
        /// Runs when WebView1 finishes loading: captures the view, uploads it with the X09 polling
        /// retry, and marks saved1. The finished1 guard keeps a later load event, such as one after
        /// a reload, from uploading a second time.
        /// </summary>
        protected async void WebView1_LoadingFinish(object sender, EventArgs e)
        {
            if (finished1) return;
            finished1 = true;

            try
            {
                // The save point is set before the capture, so it is recorded even if the upload
                // later fails.
                IFinModel.Instance.LatestSavePoint = (int)SaveDraftStatus.AcceptConsent;

                await Task.Delay(delayTime);
                var fileBytes = Xamarin.Forms.DependencyService.Get<ICaptureService>().ToImageData(WebView1);
                int sequence = 1;
                await Xamarin.Forms.DependencyService.Get<ICaptureService>()
                    .SaveToPhotoAlbum(fileBytes, "Dalviro");
                // The album copy is saved before this resize, so only the uploaded bytes are
                // resized.
                fileBytes = Xamarin.Forms.DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                var ext = "jpg";
                var dateTimeRequest = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);

                // For example, draft "D1" gives "D1_PL_T1_Credit
                // Scoring_<yyyyMMddHHmmss>_PLNECDG001D0024.jpg", with the request time formatted
                // in Helper.CultureInfoEng.
                var fileName = IFinModel.Instance.DraftId + "_" + "PL_T1_Credit Scoring" + "_" + dateTimeRequest + "_" + "PLNECDG001D0024" + "." + ext.ToLower();

                string docCode = "PLNECDG001D0024";
                string cifNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO;

                var result = new ResultEntity();
                
                // The upload and the follow-up run on a background thread. Error display and
                // navigation go through ShowErrorAndPopOnce, which moves them to the main thread.
                await Task.Run(async () =>
                {
                    try
                    {
                        result = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes,
                            docCode, cifNo, fileName);

                        // A failed upload leaves saved1 false, which stops NotifyImageSaved from
                        // ever creating the application.
                        if (result.IsError())
                        {
                            ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, result));
                            return;
                        }

                        saved1 = true;

                        await NotifyImageSaved();
                    }
                    catch (Exception ex)
                    {
                        // This also catches the exception NotifyImageSaved throws when the consent
                        // date is missing.
                        ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, ex));
                    }
                });
            }
            catch (Exception ex)
            {
                ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, ex));
            }
        }


        /// <summary>
        /// Same flow as WebView1_LoadingFinish for WebView2. The file tag is PL_T2_Crosssell and it
        /// sets saved2.
        /// </summary>
        protected async void WebView2_LoadingFinish(object sender, EventArgs e)
        {
            if (finished2) return;
            finished2 = true;

            try
            {
                IFinModel.Instance.LatestSavePoint = (int)SaveDraftStatus.AcceptConsent;

                await Task.Delay(delayTime);
                var fileBytes = Xamarin.Forms.DependencyService.Get<ICaptureService>().ToImageData(WebView2);
                int sequence = 1;
                await Xamarin.Forms.DependencyService.Get<ICaptureService>()
                    .SaveToPhotoAlbum(fileBytes, "Dalviro");
                fileBytes = Xamarin.Forms.DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                var ext = "jpg";
                var dateTimeRequest = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);

                var fileName = IFinModel.Instance.DraftId + "_" + "PL_T2_Crosssell" + "_" + dateTimeRequest + "_" + "PLNECDG001D0024" + "." + ext.ToLower();

                string docCode = "PLNECDG001D0024";
                string cifNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO;

                var result = new ResultEntity();

                await Task.Run(async () =>
                {
                    try
                    {
                        result = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes,
                            docCode, cifNo, fileName);

                        if (result.IsError())
                        {
                            ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, result));
                            return;
                        }

                        saved2 = true;

                        await NotifyImageSaved();
                    }
                    catch (Exception ex)
                    {
                        ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, ex));
                    }
                });
            }
            catch (Exception ex)
            {
                ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, ex));
            }
        }


        /// <summary>
        /// Same capture and upload for WebView3, tagged PL_T3_INTEREST. On failure it shows the
        /// error and pops directly, without going through the popped guard in ShowErrorAndPopOnce.
        /// </summary>
        protected async void WebView3_LoadingFinish(object sender, EventArgs e)
        {
            // The constructor sets finished3 to true, so this handler returns here unless that
            // flag is cleared.
            if (finished3) return;
            finished3 = true;

            try
            {
                IFinModel.Instance.LatestSavePoint = (int)SaveDraftStatus.AcceptConsent;

                await Task.Delay(delayTime);
                var fileBytes = Xamarin.Forms.DependencyService.Get<ICaptureService>().ToImageData(WebView3);
                int sequence = 1;
                await Xamarin.Forms.DependencyService.Get<ICaptureService>()
                    .SaveToPhotoAlbum(fileBytes, "Dalviro");
                fileBytes = Xamarin.Forms.DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                var ext = "jpg";
                var dateTimeRequest = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);

                var fileName = IFinModel.Instance.DraftId + "_" + "PL_T3_INTEREST" + "_" + dateTimeRequest + "_" + "PLNECDG001D0024" + "." + ext.ToLower();

                string docCode = "PLNECDG001D0024";
                string cifNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO;

                var result = new ResultEntity();

                await Task.Run(async () =>
                {
                    try
                    {
                        result = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes,
                            docCode, cifNo, fileName);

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
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }


        /// <summary>
        /// Same capture and upload for WebView4, tagged PL_T4_TERMS_CONDITION, with the same direct
        /// error-and-pop handling as WebView3.
        /// </summary>
        protected async void WebView4_LoadingFinish(object sender, EventArgs e)
        {
            // The constructor sets finished4 to true, so this handler returns here unless that
            // flag is cleared.
            if (finished4) return;
            finished4 = true;

            try
            {
                IFinModel.Instance.LatestSavePoint = (int)SaveDraftStatus.AcceptConsent;

                await Task.Delay(delayTime);
                var fileBytes = Xamarin.Forms.DependencyService.Get<ICaptureService>().ToImageData(WebView4);
                int sequence = 1;
                await Xamarin.Forms.DependencyService.Get<ICaptureService>()
                    .SaveToPhotoAlbum(fileBytes, "Dalviro");
                fileBytes = Xamarin.Forms.DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                var ext = "jpg";
                var dateTimeRequest = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);

                var fileName = IFinModel.Instance.DraftId + "_" + "PL_T4_TERMS_CONDITION" + "_" + dateTimeRequest + "_" + "PLNECDG001D0024" + "." + ext.ToLower();

                string docCode = "PLNECDG001D0024";
                string cifNo = IFinSaveDraftModel.Instance.saveAllPageDataModel.CIF_NO;

                var result = new ResultEntity();

                await Task.Run(async () =>
                {
                    try
                    {
                        result = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes,
                            docCode, cifNo, fileName);

                        if (result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                            await Navigation.PopAsync();
                            return;
                        }

                        saved4 = true;

                        await NotifyImageSaved();
                    }
                    catch (Exception ex)
                    {
                        await ErrorUtils.ShowErrorDialog(this, ex);
                        await Navigation.PopAsync();
                    }
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Reloads WebView1 after each load error, 3000 ms apart, up to MAX_RETRY times. With
        /// MAX_RETRY = 2, the first two errors move retry1 from 0 to 1 and from 1 to 2. On the
        /// third error, 2 &lt; 2 is false, so NotifyFailed runs.
        /// </summary>
        protected async void WebView1_LoadingError(object sender, EventArgs e)
        {
            if (retry1 < MAX_RETRY)
            {
                retry1++;
                await Task.Delay(delayTimeError);
                OnLoadTerms1();
                return;
            }

            await NotifyFailed();
        }

        /// <summary>
        /// Same retry counting as WebView1_LoadingError, using retry2 and OnLoadTerms2.
        /// </summary>
        protected async void WebView2_LoadingError(object sender, EventArgs e)
        {
            if (retry2 < MAX_RETRY)
            {
                retry2++;
                await Task.Delay(delayTimeError);
                OnLoadTerms2();
                return;
            }

            await NotifyFailed();
        }

        /// <summary>
        /// Same retry counting, using retry3 and OnLoadTerms3.
        /// </summary>
        protected async void WebView3_LoadingError(object sender, EventArgs e)
        {
            if (retry3 < MAX_RETRY)
            {
                retry3++;
                await Task.Delay(delayTimeError);
                OnLoadTerms3();
                return;
            }

            await NotifyFailed();
        }

        /// <summary>
        /// Same retry counting, using retry4 and OnLoadTerms4.
        /// </summary>
        protected async void WebView4_LoadingError(object sender, EventArgs e)
        {
            if (retry4 < MAX_RETRY)
            {
                retry4++;
                await Task.Delay(delayTimeError);
                OnLoadTerms4();
                return;
            }

            await NotifyFailed();
        }

        /// <summary>
        /// Called after every successful upload. It goes on only when all five images are saved,
        /// and only once, and then routes to a page based on the create-application result.
        /// </summary>
        async Task NotifyImageSaved()
        {
            // Uploads finish in any order, so each call before the last one returns here.
            if (!saved || !saved1 || !saved2 || !saved3 || !saved4)
            {
                return;
            }

            if (isCallTryCreateApplication) return;
            
            // Set before the create call, so a second caller that also sees all five flags cannot
            // submit again.
            isCallTryCreateApplication = true;

            if (!IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Date.HasValue)
            {
                // This throws into the calling upload handler, whose catch shows the error and
                // pops the page.
                throw new Exception("NCB ref datetime is null");
            }

            var createAppResult = await TryCreateApplication();


            // The application call runs on the caller's thread. The result handling and navigation
            // run on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (createAppResult.IsError())
                    {
                        // X09 also comes from TryCreateApplication when its polling deadline
                        // passes, so a timeout leads to this unsuccessful page.
                        if (createAppResult.ErrorCode == "X05" || createAppResult.ErrorCode == "X09")
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                                createAppResult.ErrorMessage,
                                IFinResources.errorsystem, false,
                                showButton: true,
                                wordingButton: IFinResources.ifin_alertcancel)
                            , 1);
                        }

                        // M0507 only shows the unsuccessful page when the back end also marks the
                        // result as an unsuccessful-page case. Any other error code that isn't
                        // matched below shows the error and returns to the previous page.
                        else if (createAppResult.ErrorCode == "M0507" && createAppResult.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                                createAppResult.ErrorMessage,
                                IFinResources.errorsystem, false,
                                showButton: true,
                                wordingButton: IFinResources.ifin_alertcancel)
                            , 1);
                        }

                        else if (createAppResult.ErrorCode == "99999")
                        {
                            // After the error dialog, the whole flow is left for the overview page
                            // or the login page, instead of popping back.
                            await ErrorUtils.ShowErrorDialog(this, createAppResult);
                            NavigationUtils.GoToOverviewPageOrLoginPage();
                        }
                        else
                        {
                            // Every unmatched error code, including M0507 without the
                            // unsuccessful-page mark, shows the error and pops once.
                            ShowErrorAndPopOnce(() => ErrorUtils.ShowErrorDialog(this, createAppResult));
                        }

                    }
                    else
                    {
                        // Drafts are deleted only on success, so a failed creation keeps the saved
                        // draft.
                        IFinHelper.DeleteAllDraft();
                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new IFinSubmitAppSuccessPage(IFinSubmitAppSuccessPage.IFinFlowName.IFinOTPSuccess)
                        , 1);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Replaces this page with the NCB error result page. The failed guard means several
        /// WebViews that run out of retries still navigate only once.
        /// </summary>
        async Task NotifyFailed()
        {
            if (failed) return;
            failed = true;

            await NavigationUtils.PushAndRemoveNavigationStack(this,
                new DigitalLendingOfRegisterResultPage(
                        ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                        DigitalLendingResources.register_result_error_title,
                        DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                        null,
                        DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                        DigitalLendingResources.register_detail_confirm_page_ncb_error_message4,
                        DigitalLendingResources.register_result_back_to_main_page
                        )
                , 1);
        }

        /// <summary>
        /// Moves the check-and-set of popped to the main thread, so failures reported at the same
        /// time from background tasks are handled one after another. Only the first shows its error
        /// and pops, and the rest are dropped.
        /// </summary>
        private void ShowErrorAndPopOnce(Func<Task> showError)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (popped) return;
                popped = true;
                await showError();
                await Navigation.PopAsync();
            });
        }

        /// <summary>
        /// Submits the application. For an X09 error it then polls the status endpoint every 5
        /// seconds until a completion value or a deadline is reached.
        /// </summary>
        async Task<ResultEntity> TryCreateApplication()
        {
            
            var time = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
            // The deadline is DELAY_TIMEOUT_MIN minutes from now, with 5 passed to ObjToInt as the
            // fallback. It is taken before the first submit, so that call's time counts against
            // it. With 5 minutes, the loop makes at most about 60 polls of 5 s each.
            var expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(time, 5));

            var result = await PrinoMex.Current.Connection.IFinCreateApplication(IFinSaveDraftModel.Instance.saveAllPageDataModel);
            
            if (result.IsError())
            {
                // These codes are returned at once without polling. Any other error that isn't X09
                // is returned unchanged at the end.
                if (result.ErrorCode == "M0507" || result.ErrorCode == "99999")
                {
                    return result;
                }
            }

            if (result.IsError() && result.ErrorCode == "X09")
            {
                while (true)
                {
                    try
                    {
                        // On expiry, the last response is replaced by a synthetic X09 network
                        // error.
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity()
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)",
                            };
                            break;

                        }
                        await Task.Delay(5 * 1000);

                        result = await PrinoMex.Current.Connection.IFinCreateApplicationtInterval();

                        // "-1" triggers a fresh submit, and its result replaces the poll response.
                        // The loop keeps polling either way, because it only exits on "10" or the
                        // deadline.
                        if (result.ResultValue == "-1") //retry
                        {
                            result = await PrinoMex.Current.Connection.IFinCreateApplication(IFinSaveDraftModel.Instance.saveAllPageDataModel);
                        }
                        else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
                        {
                        }
                        else if (result.ResultValue == "10")
                        {
                            // On "10", the poll response is returned as the result.
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uploads one image. For an X09 error it then polls the upload status every 5 seconds,
        /// using the same deadline, status values and exit rules as TryCreateApplication.
        /// </summary>
        async Task<ResultEntity> TryUploadDocToDestination(string _draftId, int _sequence, byte[] _fileBytes,
                            string _docCode,
                            string _cifNo,
                            string _fileName)
        {

            var time = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
            var expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(time, 5));

            string draftId = _draftId;
            int sequence = _sequence;
            byte[] fileBytes = _fileBytes;
            string docCode = _docCode;
            string cifNo = _cifNo;
            string fileName = _fileName;

            var result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(
                draftId, sequence, fileBytes,
                docCode, cifNo, fileName);

            // 99999 is returned at once. Any other error that isn't X09 falls through and is
            // returned unchanged.
            if (result.IsError() && result.ErrorCode == "99999")
            {
                return result;
            }

            if (result.IsError() && result.ErrorCode == "X09")
            {
                while (true)
                {
                    try
                    {
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity()
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)",
                            };
                            break;

                        }
                        await Task.Delay(5 * 1000);

                        result = await PrinoMex.Current.Connection.IFinUploadDocumentToDestinationInterval();

                        // "-1" makes a fresh upload of the same bytes and file name, and polling
                        // then continues.
                        if (result.ResultValue == "-1") //retry
                        {
                            result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(
                                                            draftId, sequence, fileBytes,
                                                                                    docCode, cifNo, fileName);
                        }
                        else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
                        {
                        }
                        else if (result.ResultValue == "10")
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot leave the page
        /// during capture, upload or creation. The page only leaves through the navigation calls
        /// above.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
