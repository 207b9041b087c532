/*
 * Shows a terms-and-conditions web page for one term subtype, lets the user agree only after
 * scrolling near the end of it, and on agreement runs the consent steps in order before moving on
 * in the lending flow. The page loads the terms once, in OnAppearing: OnLoadTerms1 asks
 * GetUrlTerms for the address and hands it to the web view. Load errors retry a fixed number of
 * times and then lead to an unsuccess page through NotifyFailed. Agreeing runs a chain in which
 * each step runs only if the one before succeeded: download the terms, submit consent, write a log
 * summary, save the draft, then navigate by the IAL value. Several of these steps read and write
 * the shared IFinSaveDraftModel.Instance data.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND;
using BrasaRex.Views.DigitalLending.IFin;
using SkiaSharp;
using BrasaRex.Domains.Helpers.Extensions;
using Newtonsoft.Json;
using BrasaRex.Sqlite.Entity;
using System.Globalization;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AcceptTermPage : ContentPage
	{
        /// <summary>
        /// Set on the first OnAppearing so that later appearances, such as returning from a pushed
        /// page, do not reload the terms.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Save point passed to both IFinSaveDraft calls in AcceptButton_Clicked.
        /// </summary>
        private int lastSavePoint = 13;
        /// <summary>
        /// The three flags below come from the constructor, and the accept chain runs only when all
        /// of them are true.
        /// </summary>
        private bool captureTerm = false;
        private bool uploadDoc = false;
        private bool submitConsent = false;
        private const int delayTime = 100; // in millisecs
        private const int delayTimeError = 3000; // in millisecs
        private const int MAX_RETRY = 2;

        string subTypeTerm = string.Empty;

        /// <summary>
        /// Number of load retries used so far, compared against MAX_RETRY in WebView_LoadingError.
        /// </summary>
        int retry1;
        /// <summary>
        /// Ensures NotifyFailed navigates to the unsuccess page at most once.
        /// </summary>
        bool failed = false;
        /// <summary>
        /// Blocks a second tap on the accept button while the chain is still running.
        /// </summary>
        private bool nextButtonClicked = false;
        /// <summary>
        /// Stays true once the terms download succeeds, so a later attempt to accept skips the
        /// download.
        /// </summary>
        private bool saveToPhotoAlbum1 = false;

        /// <summary>
        /// Becomes true the first time the scroll position comes near the bottom, and is never set
        /// back to false.
        /// </summary>
        bool isScrolledToBottom = false;

        /// <summary>
        /// Only the subtype is required. The three flags default to false, and with any of them
        /// false, accepting does nothing beyond clearing the tap guard.
        /// </summary>
        public AcceptTermPage(string _subtypeterm, bool _captureTerm = false, bool _uploadDoc = false, bool _submitConsent = false)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                subTypeTerm = _subtypeterm;
                captureTerm = _captureTerm;
                uploadDoc = _uploadDoc;
                submitConsent = _submitConsent;

                // The page is its own binding context, so XAML bindings resolve against this
                // class.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                // Construction errors are logged and not rethrown.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returns an empty string when the service fails or has no path for the current language.
        /// The error alert reads terms?.ErrorMessage, so a null response shows an alert with no message.
        /// </summary>
        async Task<string> GetUrlTerms(string subtypeterm)
        {
            string termUrl = "";

            //call ws getContentTermAndCond
            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);

            if (terms != null && !terms.IsError())
            {
                // Picks the Thai path when the language is "th" and the English path for any other
                // language.
                termUrl = Helper.ObjToStr(PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);

                if (!Helper.IsNoValue(termUrl))
                {
                    // A leading "~" marks a server-relative path. For example, "~/terms/a.html"
                    // becomes ServerUrl + ServicePath + "/terms/a.html".
                    if (termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + termUrl.Substring(1);
                    }

                    // The fixed en-AU culture keeps the digits of the timestamp stable whatever
                    // the device locale is.
                    var formattedDate = DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    // Appends the timestamp as a version parameter, using "&" if a query string
                    // already exists. This gives each request a distinct URL, so a cached copy is
                    // not reused.
                    if (termUrl.Contains("?"))
                    {
                        termUrl = termUrl + "&version=" + formattedDate;
                    }
                    else
                    {
                        termUrl = termUrl + "?version=" + formattedDate;
                    }
                }
            }
            else
            {
                // show message
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Runs on the UI thread and does not wait, so an empty URL is still returned
                    // to the caller right away.
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }

            return termUrl;
        }

        /// <summary>
        /// Reached from WebView_LoadingError once the retries are used up. It replaces the
        /// navigation stack with an unsuccess page that carries a generic error.
        /// </summary>
        async Task NotifyFailed()
        {
            if (failed) return;
            failed = true;

            var result = new ResultEntity()
            {
                ErrorCode = String.Empty,
                ErrorMessage = BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message1
            };

            var unsuccessMessage = BrasaRex.Resources.DigitalLendingResources.register_result_error_title;

            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, unsuccessMessage));
        }

        /// <summary>
        /// Uploads one document and returns true on success. Error code M0507 ends the upload with
        /// an unsuccess page or an alert. X09 starts polling until the configured timeout. Any
        /// other error returns false.
        /// </summary>
        private async Task<bool> TryUploadDocToDestination(string draftIdX, int sequenceX, byte[] fileBytesX, string docCodeX, string cifNoX, string fileNameX)
        {
            try
            {
                ResultEntity result;

                // The timeout comes from the DELAY_TIMEOUT_MIN config value and defaults to 5
                // minutes if the value does not convert to a number.
                var temp = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(temp, 5));

                var draftId = draftIdX;
                var sequence = sequenceX;
                var fileBytes = fileBytesX;
                var docCode = docCodeX;
                var cifNo = cifNoX;
                var fileName = fileNameX;

                while (true)
                {
                    result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);

                    if (!result.IsError())
                    {
                        return true;
                    }
                    else if (result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                    {
                        // If IsUnsuccessPage is null, .Value throws, and the catch below returns
                        // false.
                        if (result.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                            });
                        }

                        return false;
                    }
                    else if (result.IsError() && result.ErrorCode == "X09")
                    {
                        // Polling loop: wait 5 seconds, then ask the interval service for a
                        // status. A result of "-1" sends the upload again and keeps polling.
                        // Results 1 to 9 keep polling. Result "10" ends the loop with success. Any
                        // other value also keeps polling until the timeout.
                        while (true)
                        {
                            if (DateTime.Now > expireTime)
                            {
                                // Builds a local X09 network error so that the dialog shows the
                                // standard network message.
                                result = new ResultEntity() { ErrorCode = "X09", ErrorMessage = StringResources.error_message_network + " (X09)" };
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                });
                                return false;
                            }
                            else
                            {
                                await Task.Delay(5 * 1000);
                                result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestinationInterval();

                                if (result.ResultValue == "-1")
                                {
                                    // The result of this re-upload is not inspected. The next pass
                                    // of the loop waits and checks the interval status again.
                                    result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                                }
                                else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
                                {
                                    continue;
                                }
                                else if (result.ResultValue == "10")
                                {
                                    break;
                                }
                            }
                        }

                        return true;
                    }

                    // Reached only for errors other than M0507 and X09, and returns false.
                    break;
                }

                return false;
            }
            catch (Exception ex)
            {
                var className = GetType().Name;
                return false;
            }
        }

        /// <summary>
        /// The title and page-view tag are updated on every appearance, before the loaded check.
        /// Only the first appearance loads the terms.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                this.Title = "ConsentTerm" + subTypeTerm;

                IFinHelper.TagPostPageView(this);

                if (loaded)
                    return;
                loaded = true;

                FullWaitingSign.ShowWaitingSign(this);

                await OnLoadTerms1();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // The finally block also runs after the early return for an already loaded page,
                // so the waiting sign is always cleared.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so the user can leave this page
            // only through its own buttons.
            return true;
        }

        /// <summary>
        /// Sends only the NDID term consent, as true. Every other consent argument is null. Returns
        /// false after showing an unsuccess page or an alert on error, and also when an exception
        /// is thrown.
        /// </summary>
        private async Task<bool> SubmitConsentTerm()
        {
            try
            {
                var transactionId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                var guid = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;
                bool? ndidTerm = true;

                var submitConsentTermResult = await PrinoMex.Current.Connection.NewESignatureSubmitConsent(
                                    transactionId,
                                    guid,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    NDIDTerm: ndidTerm);

                if (submitConsentTermResult.IsError())
                {
                    if (submitConsentTermResult.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsentTermResult, null));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, submitConsentTermResult);
                        });
                    }

                    return false;
                }

                // The consent is recorded in the shared draft model only after the service accepts
                // it, and the later IFinSaveDraft call persists it.
                IFinSaveDraftModel.Instance.ESigSaveTerm.NDIDTerm = ndidTerm.Value;

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
       
        /// <summary>
        /// Loads the terms. It is also called again by WebView_LoadingError for each retry.
        /// </summary>
        private async Task OnLoadTerms1()
        {
            var urlTerm = await GetUrlTerms(subTypeTerm);

            Device.BeginInvokeOnMainThread(() =>
            {
                // Clearing the Uri first makes the next assignment a change even when the new
                // string equals the old one.
                WebView1.Uri = "";
                WebView1.Uri = urlTerm;

                WebView1.WidthRequest = DeviceInfo.Current.ScreenWidth;
            });
        }

        /// <summary>
        /// Writes a log entry with flag "Y" for the current transaction and the given code. Returns
        /// false after handling the error on the UI thread.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode)
        {
            try
            {
                var result = new ResultEntity();

                result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(
                                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");

                if (result.IsError())
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The comparison with true treats a null IsUnsuccessPage as false, so a
                        // null value shows an alert instead of throwing.
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null));

                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    });

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                var className = GetType().Name;
                return false;
            }
        }

        /// <summary>
        /// Returns true on every path, so when IAL is 2.3 or more, the accept chain always goes on
        /// to the final save.
        /// </summary>
        async Task<bool> IFinESigCheckSelfiePhotoInECM()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {

            }

            return true;
        }



        /// <summary>
        /// Both buttons share one state and stay disabled until the scroll check has seen the
        /// bottom of the content.
        /// </summary>
        void CheckEnableButton()
        {
            DisagreeButton.IsEnabled = isScrolledToBottom;
            AgreeButton.IsEnabled = isScrolledToBottom;
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool isProcess = true;

                // If the page below this one is the walkthrough page, pop back to it. Otherwise,
                // rebuild the stack with a new walkthrough page.
                if (isProcess
                    && Navigation.NavigationStack.Count > 1)
                {
                    if (isProcess
                        && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is NDIDWalkthroughPage)
                    {
                        isProcess = false;
                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        isProcess = false;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDWalkthroughPage(), 0);
                    }
                }

                // Covers a stack holding only this page: the walkthrough page is built anew there
                // too.
                if (isProcess)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDWalkthroughPage(), 0);
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        async void AcceptButton_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Guards against double taps. Each step below runs only if the step before it
                // succeeded, and a failed step stops the rest.
                if (nextButtonClicked) return;
                nextButtonClicked = true;


                if (captureTerm && uploadDoc && submitConsent)
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    var isProcess = true;

                    if (isProcess
                        && !saveToPhotoAlbum1)
                    {
                        // A failed download leaves saveToPhotoAlbum1 false, so the next tap tries
                        // the download again. Once it succeeds, it is skipped.
                        saveToPhotoAlbum1 = await IFinHelper.DownloadTermAndCon(6, Helper.ObjToInt(subTypeTerm)
                            , PrinoMex.Current.Language, delayTime: delayTime);
                        isProcess = saveToPhotoAlbum1;
                    }

                    if (isProcess)
                    {
                        isProcess = await SubmitConsentTerm();
                    }

                    if (isProcess)
                    {
                        isProcess = await InsertLogSummary("EIFIN012");
                    }

                    if (isProcess)
                    {
                        // First draft save with false for its boolean argument. The later save for
                        // the high-assurance branch passes true.
                        isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }

                    if (isProcess)
                    {
                        // IAL is read as a number. For example, "2.3" goes to
                        // ConfirmApplyLoanPage, while "2.1" or a value that cannot be read goes to
                        // IdentityChannelPage.
                        if (Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL) >= 2.3)
                        {
                            if (await IFinESigCheckSelfiePhotoInECM())
                            {
                                var isSaveDraftSuccess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId,
                                              lastSavePoint, IFinSaveDraftModel.Instance);

                                if (isSaveDraftSuccess)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // The identification channel is set before the push, so
                                        // the next page sees selfidp.
                                        IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.selfidp;
                                        await NavigationUtils.PushPageWithoutTabBar(this, new ConfirmApplyLoanPage());
                                    });
                                }
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new IdentityChannelPage());
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new IdentityChannelPage());
                            });
                        }
                    }
                }

                // Navigation above is queued on the UI thread, so the guard is cleared without
                // waiting for the page change.
                nextButtonClicked = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async void NotAcceptButton_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Declining just pops this page, and no consent is recorded.
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Re-checks the buttons after each load. Since isScrolledToBottom is never set back to
        /// false, an earlier scroll to the bottom keeps them enabled.
        /// </summary>
        protected void WebView_LoadingFinish(object sender, EventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected async void WebView_LoadingError(object sender, EventArgs e)
        {
            // With MAX_RETRY of 2, the first two errors each wait 3 seconds and reload. The third
            // error calls NotifyFailed.
            if (retry1 < AcceptTermPage.MAX_RETRY)
            {
                retry1++;
                await Task.Delay(delayTimeError);
                await OnLoadTerms1();
            }
            else
            {
                await NotifyFailed();
            }
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView scrollView = sender as ScrollView;


                // Counts as the bottom when fewer than 21 units remain below the view. For
                // example, content height 2000, view height 800 and ScrollY 1185 leave 15, which
                // enables the buttons.
                if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
                {
                    isScrolledToBottom = true;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
