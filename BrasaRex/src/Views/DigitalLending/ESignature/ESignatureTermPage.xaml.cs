/*
 * Shows the e-signature terms page, where Term1, Term2 and Term3 must be ticked before Next is
 * enabled and Term4 is optional, and keeps their states in the IFinSaveDraftModel singleton
 * between visits. Checkbox controls talk to the page through MessagingCenter messages that
 * re-check the Next button or show the waiting sign while a term opens. Next runs a fixed chain:
 * save the draft, send any stored PDPA consent, write log summaries, submit the consent, ask for
 * storage permission, then download term images before pushing the ID card scan page. A failed
 * step stops the chain and re-enables Next, and the saveToPhotoAlbum flags keep downloads that
 * succeeded from being repeated on the next try.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTermPage : ContentPage
    {
        /// <summary>
        /// Stays true after a successful push to the next page; in that case only OnAppearing
        /// clears it.
        /// </summary>
        bool _nextButtonClicked = false;
        /// <summary>
        /// True while the waiting sign shown for an opened term is up, so OnAppearing knows that
        /// sign must be taken down when the page comes back.
        /// </summary>
        bool _openTermWaitingShown = false;
        /// <summary>
        /// Each saveToPhotoAlbum flag holds whether its term download succeeded. They last for the
        /// page's lifetime, so a retry fetches only what is still missing; flags 1 to 3 belong to
        /// the group of three downloads and flag 4 to Term4's download.
        /// </summary>
        bool saveToPhotoAlbum1 = false;
        bool saveToPhotoAlbum2 = false;
        bool saveToPhotoAlbum3 = false;
        bool saveToPhotoAlbum4 = false;
        /// <summary>
        /// Passed unchanged to IFinHelper.IFinSaveDraft on every Next tap; nothing in this page
        /// changes it.
        /// </summary>
        int lastSavePoint = 1;

        public ESignatureTermPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Any checkbox toggle re-runs the enable rule, so the Next button follows the
                // boxes as they change.
                MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
                {
                    CheckEnableButton();
                });
                // Opening a term shows the waiting sign and records that it is up, so OnAppearing
                // can remove it when the user returns.
                MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-openterm-action", (sender) =>
                {
                    _openTermWaitingShown = true;
                    FullWaitingSign.ShowWaitingSign(this);
                });
            }
            catch (Exception e) { Helper.DebugError(this, e); }
        }

        /// <summary>
        /// Term4 is left out of the rule, so it never blocks moving on. For example, Term1 and
        /// Term2 ticked with Term3 clear keeps Next disabled whatever Term4 holds.
        /// </summary>
        private void CheckEnableButton()
        {
            NextButton.IsEnabled = this.Term1.Checked && this.Term2.Checked && this.Term3.Checked;
        }

        #region Function
        /// <summary>
        /// Writes one log summary entry for the current transaction with the given code and the
        /// flag "Y", and returns true only when the result is not an error. The error display is
        /// posted to the main thread and not awaited, so the bool returns before the alert or
        /// unsuccess page appears; an exception yields false with nothing shown.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode)
        {
            string methodName = GetType().Name;
            try
            {
                ResultEntity result = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    }
                });

                if (result.IsError())
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Restores the four checkbox states from the values OnDisappearing wrote to the draft
        /// model, then recomputes the Next button so it matches the restored boxes.
        /// </summary>
        private void OnLoadSaveTermAndCon()
        {
            this.Term1.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm;
            this.Term2.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm;
            this.Term3.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.EsignatureTerm;
            this.Term4.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm;

            this.CheckEnableButton();
        }

        /// <summary>
        /// Returns true when storage permission is granted, asking for it once if it is not. On
        /// refusal the user may open the app settings, but the method still returns false, so the
        /// caller stops and the user must tap Next again after granting it.
        /// </summary>
        private async Task<bool> CheckStoragePermission()
        {
            PermissionStatus permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            if (permissionStatus != PermissionStatus.Granted)
            {
                permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
            }
            if (permissionStatus != PermissionStatus.Granted)
            {
                if (await CustomActionAlert.DisplayAlert(string.Empty, StringResources.permission_folder_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Override Method
        protected override void OnAppearing()
        {
            try
            {
                Title = "TermsAndConditions";

                IFinHelper.TagPostPageView(this);

                // Clears the double-tap guard left set after a successful push, so Next works
                // again when the user comes back to this page.
                _nextButtonClicked = false;
                this.OnLoadSaveTermAndCon();
                // Reads the top entry of the navigation stack; an ESignatureReviewTermPage there,
                // or a pending wait for an opened term, means a waiting sign may still be up and
                // is removed.
                var lastPage = this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1];
                if (lastPage is ESignatureReviewTermPage || _openTermWaitingShown)
                {
                    _openTermWaitingShown = false;
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception e) { Helper.DebugError(this, e); }
        }
        #endregion

        #region Event
        /// <summary>
        /// Copies the checkbox states into the draft model whenever the page is hidden, so
        /// OnLoadSaveTermAndCon can restore them on the next visit.
        /// </summary>
        protected override void OnDisappearing()
        {
            IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm = this.Term1.Checked;
            IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm = this.Term2.Checked;
            IFinSaveDraftModel.Instance.ESigSaveTerm.EsignatureTerm = this.Term3.Checked;
            IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm = this.Term4.Checked;
        }
        #endregion
        #region Button
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool isProcess = true;

                // With more than one page on the stack, the entry just below the top decides the
                // route: a PDPAConsentPage there is simply popped back to, and otherwise
                // PDPAHelper picks the destination.
                if (isProcess && Navigation.NavigationStack.Count > 1)
                {
                    isProcess = false;
                    var lastIndexPage = Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2];
                    if (lastIndexPage is PDPAConsentPage)
                    {
                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        await PDPAHelper.TryGoToPDPAConsentPageOrTermPage(this);
                    }
                }

                // A lone page on the stack has nothing to pop back to, so PDPAHelper chooses where
                // to go.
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
                // Runs on every path, so the waiting sign shown at the start is removed even after
                // an exception.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // The guard blocks a second tap while the async flow is running. It is reset in
            // OnAppearing and when the flow stops on this page, so Next can be pressed again.
            if (_nextButtonClicked) { return; }
            _nextButtonClicked = true;

            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Transaction ids and checkbox states are captured up front and used later for the
                // consent submit and the draft model update.
                long? transactionId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                string guidTransactionId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;
                bool applyPloanTerm = this.Term1.Checked;
                bool interestAndFeeTerm = this.Term2.Checked;
                bool esignatureTerm = this.Term3.Checked;
                bool creditScoringTerm = this.Term4.Checked;

                #region Save Draft
                double? ploanAmount = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt;
                int? ploanTerm = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term;
                int? ploanInstallment = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment;
                double? ploanInterest = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest;

                bool isProcess = true;

                if (isProcess)
                {
                    // A failed draft save returns false and skips every later step; the requested
                    // amount, term, installment and interest go through from the draft model as
                    // they are.
                    isProcess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, this.lastSavePoint, IFinSaveDraftModel.Instance, ploanAmount, ploanTerm, ploanInstallment, ploanInterest);
                }
                #endregion

                #region PDPA
                // The PDPA data read from SQLite is stored on the draft model even when the draft
                // save failed. It is sent only when the save succeeded and consent data exists;
                // without such data the chain goes on without this call.
                PDPAHelper.ESignaturePDPAandPrivacyNotice isPDFA = PDPAHelper.ReadPDPAorPrivacyNoticeToFromSQLite();
                IFinSaveDraftModel.Instance.PDPASavaData = isPDFA;
                if (isProcess && isPDFA != null && isPDFA.SaveConsentSaveData != null)
                {
                    string iFin_DraftId = IFinModel.Instance.DraftId;
                    var response3 = await PrinoMex.Current.Connection.ESignatureAddPDPA(iFin_DraftId, isPDFA.SaveConsentSaveData);
                    if (response3 == null || response3.IsError())
                    {
                        isProcess = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                        // This branch is also reached when response3 is null, so the property read
                        // here is null-conditional.
                        if (response3?.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(response3));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, response3);
                        }
                    }
                    else
                    {
                        // A response that is not an error can still carry Result false, which
                        // counts as a failure and shows the generic unexpected-error popup.
                        if (!response3.Result)
                        {
                            isProcess = false;
                            ErrorUtils.PopupUnexcpectedError(this, response3);
                        }
                    }
                }
                #endregion

                #region CallSubmitAndInsertLogSummary
                DateTime startInsertLogSummary = DateTime.Now;
                List<Task<bool>> tcsList1 = null;
                if (isProcess)
                {
                    // EIFIN002 is always logged, and EIFIN003 is added only when Term4 is ticked.
                    // The calls run at once and every result must be true to continue, so with
                    // Term4 ticked a single failure of the two stops the flow.
                    tcsList1 = new List<Task<bool>>();

                    if (this.Term4.Checked)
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
                        foreach (var task in tcsList1)
                        {
                            isProcess = (task.Result) && isProcess;
                        }
                    }

                    TimeSpan endInsertLogSummary = startInsertLogSummary.Subtract(DateTime.Now);
                }

                if (isProcess)
                {
                    // Submits the four captured checkbox values with the transaction id and GUID;
                    // an error shows the unsuccess page or an alert and stops the flow here.
                    ResultEntity result = await PrinoMex.Current.Connection.IFinESigSubmitConsent(transactionId, guidTransactionId, applyPloanTerm: applyPloanTerm, interestAndFeeTerm: interestAndFeeTerm, esignatureTerm: esignatureTerm, creditScoringTerm: creditScoringTerm);
                    if (result.IsError())
                    {
                        isProcess = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    }
                    else
                    {
                        // Storage permission is checked only after a successful consent submit, so
                        // a refusal leaves the consent sent and the downloads not started; the
                        // next tap repeats all the earlier calls.
                        bool checkStoragePermission = await CheckStoragePermission();
                        isProcess = checkStoragePermission;

                        if (isProcess && checkStoragePermission)
                        {
                            #region Save Trem Checkbox To IFinSaveDraftModel
                            // Written here as well as in OnDisappearing, so the draft model holds
                            // the submitted values before the next page is pushed.
                            IFinSaveDraftModel.Instance.ESigSaveTerm.ApplyPloanTerm = applyPloanTerm;
                            IFinSaveDraftModel.Instance.ESigSaveTerm.InterestAndFeeTerm = interestAndFeeTerm;
                            IFinSaveDraftModel.Instance.ESigSaveTerm.EsignatureTerm = esignatureTerm;
                            IFinSaveDraftModel.Instance.ESigSaveTerm.CreditScoringTerm = creditScoringTerm;
                            #endregion

                            #region Download Term And Condition
                            startInsertLogSummary = DateTime.Now;

                            tcsList1 = new List<Task<bool>>();
                            if (!(this.saveToPhotoAlbum1 && this.saveToPhotoAlbum2 && this.saveToPhotoAlbum3))
                            {
                                // Term downloads are skipped once a previous attempt has
                                // succeeded. The first three terms are fetched as a group, again
                                // whenever any of the three is not saved yet.
                                tcsList1.Add(IFinHelper.DownloadTermAndCon(6, 67, PrinoMex.Current.Language, 1024, "jpg", 100));
                                tcsList1.Add(IFinHelper.DownloadTermAndCon(6, 68, PrinoMex.Current.Language, 1024, "jpg", 100));
                                tcsList1.Add(IFinHelper.DownloadTermAndCon(6, 40, PrinoMex.Current.Language, 1024, "jpg", 100));
                            }

                            // Term4's image is fetched only while Term4 is ticked and not yet
                            // saved; with Term4 unticked it is never downloaded, and its flag is
                            // ignored below.
                            if (!this.saveToPhotoAlbum4 && this.Term4.Checked)
                            {
                                tcsList1.Add(IFinHelper.DownloadTermAndCon(6, 69, PrinoMex.Current.Language, 1024, "jpg", 100));
                            }

                            if (tcsList1.Count > 0)
                            {
                                await Task.WhenAll(tcsList1);
                                // Results are mapped back by position, so the order of the Add
                                // calls above must stay fixed. Four tasks means the group of three
                                // plus Term4. Three tasks means only the group of three. One task
                                // means only Term4's download.
                                if (tcsList1.Count == 4)
                                {
                                    // For example, a first try with Term4 ticked queues four
                                    // tasks. If only the second fails, the flags become true,
                                    // false, true, true, and the retry queues the group of three
                                    // alone, which lands in the three-task branch.
                                    this.saveToPhotoAlbum1 = tcsList1[0].Result;
                                    this.saveToPhotoAlbum2 = tcsList1[1].Result;
                                    this.saveToPhotoAlbum3 = tcsList1[2].Result;
                                    this.saveToPhotoAlbum4 = tcsList1[3].Result;
                                }
                                if (tcsList1.Count == 3)
                                {
                                    this.saveToPhotoAlbum1 = tcsList1[0].Result;
                                    this.saveToPhotoAlbum2 = tcsList1[1].Result;
                                    this.saveToPhotoAlbum3 = tcsList1[2].Result;
                                }
                                if (tcsList1.Count == 1)
                                {
                                    this.saveToPhotoAlbum4 = tcsList1[0].Result;
                                }
                            }

                            bool isNextPage = false;
                            // Moving on needs the three group flags, plus flag 4 only when Term4
                            // is ticked; a missing download leaves isNextPage false and stops the
                            // flow, so Next can be tapped to retry.
                            if (saveToPhotoAlbum1 && saveToPhotoAlbum2 && saveToPhotoAlbum3 && !this.Term4.Checked)
                            {
                                isNextPage = true;
                            }
                            if (saveToPhotoAlbum1 && saveToPhotoAlbum2 && saveToPhotoAlbum3 && saveToPhotoAlbum4 && this.Term4.Checked)
                            {
                                isNextPage = true;
                            }
                            if (isNextPage)
                            {
                                // The push is posted to the main thread and not awaited, and the
                                // waiting sign is removed once the push completes. isProcess stays
                                // true, so the guard is not reset and further taps are ignored in
                                // the meantime.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIDCardScanAndInfoPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });
                            }
                            else
                            {
                                isProcess = false;
                            }

                            TimeSpan endInsertLogSummary = startInsertLogSummary.Subtract(DateTime.Now);
                            #endregion
                        }
                    }
                }
                #endregion

                // Each path that stops the flow ends here, clearing the guard and the waiting sign
                // so the user can tap Next again.
                if (!isProcess)
                {
                    _nextButtonClicked = false;
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the chain resets the same state as a stopped flow
                // before it is logged.
                _nextButtonClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region Override
        protected override bool OnBackButtonPressed()
        {
            // to disable physical back button on this page do not execute base.OnBackButtonPressed();
            return true;
        }
        #endregion
    }
}
