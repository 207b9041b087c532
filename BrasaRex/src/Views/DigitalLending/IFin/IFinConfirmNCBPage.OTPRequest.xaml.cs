/*
 * Backs the NCB confirmation page's two server steps: fetching the NCB reference and requesting an
 * enhancement OTP. Both steps write into the shared IFinSaveDraftModel.Instance singleton. On
 * success, the OTP request opens an OTP page wired to MyOTPCallback. That callback sends the
 * entered OTP to the server. A lock error opens the unsuccess page, other errors show a dialog and
 * clear the field, and success records the consent date, saves the draft at save point 10 for new
 * applications and moves on to the waiting page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.Jsons;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.DigitalLending;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinConfirmNCBPage : ContentPage
    {
        /// <summary>
        /// Shows the error held in _ncbReferenceData, so it is meaningful only after
        /// GetNCBReferenceAndSendOTP has stored a failed response.
        /// </summary>
        async private void ShowConnectionErrorDialog()
        {
            await ErrorUtils.ShowErrorDialog(this, _ncbReferenceData);
        }

        async public Task GetNCBReferenceAndSendOTP()
        {
            // get NCB reference data
            _ncbReferenceData = await PrinoMex.Current.Connection.IFinGetNCBReference();
            // On failure the process flag is cleared, the dialog is queued to the UI thread and
            // the page's back handling runs; nothing is written to the draft model.
            if (_ncbReferenceData.IsError())
            {
                process = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    ShowConnectionErrorDialog();
                });
                OnBackButtonPressed();
            }
            else
            {
                // On success the reference and the page's current consent status are copied into
                // the shared draft singleton, so later draft saves carry them.
                NCBReferenceNo = _ncbReferenceData.ResultValue;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Model = NCBReferenceNo;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Status = _NCBconsentStatus;
            }
        }

        /// <summary>
        /// Requests an enhancement OTP and stores its reference for the OTP page; a failed
        /// request stops here with the server response shown as a dialog.
        /// </summary>
        async public Task req_enhancementOTP()
        {
            // The call takes no arguments; its ResultValue is used both as the stored OTP
            // reference and as the reference handed to the OTP page.
            ResultEntity responseOTP = await PrinoMex.Current.Connection.IFinRequestEnhancementOTP();

            // This branch is taken only when the OTP request failed.
            if (responseOTP.IsError())
            {
                process = false;
                Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(this, responseOTP); });
                return;
            }

            IFinSaveDraftModel.Instance.OTPRefNo = responseOTP.ResultValue;
            // Resets any password left from an earlier attempt before the new OTP page opens.
            IFinSaveDraftModel.Instance.OTPPassword = "";

            // This instance receives the OTP page's back and confirm actions; see MyOTPCallback
            // below.
            MyOTPCallback callback = new MyOTPCallback();
            // thaiOnly picks the Thai-only variants of both the header and the back label passed
            // to the page.
            string strTitle = thaiOnly ? StringResources.OTPPage_header_page_thaionly : StringResources.OTPPage_header_page;
            var flow = SyrorelOTPBox.OTPFlow.Normal;

            ConfirmOTPNewPage confirmOTPPage = new ConfirmOTPNewPage(thaiOnly ? DigitalLendingCreditCardResources.back_thaionly : DigitalLendingCreditCardResources.back, strTitle, responseOTP.ResultValue, callback, flow, null, null, thaiOnly);

            // The waiting sign and the push are UI work, so they are queued to the main thread;
            // this method returns before the navigation finishes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The value 1 is passed through to the navigation helper unchanged; the page
                // pushed is the OTP page built above.
                await NavigationUtils.PushAndRemoveNavigationStack(this, confirmOTPPage, 1);
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }
    }

    /// <summary>
    /// Handles back and confirm actions from the OTP page in the enhancement flow.
    /// </summary>
    public class MyOTPCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // PopAsync is not awaited, so this returns before the pop completes.
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Save point written to the draft when the OTP is confirmed on the new-application route.
        /// </summary>
        const int lastSavePoint = 10;
        /// <summary>
        /// Returns true on every path shown, including errors and exceptions, so the outcome is
        /// expressed by navigation and dialogs rather than by the return value.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                ResultEntity responseApply = await PrinoMex.Current.Connection.IFinEnhancementConfirmOTP(otpReferenceNo, otpPasword);

                if (responseApply.IsError())
                {
                    // Only a response that has IsUnsuccessPage set to true and error code M0293
                    // (compared after ToUpper, so case does not matter) goes to the unsuccess page
                    // with code OTPLock; a null flag, a false flag or any other code falls through
                    // to the dialog below.
                    if (responseApply.IsUnsuccessPage != null)
                        if ((bool)responseApply.IsUnsuccessPage)
                            if (responseApply.ErrorCode.ToUpper() == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(new BaseEntity() { ErrorCode = "OTPLock" }), 1); });
                                return true;
                            }

                    // Other errors keep the user on the OTP page: the dialog is shown and the
                    // field is cleared so a new code can be entered.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        await ErrorUtils.ShowErrorDialog(page, responseApply);
                        page.ClearOTP();
                    });
                    return true;
                }

                // The consent date comes from the response's CreatedDate; a null value throws
                // below and lands in the catch block, which shows the error result page with that
                // message.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Date = responseApply.CreatedDate;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.DraftId = IFinModel.Instance.DraftId;
                if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Ncb_Consent_Date == null)
                    throw new Exception("NCB ref datetime is null");

                // Only the NewApp route saves a draft here, first on the server and then locally,
                // both with save point 10.
                if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.NewApp)
                {
                    IFinDraftModel.Current.LatestSavePoint = lastSavePoint;
                    IFinDraftModel.Current.SaveDateTime = DateTime.Now;
                    IFinDraftModel.Current.DraftId = IFinModel.Instance.DraftId;

                    await PrinoMex.Current.Connection.IFinSaveDraftData(IFinDraftModel.Current.DraftId, IFinDraftModel.Current.LatestSavePoint);

                    IFinHelper.SaveDraftData(lastSavePoint);   
                }

                // On success the helper replaces the OTP page with the waiting page, and then the
                // sign is removed and the field cleared.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new IFinWaitingPage(), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                    page.ClearOTP();
                });


            }
            catch (Exception ex)
            {
                // Any exception, including the null consent date above, is logged and the error
                // result page is shown with the exception's message.
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }


            return true;
        }
    }
}
