/*
 * Runs the OTP step of an e-signature loan acceptance through a nested callback that holds the
 * application and barcode. When the OTP page submits a code, the callback confirms the OTP with
 * the server, writes a consent log entry and then requests disbursement, in that order. A failure
 * in any call either replaces the page with an unsuccess page or shows an error alert. On success,
 * drafts are cleared and the success page opens. Page changes are queued on the main thread, and
 * the async method reports back to the OTP page with a bool.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    public partial class ESignatureOfConfirmAmountReview
    {
        /// <summary>
        /// The OTP page calls back into this object for back navigation and for OTP submission,
        /// using the application and barcode captured at construction.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private DGLApplicationEntity _application;
            private string _barcode;

            public MyOTPCallback(DGLApplicationEntity application, string barcode)
            {
                _application = application;
                _barcode = barcode;
            }

            /// <summary>
            /// Going back only pops the OTP page, and the PopAsync task is not awaited.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false only when OTP confirmation fails with an ordinary error, which keeps
            /// the user on the page to retry. Every other path returns true, including exceptions
            /// and failures in later steps, because their navigation or alert is already handled
            /// here.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    IFinHelper.TagPostEvent("ClickSubmitIFinDocumentSigning", "confirm otp");
                    FullWaitingSign.ShowWaitingSign(page);
                    ResultEntity responseApply = await PrinoMex.Current.Connection.IFinEnhancementConfirmOTP(otpReferenceNo, otpPasword);
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (responseApply.IsError())
                    {
                        // Lock and unsuccess-page errors leave the OTP flow. The unsuccess page is
                        // pushed and one entry is removed from the navigation stack.
                        if (responseApply.IsUnsuccessPage == true || responseApply.IsUserAndOTPLock == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // A user/OTP lock, or error code M0293, is shown through a fresh
                                // entity whose code is OTPLock rather than through the server
                                // response.
                                if (responseApply.IsUserAndOTPLock == true
                                    || "M0293".Equals(responseApply.ErrorCode, StringComparison.OrdinalIgnoreCase))
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(new BaseEntity { ErrorCode = "OTPLock" }, null), 1);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(responseApply, null), 1);
                                }
                            });
                            return true;
                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await ErrorUtils.ShowErrorDialog(page, (BaseEntity)responseApply);
                                // Clearing the entered OTP after the dialog lets the user type a
                                // new code.
                                page.ClearOTP();
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(page, ex);
                                await ErrorUtils.ShowErrorDialog(page, ex);
                            }
                        });
                        return false;
                    }

                    // The waiting sign is shown again for the two follow-up calls. It is removed
                    // before returning, although the queued navigation may still run afterwards on
                    // the main thread.
                    FullWaitingSign.ShowWaitingSign(page);
                    // The process flag gates the disbursement call: a failed consent log sets it
                    // false so that disbursement is never requested.
                    bool process = true;
                    if (process)
                    {
                        string step = "EIFIN025";
                        // Step EIFIN025 is logged with flag Y against the transaction id before
                        // disbursement.
                        ResultEntity submitConsent = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(_application.TransactionId, step, "Y");
                        if (submitConsent.IsError())
                        {
                            process = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (submitConsent.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(submitConsent, null), 1);
                                }
                                else
                                {
                                    await IFinHelper.ShowErrorDisplayAlert(page, submitConsent, false);
                                }
                            });
                        }
                    }

                    if (process)
                    {
                        // Disbursement is keyed by DGLAppId and the barcode; both trailing
                        // arguments are passed as null.
                        ResultEntity result = await PrinoMex.Current.Connection.IFinApplicationSign_ConfirmRequestDisburse(_application.DGLAppId, _barcode, null, null);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsError())
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(result, null), 1);
                                }
                                else
                                {
                                    await IFinHelper.ShowErrorDisplayAlert(page, result, false);
                                }
                            }
                            else
                            {
                                IFinHelper.TagPostEvent("AcceptIFINLoanSuccess", "SUCCESS");
                                // Drafts are deleted only on a successful disbursement, just
                                // before the success page opens with the result.
                                IFinHelper.DeleteAllDraft();
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureOfConfirmAmountSuccess(_application.DGLAppId, result), 1);
                            }
                        });
                    }

                    FullWaitingSign.RemoveWaitingSign(page);
                    return true;
                }
                catch (Exception ex)
                {
                    // An exception removes the waiting sign and shows an error dialog. It still
                    // returns true, so the OTP page treats the submission as handled.
                    FullWaitingSign.RemoveWaitingSign(page);
                    Helper.DebugError(this, ex);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, ex);
                    });
                    return true;
                }
            }
        }
    }
}
