/*
 * Runs the terms-and-conditions step of an e-signature loan flow. It shows four term checkboxes,
 * and the first three must all be ticked before Next is enabled. Checkbox state is restored from
 * the shared IFinSaveDraftModel singleton when the page appears and written back when it
 * disappears. MessagingCenter messages from the checkboxes drive analytics tags, the button state
 * and the waiting sign. Next runs its steps in a fixed order: save the draft, send any locally
 * stored privacy-notice version and PDPA consent, submit the term consent, insert log summaries,
 * get storage permission, download copies of the terms, and then push the ID card page. A failing
 * step ends the chain and re-arms the button.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermPage : ContentPage
    {
        /// <summary>
        /// Each of these properties returns its own name as a fixed string identifier.
        /// </summary>
        public string PageTermPage => "PageTermPage";
        public string BtnNavigationBack => "BtnNavigationBack";
        public string ScrollPage => "ScrollPage";
        public string LblTitlePage => "LblTitlePage";
        public string LblRemark => "LblRemark";
        public string ChkBoxTerm67 => "ChkBoxTerm67";
        public string ChkBoxTerm68 => "ChkBoxTerm68";
        public string ChkBoxTerm69 => "ChkBoxTerm69";
        public string ChkBoxTerm40 => "ChkBoxTerm40";
        public string BtnNext => "BtnNext";

        /// <summary>
        /// Guards the Next chain. It is set when the chain starts, and cleared by OnAppearing or by
        /// a failed run.
        /// </summary>
        private bool _nextButtonClicked = false;
        /// <summary>
        /// Records that opening a term showed the waiting sign, so OnAppearing knows to remove it
        /// when the page comes back.
        /// </summary>
        private bool _openTermWaitingShown = false;
        /// <summary>
        /// The four flags track whether the download of term 67, 68, 40 and 69 succeeded. Successes
        /// persist on this page instance, so a retry fetches only what is still missing.
        /// </summary>
        private bool saveToPhotoAlbum1 = false;
        private bool saveToPhotoAlbum2 = false;
        private bool saveToPhotoAlbum3 = false;
        private bool saveToPhotoAlbum4 = false;
        private bool failed = false;

        /// <summary>
        /// Passed to IFinSaveDraft as the save point; nothing here changes it from 1.
        /// </summary>
        private int lastSavePoint = 1;
        private readonly int cancelTaskTimeOut = 10000;

        public TermPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                // A checkbox toggle first posts the analytics tag, then re-evaluates whether Next
                // may be enabled.
                MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
                {
                    PostElementCheckbox(sender);
                    CheckEnableButton();
                });
                // Opening a term shows the full-screen waiting sign and records that fact, because
                // the sign must outlive the navigation to the term page.
                MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-openterm-action", (sender) =>
                {
                    _openTermWaitingShown = true;
                    FullWaitingSign.ShowWaitingSign(this);
                });
            }
            catch (Exception e)
            {
                // A failure during setup is only logged, which leaves the page possibly missing
                // its controls or subscriptions.
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Maps checkbox IDs to analytics tag names. "Y" is posted whichever way the box was
        /// toggled, and IDs other than 67, 68, 40 and 69 post nothing.
        /// </summary>
        private void PostElementCheckbox(TermCheckedBox checkedBox)
        {
            switch (checkedBox.ID)
            {
                case "67":
                    IFinHelper.TagPostElement("iFIN", "Y");
                    break;

                case "68":
                    IFinHelper.TagPostElement("InterestFee", "Y");
                    break;

                case "40":
                    IFinHelper.TagPostElement("eSignature", "Y");
                    break;

                case "69":
                    IFinHelper.TagPostElement("CreditModel", "Y");
                    break;
            }
        }

        private void CheckEnableButton()
        {
            // Term4 is optional. For example, Term1 and Term2 ticked with Term3 unticked leaves
            // Next disabled whatever Term4 shows.
            if (Term1.Checked && Term2.Checked && Term3.Checked)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        private void OnLoadSaveTermAndCon()
        {
            // Restores the ticks from the draft singleton, where OnDisappearing or the Next chain
            // last wrote them.
            Term1.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm;
            Term2.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm;
            Term3.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.EsignatureTerm;
            Term4.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm;
            // Runs after all four assignments, so the button reflects the restored state rather
            // than any earlier one.
            CheckEnableButton();
        }

        private async Task<bool> CheckStoragePermission()
        {
            // Checks first and requests only when not already granted, so a user who has already
            // granted storage access sees no prompt.
            var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.StoragePermission>();
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.StoragePermission>();
            }

            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                // Still not granted: the user may choose to open the app settings. The method
                // returns false in either case, so after changing the setting the user must tap
                // Next again.
                bool displayConfirm = await CustomActionAlert.DisplayAlert("", StringResources.permission_folder_disabled, StringResources.button_ok, StringResources.button_Cancel);
                if (displayConfirm)
                {
                    Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                }
                return false;
            }

            return true;
        }

        private async Task<bool> InsertLogSummary(string idCode)
        {
            try
            {
                // Logs one summary code against the current transaction. The Next chain starts
                // several of these calls concurrently and awaits them together.
                var result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");
                // The error UI is queued on the main thread and not awaited, so the bool below is
                // returned without waiting for the alert or the navigation.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        // An error result with a null IsUnsuccessPage gets the alert, as at the
                        // other call sites.
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                        }
                    }
                });

                if (result.IsError())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                string className = GetType().Name;
                // Any exception counts as a failed log insert and shows no message, which makes
                // the Next chain stop quietly.
                return false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = "TermsAndConditions";

                IFinHelper.TagPostPageView(this);
                // Clearing the guard here lets the user run Next again after returning from any
                // page pushed over this one.
                _nextButtonClicked = false;
                OnLoadSaveTermAndCon();

                // Count - 1 indexes the top of the navigation stack. With an empty stack the index
                // is -1, and the exception is caught below before the sign is removed.
                var endId = Navigation.NavigationStack.Count - 1;
                var previousPage = Navigation.NavigationStack[endId];
                // The waiting sign is removed when the top entry is a ReviewTermPage, or when
                // opening a term left the sign showing.
                if (previousPage is ReviewTermPage || _openTermWaitingShown)
                {
                    _openTermWaitingShown = false;
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        protected override void OnDisappearing()
        {
            // Persists the ticks so they survive a trip to a term page and back.
            // OnLoadSaveTermAndCon reads them on the next appearance.
            IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm = Term1.Checked;
            IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm = Term2.Checked;
            IFinSaveDraftModel.Instance.ESigSaveTerm.EsignatureTerm = Term3.Checked;
            IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm = Term4.Checked;
        }

        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            try
            {
                // The finally block removes this sign on every path, including after navigation or
                // an exception.
                FullWaitingSign.ShowWaitingSign(this);

                var isProcess = true;
                if (isProcess)
                {
                    // With at least two pages, the page under this one is at Count - 2. For
                    // example, the stack [Home, PDPAConsentPage, TermPage] gives index 1, so the
                    // page is simply popped.
                    if (Navigation.NavigationStack.Count > 1)
                    {
                        isProcess = false;
                        var id = Navigation.NavigationStack.Count - 2;
                        var previousPage = Navigation.NavigationStack[id];
                        if (previousPage is PDPAConsentPage)
                        {
                            await NavigationUtils.PopPage(this);
                        }
                        else
                        {
                            // Any other page beneath hands the choice of destination to
                            // PDPAHelper.
                            await PDPAHelper.TryGoToPDPAConsentPageOrTermPage(this);
                        }
                    }
                }
                // Still true only when the stack held one page or fewer, so PDPAHelper picks the
                // destination in that case too.
                if (isProcess)
                {
                    isProcess = false;
                    await PDPAHelper.TryGoToPDPAConsentPageOrTermPage(this);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                TaskUtils.SafeMutipleClickAction(async () =>
                {
                    // This flag blocks a second run of the whole submit chain while it runs.
                    // OnAppearing and a stop on this page clear it so the user can try again.
                    if (_nextButtonClicked == true)
                    {
                        return;
                    }
                    _nextButtonClicked = true;

                    FullWaitingSign.ShowWaitingSign(this);

                    // Captures the ticks once, so the consent submitted and the values saved
                    // afterwards come from the same moment. The later branches on Term4 read the
                    // live checkbox instead.
                    var applyPloanTerm = Term1.Checked;
                    var interestAndFeeTerm = Term2.Checked;
                    var esignatureTerm = Term3.Checked;
                    var creditScoringTerm = Term4.Checked;

                    var requestAmount = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt;
                    var requestTerms = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term;
                    var requestInstallment = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment;
                    var requestInterest = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest;

                    var isProcess = true;
                    if (isProcess)
                    {
                        // The draft is saved first. If the save fails, every later server step is
                        // skipped, but the local PDPA read below still runs.
                        isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance, requestAmount, requestTerms, requestInstallment, requestInterest);
                    }

                    // PDPA Upadate Privacy Notice
                    var readData = PDPAHelper.ReadPDPAorPrivacyNoticeToFromSQLite();
                    // The read result is stored on the draft model even when it is null or the
                    // save failed.
                    IFinSaveDraftModel.Instance.PDPASavaData = readData;

                    // Sends the privacy-notice version only after a successful save, and only when
                    // a notice was saved locally. An error sends the user to the unsuccessful page
                    // when it is flagged that way, and to an alert otherwise.
                    if (isProcess && readData != null && readData.PrivacyNoticeSaveData != null)
                    {
                        // เช็ค Privacy notice version
                        var idCode = IFinModel.Instance.DraftId;
                        var version = readData.PrivacyNoticeSaveData.PrivacyNotice.Version;
                        var updateVersionResult = await PrinoMex.Current.Connection.UpdateVersionPrivacyNotice(idCode, version);
                        if (updateVersionResult.IsError())
                        {
                            isProcess = false;
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (updateVersionResult.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(updateVersionResult));
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, updateVersionResult, false);
                            }
                        }
                    }

                    // PDPA Submit Consent
                    if (isProcess && readData != null && readData.SaveConsentSaveData != null)
                    {
                        var idCode = IFinModel.Instance.DraftId;
                        var result = await PrinoMex.Current.Connection.NewESignatureAddPDPA(idCode, readData.SaveConsentSaveData);
                        // A null response is handled like an error response. Because of the
                        // null-conditional check, it takes the alert branch.
                        if (result == null || result.IsError())
                        {
                            isProcess = false;
                            FullWaitingSign.RemoveWaitingSign(this);

                            if (result?.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                            }
                        }
                        else if (!result.Result)
                        {
                            isProcess = false;
                            ErrorUtils.PopupUnexcpectedError(this, result);
                        }
                    }

                    if (isProcess)
                    {
                        // Sets the GUID on the all-data model, which the consent submission below
                        // then reads.
                        IFinHelper.SetESignSaveAllDataModelGUID();

                        // The four term flags come from the captured values, not the live
                        // checkboxes.
                        var resultSignature = await PrinoMex.Current.Connection.NewESignatureSubmitConsent(
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                            applyPloanTerm,
                            interestAndFeeTerm,
                            esignatureTerm,
                            creditScoringTerm, null, null, null, null, null, null);
                        if (resultSignature.IsError())
                        {
                            isProcess = false;
                            FullWaitingSign.RemoveWaitingSign(this);

                            if (resultSignature.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultSignature));
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, resultSignature, false);
                            }
                        }
                        else
                        {
                            var startInsertLogSummary = DateTime.Now;
                            List<Task<bool>> tcsList1 = new List<Task<bool>>();
                            // A ticked credit-scoring term adds a second log code. Both inserts
                            // run concurrently, and their results are combined after WhenAll.
                            if (Term4.Checked)
                            {
                                tcsList1.Add(this.InsertLogSummary("EIFIN002"));
                                tcsList1.Add(this.InsertLogSummary("EIFIN003"));
                            }
                            else
                            {
                                tcsList1.Add(this.InsertLogSummary("EIFIN002"));
                            }

                            if (tcsList1.Count > 0)
                            {
                                await Task.WhenAll(tcsList1);
                                foreach (var tcs in tcsList1)
                                {
                                    // Combines the results with AND. For example, results [true,
                                    // false] leave isProcess false even though the first insert
                                    // succeeded.
                                    isProcess = (tcs.Result && isProcess);
                                }
                            }
                            var endInsertLogSummary = startInsertLogSummary.Subtract(DateTime.Now);

                            // Storage permission is asked for after consent has been submitted and
                            // logged. A refusal leaves the server-side steps done and stops the flow
                            // here without saving the copies.
                            var hasStoragePermission = await CheckStoragePermission();
                            // Both the logs and the permission must succeed before the captured
                            // ticks are saved and the downloads start.
                            isProcess = isProcess && hasStoragePermission;
                            if (isProcess && hasStoragePermission)
                            {
                                // Writes back the values that were submitted, which may differ
                                // from the live checkboxes if they changed during the awaits.
                                IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm = applyPloanTerm;
                                IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm = interestAndFeeTerm;
                                IFinSaveDraftModel.Instance.ESigSaveTerm.EsignatureTerm = esignatureTerm;
                                IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm = creditScoringTerm;

                                var startDownload = DateTime.Now;
                                List<Task<bool>> tcsList2 = new List<Task<bool>>();
                                // The three required terms are downloaded again whenever any of
                                // them has not been saved yet. The flags are fields, so they survive
                                // a failed attempt on this page instance.
                                if (!(saveToPhotoAlbum1 && saveToPhotoAlbum2 && saveToPhotoAlbum3))
                                {
                                    // The second argument is the term ID, matching the checkbox
                                    // IDs in PostElementCheckbox. The other arguments are the same
                                    // for each term.
                                    tcsList2.Add(IFinHelper.DownloadTermAndCon(6, 67, PrinoMex.Current.Language, 1024, "jpg", 100));
                                    tcsList2.Add(IFinHelper.DownloadTermAndCon(6, 68, PrinoMex.Current.Language, 1024, "jpg", 100));
                                    tcsList2.Add(IFinHelper.DownloadTermAndCon(6, 40, PrinoMex.Current.Language, 1024, "jpg", 100));
                                }
                                // Term 69 is fetched only when its box is ticked and its copy has
                                // not yet been saved.
                                if (!saveToPhotoAlbum4 && Term4.Checked)
                                {
                                    tcsList2.Add(IFinHelper.DownloadTermAndCon(6, 69, PrinoMex.Current.Language, 1024, "jpg", 100));
                                }

                                // The list can hold 0, 1, 3 or 4 downloads. It is empty when every
                                // copy this attempt needs was saved on an earlier try.
                                if (tcsList2.Count > 0)
                                {
                                    await Task.WhenAll(tcsList2);
                                    // When all four downloads ran, the results line up with terms
                                    // 67, 68, 40 and 69 in the order they were added. When three
                                    // ran, they are the first three terms, and term 69's flag is
                                    // left as it was. When one ran, it is term 69.
                                    if (tcsList2.Count == 4)
                                    {
                                        saveToPhotoAlbum1 = tcsList2[0].Result;
                                        saveToPhotoAlbum2 = tcsList2[1].Result;
                                        saveToPhotoAlbum3 = tcsList2[2].Result;
                                        saveToPhotoAlbum4 = tcsList2[3].Result;
                                    }
                                    if (tcsList2.Count == 3)
                                    {
                                        saveToPhotoAlbum1 = tcsList2[0].Result;
                                        saveToPhotoAlbum2 = tcsList2[1].Result;
                                        saveToPhotoAlbum3 = tcsList2[2].Result;
                                    }
                                    if (tcsList2.Count == 1)
                                    {
                                        saveToPhotoAlbum4 = tcsList2[0].Result;
                                    }
                                }

                                bool isNextPage = false;
                                // Without Term4 ticked, the three required copies are enough to
                                // move on.
                                if (saveToPhotoAlbum1 && saveToPhotoAlbum2 && saveToPhotoAlbum3 && !Term4.Checked)
                                {
                                    isNextPage = true;
                                }
                                // With Term4 ticked, the fourth copy is also needed. For example,
                                // if album4 is false, isNextPage stays false, the chain stops, and
                                // the next tap downloads only term 69.
                                if (saveToPhotoAlbum1 && saveToPhotoAlbum2 && saveToPhotoAlbum3 && saveToPhotoAlbum4 && Term4.Checked)
                                {
                                    isNextPage = true;
                                }
                                if (isNextPage)
                                {
                                    // The push is queued on the main thread, and the sign is
                                    // removed only after it finishes. isProcess stays true, so the
                                    // guard remains set until OnAppearing clears it.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // ไปหน้าถ่ายรูป
                                        await NavigationUtils.PushPageWithoutTabBar(this, new IDCardScanAndInfoPage());
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                }
                                else
                                {
                                    isProcess = false;
                                }
                                var endTime = startDownload.Subtract(DateTime.Now);
                            }
                        }
                    }

                    // Every failing step ends here. The guard is cleared so the button works
                    // again, and the sign is removed even where a branch above already removed it.
                    if (isProcess == false)
                    {
                        _nextButtonClicked = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown by the click handling itself, logs them, and makes
                // sure the waiting sign does not stay on screen.
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page stays put. The
            // on-screen back button, handled by BackButton_Clicked, is the way out.
            return true;
        }
    }
}
