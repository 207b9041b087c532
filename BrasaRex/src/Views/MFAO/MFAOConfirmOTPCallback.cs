/*
 * Confirms the one-time password entered on an MFConfirmOTPNewPage and sends the user to a result
 * page or an alert, depending on what the server returns. OnConfirmOTP shows a waiting sign, then
 * runs CheckOTPByUsername on a background task. That task reads the returned entries by ResultID
 * in a fixed order: "1" for the OTP check, "4" read into a local FATCAInfo, "2" for the account
 * number and "3" for risk-assessment JSON. Each outcome is queued to the main thread, which
 * navigates or alerts and then removes the waiting sign. A faulted task is handled by a
 * continuation that shows the error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// Carries the risk answers and MFAOInfo from earlier steps into the OTP check, and keeps the
    /// parsed server entries in fields that the queued main-thread work reads later.
    /// </summary>
    public class MFAOConfirmOTPCallback : MFConfirmOTPCallbackNew
    {
        /// <summary>
        /// Set from the ResultValue of the ResultID "2" entry, then handed to whichever success
        /// page is pushed.
        /// </summary>
        private string OpenAccountNo;
        /// <summary>
        /// Written on the background thread and read afterwards by the callbacks queued to the main
        /// thread.
        /// </summary>
        private ResultList OTPResult;
        private List<int> RiskAnswer = new List<int>();

        public string AccHolderName;
        public MFAOInfoEntity MFAOInfo;
        public ResultEntity OTPInfo;
        public ResultEntity OpenAccountInfo;
        public TransactionsEntity RiskInfo;
        public ResultEntity FATCAInfo;
        /// <summary>
        /// Each check in the result chain overwrites this, so after the "2" check it is true only
        /// when both the "4" and the "2" entries were present without error.
        /// </summary>
        public bool isSuccess;
        private string ShowAccName = "";

        public MFAOConfirmOTPCallback(List<int> RiskAnswer, MFAOInfoEntity MFAOInfo, string ShowAccName)
        {

            this.ShowAccName = ShowAccName;
            this.MFAOInfo = MFAOInfo;
            this.RiskAnswer = RiskAnswer;
            // Joins first and last name with one space, so Name "A" and Lastname "B" give "A B"; a
            // null MFAOInfo throws here.
            AccHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
        }


        /// <summary>
        /// Returns without awaiting the OTP check, so the caller's task completes before any
        /// navigation or alert happens; the user sees the outcome only through the work queued to
        /// the main thread.
        /// </summary>
        public override Task<bool> OnConfirmOTP(MFConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            // Shown on the calling thread; each branch below, and the fault continuation, queues
            // its removal.
            FullWaitingSign.ShowWaitingSign(page);
            var RiskAnswerList = new List<string[]>();
            // Builds one-based numbered pairs from the answers: answers [3, 1] become {"1","3"}
            // and {"2","1"}.
            for (int i = 0; i < RiskAnswer.Count; i++)
            {
                RiskAnswerList.Add(new string[] { Convert.ToString(i + 1), Convert.ToString(RiskAnswer[i]) });
            }

            // This is fire-and-forget. Exceptions thrown inside the task do not reach the caller;
            // the continuation below shows them. Each branch must remove the waiting sign itself.
            _ = Task.Run(async () =>
            {
                ResultList Result;

                // Awaited off the UI thread; an exception here faults the task and is handled by
                // the OnlyOnFaulted continuation at the end.
                Result = await PrinoMex.Current.Connection.CheckOTPByUsername(otpPassword, otpReferenceNo);

                OTPResult = Result;
                // A response with entries and no error is read entry by entry; otherwise
                // IsUnsuccessPage decides between a full MFAOErrorPage and an alert, and both show
                // the response's ErrorMessage.
                if (OTPResult.Result.Count > 0 && !OTPResult.IsError())
                {
                    // Without a ResultID "1" entry, the response gets the session-state alert.
                    if (OTPResult.Result.Exists(x => x.ResultID == "1"))
                    {
                        OTPInfo = OTPResult.Result.Find(x => x.ResultID == "1");

                        // A response holding only the "1" entry ends in the alert below with that
                        // entry's ErrorMessage, whatever its Result flag is.
                        if (OTPResult.Result.Count > 1)
                        {


                            // A false Result flag on the "1" entry ends in an alert that carries
                            // that entry's ErrorMessage.
                            if (OTPInfo != null && OTPInfo.Result)
                            {
                                // The checks below read this local, not the public FATCAInfo
                                // field, which stays unchanged.
                                var FATCAInfo = OTPResult.Result.Find(x => x.ResultID == "4");
                                if (FATCAInfo != null && !FATCAInfo.IsError())
                                {
                                    isSuccess = true;
                                }
                                else
                                {
                                    isSuccess = false;
                                }


                                // The entries are checked as "4", then "2", then "3". A missing or
                                // errored "4" or "2" stops the chain and pushes MFAOErrorPage with
                                // that entry's message, or with the session-state text when the
                                // entry is absent.
                                if (isSuccess)
                                {
                                    OpenAccountInfo = OTPResult.Result.Find(x => x.ResultID == "2");

                                    if (OpenAccountInfo != null && !OpenAccountInfo.IsError())
                                    {
                                        OpenAccountNo = OpenAccountInfo.ResultValue;
                                        isSuccess = true;
                                    }
                                    else
                                    {
                                        isSuccess = false;
                                    }

                                    if (isSuccess)
                                    {

                                        // The "3" entry is optional. When it is missing, errored
                                        // or blank, RiskInfo is null and the plain opening-success
                                        // page is shown.
                                        var RiskAssessInfo = OTPResult.Result.Find(x => x.ResultID == "3");

                                        if (RiskAssessInfo != null && !RiskAssessInfo.IsError())
                                        {
                                            var json = RiskAssessInfo.ResultValue;

                                            // Json.NET throws on malformed JSON; that faults the
                                            // task, and the continuation shows the error.
                                            if (!string.IsNullOrWhiteSpace(RiskAssessInfo.ResultValue))
                                                RiskInfo = JsonConvert.DeserializeObject<TransactionsEntity>(json);
                                            else
                                                RiskInfo = null;
                                        }
                                        else
                                        {
                                            RiskInfo = null;
                                        }

                                        // OpenAccountInfo is non-null on this path, so the outcome
                                        // depends on the Result flag of the "4" entry; false shows
                                        // the session-state alert.
                                        if (OpenAccountInfo != null && FATCAInfo.Result)
                                        {
                                            // Both analytics events are sent from the background
                                            // thread, before the navigation is queued.
                                            PrinoMex.Current.SendAnalyticsEvent("SYROREL_APPLY_MF", "SYROREL_APPLY_MF_SUCCESS", "SYROREL_APPLY_MF");
                                            PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_add_payment_info", "SYROREL_APPLY_MF_SUCCESS", "SYROREL_APPLY_MF");
                                            // Navigation must run on the main thread, so it is
                                            // queued here and the background task does not wait
                                            // for it.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                // ErrorCode "0000" together with a parsed RiskInfo
                                                // picks MFAORiskAssessmentResult; any other code, or
                                                // a null RiskInfo, picks MFAOOpeningSuccess.
                                                if (OpenAccountInfo.ErrorCode.Equals("0000") && RiskInfo != null)
                                                {
                                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new MFAORiskAssessmentResult(RiskInfo, MFAOInfo, OpenAccountNo), 1);
                                                    FullWaitingSign.RemoveWaitingSign(page);
                                                }
                                                else
                                                {
                                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new MFAOOpeningSuccess(MFAOInfo, OpenAccountNo), 1);
                                                    FullWaitingSign.RemoveWaitingSign(page);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                                FullWaitingSign.RemoveWaitingSign(page);
                                            });
                                        }

                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // The null-conditional falls back to the session-state
                                            // text when the "2" entry is absent.
                                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(OpenAccountInfo?.ErrorMessage ?? MFAOResources.Error_TranSessionState));
                                            FullWaitingSign.RemoveWaitingSign(page);
                                        });
                                    }

                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(FATCAInfo?.ErrorMessage ?? MFAOResources.Error_TranSessionState));
                                        FullWaitingSign.RemoveWaitingSign(page);
                                    });
                                }
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPInfo.ErrorMessage, RegisterResources.OK);
                                    FullWaitingSign.RemoveWaitingSign(page);
                                });

                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPInfo.ErrorMessage, RegisterResources.OK);
                                FullWaitingSign.RemoveWaitingSign(page);
                            });

                        }

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign(page);
                        });
                    }
                }
                else if (OTPResult.IsUnsuccessPage == true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(OTPResult.ErrorMessage));
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPResult.ErrorMessage, RegisterResources.OK);
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }

                // Called on the background thread right after the UI work is queued, so it can run
                // before the queued alert or navigation; an exception earlier in the task skips
                // it.
                page.ClearOTP();
            }).ContinueWith(t =>
            {
                // Runs only on a fault. It removes the waiting sign, then shows the innermost
                // exception that GetBaseException unwraps from the aggregate.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    await ErrorUtils.ShowErrorDialog(page, t.Exception.GetBaseException());
                });
            }, TaskContinuationOptions.OnlyOnFaulted);


            return Task.FromResult(isSuccess);
        }






        /// <summary>
        /// As async void, the pop is not awaited by the caller, and any exception from it is not
        /// returned through a task.
        /// </summary>
        public override async void OnBackNaviagePage(MFConfirmOTPNewPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public async Task OnFindUs_Click(MFConfirmOTPNewPage page)
        {
            // The privilege detail is cleared before the locate page is pushed.
            PrinoMex.Current.ClearPrivilegeDetail();
            await NavigationUtils.PushPageWithoutTabBar(page, new Locate.LocateUsPage());
        }
    }
}
