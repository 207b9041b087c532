/*
 * Handles the result of the PIN entry step in the e-signature loan flow, then sends the user on to
 * the next page. OnConfirmOTP sends the PIN with the saved draft's transaction ID. A failure shows
 * either an unsuccess page or an error dialog. A success either goes on to PDPA consent or returns
 * to the draft page held in pageDraft. Each forward step first records a log summary code through
 * InsertLogSummary, which reads the same transaction ID from IFinSaveDraftModel.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    class ESignatureApplyLoanConfirmPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Decides the success path: when null the flow goes to PDPA consent or terms, otherwise it
        /// resumes this page.
        /// </summary>
        private Page pageDraft;
        public ESignatureApplyLoanConfirmPinCallback(Page page = null)
        {
            pageDraft = page;
        }
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns before any UI work has run, because the error and success navigation are posted
        /// to the main thread and not awaited. On failure the OTP input is cleared at once, while
        /// the dialog or unsuccess page and the removal of the waiting sign follow later.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pinPassword)
        {
            FullWaitingSign.ShowWaitingSign(page);
            string TransactionId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID.ObjToStr();
            ResultEntity result = await PrinoMex.Current.Connection.ESignatureConfirmPIN(pinPassword, TransactionId);
            if (result.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An unsuccess result replaces the whole navigation stack with an unsuccess
                    // page titled for an incorrect PIN over the limit. Any other error only shows
                    // a dialog and leaves the user on this page.
                    if (result.IsUnsuccessPage == true)
                    {
                        string header = IFinResources.titleincorrectpinoverlimit;
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(result, header));
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                });
                page.ClearOTP();
                return false;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                // The current page is read when the main-thread work runs, not when the PIN result
                // arrived.
                Page currentpage = NavigationUtils.GetCurrentPage();
                if (pageDraft == null)
                {
                    await InsertLogSummary("EIFIN036.1", currentpage);
                    await PDPAHelper.TryGoToPDPAConsentPageOrTermPage(currentpage);
                }
                else
                {
                    await InsertLogSummaryDraftPageAsync(pageDraft);
                    await NavigationUtils.PushAndRemoveCurrentPage(currentpage, pageDraft);
                }
            });
            return true;
        }

        /// <summary>
        /// Picks a log code from the runtime type of the draft page, and the first matching branch
        /// wins. A page that matches no branch is navigated to without any log.
        /// </summary>
        private async Task InsertLogSummaryDraftPageAsync(Page page)
        {
            int latestSavePoint = IFinModel.Instance.LatestSavePoint;
            if (page is ESignatureIDCardScanAndInfoPage || page is ESignaturePersonalInfoPage)
            {
                await InsertLogSummary("EIFIN036.2", page);
            }
            else if (page is ESignatureAddressInfoPage || page is ESignatureWorkInfoPage || page is ESignatureAccountMoreInfoPage || page is ESignatureAccountInfoPage || page is ESignatureApplicationReviewPage)
            {
                await InsertLogSummary("EIFIN036.3", page);
            }
            else if (page is ESignatureConfirmNCBPage)
            {
                await InsertLogSummary("EIFIN036.4", page);
            }
            else if (page is ESignatureNDIDWalkthroughPage || page is ESignature.TermAndCondition.CustomerAcceptTermPage)
            {
                await InsertLogSummary("EIFIN036.5", page);
            }
            else if (page is ESignatureConfirmApplyLoanPage)
            {
                // Only the confirm-apply page also depends on the save point. For example, 17 logs
                // "EIFIN036.6", 20 logs "EIFIN036.8" and 103 logs "EIFIN036.7", while an unlisted
                // value such as 19 logs nothing.
                switch (latestSavePoint)
                {
                    case 13:
                    case 16:
                    case 17:
                    case 18:
                        {
                            await InsertLogSummary("EIFIN036.6", page);
                            break;
                        }
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                        {
                            await InsertLogSummary("EIFIN036.8", page);
                            break;
                        }
                    case 102:
                    case 103:
                        {
                            await InsertLogSummary("EIFIN036.7", page);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else if (page is ESignatureIdentityChannelPage || page is ESignatureCountDownPage)
            {
                await InsertLogSummary("EIFIN036.10", page);
            }
            else if (page is ESignature.TakePhoto.ESignatureTakePhotoDocList)
            {
                await InsertLogSummary("EIFIN036.9", page);
            }
            else if (page is DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage)
            {
                await InsertLogSummary("EIFIN036.11", page);
            }
        }
        /// <summary>
        /// Returns true only when the service reports no error. The callers in this class discard
        /// the result, so a failed log never stops the navigation that follows it.
        /// </summary>
        private async Task<bool> InsertLogSummary(string logSummaryCode, Page page, string flag = "Y")
        {
            try
            {
                ResultEntity result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, logSummaryCode, flag);
                if (result.IsError())
                {
                    // The error UI is posted to the main thread and this method returns false
                    // without waiting for it. An unsuccess result clears the stack, and other
                    // errors show an alert on the given page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(result));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(page, result);
                        }
                    });
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
