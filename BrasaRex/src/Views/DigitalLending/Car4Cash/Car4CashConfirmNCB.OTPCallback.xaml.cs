/*
 * Confirms an OTP with the server and, once it is accepted and not locked, builds an image from
 * the current draft's personal data and the reference number and stamp date held by C4CNCBPage. It
 * then uploads the image under a fixed document code, copies it to the photo album and pushes a
 * waiting page that leads on to a success page. A locked user or OTP leads to a red error page,
 * and other error results lead to an alert. C4CNCBPage must be assigned before OnConfirmOTP runs.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

using BrasaRex.Views.Common;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.Utility;
using BrasaRex.DataCache;
using BrasaRex.DTO.Car4Cash.Models;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
	public class Car4CashConfirmNCB_OTPCallback : ConfirmOTPCallbackNew
	{
        /// <summary>
        /// Set by the caller before OnConfirmOTP. Its type and its _NCBreferenceNo and
        /// _NCBstampDate feed the captured image, so a null value throws inside the queued upload
        /// step, where it is caught and shown as an error dialog.
        /// </summary>
        public Car4CashConfirmNCB C4CNCBPage;
        /// <summary>
        /// Passed as the document code with every upload from this callback.
        /// </summary>
        private const string _ncbDocCode = "EON";
        /// <summary>
        /// Carries the check result across the Task.Run boundary: the lambda assigns it and the
        /// branches after the await read it.
        /// </summary>
        private ResultEntity OTPResult;

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // The returned task is not awaited, so this override returns before the pop finishes.
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true on every path that completes, whether the OTP was accepted or rejected or
        /// an exception was handled; the outcome reaches the user through pages and dialogs, not
        /// through the return value. When the OTP is accepted and not locked, the upload is only
        /// queued on the main thread, so this method returns before it runs.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {

                FullWaitingSign.ShowWaitingSign(page);


                // The check runs on a pool thread and is awaited, so the calling thread is not
                // blocked while the server answers. OTPResult is assigned inside the task
                // and read only after the wait.
                var RequestCheckOTP = Task.Run(async () =>
                {
                    var result = await PrinoMex.Current.Connection.C4CCheckOTPByUsername(otpReferenceNo, otpPasword);
                    OTPResult = result;
                });
                // If the check throws, the await rethrows the exception, which the outer catch
                // handles. OTPResult then keeps its value from any earlier call on this instance.
                await RequestCheckOTP;

                FullWaitingSign.ShowWaitingSign(page);

                // With no error there are three outcomes: Result true and locked gives the lock
                // page, Result true and not locked starts the upload, and Result not true shows
                // nothing and leaves the OTP entry uncleared.
                if (!OTPResult.IsError())
                {
                    if (OTPResult.Result == true)
                    {
                        // A locked user or OTP gets a red error page with a home button instead of
                        // the upload; here the OTP entry is left as it is.
                        if (OTPResult.IsUserAndOTPLock == true)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page,
                                                                        new Car4CashSuccessPage(
                                                                            Car4CashSuccessPage.Mode.RedError,
                                                                            Car4CashResources.car4cashncbconfirm_otp_lock_message,
                                                                            Car4CashResources.car4cashncbconfirm_otp_lock_title,
                                                                            true,
                                                                            true,
                                                                            Car4CashResources.homebutton,
                                                                            false,
                                                                            null));
                        }
                        else
                        {
                            // The posted work is not awaited and runs later, so it shows the
                            // waiting sign again, since the outer steps remove it right after
                            // posting. It needs its own try, catch and finally because exceptions
                            // thrown there never reach the outer catch.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    FullWaitingSign
                                    .ShowWaitingSign(page);

                                    // Index sent with the upload; only one image is sent here, so
                                    // it stays 1.
                                    int indexRun = 1;
                                    // The name argument joins title and first name with no space,
                                    // then a space and the last name, then trims: title "T", first
                                    // "F", last "L" gives "TF L". The time argument is
                                    // ToTimeStringFormat(true) of the stamp date followed by a
                                    // fixed suffix.
                                    var ncbScreenShot = GraphicsHelper.Capture_C4C_eConsent(C4CNCBPage.GetType(),
                                            Helper.Trim(Car4CashDraftModel.Current.Page1PersonalInfo.TitleName + Car4CashDraftModel.Current.Page1PersonalInfo.ThaiFirstName + " " + Car4CashDraftModel.Current.Page1PersonalInfo.ThaiLastName),
                                            "",
                                            Car4CashDraftModel.Current.ConfirmInformation.CitizenID,
                                            Car4CashDraftModel.Current.ConfirmInformation.DOB.ToDateStringFormatDisplayOnlyThaiBE(),
                                            Car4CashDraftModel.Current.Page2AddressInfo.PhoneNo,
                                            Car4CashResources.car4cashconfirmncb_dash,
                                            Car4CashResources.car4cashconfirmncb_loantype_data,
                                            C4CNCBPage._NCBreferenceNo,
                                            C4CNCBPage._NCBstampDate.ToDateStringFormatDisplayOnlyThaiBE(),
                                            string.Format("{0} น.", C4CNCBPage._NCBstampDate.ToTimeStringFormat(true)),
                                            Car4CashResources.car4cashncb_channelkma
                                        );
                                    var ncbScreenShotFileType = "jpg";
                                    // The fixed culture keeps the 14-digit yyyyMMddHHmmss stamp
                                    // independent of the device calendar; its resolution is one
                                    // second.
                                    var nowStringDateTime = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                                    var productShortCode = "car4cash";
                                    // The result has the form {ToMD5Hex of the customer
                                    // ID}_car4cash_{14-digit stamp}.jpg; ToLower keeps the
                                    // extension lowercase.
                                    var fileName = string.Format("{0}_{1}_{2}.{3}", PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex(),
                                                                                          productShortCode,
                                                                                          nowStringDateTime,
                                                                                          ncbScreenShotFileType.ToLower());
                                    // The upload is keyed by the current draft's DraftId, index 1
                                    // and the fixed document code.
                                    var getFormFileInLocalResult =
                                            await PrinoMex.Current.Connection.C4CSaveImageToFileServer(Car4CashDraftModel.Current.DraftId, indexRun, ncbScreenShot,
                                                                                                            _ncbDocCode, fileName);
                                    // The image is copied to the album and the success pages are
                                    // shown only after the server accepted the upload. On an
                                    // upload error, an alert is shown and the sign is removed.
                                    if (!getFormFileInLocalResult.IsError())
                                    {
                                        // The album copy happens before any navigation, so if it
                                        // throws, no success page is pushed and the inner catch
                                        // shows the error.
                                        await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ncbScreenShot, "Dalviro");
                                        // CurrentDetail is pointed at the current draft before the
                                        // success pages appear.
                                        Car4CashDetailModel.CurrentDetail = Car4CashDraftModel.Current;
                                        // The final success page is built first and handed to a
                                        // Waiting-mode page as its last argument; only the Waiting
                                        // page is pushed here.
                                        var pageSuccessAfter = new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Success,
                                                                                        Car4CashResources.car4cashncbconfirm_sent_success_message,
                                                                                        Car4CashResources.car4cashsuccesspage_applysuccess_title,
                                                                                        true,
                                                                                        true,
                                                                                        Car4CashResources.homebutton,
                                                                                        false,
                                                                                        null);
                                        await NavigationUtils.PushPageWithoutTabBar(page,
                                                                                    new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Waiting,
                                                                                                            null,
                                                                                                            null,
                                                                                                            true,
                                                                                                            false,
                                                                                                            null,
                                                                                                            false,
                                                                                                            pageSuccessAfter));
                                    }
                                    else
                                    {
                                        FullWaitingSign.RemoveWaitingSign(page);
                                        await BrasaRex.Services.ErrorUtils.ShowErrorDialog(page, getFormFileInLocalResult);
                                    }
                                    FullWaitingSign.RemoveWaitingSign(page);
                                }
                                catch (Exception ex)
                                {
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    Helper.DebugError(page, ex);
                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(page, ex);
                                }
                                finally
                                {
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    // Every path of the queued work, including upload errors and
                                    // exceptions, ends by clearing the entered OTP.
                                    page.ClearOTP();
                                }
                            });

                        }
                    }
                }
                else
                {
                    // Same lock page as in the success branch, but this path clears the OTP entry
                    // afterwards.
                    if (OTPResult.IsUserAndOTPLock == true)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page,
                                                                    new Car4CashSuccessPage(
                                                                        Car4CashSuccessPage.Mode.RedError,
                                                                        Car4CashResources.car4cashncbconfirm_otp_lock_message,
                                                                        Car4CashResources.car4cashncbconfirm_otp_lock_title,
                                                                        true,
                                                                        true,
                                                                        Car4CashResources.homebutton,
                                                                        false,
                                                                        null));
                    }
                    else
                    {
                        // Any other error result shows a fixed alert text rather than a message
                        // from the result.
                        await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                    }
                    page.ClearOTP();
                }

                FullWaitingSign.RemoveWaitingSign(page);

            }
            catch (Exception ex)
            {
                // Exceptions from the check or from navigation land here; they are logged and
                // shown in a dialog, and the method still returns true.
                FullWaitingSign.RemoveWaitingSign(page);
                Helper.DebugError(page, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(page, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(page);

            }
            return true;
        }
    }
}
