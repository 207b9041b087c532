/*
 * Runs an identity-confirmation step of an e-signature lending flow: it shows when a QR code and
 * barcode expire and polls a remote status until the customer is confirmed or an error stops it.
 * OnAppearing generates the codes if the shared IFinSaveDraftModel.Instance.IConfirmData lacks
 * them, then loops every five seconds through GetIdentificationStatus, which may call
 * IConfirmCheckInvalidQRCode. A successful check saves the draft and replaces the stack with
 * ConfirmApplyLoanPage. Failed calls either open ESignatureNDIDUnsuccessPage or go through
 * ShowDisplayAlert, whose retry button regenerates the codes and re-enters OnAppearing. The
 * pollingRun and startTimer fields decide which polling loop may keep running.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Rating;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.Custom.StepBarControl;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IConfirmPage : ContentPage
    {
        /// <summary>
        /// Backing field for QRCodeExpire, holding the expiry text that UpdateDisplay builds.
        /// </summary>
        string qrCodeExpire = string.Empty;
        /// <summary>
        /// Reassigned inside the named-argument expressions of the IFinSaveDraft calls, so it holds
        /// whichever save point was sent last.
        /// </summary>
        int lastSavePoint = (int)IFinConstants.SAVEPOINT.E_SIGN_UNSIGN_FORM;
        /// <summary>
        /// Set to true by OnScrolled once the view is near the bottom; nothing shown here sets it
        /// back to false.
        /// </summary>
        bool isEndScrolled = false;
        bool isEnableButton = false;
        /// <summary>
        /// Lets the frame styling in OnAppearing run once, even though OnAppearing runs on every
        /// appearance and on every retry.
        /// </summary>
        bool isLoaded = false;

        /// <summary>
        /// Raises a change notification so bindings refresh; UpdateDisplay sets it through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        public string QRCodeExpire
        {
            get => qrCodeExpire;
            set
            {
                qrCodeExpire = value;
                OnPropertyChanged(nameof(QRCodeExpire));
            }
        }

        /// <summary>
        /// Bindable flag that raises a change notification when assigned.
        /// </summary>
        public bool IsEnableButton
        {
            get => isEnableButton;
            set
            {
                isEnableButton = value;
                OnPropertyChanged(nameof(IsEnableButton));
            }
        }

        /// <summary>
        /// Builds a six-step bar with IFIN_STEP_S_CONFIRMATION as the current step and appends a
        /// PhoneCallView to stackPhone. Exceptions are only logged, so the page is still created if
        /// either step fails.
        /// </summary>
        public IConfirmPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                Add_StepBarControl(
                                    6,
                                    (int)IFinConstants.STEP.IFIN_STEP_S_CONFIRMATION,
                                    StepBarControl.StyleType.ActiveChecked
                                  );
                PhoneCallView phoneCallView = new PhoneCallView(null, null);
                this.stackPhone.Children.Add(phoneCallView);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Reads QRExpiryDate from the shared IConfirmData and joins its date text and time text
        /// with " - " and a trailing suffix. GenQRCodeAndBARCode and the polling loop both call it
        /// on the main thread after the data may have changed.
        /// </summary>
        private void UpdateDisplay()
        {
            var expireDate = IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate;
            var expireDateText = ExtentionStaticClass.ToDateStringFormatDisplayOnlyThaiBE(IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate);
            var expireTime = ExtentionStaticClass.ToTimeStringFormat(IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate);
            QRCodeExpire = $"{expireDateText} - {expireTime} น.";
        }

        /// <summary>
        /// Builds one DataModel per step. For example, with totalStep 6 and iActive 3, steps 1 to 3
        /// are active, only step 3 is current, and every step shows its number ("1" to "6") with
        /// the same title text.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> listModelStep = new List<StepBarControl.DataModel>();

            string theTitleText = IFinResources.ifinconfirminformation_regis_confirm_button;

            for (int i = 1; i <= totalStep; i++)
            {
                listModelStep.Add(new StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = theTitleText
                });
            }

            // Adds the bar and then a 10-unit BoxView spacer beneath it in StackStatusBar.
            this.StackStatusBar.Children.Add(new StepBarControl(listModelStep, styleX));

            this.StackStatusBar.Children.Add(new BoxView { HeightRequest = 10.0d });
        }

        /// <summary>
        /// Requests new codes with the draft ID, the customer ID number, and the birth date and
        /// ID-card expiry date as "yyyy-MM-dd" strings, or empty strings when those dates are null.
        /// Returns true only when the service reports no error. Exceptions are logged and return
        /// false.
        /// </summary>
        private async Task<bool> GenQRCodeAndBARCode()
        {
            try
            {
                string draftId = IFinModel.Instance.DraftId;
                string customerId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                string dateOfBirth = string.Empty;
                string expirationDate = string.Empty;

                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.HasValue)
                {
                    dateOfBirth = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.Value.ToString("yyyy-MM-dd");
                }

                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date.HasValue)
                {
                    expirationDate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date.Value.ToString("yyyy-MM-dd");
                }

                
                // ConfigureAwait(true) resumes on the captured context after the service call.
                var GenQRCodeResult = await PrinoMex.Current.Connection.NewESignatureIConfirmGenQRCode(draftId, customerId, dateOfBirth, expirationDate).ConfigureAwait(true);

                if (GenQRCodeResult.IsError())
                {
                    // The error UI is only queued on the main thread, so the method returns false
                    // before that UI runs.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (GenQRCodeResult.IsUnsuccessPage.Value)
                        { 
                            string titleText = string.Empty;
                            // Only M0679 gets a specific title; any other code opens the unsuccess
                            // page with an empty title.
                            if(GenQRCodeResult.ErrorCode.ToUpper() == "M0679")
                            {
                                titleText = "ระบบทำรายการยืนยันตัวตนไม่สำเร็จ";
                            }
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(GenQRCodeResult, titleText), (int)IFinConstants.ESIGN_UNSUCCESS_PAGE_CODE.UNSUCCESS).ConfigureAwait(true);
                        }
                        else
                        {
                            // Other errors go to ShowDisplayAlert as a new ResultEntity holding
                            // the upper-cased code and the message.
                            ResultEntity resultError = new ResultEntity()
                            {
                                ErrorCode = GenQRCodeResult.ErrorCode.ToUpper(),
                                ErrorMessage = GenQRCodeResult.ErrorMessage
                            };
                            ShowDisplayAlert(resultError);

                        }
                    });

                    return false;
                }

                // Storing the result in the shared draft model fills the base64 fields that
                // OnAppearing checks, so later appearances reuse these codes instead of generating
                // new ones.
                IFinSaveDraftModel.Instance.IConfirmData = GenQRCodeResult;
                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateDisplay();
                });
                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true when polling should continue and false when it should stop. It also starts
        /// the error or success navigation on the main thread. Exceptions are logged and return
        /// false.
        /// </summary>
        private async Task<bool> GetIdentificationStatus()
        {
            try
            {
                string draftId = IFinModel.Instance.DraftId;
                string customerId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;

                var IdentificationRequestStatusResult = await PrinoMex.Current.Connection.NewESignatureIConfirmCheckRequestStatus(draftId, customerId).ConfigureAwait(true);
                var result = IdentificationRequestStatusResult;
                bool returnResult = true;

                // Check Error
                if (result.IsError())
                {
                    if (result.IsUnsuccessPage.Value)
                    {
                        string unsuccessPageTitileText = string.Empty;
                        string errorCode = result.ErrorCode.ToUpper();

                        // M0675 and M0676 both get the same resource title; any other code leaves
                        // the title empty.
                        switch (errorCode)
                        {
                            case "M0675":
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                            case "M0676":
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;

                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, unsuccessPageTitileText), (int)IFinConstants.ESIGN_UNSUCCESS_PAGE_CODE.UNSUCCESS).ConfigureAwait(true);
                        });
                    }
                    else
                    {
                        ResultEntity resultError = new ResultEntity()
                        {
                            ErrorCode = result.ErrorCode.ToUpper(),
                            ErrorMessage = result.ErrorMessage
                        };
                        ShowDisplayAlert(resultError);
                    }
                    return false;
                }

                // A null status is replaced with an empty string so ToLower cannot throw. An empty
                // or unknown status matches no case and returns returnResult, which is still true,
                // so polling continues.
                if (string.IsNullOrEmpty(result.IdentificationStatus))
                {
                    result.IdentificationStatus = string.Empty;
                }

                switch (result.IdentificationStatus.ToLower())
                {
                    case "waiting":
                        // While the status is "waiting", the result of the QR validity check
                        // decides whether polling continues.
                        var validQRCodeResult = await IConfirmCheckInvalidQRCode();
                        return validQRCodeResult;
                    case "retry":
                        return true;
                    case "accept":
                        // Set before the work is queued, so this call returns false and the loop
                        // stops while the save and navigation run later on the main thread.
                        returnResult = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            bool isProcess = true;
                            if (isProcess)
                            {
                                // Records iconfirm as the identification channel before the draft
                                // is saved with the IFIN_CONFIRM_TERM save point.
                                IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
                                isProcess = await IFinHelper.IFinSaveDraft(this,
                                                                            lastSavePoint: lastSavePoint = (int)IFinConstants.SAVEPOINT.IFIN_CONFIRM_TERM).ConfigureAwait(true);
                            }

                            if (isProcess)
                            {
                                isProcess = false;
                                // Navigation happens only if the save succeeded. It replaces the
                                // stack with ConfirmApplyLoanPage on the IFin tab.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ConfirmApplyLoanPage(), (int)IFinConstants.TAB_INDEX.IFIN_TAB_INDEX);
                            }

                            returnResult = isProcess;
                        });
                        break;
                }

                return returnResult;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Called only for the "waiting" status. Returns true when the service reports no error and
        /// false otherwise, showing the same unsuccess-page or alert handling as the other calls,
        /// with titles for M0674 and M0679. It has no try block, so exceptions reach the catch in
        /// GetIdentificationStatus, which returns false.
        /// </summary>
        private async Task<bool> IConfirmCheckInvalidQRCode()
        {
            var customerId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
            var quotationResult = await PrinoMex.Current.Connection.NewESignatureIConfirmCheckInvalidQRCode(IFinModel.Instance.DraftId, customerId).ConfigureAwait(true);
            var CheckExpireResult = quotationResult;

            if (CheckExpireResult.IsError())
            {
                if (CheckExpireResult.IsUnsuccessPage.Value)
                {
                    string unsuccessPageTitileText = string.Empty;
                    string errorCode = CheckExpireResult.ErrorCode.ToUpper();

                    switch (errorCode)
                    {
                        case "M0674":
                            unsuccessPageTitileText = "ท่านสมัครสินเชื่อ Dalviro iFIN ด้วยโทรศัพท์มือถือเครื่องอื่น";
                            break;
                        case "M0679":
                            unsuccessPageTitileText = "ระบบทำรายการยืนยันตัวตนไม่สำเร็จ";
                            break;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(CheckExpireResult, unsuccessPageTitileText), (int)IFinConstants.ESIGN_UNSUCCESS_PAGE_CODE.UNSUCCESS).ConfigureAwait(true);
                    });
                }
                else
                {
                    ResultEntity resultError = new ResultEntity()
                    {
                        ErrorCode = CheckExpireResult.ErrorCode.ToUpper(),
                        ErrorMessage = CheckExpireResult.ErrorMessage
                    };
                    ShowDisplayAlert(resultError);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows a dialog only for M0672 and M0678; any other code sets isError and shows nothing.
        /// Each call creates a new DglDisplayAlert, so its button handlers are attached to that
        /// instance only.
        /// </summary>
        private void ShowDisplayAlert(ResultEntity resultError)
        {
            // Cleared again in GenerateNewQRCode_BtnRightClicked after a retry attempt.
            isError = true;
            var errorCode = resultError.ErrorCode.ToUpper();
            switch(errorCode)
            {
                case "M0672":
                {
                    string titleText = IFinResources.esig_iconfirm_qrcode_barcode_expire_title;
                    string messageText = resultError.ErrorMessage;
                    // For M0672, the left button cancels the application and the right button
                    // retries code generation.
                    var displayAlert = new DglDisplayAlert(titleText, messageText, IFinResources.esig_iconfirm_cancel, IFinResources.esig_iconfirm_tryagin);
                    DglDisplayAlert.Show(this, displayAlert);

                    displayAlert.BtnRightClicked += GenerateNewQRCode_BtnRightClicked;
                    displayAlert.BtnLeftClicked += CancelApplication_BtnLeftClicked;
                } break;
                case "M0678":
                {
                    string titleText = "ระบบขัดข้องชั่วคราว";
                    string messageText = resultError.ErrorMessage;
                    // For M0678, the left button text is empty and only the right (OK) button gets
                    // a handler, which closes the alert.
                    var displayAlert = new DglDisplayAlert(titleText, messageText, string.Empty, IFinResources.ok);

                    DglDisplayAlert.Show(this, displayAlert);
                    displayAlert.BtnRightClicked += Okie_BtnRightClicked;
                } break;
                default:
                    break;
            }
        }

        /// <summary>
        /// OK on the error alert only closes it.
        /// </summary>
        private void Okie_BtnRightClicked(object sender, EventArgs e)
        {
            DglDisplayAlert.Close(this);
        }

        /// <summary>
        /// Builds a ResultEntity with code M0672 and a resource message, then opens the unsuccess
        /// page with the failure title. The inner try catches exceptions thrown inside the queued
        /// main-thread lambda, which the outer try cannot reach. The finally block closes the alert
        /// whether or not navigation was queued.
        /// </summary>
        private void CancelApplication_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                string titleText = IFinResources.esig_iconfirm_fail_title;
                ResultEntity createErrorCode = new ResultEntity()
                {
                    ErrorCode = "M0672",
                    ErrorMessage = IFinResources.esig_errorcode_m0602
                };
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(createErrorCode, titleText), (int)IFinConstants.ESIGN_UNSUCCESS_PAGE_CODE.UNSUCCESS).ConfigureAwait(true);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                DglDisplayAlert.Close(this);
            }
        }

        /// <summary>
        /// Regenerates the codes behind a waiting sign. On success it sets startTimer and calls
        /// OnAppearing directly to restart polling. That call increments pollingRun, so any older
        /// loop ends at its next condition check. On failure, GenQRCodeAndBARCode has already
        /// queued its own error UI.
        /// </summary>
        private async void GenerateNewQRCode_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool isGenerated = await GenQRCodeAndBARCode();
                // Cleared whether or not generation succeeded.
                isError = false;
                if (isGenerated)
                {
                    startTimer = true;
                    OnAppearing();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Closes the alert and removes the waiting sign on every path, including
                // exceptions.
                DglDisplayAlert.Close(this);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Chooses the delete endpoint by IFinModel.Instance.EsigFlow and sends DraftId and
        /// LatestSavePoint. On error it opens the unsuccess page with a null title or shows an
        /// error alert, returns false and keeps local data. Only on success does it call ClearData
        /// and return true.
        /// </summary>
        public async Task<bool> DeleteDraft()
        {
            ResultEntity resultDeleteDraft = new ResultEntity();

            if (IFinModel.Instance.EsigFlow == IFinConstants.ESIGNFLOW.ESIGN_NEW_FLOW)
            {
                ResultEntity Dteemp = await PrinoMex.Current.Connection.NewESignatureDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint).ConfigureAwait(true);
                resultDeleteDraft = Dteemp;
            }
            else
            {
                ResultEntity DteEmp = await PrinoMex.Current.Connection.IFinDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint).ConfigureAwait(true);
                resultDeleteDraft = DteEmp;
            }

            if (resultDeleteDraft.IsError())
            {
                if (resultDeleteDraft.IsUnsuccessPage.Value)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultDeleteDraft, null), (int)IFinConstants.ESIGN_UNSUCCESS_PAGE_CODE.UNSUCCESS).ConfigureAwait(true);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, resultDeleteDraft);
                    });
                }
                return false;
            }
            ClearData();
            return true;
        }

        /// <summary>
        /// Clears the e-signature fields of the shared draft model and then all stored drafts
        /// through IFinHelper.
        /// </summary>
        void ClearData()
        {
            IFinSaveDraftModel.Instance.ClearESignatureData();
            IFinHelper.DeleteAllDraft();
        }

        bool isError = false;

        /// <summary>
        /// Each call increments pollingRun and captures the new value in run. For example, the
        /// first appearance gets run 1; a retry then calls OnAppearing and gets run 2, so the run 1
        /// loop exits after its current delay. Codes are generated only if either base64 field is
        /// empty. After a status check returns false, startTimer stays false until a successful
        /// retry, so later appearances do not poll.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Title is set on every appearance, before the page-view tag is posted.
                Title = "iConfirmCountdown";
                int run = ++pollingRun;

                IFinHelper.TagPostPageView(this);
                FullWaitingSign.ShowWaitingSign(this);

                if (!isLoaded)
                {
                    this.FrameDalviroIConfirm.BorderColor = Color.White;
                    this.FrameDalviroIConfirm.HasShadow = true;
                    isLoaded = true;
                }

                bool isProcess = true;

                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.IConfirmData.QRCodeBase64) || string.IsNullOrEmpty(IFinSaveDraftModel.Instance.IConfirmData.BarCodeBase64))
                {
                    // If generation fails, isProcess becomes false and the loop below never
                    // starts.
                    isProcess = await GenQRCodeAndBARCode();
                }

                // Polls every five seconds only while the last step succeeded, startTimer is set,
                // no newer run has started and this page is still on top. Pushing another page ends
                // the loop at the next check, so at most one extra status call follows navigation.
                while (isProcess && startTimer && run == pollingRun && NavigationUtils.GetCurrentPage() is IConfirmPage)
                {
                    if (await GetIdentificationStatus())
                    {
                        startTimer = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Refreshes the expiry text after each status check that returns true.
                            UpdateDisplay();
                        });
                    }
                    else
                    {
                        startTimer = false;
                        isProcess = false;
                    }

                    // Removes the waiting sign after the first check, so later five-second cycles
                    // run without it.
                    FullWaitingSign.RemoveWaitingSign(this);
                    await Task.Delay(5000);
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

        /// <summary>
        /// Returning true consumes the hardware back button, so the user cannot go back from this
        /// page that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// difference is the content height minus the viewport height, the largest possible
        /// ScrollY. For example, with content 1000 and viewport 600, difference is 400. ScrollY 380
        /// leaves 20, which is under 21 and sets isEndScrolled; ScrollY 379 leaves 21 and does not.
        /// </summary>
        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView m_scrView = sender as ScrollView;
                double yTranslate = e.ScrollY;
                double x,y = 0.0;
                x = m_scrView.ContentSize.Height;
                y = m_scrView.Height;
                double difference = x - y;

                if ((difference - yTranslate) < 21.0d)
                {
                    isEndScrolled = true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Saves the draft at the E_SIGN_UNSIGN_FORM save point and pushes GenQRandBarCodePage only
        /// if that save succeeds. The waiting sign is removed on every path.
        /// </summary>
        async void IConfirmGenQRCodeTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool isProcess = true;
                if (isProcess)
                {
                    isProcess = await IFinHelper.IFinSaveDraft(this,lastSavePoint: lastSavePoint = (int)IFinConstants.SAVEPOINT.E_SIGN_UNSIGN_FORM);
                }

                if (isProcess)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new GenQRandBarCodePage());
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

        /// <summary>
        /// Opens a fixed web page in ReviewTermPage with an empty title. The waiting sign is
        /// removed after the push and again in the finally block.
        /// </summary>
        async void FindServicePointTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new TermAndCondition.ReviewTermPage()
                {
                    TitlePage = "",
                    Uri = $@"https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html"
                });
                FullWaitingSign.RemoveWaitingSign(this);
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

        bool stopTimer = false;
        /// <summary>
        /// Generation counter for the polling loops. Each OnAppearing increments it, and a loop
        /// keeps running only while the value it captured still matches.
        /// </summary>
        int pollingRun = 0;
        /// <summary>
        /// Gate for polling. It starts true and becomes false when a status check returns false.
        /// Only a successful retry in GenerateNewQRCode_BtnRightClicked sets it back to true.
        /// </summary>
        bool startTimer = true;

        /// <summary>
        /// Calls the base handler and then sets stopTimer.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.stopTimer = true;
        }
    }
}
