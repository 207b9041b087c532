/*
 * Confirms the OTP for a Car4Cash credit bureau consent and, if it is accepted, submits the loan
 * application. OnConfirmOTP checks the OTP on a background task and keeps the reply in a field. It
 * then branches: a locked user or OTP shows a lock page, and other errors show an alert. On
 * success it queues work on the main thread. That work captures the consent screen as an image,
 * uploads it, submits the application, and finally clears the stored draft. C4CNCBPage must be set
 * before confirmation, because the capture reads its reference number, transaction date and time.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public class Car4CashNewConfirmNCBPage_OTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Fixed document code sent with the uploaded consent image to tag its type on the file
        /// server.
        /// </summary>
        private const string _ncbDocCode = "EON";

        /// <summary>
        /// Source of the consent page type and its reference number, transaction date and time. A
        /// null value makes the capture step throw inside the queued delegate.
        /// </summary>
        public Car4CashNewConfirmNCBPage C4CNCBPage;

        /// <summary>
        /// Set by the background check task and read after it is awaited, so it holds the reply to
        /// the most recent confirmation.
        /// </summary>
        private ResultEntity OTPResult;

        /// <summary>
        /// Going back only pops the OTP page. No draft or server state is touched.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true after both the success and error branches. The submission itself runs later
        /// in a main-thread delegate, so the return value does not report whether the application
        /// was submitted.
        /// </summary>
        public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);

                // Runs the server OTP check on the thread pool rather than the caller's context.
                Task checkTask = Task.Run(async delegate
                {
                    OTPResult = await PrinoMex.Current.Connection.C4CCheckOTPByUsername(otpReferenceNo, otpPasword);
                });
                // This awaits the check without blocking the calling thread, so OTPResult is set
                // before it is read below. An exception from the check is rethrown here and is
                // handled by the outer catch.
                await checkTask;

                FullWaitingSign.ShowWaitingSign(page);
                if (!OTPResult.IsError())
                {
                    if (OTPResult.Result)
                    {
                        // A null lock flag is treated as not locked. The same flag is checked
                        // again in the error branch, so a lock is reported whether or not the
                        // reply is marked as an error.
                        if ((OTPResult.IsUserAndOTPLock ?? false))
                        {
                            Device.BeginInvokeOnMainThread(async delegate
                            {
                                await NavigationUtils.PushPageWithoutTabBar(page, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, Car4CashResources.car4cashncbconfirm_otp_lock_message, Car4CashResources.car4cashncbconfirm_otp_lock_title, useMode: false, showButton: true, wordingButton: Car4CashResources.homebutton, isVisibleBackButton: true));
                            });
                        }
                        else
                        {
                            // This delegate is queued, not awaited. The outer finally may remove
                            // the waiting sign before it runs, so the delegate shows the sign
                            // again itself.
                            Device.BeginInvokeOnMainThread(async delegate
                            {
                                try
                                {
                                    FullWaitingSign.ShowWaitingSign(page);
                                    int pageNo = 1;
                                    // Builds the consent image from the page type and the
                                    // applicant's data. The name is title plus first name, a
                                    // space, then last name, trimmed. The birth date is formatted
                                    // for Thai Buddhist-era display.
                                    byte[] ncbScreenShot = GraphicsHelper.Capture_C4C_eConsent(C4CNCBPage.GetType(), Helper.Trim(Car4CashDraftModel.Current.Page1PersonalInfo.TitleName + Car4CashDraftModel.Current.Page1PersonalInfo.ThaiFirstName + " " + Car4CashDraftModel.Current.Page1PersonalInfo.ThaiLastName), "", Car4CashDraftModel.Current.ConfirmInformation.CitizenID, Car4CashDraftModel.Current.ConfirmInformation.DOB.ToDateStringFormatDisplayOnlyThaiBE(), Car4CashDraftModel.Current.Page2AddressInfo.PhoneNo, Car4CashResources.car4cashconfirmncb_dash, Car4CashResources.car4cashconfirmncb_loantype_data, C4CNCBPage.ReferenceNoNCB, C4CNCBPage.TransectionDate, C4CNCBPage.TransectionTime, Car4CashResources.car4cashncb_channelkma);
                                    string extension = "jpg";
                                    string filename = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                                    // Produces names such as "<MD5 hex of customer
                                    // ID>_car4cash_<14-digit timestamp>.jpg". The timestamp uses a
                                    // fixed English culture, so its digits do not depend on the
                                    // device locale.
                                    filename = $"{PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex()}_car4cash_{filename}.{extension.ToLower()}";
                                    ResultEntity saveImageResult = await PrinoMex.Current.Connection.C4CSaveImageToFileServer(Car4CashDraftModel.Current.DraftId, pageNo, ncbScreenShot, _ncbDocCode, filename);
                                    bool isProcess = true;
                                    // The detail model is only set from the draft when the upload
                                    // succeeds. Submission reads that model, which is why a failed
                                    // upload clears isProcess and skips the submit.
                                    if (!saveImageResult.IsError())
                                    {
                                        Car4CashDetailModel.CurrentDetail = Car4CashDraftModel.Current;
                                    }
                                    else
                                    {
                                        isProcess = false;
                                        await NavigationUtils.PushPageWithoutTabBar(page, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, saveImageResult.ErrorMessage, Car4CashResources.car4cashunsuccesspage_applyerror_title, useMode: false, showButton: true, wordingButton: Car4CashResources.homebutton, isVisibleBackButton: true));
                                    }

                                    if (isProcess)
                                    {
                                        // The application is submitted only after the consent
                                        // image is stored, together with the detail model's own
                                        // code.
                                        ResultEntity rs = await PrinoMex.Current.Connection.C4CSubmitApplication(Car4CashDetailModel.CurrentDetail, Car4CashDetailModel.CurrentDetail.Code);
                                        if (!rs.IsError())
                                        {
                                            if (rs.Result)
                                            {
                                                // The screenshot goes to the photo album only after
                                                // the server accepts the application.
                                                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ncbScreenShot, "Dalviro");
                                                // The draft is cleared and saved only after a
                                                // successful submit. A rejected or failed submit
                                                // therefore leaves the draft for another attempt.
                                                Car4CashDraftModel.Current.Clear();
                                                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                                                // The draft file delete is attempted once. A failed
                                                // delete does not hold back the success page.
                                                Car4CashDraftHelper.DeleteDraftFile();

                                                await NavigationUtils.PushPageWithoutTabBar(page, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Success, Car4CashResources.car4cashsuccesspage_successresubmitapp_message, Car4CashResources.car4cashsuccesspage_successnewapp_title, useMode: false, showButton: true, wordingButton: Car4CashResources.homebutton, isVisibleBackButton: false));
                                            }
                                            else
                                            {
                                                await NavigationUtils.PushPageWithoutTabBar(page, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, rs.ErrorMessage, Car4CashResources.car4cashunsuccesspage_applyerror_title, useMode: false, showButton: true, wordingButton: Car4CashResources.homebutton, isVisibleBackButton: true));
                                            }
                                        }
                                        else
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(page, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, rs.ErrorMessage, Car4CashResources.car4cashunsuccesspage_applyerror_title, useMode: false, showButton: true, wordingButton: Car4CashResources.homebutton, isVisibleBackButton: true));
                                        }
                                    }

                                    FullWaitingSign.RemoveWaitingSign(page);
                                }
                                catch (Exception ex)
                                {
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    Helper.DebugError(page, ex);
                                    await ErrorUtils.ShowErrorDialog(page, ex);
                                }
                                finally
                                {
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    // Runs after every outcome of the submit flow, including
                                    // exceptions, so each new confirmation needs a fresh OTP
                                    // entry.
                                    page.ClearOTP();
                                }
                            });
                        }
                    }
                }
                else
                {
                    if ((OTPResult.IsUserAndOTPLock ?? false))
                    {
                        Device.BeginInvokeOnMainThread(async delegate
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, Car4CashResources.car4cashncbconfirm_otp_lock_message, Car4CashResources.car4cashncbconfirm_otp_lock_title, useMode: false, showButton: true, wordingButton: Car4CashResources.homebutton, isVisibleBackButton: true));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async delegate
                        {
                            // Shows the server's error message for a rejected OTP that is not
                            // locked.
                            await page.DisplayAlert(RegisterResources.ErrorAlertMessage, OTPResult.ErrorMessage, RegisterResources.OK);
                        });
                    }

                    FullWaitingSign.RemoveWaitingSign(page);
                    // Clears the entered OTP on the error path so the user can type it again on
                    // the same page.
                    page.ClearOTP();
                }

                FullWaitingSign.RemoveWaitingSign(page);
            }
            catch (Exception ex2)
            {
                // Catches errors from the check task, which are rethrown by the await, as well as
                // errors raised before the main-thread work is queued. Exceptions inside the
                // queued delegates are handled by their own catch.
                FullWaitingSign.RemoveWaitingSign(page);
                Helper.DebugError(page, ex2);
                await ErrorUtils.ShowErrorDialog(page, ex2);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(page);
            }
            return true;
        }
    }
}
