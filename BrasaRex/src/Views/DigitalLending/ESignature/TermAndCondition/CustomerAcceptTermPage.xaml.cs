/*
 * Shows a terms-and-conditions document in a web view and, once the customer has scrolled to its
 * end, lets them accept or decline it as a step of the e-signature flow. On first appearance the
 * page asks the server for the document's HTML path in the current language, makes it an absolute
 * URL with a time-stamped query and loads it. Load errors reload the page up to twice before an
 * unsuccessful page replaces the stack. Accepting, when the constructor enabled all three flags,
 * runs the terms download, consent submission, log summary and IAL-based routing in strict order,
 * each step gated by the one before. Draft state is read from and written to the shared
 * IFinSaveDraftModel.Instance and IFinModel.Instance objects.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.ESignature.TermAndCondition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerAcceptTermPage : ContentPage
    {
        /// <summary>
        /// Set on the first OnAppearing so that returning to this page from a pushed page does not
        /// reload the terms.
        /// </summary>
        bool loaded;
        /// <summary>
        /// The accept flow runs only when captureTerm, uploadDoc and submitConsent are all true;
        /// otherwise a tap on Agree does nothing.
        /// </summary>
        bool captureTerm;
        bool uploadDoc;
        bool submitConsent;
        /// <summary>
        /// Passed through to IFinHelper.DownloadTermAndCon as its last argument.
        /// </summary>
        const int delayTime = 100;
        /// <summary>
        /// Milliseconds to wait before reloading after a web view load error.
        /// </summary>
        const int delayTimeError = 3000;

        /// <summary>
        /// Only stores its arguments; nothing is fetched until OnAppearing, so subTypeTerm must be
        /// set here before the page is shown.
        /// </summary>
        public CustomerAcceptTermPage(string _subtypeterm, bool _captureTerm = false, bool _uploadDoc = false, bool _submitConsent = false)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                subTypeTerm = _subtypeterm;
                captureTerm = _captureTerm;
                uploadDoc = _uploadDoc;
                submitConsent = _submitConsent;

                // Binding to the page itself lets the XAML bind to members of this class.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returns an empty string when the lookup fails or the chosen path has no value, and shows
        /// the server's error message only for the failure case. Example: with language "en" and
        /// HTMLPathEN "~/terms/a.html", the result is ServerUrl + ServicePath +
        /// "/terms/a.html?version=" followed by the current time.
        /// </summary>
        private async Task<string> GetUrlTerms(string subtypeterm)
        {
            string termUrl = "";
            var terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
            if (terms != null && !terms.IsError())
            {
                // Any language other than "th" falls back to the English path.
                termUrl = Helper.ObjToStr(PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);
                if (!Helper.IsNoValue(termUrl))
                {
                    // A leading "~" marks a server-relative path; it is dropped and replaced by
                    // the server URL and service path.
                    if (termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                        termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + termUrl.Substring(1);

                    // A fixed culture keeps the Gregorian digits of this timestamp independent of
                    // the device culture, and a new value on each call makes every load request a
                    // distinct URL.
                    string version = System.DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    // The version is appended with "&" if the URL already has a query string,
                    // otherwise with "?".
                    if (termUrl.Contains("?"))
                        termUrl += "&version=" + version;
                    else
                        termUrl += "?version=" + version;
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // terms may be null here, so the message is read with ?. and the alert may
                    // show no text.
                    await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                });
            }

            return termUrl;
        }

        /// <summary>
        /// Counts reloads triggered by WebView_LoadingError; with MAX_RETRY at 2 the page reloads
        /// at most twice before giving up.
        /// </summary>
        int retry1 = 0;
        const int MAX_RETRY = 2;
        /// <summary>
        /// Passed to IFinSaveDraft as the save point once the customer is routed to loan
        /// confirmation.
        /// </summary>
        int lastSavePoint = 13;
        bool failed = false;
        /// <summary>
        /// Guards AcceptButton_Clicked against a second tap while its awaited steps are still
        /// running.
        /// </summary>
        bool nextButtonClicked = false;
        string subTypeTerm = string.Empty;

        /// <summary>
        /// The failed flag makes this run once, so repeated load errors cannot push the
        /// unsuccessful page more than one time.
        /// </summary>
        private async Task NotifyFailed()
        {
            if (failed) return;
            failed = true;

            var result = new ResultEntity
            {
                ErrorCode = string.Empty,
                ErrorMessage = DigitalLendingResources.register_detail_confirm_page_ncb_error_message1
            };

            var title = DigitalLendingResources.register_result_error_title;

            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, title));
        }
        /// <summary>
        /// Saves one document to the file server and returns true once it is stored. An M0507 error
        /// shows either the unsuccessful page or an alert and returns false. An X09 error starts
        /// polling every 5 seconds until the interval call reports "10" (true) or the
        /// DELAY_TIMEOUT_MIN window from the system config passes (network error dialog, false).
        /// Any other error or exception returns false.
        /// </summary>
        private async Task<bool> TryUploadDocToDestination(string draftIdX, int sequenceX, byte[] fileBytesX, string docCodeX, string cifNoX, string fileNameX)
        {
            try
            {
                var delayTimeoutValue = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                // The deadline is fixed once before the first save attempt, so the polling loop
                // below shares it with that attempt.
                DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(delayTimeoutValue, 5));

                string draftId = draftIdX;
                int sequence = sequenceX;
                byte[] fileBytes = fileBytesX;
                string docCode = docCodeX;
                string cifNo = cifNoX;
                string fileName = fileNameX;

                bool next = true;
                ResultEntity result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);

                if (next && !result.IsError()) return true;

                if (next && result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                {
                    if (result.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    next = false;
                    return false;
                }

                if (next && result.IsError() && result.ErrorCode == "X09")
                {
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity()
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            return false;
                        }
                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.IFinUploadDocumentToDestinationInterval();
                        // A "-1" from the interval call resends the same image; any value other
                        // than "-1" or "10" simply waits for the next poll.
                        if (result.ResultValue == "-1")
                        {
                            result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                        }
                        else if (result.ResultValue == "10")
                        {
                            break;
                        }
                    }
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                string className = GetType().Name;
                return false;
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving this page goes only through
        /// the on-screen buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Submits consent for the current e-signature transaction with the NDID term set to true.
        /// On error it shows the unsuccessful page or an alert and returns false; the draft model's
        /// NDIDTerm is updated only after the server call succeeds.
        /// </summary>
        private async Task<bool> SubmitConsentTerm()
        {
            try
            {
                var ndidTerm = true;

                var submitConsentTermResult = await PrinoMex.Current.Connection.IFinESigSubmitConsent(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    ndidTerm);

                if (submitConsentTermResult.IsError())
                {
                    if (submitConsentTermResult.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsentTermResult));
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

                IFinSaveDraftModel.Instance.ESigSaveTerm.NDIDTerm = ndidTerm;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                Title = "CustomerAcceptTerm";

                // Tracking runs on every appearance, before the loaded check, while the terms load
                // only once.
                IFinHelper.TagPostPageView(this);

                if (loaded)
                    return;

                loaded = true;
                OnLoadTerms1();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// async void because it is started from OnAppearing and WebView_LoadingError, which cannot
        /// await it; errors are swallowed and the waiting sign is always removed.
        /// </summary>
        private async void OnLoadTerms1()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                var urlTerm = await GetUrlTerms(subTypeTerm);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Clearing the Uri first makes assigning the same URL again still trigger a
                    // new load on retry.
                    WebView1.Uri = "";
                    WebView1.Uri = urlTerm;
                    WebView1.WidthRequest = DeviceInfo.Current.ScreenWidth;
                });
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Records a log summary entry with the given code and "Y" for the current transaction; on
        /// error it shows the unsuccessful page or an alert on the main thread and returns false.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode)
        {
            try
            {
                var result = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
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
            catch (Exception)
            {
                string className = GetType().Name;
                return false;
            }
        }
        /// <summary>
        /// Lets AcceptButton_Clicked tell a failed check that already opened the unsuccessful page
        /// from one that only showed an alert.
        /// </summary>
        bool selfieCheckShowedUnsuccessPage = false;
        private async Task<bool> IFinESigCheckSelfiePhotoInECM()
        {
            try
            {
                // Reset on each call so a result from an earlier tap cannot suppress navigation
                // now.
                selfieCheckShowedUnsuccessPage = false;
                var result = await PrinoMex.Current.Connection.IFinESigCheckSelfiePhotoInECM(IFinModel.Instance.DraftId);
                // A null IsUnsuccessPage is treated as false, so the error path below picks the
                // alert.
                result.IsUnsuccessPage = result.IsUnsuccessPage ?? false;
                if (result.IsError())
                {
                    if (result.IsUnsuccessPage == true)
                    {
                        selfieCheckShowedUnsuccessPage = true;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Once set by scrolling it is never cleared, so the buttons stay enabled after the
        /// customer has reached the end once.
        /// </summary>
        bool isScrolledToBottom = false;
        private void CheckEnableButton()
        {
            // Both buttons are enabled together; neither can be used until the bottom has been
            // reached.
            DisagreeButton.IsEnabled = isScrolledToBottom;
            AgreeButton.IsEnabled = isScrolledToBottom;
        }

        /// <summary>
        /// If the page directly below this one is the walkthrough page it is simply popped;
        /// otherwise the stack is replaced with a new walkthrough page.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool next = true;

                if (next && Navigation.NavigationStack.Count > 1)
                {
                    // Count - 2 is the page beneath this one, checked only when the stack holds
                    // more than one page.
                    if (next && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureNDIDWalkthroughPage)
                    {
                        next = false;
                        await NavigationUtils.PopPage(this);
                    }
                }

                if (next)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDWalkthroughPage(), 0);
                    });
                }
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

        bool saveToPhotoAlbum1 = false;

        /// <summary>
        /// Each step runs only if the previous one succeeded, so a failure stops the chain at that
        /// point and a later tap starts again from the first step that has not succeeded.
        /// </summary>
        private async void AcceptButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked) return;
                nextButtonClicked = true;

                if (captureTerm && uploadDoc && submitConsent)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    bool next = true;

                    // saveToPhotoAlbum1 remembers a successful download, so a retry after a later
                    // step fails does not repeat it.
                    if (next && !saveToPhotoAlbum1)
                    {
                        saveToPhotoAlbum1 = await IFinHelper.DownloadTermAndCon(
                            6,
                            Helper.ObjToInt(subTypeTerm),
                            PrinoMex.Current.Language,
                            1024,
                            "jpg",
                            delayTime);

                        next = saveToPhotoAlbum1;
                    }

                    if (next)
                    {
                        next = await SubmitConsentTerm();
                    }

                    if (next)
                    {
                        // EIFIN012 is the code logged for this acceptance.
                        next = await InsertLogSummary("EIFIN012");
                    }

                    if (next)
                    {
                        // An IAL of 2.3 or higher with a selfie already in ECM saves the draft at
                        // lastSavePoint and goes to loan confirmation. A lower IAL, or no selfie,
                        // sends the customer to choose an identity channel, unless the check
                        // has opened the unsuccessful page.
                        if (Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL) >= 2.3)
                        {
                            // When the selfie check fails and has not opened the unsuccessful
                            // page, the customer still continues to the identity channel page.
                            bool nextSelfie = await IFinESigCheckSelfiePhotoInECM();

                            if (nextSelfie)
                            {
                                // Navigation to loan confirmation happens only if saving the draft
                                // also succeeds.
                                next = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                                if (next)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.selfidp;
                                        await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureConfirmApplyLoanPage());
                                    });
                                }
                            }
                            else if (!selfieCheckShowedUnsuccessPage)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIdentityChannelPage());
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIdentityChannelPage());
                            });
                        }
                    }
                }

                // Clearing the guard here lets the customer tap again after any step returned
                // false.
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
        /// <summary>
        /// Declining only pops this page; no consent or log call is made.
        /// </summary>
        private async void NotAcceptButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Re-applies the button state after each load, which keeps the buttons disabled on a
        /// freshly loaded page until the bottom is reached.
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
        /// <summary>
        /// Example: the first error raises retry1 from 0 to 1 and reloads after 3 seconds, the
        /// second raises it to 2 and reloads again, and the third finds retry1 equal to MAX_RETRY
        /// and calls NotifyFailed.
        /// </summary>
        protected async void WebView_LoadingError(object sender, EventArgs e)
        {
            if (retry1 < MAX_RETRY)
            {
                retry1++;
                await Task.Delay(delayTimeError);
                OnLoadTerms1();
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
                var s = sender as ScrollView;

                // The bottom counts as reached when less than 21 units of content remain below the
                // visible area. Example: content height 2000, view height 600 and ScrollY 1385
                // leave 15, which enables the buttons; ScrollY 1370 leaves 30, which does not.
                if ((s.ContentSize.Height - s.Height - e.ScrollY) < 21)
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
