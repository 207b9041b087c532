/*
 * Confirms the one-time password entered on a ConfirmOTPCreditCardOnUsPage and sends the user to a
 * result page or an alert, depending on the server's reply. OnConfirmOTP shows a waiting sign and
 * runs CheckOTPByUsername on a background task. That task reads the returned entries by ResultID
 * in the order "1", "4", "2", "3", and sends no analytics events. Each outcome is queued to the
 * main thread, which navigates or alerts and removes the waiting sign. A faulted task is caught by
 * a continuation that shows the error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Converters;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Locate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// Takes the risk answers and MFAOInfo from earlier steps and holds the parsed server entries
    /// in fields that the queued main-thread callbacks read.
    /// </summary>
    public class MFAOConfirmOTPCreditCardOnUsCallback : ConfirmOTPCreditCardCallback
    {
        /// <summary>
        /// Taken from the ResultValue of the "2" entry and passed to the success page that is
        /// pushed.
        /// </summary>
        private string OpenAccountNo;
        /// <summary>
        /// Assigned on the background thread and read by the callbacks queued to the main thread
        /// after it.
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
        /// Overwritten by each step of the chain; after the "2" step it is true only when the "4"
        /// and "2" entries both exist without error.
        /// </summary>
        public bool isSuccess;
        private string ShowAccName = "";

        public MFAOConfirmOTPCreditCardOnUsCallback(List<int> RiskAnswer, MFAOInfoEntity MFAOInfo, string ShowAccName)
        {

            this.ShowAccName = ShowAccName;
            this.MFAOInfo = MFAOInfo;
            this.RiskAnswer = RiskAnswer;
            // Joins the names with one space, so "A" and "B" give "A B"; a null MFAOInfo throws
            // here.
            AccHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
        }


        /// <summary>
        /// The background check is not awaited, so this returns before any navigation or alert, and
        /// the user sees the result only through the queued main-thread work.
        /// </summary>
        public override Task<bool> OnConfirmOTP(ConfirmOTPCreditCardOnUsPage page, string otpReferenceNo, string otpPassword)
        {
            // Every branch below, and the fault continuation, queues the removal of this sign.
            FullWaitingSign.ShowWaitingSign(page);
            var RiskAnswerList = new List<string[]>();
            // Pairs each answer with its one-based position: [2, 4] becomes {"1","2"} and
            // {"2","4"}.
            for (int i = 0; i < RiskAnswer.Count; i++)
            {
                RiskAnswerList.Add(new string[] { Convert.ToString(i + 1), Convert.ToString(RiskAnswer[i]) });
            }

            // Fire-and-forget. Each branch posts its own UI work to the main thread and removes
            // the waiting sign there; the continuation below shows an exception.
            _ = Task.Run(async () =>
            {
                ResultList Result;




                // Runs off the UI thread; an exception here faults the task and goes to the
                // continuation at the end.
                Result = await PrinoMex.Current.Connection.CheckOTPByUsername(otpPassword, otpReferenceNo);

                OTPResult = Result;
                // If the response has no entries or reports an error, IsUnsuccessPage picks
                // between MFAOErrorPage and an alert, both showing the response's ErrorMessage.
                if (OTPResult.Result.Count > 0 && !OTPResult.IsError())
                {
                    // A response without a ResultID "1" entry gets the session-state alert.
                    if (OTPResult.Result.Exists(x => x.ResultID == "1"))
                    {
                        OTPInfo = OTPResult.Result.Find(x => x.ResultID == "1");

                        // When "1" is the only entry, the alert below shows its ErrorMessage
                        // regardless of its Result flag.
                        if (OTPResult.Result.Count > 1)
                        {


                            // A false Result on the "1" entry stops here with an alert carrying
                            // its ErrorMessage.
                            if (OTPInfo != null && OTPInfo.Result)
                            {
                                // The local declared here, not the public FATCAInfo field, is what
                                // the following checks use.
                                var FATCAInfo = OTPResult.Result.Find(x => x.ResultID == "4");
                                if (FATCAInfo != null && !FATCAInfo.IsError())
                                {
                                    isSuccess = true;
                                }
                                else
                                {
                                    isSuccess = false;
                                }


                                // A missing or errored "4" or "2" entry pushes MFAOErrorPage with
                                // that entry's message, or with the session-state text if the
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

                                        // The "3" entry is optional; when it is absent, errored or
                                        // blank, RiskInfo stays null and the plain success page is
                                        // chosen.
                                        var RiskAssessInfo = OTPResult.Result.Find(x => x.ResultID == "3");

                                        if (RiskAssessInfo != null && !RiskAssessInfo.IsError())
                                        {
                                            var json = RiskAssessInfo.ResultValue;

                                            // Malformed JSON makes Json.NET throw, which faults
                                            // the task and reaches the continuation.
                                            if (!string.IsNullOrWhiteSpace(RiskAssessInfo.ResultValue))
                                                RiskInfo = JsonConvert.DeserializeObject<TransactionsEntity>(json);
                                            else
                                                RiskInfo = null;
                                        }
                                        else
                                        {
                                            RiskInfo = null;
                                        }

                                        // OpenAccountInfo cannot be null on this path, so the
                                        // Result flag of the "4" entry decides between navigation
                                        // and the session-state alert.
                                        if (OpenAccountInfo != null && FATCAInfo.Result)
                                        {
                                            // Navigation is queued to the main thread, and the
                                            // background task continues without waiting for it.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                // ErrorCode "0000" with a non-null RiskInfo leads to
                                                // the risk-assessment page; otherwise the
                                                // opening-success page is pushed.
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
                                            // Uses the session-state text when the "2" entry is
                                            // absent.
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

                // Runs on the background thread right after the UI work is queued, so it may run
                // before that work; an exception earlier in the task skips it.
                page.ClearOTP();
            }).ContinueWith(t =>
            {
                // Runs only on a fault: it removes the waiting sign, then shows the base exception
                // unwrapped from the aggregate.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    await ErrorUtils.ShowErrorDialog(page, t.Exception.GetBaseException());
                });
            }, TaskContinuationOptions.OnlyOnFaulted);


            return Task.FromResult(isSuccess);
        }






        /// <summary>
        /// Declared async void, so the caller cannot await the pop or observe its exceptions
        /// through a task.
        /// </summary>
        public override async void OnBackNaviagePage(ConfirmOTPCreditCardOnUsPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public async Task OnFindUs_Click(ConfirmOTPCreditCardOnUsPage page)
        {
            // The privilege detail is cleared before LocateUsPage is pushed.
            PrinoMex.Current.ClearPrivilegeDetail();
            await NavigationUtils.PushPageWithoutTabBar(page, new LocateUsPage());
        }
    }
}
