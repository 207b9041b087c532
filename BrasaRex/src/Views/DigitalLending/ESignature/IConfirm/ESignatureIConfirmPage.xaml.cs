/*
 * Drives the identity-confirmation step of an e-signature loan application. It shows a QR code and
 * barcode with their expiry time, and polls the server every five seconds until the identification
 * is accepted or fails. OnAppearing saves the draft and generates codes if the stored ones are
 * missing, then loops on GetIdentificationStatus. That method reports waiting, retry, accept or
 * error, and a waiting status is followed by IConfirmCheckInvalidQRCode. Errors lead either to the
 * unsuccess page or to ShowDisplayAlert, whose popup can regenerate codes and restart polling. The
 * shared flags startTimer and isError, and the shared singleton draft models, link these paths.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.BasicService;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.ESignatureExistCustomer.Main;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature.PaymentChannel;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin.IFin4Screen.Review;
using BrasaRex.DTO.DigitalLending.ESignature;

namespace BrasaRex.Views.DigitalLending.ESignature.IConfirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureIConfirmPage : ContentPage
    {
        /// <summary>
        /// Set by OnScrolled once the scroll view is within 21 units of its bottom; this code never
        /// resets it.
        /// </summary>
        bool isEndScrolled;
        bool isEnableButton;
        bool isLoaded = false;

        /// <summary>
        /// Backing field for the bindable expiry text, filled by UpdateDisplay from
        /// IConfirmData.QRExpiryDate.
        /// </summary>
        string qrCodeExpire;
        public string QRCodeExpire
        {
            set
            {
                qrCodeExpire = value;
                // Raising the change by name lets XAML bindings on QRCodeExpire refresh when
                // polling updates the text.
                OnPropertyChanged("QRCodeExpire");
            }
            get
            {
                return qrCodeExpire;
            }
        }

        /// <summary>
        /// Bindable flag; its setter raises a change notification so bound controls follow it.
        /// </summary>
        public bool IsEnableButton
        {
            set
            {
                isEnableButton = value;
                OnPropertyChanged("IsEnableButton");
            }
            get
            {
                return isEnableButton;
            }
        }

        /// <summary>
        /// Save point for the draft save on accept or on the code-generation tap; reassigned to 102
        /// on accept and to 101 on that tap.
        /// </summary>
        int lastSavePoint = 101;

        /// <summary>
        /// Polling continues while this is true. A false result from GetIdentificationStatus clears
        /// it, and only GenerateNewQRCode_BtnRightClicked sets it back, so reappearing after a stop
        /// does not restart polling.
        /// </summary>
        bool startTimer = true;

        public ESignatureIConfirmPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Six steps with the fourth marked current, so steps 1 to 4 draw as active and 5
                // and 6 as inactive.
                Add_StepBarControl(6, 4, BrasaRex.Views.DigitalLending.Custom.StepBarControl.StyleType.ActiveChecked);

                // The phone view gets null for both arguments and is placed in stackPhone.
                PhoneCallView phone = new PhoneCallView(null, null);
                stackPhone.Children.Add(phone);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void UpdateDisplay()
        {
            // The date and time parts are both taken from the same QRExpiryDate, so a new
            // IConfirmData value changes both on the next refresh.
            var times = IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate;
            string datePart = ExtentionStaticClass.ToDateStringFormatDisplayOnlyThaiBE(IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate);
            string timePart = ExtentionStaticClass.ToTimeStringFormat(IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate, false, false);
            // Joins the Thai Buddhist-era date and the time with " - " and a fixed suffix, for
            // example "date - time" followed by the suffix.
            QRCodeExpire = string.Format("{0} - {1} น.", datePart, timePart);
        }

        /// <summary>
        /// Builds one DataModel per step. A step is active when its number is at most iActive and
        /// current only when equal, and every step gets the same title.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, BrasaRex.Views.DigitalLending.Custom.StepBarControl.StyleType styleX)
        {
            List<BrasaRex.Views.DigitalLending.Custom.StepBarControl.DataModel> listTestStep = new List<BrasaRex.Views.DigitalLending.Custom.StepBarControl.DataModel>();
            var strTitle = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int i = 1; i <= totalStep; i++)
            {
                listTestStep.Add(new BrasaRex.Views.DigitalLending.Custom.StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = string.Format("{0:#}", i),
                    DisplayTitle = strTitle
                });
            }
            StackStatusBar.Children.Add(new BrasaRex.Views.DigitalLending.Custom.StepBarControl(listTestStep, styleX));
            // A 10-unit spacer keeps the step bar apart from the content below it.
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }


        /// <summary>
        /// Requests new codes for the current draft. It returns true only on success, after storing
        /// the result as IConfirmData and queuing a display refresh. On failure it queues the error
        /// handling on the main thread and returns false without waiting for it.
        /// </summary>
        private async Task<bool> GenQRCodeAndBARCode()
        {
            try
            {
                var draftId = IFinModel.Instance.DraftId;
                var idCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;

                // Missing dates are sent as empty strings; present ones use the yyyy-MM-dd format.
                string birthDate = string.Empty;
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.HasValue)
                {
                    birthDate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.Value.ToString("yyyy-MM-dd");
                }
                string idCardExpireDate = string.Empty;
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date.HasValue)
                {
                    idCardExpireDate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date.Value.ToString("yyyy-MM-dd");
                }
                QRCodeBARCodeEntity result = await PrinoMex.Current.Connection.ESignatureIConfirmGenQRCode(draftId, idCard, birthDate, idCardExpireDate);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // isProcess makes the three error branches exclusive: an "X" code, then an
                        // unsuccess page, then an alert.
                        bool isProcess = true;
                        // Codes starting with "X" show the error dialog first and only then leave
                        // for the overview or login page.
                        if (isProcess && result.ErrorCode.StartsWith("X"))
                        {
                            isProcess = false;

                            await ErrorUtils.ShowErrorDialog(this, result);
                            NavigationUtils.GoToOverviewPageOrLoginPage();
                        }
                        if (isProcess)
                        {
                            if (result.IsUnsuccessPage.Value)
                            {
                                isProcess = false;

                                var unsuccessPageTitileText = string.Empty;
                                // Only M0679 gets the KYC-not-passed title; any other code opens
                                // the unsuccess page with an empty title.
                                if (result.ErrorCode.ToUpper() == "M0679")
                                {
                                    unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                }

                                // The unsuccess page replaces this page; the final argument 1 is
                                // passed on to PushAndRemoveNavigationStack.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, unsuccessPageTitileText), 1);
                            }

                        }
                        if (isProcess)
                        {
                            if (result.IsUnsuccessPage.Value == false)
                            {
                                isProcess = false;

                                ResultEntity resultErrorCode = new ResultEntity()
                                {
                                    ErrorCode = result.ErrorCode.ToUpper(),
                                    ErrorMessage = result.ErrorMessage
                                };
                                // Alerts go through ShowDisplayAlert, which sets isError and may
                                // offer regeneration for M0672.
                                ShowDisplayAlert(resultErrorCode);
                            }
                        }
                    });
                    return false;
                }
                else
                {
                    // Storing the result here is what lets OnAppearing skip regeneration the next
                    // time both base64 images are present.
                    IFinSaveDraftModel.Instance.IConfirmData = result;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdateDisplay();
                    });
                    return true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Runs one poll step. True keeps polling, either from "retry", from "waiting" with a
        /// still-valid code, or from any unrecognised status. False stops it, either after an error
        /// or on accept.
        /// </summary>
        private async Task<bool> GetIdentificationStatus()
        {
            try
            {
                var draftId = IFinModel.Instance.DraftId;
                var idCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                QRCodeBARCodeEntity result = await PrinoMex.Current.Connection.ESignatureIConfirmCheckRequestStatus(draftId, idCard);

                bool returnResult = true;
                if (result.IsError())
                {
                    // IsUnsuccessPage decides between leaving for the unsuccess page and staying
                    // with an alert; both paths end with a false return.
                    if (result.IsUnsuccessPage.Value)
                    {
                        string unsuccessPageTitileText = string.Empty;
                        switch (result.ErrorCode.ToUpper())
                        {
                            // M0675 and M0676 share the KYC-not-passed title; other codes leave it
                            // empty.
                            case "M0675":
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                            case "M0676":
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, unsuccessPageTitileText), 1);
                        });
                    }
                    else
                    {
                        ResultEntity resultErrorCode = new ResultEntity()
                        {
                            ErrorCode = result.ErrorCode.ToUpper(),
                            ErrorMessage = result.ErrorMessage
                        };
                        ShowDisplayAlert(resultErrorCode);
                    }

                    returnResult = false;
                    return returnResult;
                }

                // A null status becomes empty so the ToLower call below cannot fail, and an empty
                // status falls through the switch and returns true.
                if (string.IsNullOrEmpty(result.IdentificationStatus))
                {
                    result.IdentificationStatus = string.Empty;
                }

                switch (result.IdentificationStatus.ToLower())
                {
                    case "waiting":
                        // A waiting status also checks whether the current code is still valid,
                        // and the loop continues only if that check passes.
                        return await IConfirmCheckInvalidQRCode();
                    case "retry":
                        return true;
                    case "accept":
                        // On accept, the save and the navigation are queued on the main thread,
                        // and this method returns false without awaiting them, so the loop stops.
                        returnResult = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            bool isProcess = true;
                            if (isProcess)
                            {
                                IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
                                // The assignment inside the argument sets lastSavePoint to 102 and
                                // passes 102 as the save point.
                                isProcess = await BrasaRex.Views.DigitalLending.IFin.IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint = 102, IFinSaveDraftModel.Instance);
                            }
                            if (isProcess)
                            {
                                isProcess = false;
                                // Navigation happens only if the draft save succeeded, and the
                                // final argument here is 0 rather than 1.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureConfirmApplyLoanPage(), 0);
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
        /// Returns true while the code is still usable. On an error it opens the unsuccess page or
        /// an alert, both queued or shown before returning false.
        /// </summary>
        private async Task<bool> IConfirmCheckInvalidQRCode()
        {
            var idCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
            QRCodeBARCodeEntity CheckExpireResult = await PrinoMex.Current.Connection.ESignatureIConfirmCheckInvalidQRCode(IFinModel.Instance.DraftId, idCard);
            if (CheckExpireResult.IsError())
            {
                if (CheckExpireResult.IsUnsuccessPage.Value)
                {
                    string unsuccessPageTitileText = string.Empty;
                    // M0674 and M0679 each get a fixed Thai title; other codes leave the title
                    // empty.
                    switch (CheckExpireResult.ErrorCode.ToUpper())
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
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(CheckExpireResult, unsuccessPageTitileText), 1);
                    });

                }
                else
                {
                    ResultEntity resultErrorCode = new ResultEntity()
                    {
                        ErrorCode = CheckExpireResult.ErrorCode.ToUpper(),
                        ErrorMessage = CheckExpireResult.ErrorMessage
                    };
                    ShowDisplayAlert(resultErrorCode);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// This always sets isError. M0672 (expired code) and M0678 open their own popup, and other
        /// codes show the general error alert.
        /// </summary>
        private void ShowDisplayAlert(ResultEntity resultError)
        {
            isError = true;
            string errorMessage;
            DglDisplayAlert popup;
            switch (resultError.ErrorCode.ToUpper())
            {
                case "M0672":
                    {

                        string errorTitle = IFinResources.esig_iconfirm_qrcode_barcode_expire_title;
                        errorMessage = resultError.ErrorMessage;
                        // The left button cancels and the right button regenerates; the handlers
                        // are attached right after Show.
                        popup = new DglDisplayAlert(errorTitle, errorMessage, IFinResources.esig_iconfirm_cancel, IFinResources.esig_iconfirm_tryagin);
                        DglDisplayAlert.Show(this, popup);
                        popup.BtnRightClicked += GenerateNewQRCode_BtnRightClicked;
                        popup.BtnLeftClicked += CancelApplication_BtnLeftClicked;
                    }
                    break;
                case "M0678":
                    {
                        string errorTitle = "ระบบขัดข้องชั่วคราว";
                        errorMessage = resultError.ErrorMessage;
                        // An empty left caption leaves only the OK button, which just closes the
                        // popup.
                        popup = new DglDisplayAlert(errorTitle, errorMessage, "", IFinResources.ok);
                        DglDisplayAlert.Show(this, popup);
                        popup.BtnRightClicked += Okie_BtnRightClicked;
                    }
                    break;
                default:
                    // Other codes are shown through the shared IFin error alert on the main
                    // thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await BrasaRex.Views.DigitalLending.IFin.IFinHelper.ShowErrorDisplayAlert(this, resultError);
                    });
                    break;
            }
        }

        /// <summary>
        /// Opens the unsuccess page with a locally built M0672 result. The finally block closes the
        /// popup even when building the result or queuing the navigation throws.
        /// </summary>
        /// <summary>
        /// OK on the error alert only closes it.
        /// </summary>
        private void Okie_BtnRightClicked(object sender, EventArgs e)
        {
            DglDisplayAlert.Close(this);
        }

        /// <summary>
        /// Builds an M0672 result whose message comes from the m0602 resource, then replaces this
        /// page with the unsuccess page using the fail title.
        /// </summary>
        private void CancelApplication_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                var titleText = IFinResources.esig_iconfirm_fail_title;
                ResultEntity createErrorCode = new ResultEntity()
                {
                    ErrorCode = "M0672",
                    ErrorMessage = IFinResources.esig_errorcode_m0602,
                };
                // Navigation is queued and has its own catch, because the outer try has already
                // finished when it runs.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(createErrorCode, titleText), 1);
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
        /// Saves the draft with point 98, then requests new codes. The save result is ignored,
        /// isError is reset either way, and polling restarts once new codes are generated.
        /// </summary>
        private async void GenerateNewQRCode_BtnRightClicked(object sender, EventArgs e)
        {
            // This stays false if saving or generating throws, so the finally block then does not
            // restart polling.
            bool isGenerated = false;
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = await BrasaRex.Views.DigitalLending.IFin.IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, 98, IFinSaveDraftModel.Instance);

                // On failure GenQRCodeAndBARCode has already queued its own error handling, and
                // polling stays stopped.
                isGenerated = await GenQRCodeAndBARCode();

                isError = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                DglDisplayAlert.Close(this);
                FullWaitingSign.RemoveWaitingSign(this);
                if (isGenerated)
                {
                    startTimer = true;
                    // Polling runs without being awaited, so the handler returns while the loop
                    // keeps running in the background.
                    _ = PollIdentificationStatus();
                }
            }
        }

        /// <summary>
        /// Same loop as in OnAppearing, without the waiting sign. It exits when a poll returns
        /// false, when startTimer is cleared, or when another page becomes current.
        /// </summary>
        private async Task PollIdentificationStatus()
        {
            while (startTimer && NavigationUtils.GetCurrentPage() is ESignatureIConfirmPage)
            {
                if (await GetIdentificationStatus())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UpdateDisplay();
                    });
                }
                else
                {
                    startTimer = false;
                    break;
                }
                // Waits five seconds between polls, and the loop condition is checked again after
                // each wait.
                await Task.Delay(5000);
            }
        }

        /// <summary>
        /// Deletes the draft through the new-customer endpoint or the IFin endpoint, depending on
        /// EsigFlow, at LatestSavePoint. It returns true only after local data is cleared, and on
        /// error it opens the unsuccess page with a null title or an error alert and returns false.
        /// </summary>
        public async Task<bool> DeleteDraft()
        {
            ResultEntity resultDeleteDraft = new ResultEntity();
            if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
            {
                resultDeleteDraft = await PrinoMex.Current.Connection.NewESignatureDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint);
            }
            else
            {
                resultDeleteDraft = await PrinoMex.Current.Connection.IFinDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint);
            }

            if (resultDeleteDraft.IsError())
            {
                if (resultDeleteDraft.IsUnsuccessPage.Value)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultDeleteDraft, null), 1);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await BrasaRex.Views.DigitalLending.IFin.IFinHelper.ShowErrorDisplayAlert(this, resultDeleteDraft);
                    });
                }
                return false;
            }
            else
            {
                ClearData();
                return true;
            }
        }

        private void ClearData()
        {
            // Clears the e-signature data on the singleton model first, then all stored drafts.
            IFinSaveDraftModel.Instance.ClearESignatureData();
            BrasaRex.Views.DigitalLending.IFin.IFinHelper.DeleteAllDraft();
        }


        protected override async void OnAppearing()
        {
            try
            {
                // The waiting sign stays up until the first poll finishes or generation fails; the
                // finally block removes it on every exit.
                FullWaitingSign.ShowWaitingSign(this);
                Title = "iConfirmCountdown";
                IFinHelper.TagPostPageView(this);
                // The frame is styled only on the first appearance.
                if (!isLoaded)
                {
                    FrameDalviroIConfirm.BorderColor = Color.White;
                    FrameDalviroIConfirm.HasShadow = true;
                    isLoaded = true;
                }

                bool isProcess = true;
                // Codes are regenerated when either image is missing, for example on a first visit
                // or after IConfirmData was cleared.
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.IConfirmData.QRCodeBase64) || string.IsNullOrEmpty(IFinSaveDraftModel.Instance.IConfirmData.BarCodeBase64))
                {
                    // Saves with point 97 before generating. The save result is not checked, so
                    // generation runs even if the save failed.
                    bool isSaveDraft = await BrasaRex.Views.DigitalLending.IFin.IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, 97, IFinSaveDraftModel.Instance);
                    isProcess = await GenQRCodeAndBARCode();
                }

                // Polls every five seconds while generation succeeded, startTimer is set and this
                // page type is still on top. Leaving the page ends the loop at its next check.
                while (isProcess && startTimer && NavigationUtils.GetCurrentPage() is ESignatureIConfirmPage)
                {
                    if (await GetIdentificationStatus())
                    {
                        // Keeps startTimer set after a successful poll, then refreshes the expiry
                        // text on the main thread.
                        startTimer = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdateDisplay();
                        });
                    }
                    else
                    {
                        startTimer = false;
                        isProcess = false;
                    }

                    // Removing the waiting sign inside the loop hides it after the first poll
                    // rather than after the whole loop.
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

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so this page cannot be left that
            // way.
            return true;
        }

        bool stopTimer;
        bool isError;

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView scrollView = sender as ScrollView;
                // The distance left to scroll is content height minus view height minus the
                // offset. For example, 1000 − 600 − 385 = 15 is under 21, which counts as reaching
                // the end.
                if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
                {
                    this.isEndScrolled = true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Saves the draft with point 101, also storing 101 in lastSavePoint, and opens the code
        /// page only if the save succeeded.
        /// </summary>
        private async void IConfirmGenQRCodeTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Starts as true, so the save always runs and its result decides the navigation.
                bool isSaveDraft = true;
                if (isSaveDraft)
                {
                    isSaveDraft = await BrasaRex.Views.DigitalLending.IFin.IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint = 101, IFinSaveDraftModel.Instance);
                }
                if (isSaveDraft)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureGenQRandBarCodePage());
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

        private async void FindServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Opens a term page with an empty title pointing at a fixed web page.
                await NavigationUtils.PushPageWithoutTabBar(this, new ReviewTermPage()
                {
                    TitlePage = "",
                    Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html",
                });
                // The waiting sign is removed here and again in the finally block, so it also goes
                // away when the push throws.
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

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The polling loops end on their own by checking whether this page type is still the
            // current page.
            stopTimer = true;
        }
    }
}
