/*
 * Completes the new-account flow once the user enters an OTP. OnConfirmOTP shows a waiting sign,
 * sends the OTP to the server and reads the reply's entries by ResultID: "1" is the OTP check, "4"
 * is held as FATCAInfo, "2" carries the opened account number and "3" carries risk data as JSON.
 * It then saves a consent request and queues one of three things on the main thread: the success
 * page, an error page or an alert, each of which removes the waiting sign. Results are kept in
 * public fields, and isSuccess, set inside the background task, is what the returned task yields.
 * OnBackNaviagePage and OnFindUs_Click handle the page's other navigation.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using Newtonsoft.Json;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO.NewSuit
{
    public class NewSuitConfirmOTPCallback : MFConfirmOTPCallbackNew
    {
        /// <summary>
        /// Filled from entry "2"'s ResultValue and passed to the success page; it stays null on
        /// every other path.
        /// </summary>
        private string OpenAccountNo = null;

        public string AccHolderName;
        public MFAOInfoEntity MFAOInfo;
        public ResultEntity OTPInfo = null;
        public ResultEntity OpenAccountInfo = null;
        public TransactionsEntity RiskInfo = null;
        public ResultEntity FATCAInfo = null;
        /// <summary>
        /// Reset to false at the start of each OTP check, and the value the check's task returns.
        /// </summary>
        public bool isSuccess;
        public ResultEntity ConsentPDPAInfo = null;

        /// <summary>
        /// Answers in question order; the answer at position i becomes question number i + 1 in the
        /// list OnConfirmOTP builds.
        /// </summary>
        private List<string> RiskAnswer = new List<string>();

        /// <summary>
        /// Holds the latest server reply and is replaced on each OnConfirmOTP call.
        /// </summary>
        ResultList OTPResult = new ResultList();

        ResultEntity UpdateRiskAnswer = new ResultEntity();
        /// <summary>
        /// A single request object kept for the callback's lifetime; each run that reaches the
        /// consent step overwrites its three fields before saving.
        /// </summary>
        MFAOConsentRequestSaveEntity consentRequest = new MFAOConsentRequestSaveEntity();

        public NewSuitConfirmOTPCallback(List<string> RiskAnswer, MFAOInfoEntity MFAOInfo)
        {
            this.MFAOInfo = MFAOInfo;
            this.RiskAnswer = RiskAnswer;
            // MFAOInfo must not be null because the name is read from it here; Name "A" with a
            // null Lastname gives "A ", since concatenation treats null as empty.
            this.AccHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
        }

        public override Task<bool> OnConfirmOTP(MFConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            // Shown on the calling thread before the background task starts; each UI branch below
            // removes it after its alert or navigation completes.
            FullWaitingSign.ShowWaitingSign((ContentPage)page);

            // Pairs each answer with its 1-based question number, so answers ["2", "4"] become
            // [["1","2"], ["2","4"]].
            List<string[]> RiskList = new List<string[]>();
            for(int i = 0; i < RiskAnswer.Count; i++)
            {
                RiskList.Add(new string[] 
                { 
                    Convert.ToString(i+1), 
                    Convert.ToString(RiskAnswer[i]) 
                });
            }

            // The work runs in the background and every UI step is marshalled to the main thread,
            // so the returned task completes only after the OTP check finishes.
            var work = Task.Run(async () =>
            {
                // Cleared first so that a value from an earlier attempt cannot carry into this
                // result.
                isSuccess = false;
                var resPassword = await PrinoMex.Current.Connection.CheckOTPByUsername(
                            otpPassword
                            , otpReferenceNo);
                OTPResult = resPassword;

                // Entries are read only when the reply has at least one entry and reports no
                // error; otherwise the final else branch reports the reply's own error message.
                if (OTPResult.Result.Count > 0 && !OTPResult.IsError())
                {
                    if (OTPResult.Result.Exists(x => x.ResultID == "1"))
                    {
                        OTPInfo = OTPResult.Result.Find(x => x.ResultID == "1");

                        // A reply that holds only one entry goes to the alert below with the OTP
                        // entry's error message, because the later stages need the other entries.
                        if (OTPResult.Result.Count > 1)
                        {
                            // check otp
                            if (OTPInfo !=null && OTPInfo.Result == true)
                            {
                                // This local, not the field of the same name, is what the checks
                                // below and the final page choice read.
                                ResultEntity FATCAInfo = OTPResult.Result.Find(x => x.ResultID == "4");
                                if (FATCAInfo != null && !FATCAInfo.IsError())
                                {
                                    isSuccess = true;
                                }
                                else
                                {
                                    isSuccess = false;
                                }

                                // Each stage runs only if the one before it set isSuccess: the
                                // FATCA entry gates the account entry, which gates the risk and
                                // consent steps.
                                if (isSuccess == true)
                                {
                                    // open account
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

                                    if (isSuccess == true)
                                    {
                                        // Entry "3" is optional: if it is missing, failed or
                                        // blank, RiskInfo is left null and the flow carries on.
                                        ResultEntity resGetInfo = OTPResult.Result.Find(x => x.ResultID == "3");
                                        if (resGetInfo != null && !resGetInfo.IsError())
                                        {
                                            string resGetInfostr = resGetInfo.ResultValue;
                                            if (!string.IsNullOrWhiteSpace(resGetInfo.ResultValue))
                                            {
                                                // Non-blank text is parsed as JSON, and text that
                                                // Json.NET cannot map to TransactionsEntity throws
                                                // inside the task.
                                                RiskInfo = JsonConvert.DeserializeObject<TransactionsEntity>(resGetInfostr);
                                            }
                                            else
                                            {
                                                RiskInfo = null;
                                            }
                                        }
                                        else
                                        {
                                            RiskInfo = null;
                                        }

                                        // Always true here, since isSuccess could only be true
                                        // with a non-null entry "2".
                                        if (OpenAccountInfo != null)
                                        {
                                            // The consent request uses the customer's id as
                                            // CustId and a local timestamp with offset, such as
                                            // "2024-01-05T09:30:00+07:00".
                                            consentRequest.CustId = PrinoMex.Current.Connection.CustomerID;
                                            consentRequest.CitizenId = MFAOInfo.CitizenID;
                                            // InvariantCulture keeps the time separator a colon
                                            // whatever the device culture, and zzz appends the
                                            // local UTC offset.
                                            consentRequest.ActionDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);

                                            // PDPA
                                            var resPDPA = await PrinoMex.Current.Connection.SaveRegisterConsent(
                                               consentRequest);
                                            // The consent reply is stored but not inspected; the
                                            // page shown next depends only on the account and
                                            // FATCA entries.
                                            ConsentPDPAInfo = resPDPA;

                                        }


                                        // isSuccess stays true on both branches; FATCAInfo.Result
                                        // only chooses between the success page and the alert.
                                        if (OpenAccountInfo != null && FATCAInfo.Result == true)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                // The waiting sign is removed only after this push
                                                // has completed.
                                                await NavigationUtils.PushAndRemoveNavigationStack(page, new MFAOOpeningSuccess(MFAOInfo, OpenAccountNo), 1);
                                                FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                                FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                                            });
                                        }

                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // Falls back to the session-state message when entry
                                            // "2" is missing.
                                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(OpenAccountInfo?.ErrorMessage ?? MFAOResources.Error_TranSessionState, null, null));
                                            FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                                        });
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Falls back to the session-state message when entry "4"
                                        // is missing.
                                        await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(FATCAInfo?.ErrorMessage ?? MFAOResources.Error_TranSessionState, null, null));
                                        FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                                    });
                                }

                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // OTPInfo cannot be null here because Exists already found
                                    // entry "1".
                                    await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPInfo.ErrorMessage, RegisterResources.OK);
                                    FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPInfo.ErrorMessage, RegisterResources.OK);
                                FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                            });
                        }
                    }

                }else{
                    // IsUnsuccessPage chooses between a full error page and a dismissible alert
                    // for the same server message.
                    if(OTPResult.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(OTPResult.ErrorMessage, null, null));
                            FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                        });
                    }else{
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPResult.ErrorMessage, RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign((ContentPage)page);
                        });
                    }
                }


                // Runs on every path as soon as the UI work has been queued, without waiting for
                // that work to finish.
                page.ClearOTP();
                // True only when entries "4" and "2" both report no error; every earlier exit
                // keeps the false set at the start.
                return isSuccess;
            });
            // Returns the outcome once the background task has set isSuccess.
            return work;
        }

        /// <summary>
        /// Declared async void to match the base signature, so callers cannot await the pop.
        /// </summary>
        public override async void OnBackNaviagePage(MFConfirmOTPNewPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public async Task OnFindUs_Click(MFConfirmOTPNewPage page)
        {
            // Cleared before navigating, so it is cleared even when the push below fails.
            PrinoMex.Current.ClearPrivilegeDetail();
            // An exception from the push is caught and dropped, so the returned task does not
            // fault because of it.
            try
            {
                await NavigationUtils.PushPageWithoutTabBar(page, new Locate.LocateUsPage());
            }
            catch (Exception)
            {
            }
        }
    }
}
