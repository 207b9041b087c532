/*
 * Confirms a one-time password that finishes the upgrade and reads the outcome of the whole
 * upgrade from one service reply. That reply is a list of numbered result entries, checked in
 * order "1" to "4" (OTP, then FATCA, then account, then account update), and the first failing
 * step decides which message the user sees. The server call runs on a background task, and every
 * screen change is marshalled back to the main thread. The shared isSuccess field carries the
 * outcome and becomes the task's result.
 */
namespace BrasaRex.Views.MFAO.MFFlip
{
    using Core;
    using DTO;
    using Resources;
    using SAL;
    using Services;
    using System;
    using System.Threading.Tasks;
    using Views.Custom;
    using Xamarin.Forms;

    /// <summary>
    /// Callback for the OTP confirmation page, which calls OnConfirmOTP when the user submits a
    /// code and OnBackNaviagePage when they go back.
    /// </summary>
    public class FlipRegisterConfirmOTPCallback : MFConfirmOTPCallbackNew
    {
        private string ShowAccName = "";
        private string OpenAccountNo;
        /// <summary>
        /// Holds the last service reply so its per-step entries can be looked up by ResultID.
        /// </summary>
        private ResultList OTPResult;
        /// <summary>
        /// Built in the constructor as first name, a space, then last name, e.g. "Ann" and "Lee"
        /// give "Ann Lee".
        /// </summary>
        public string AccHolderName;

        /// <summary>
        /// Passed on to the success page so that page receives the same upgrade details.
        /// </summary>
        public FlipInfoEntity MFAOInfo;
        /// <summary>
        /// Filled from the reply's entries with ResultID "1", "3" and "4", so after a call they
        /// show how far the check got.
        /// </summary>
        public ResultEntity OTPInfo;
        public ResultEntity FATCAInfo;
        public ResultEntity FlipAccountInfo;
        public ResultEntity UpdateAccountInfo;

        /// <summary>
        /// Reset to false at the start of each confirmation and set true only when entries "2", "3"
        /// and "4" all pass.
        /// </summary>
        public bool isSuccess;

        /// <summary>
        /// MFAOInfo.MFAODetail must be non-null, since its name parts are read here.
        /// </summary>
        public FlipRegisterConfirmOTPCallback(FlipInfoEntity MFAOInfo, string ShowAccName)
        {
            this.ShowAccName = ShowAccName;
            this.MFAOInfo = MFAOInfo;
            AccHolderName = MFAOInfo.MFAODetail.Name + " " + MFAOInfo.MFAODetail.Lastname;
        }

        public override Task<bool> OnConfirmOTP(MFConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            // The waiting sign stays up until one of the main-thread branches below removes it
            // after navigating or alerting.
            FullWaitingSign.ShowWaitingSign(page);
            var work = Task.Run(async () =>
            {
                isSuccess = false;
                // Sends the OTP and its reference number; the reply bundles the OTP check with the
                // later upgrade steps.
                OTPResult = await PrinoMex.Current.Connection.FlipCheckOTPByUsername(otpPassword, otpReferenceNo);

                // A reply with no entries, or one flagged as an error, goes to the else branch,
                // where IsUnsuccessPage picks between an error page and an alert.
                if (OTPResult.Result.Count > 0 && !OTPResult.IsError())
                {
                    // Entry "1" is the OTP check itself, and every later step is read only when it
                    // is present.
                    if (OTPResult.Result.Exists(x => x.ResultID == "1"))
                    {
                        OTPInfo = OTPResult.Result.Find(x => x.ResultID == "1");

                        // A reply holding only entry "1" means the upgrade steps were not reached,
                        // so the user gets an alert with entry "1"'s message.
                        if (OTPResult.Result.Count > 1)
                        {
                            // OTPInfo.Result false means the code was rejected, handled by the
                            // alert in the else branch.
                            if (OTPInfo != null && OTPInfo.Result)
                            {
                                // Declared locally, so this lookup fills a local variable and the
                                // public FATCAInfo field is left unset.
                                ResultEntity FATCAInfo = OTPResult.Result.Find(x => x.ResultID == "2");

                                if (FATCAInfo != null && !FATCAInfo.IsError())
                                {
                                    isSuccess = true;
                                }
                                else
                                {
                                    isSuccess = false;
                                }

                                // Each later step is read only if the one before passed. For
                                // example, if entry "3" is flagged as an error, entry "4" is never
                                // read and the error page shows entry "3"'s message.
                                if (isSuccess)
                                {
                                    FlipAccountInfo = OTPResult.Result.Find(x => x.ResultID == "3");
                                    if (FlipAccountInfo != null && !FlipAccountInfo.IsError())
                                    {
                                        isSuccess = true;
                                    }
                                    else
                                    {
                                        isSuccess = false;
                                    }
                                    if (isSuccess)
                                    {
                                        UpdateAccountInfo = OTPResult.Result.Find(x => x.ResultID == "4");
                                        if (UpdateAccountInfo != null && !UpdateAccountInfo.IsError())
                                        {
                                            isSuccess = true;
                                        }
                                        else
                                        {
                                            isSuccess = false;
                                        }
                                        // Reached as true only when all four entries passed.
                                        if (isSuccess)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                // The trailing 1 is passed to
                                                // PushAndRemoveNavigationStack along with the
                                                // success page; the waiting sign is removed and
                                                // analytics are sent only after that navigation
                                                // completes.
                                                await NavigationUtils.PushAndRemoveNavigationStack(page, new MFAOErrorPage(MFAOResources.flip_message_success, MFAOResources.flip_title_success, ImageSource.FromResource("BrasaRex.Images.Common.displayBigCheckGreen.png"), false, true, MFAOInfo), 1);
                                                FullWaitingSign.RemoveWaitingSign(page);
                                                PrinoMex.Current.PostPageView("UpgradeMfResultSuccess", "UpgradeMf");
                                                PrinoMex.Current.SendAnalyticsEvent("SYROREL_UPGRADE_MF_SUCCESS", "SYROREL_UPGRADE_MF_SUCCESS", "SYROREL_UPGRADE_MF_SUCCESS");
                                                PrinoMex.Current.SendFbAnalyticsEvent("SYROREL_UPGRADE_MF_SUCCESS", "SYROREL_UPGRADE_MF_SUCCESS", "SYROREL_UPGRADE_MF_SUCCESS");
                                            });
                                        }
                                        else
                                        {
                                            // Failure screens are pushed as MFAOErrorPage with the
                                            // failing entry's message and the generic unsuccessful
                                            // title, and the same message is logged as the failure
                                            // event.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(UpdateAccountInfo.ErrorMessage, MFAOResources.flip_message_unsuccess));
                                                FullWaitingSign.RemoveWaitingSign(page);
                                                PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", UpdateAccountInfo.ErrorMessage);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(FlipAccountInfo.ErrorMessage, MFAOResources.flip_message_unsuccess));
                                            FullWaitingSign.RemoveWaitingSign(page);
                                            PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", FlipAccountInfo.ErrorMessage);
                                        });
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(FATCAInfo.ErrorMessage, MFAOResources.flip_message_unsuccess));
                                        FullWaitingSign.RemoveWaitingSign(page);
                                        PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", FATCAInfo.ErrorMessage);
                                    });
                                }
                            }
                            else
                            {
                                // An OTP that is present but rejected is shown as an alert instead
                                // of an error page, so the user stays on the OTP page and can try
                                // again.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPInfo.ErrorMessage, RegisterResources.OK);
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", RegisterResources.ErrorAlertMessage);
                                });
                            }
                        }
                        else
                        {
                            // Same alert as for a rejected code, used when the reply stops after
                            // entry "1".
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPInfo.ErrorMessage, RegisterResources.OK);
                                FullWaitingSign.RemoveWaitingSign(page);
                                PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", RegisterResources.ErrorAlertMessage);
                            });
                        }
                    }
                }
                else
                {
                    // The service flag decides whether a failed reply deserves its own error page
                    // or just an alert over the OTP page.
                    if (OTPResult.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new MFAOErrorPage(OTPResult.ErrorMessage, MFAOResources.flip_message_unsuccess));
                            FullWaitingSign.RemoveWaitingSign(page);
                            PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", OTPResult.ErrorMessage);
                        });
                    }
                    else
                    {
                        // Logs the service's own error message, where the alert branches under
                        // entry "1" log the generic alert title.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPResult.ErrorMessage, RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign(page);
                            PrinoMex.Current.PostEvent("ApplyMf", "UpgradeMfResultFail", OTPResult.ErrorMessage);
                        });
                    }
                }
                // Clears the entered code on every path, success or not, before the task returns.
                page.ClearOTP();
                return isSuccess;
            });
            // Returns the outcome once the background check has set isSuccess.
            return work;
        }

        /// <summary>
        /// async void, so the caller cannot await the pop; it only removes the OTP page from the
        /// navigation stack.
        /// </summary>
        public override async void OnBackNaviagePage(MFConfirmOTPNewPage page)
        {
            await NavigationUtils.PopPage(page);
        }
    }
}
