/*
 * Confirms the one-time password for turning a card's VBV enrollment on or off, acting as the
 * callback behind the shared OTP confirmation page. OnConfirmOTP queues its work on the main
 * thread. That work shows a waiting sign, sends the entered OTP with the page's reference number
 * and the activity type given at construction, then branches on the reply. On success it fetches
 * fresh VBV status and pushes a result page; on failure it clears the field, alerts, pushes a
 * failure page, or hands off to UnlockOTPMethod. UnlockOTPMethod confirms the unlock with the
 * user, checks the customer's CASA state and pushes one of three unlock pages, or logs out if the
 * user declines.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Vehicle;
using BrasaRex.Services;
using BrasaRex.ViewModels.Vehicles;
using BrasaRex.ViewModels.SafeDistance;
using BrasaRex.DTO;
using BrasaRex.LocalData;
using BrasaRex.SAL;
using BrasaRex.Views.Authentication;
using BrasaRex.Views.Base;
using BrasaRex.ViewModels.UserProfile;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using BrasaRex.Views.TravelCard;
using BrasaRex.DTO.TravelCard;
using BrasaRex.ViewModels.TravelCard;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class EnrollVBVOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Read once when the callback is built and shared by both methods; the success path
        /// instead reads PrinoMex.Current.Connection again when it fetches VBV info.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Sent with the confirmation request and also picks the success message: EnrollVBV gets
        /// the "on" text, any other value gets the "off" text.
        /// </summary>
        private ActivityType _actType;

        public EnrollVBVOTPCallback(ActivityType actType)
        {
            _actType = actType;
        }
        /// <summary>
        /// Back navigation pops only the OTP page; nothing is sent to the server.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }
        /// <summary>
        /// The true result is returned as soon as the work is queued, before the server answers, so
        /// callers cannot learn the outcome from it.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The sign is removed at the end of the queued block. Branches that queue more
                // main-thread work remove it before that work runs.
                FullWaitingSign.ShowWaitingSign(page); //  Show FullWaitingSign

                try
                {
                    // The reference number comes from page.OTP_ReferenceNo; the activity type
                    // tells the server whether this is an enroll or an un-enroll.
                    var result = await connection.ConfirmEnrollVBV(otpPasword, page.OTP_ReferenceNo, _actType);

                    // Three outcomes are told apart: a non-error reply, an error reply branched on
                    // its code, and a null reply shown as the X12 page.
                    if (result != null && !result.IsError())
                    {
                        // Success
                        VBVCardInfoResponse response = await PrinoMex.Current.Connection.GetVBVInfo();
                        CardApplyErrorPageViewModel view;

                        // Fresh status is fetched after the change so that the VBVMainPage opened
                        // from the success page shows the new enrollment and active state. The two
                        // branches differ only in the message text.
                        if (_actType == ActivityType.EnrollVBV)
                        {
                            view = new CardApplyErrorPageViewModel(
                                message: TravelCardResources.vbv_on_success_message,
                                nextPage: new VBVMainPage(response.EnrollmentStatus, response.ActiveStatus),
                                title: TravelCardResources.vbv_on_off_success_header,
                                nextButtonText: TravelCardResources.card_apply_done,
                                nextPageMode: NextPageMode.ToNextPage,
                                errorImage: TravelCardResources.card_apply_alert_success_image);
                        }
                        else
                        {
                            view = new CardApplyErrorPageViewModel(
                              message: TravelCardResources.vbv_off_success_message,
                              nextPage: new VBVMainPage(response.EnrollmentStatus, response.ActiveStatus),
                              title: TravelCardResources.vbv_on_off_success_header,
                              nextButtonText: TravelCardResources.card_apply_done,
                              errorImage: TravelCardResources.card_apply_alert_success_image,
                              nextPageMode: NextPageMode.ToNextPage);
                        }

                        // The success page is pushed without the tab bar; its Done button moves on
                        // to the VBVMainPage built above.
                        await NavigationUtils.PushPageWithoutTabBar(page, new CardApplyErrorPage(view));
                    }
                    else if (result != null)
                    {
                        // X03 returns without any popup, and because the return leaves the
                        // callback early, the waiting sign is removed here on this path.
                        if (result.ErrorCode == "X03")
                        {
                            // Do not popup anything - Web Service general error
                            FullWaitingSign.RemoveWaitingSign(page);
                            return;
                        }
                        else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            // RM: Account Lock
                            // EN: Unusual activity
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Codes M0293 and K0293 leave the OTP screen for the unlock flow
                                // instead of showing the server message.
                                await UnlockOTPMethod(page);
                            });
                        }
                        else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            // For these three codes the field is cleared and the server message is
                            // alerted with no navigation, so the user can type a new OTP on the
                            // same page.
                            page.ClearOTP();
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert("", result.ErrorMessage, "OK");
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Any other error code gets a failure page whose button leads back
                                // to the main page. For example, M0495 shows the OK text, while
                                // every other code shows Retry.
                                CardApplyErrorPageViewModel view = new CardApplyErrorPageViewModel(
                                 message: result.ErrorMessage,
                                 nextPage: null,
                                 title: TravelCardResources.vbv_on_off_fail_header,
                                 nextButtonText: result.ErrorCode == "M0495" ? TravelCardResources.account_detail_ok : TravelCardResources.card_apply_retry,
                                 errorImage: TravelCardResources.card_apply_alert_failed_image,
                                 nextPageMode: NextPageMode.ToMainPage);

                                await page.Navigation.PushAsync(new CardApplyErrorPage(view));
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A null reply has no server message, so the generic unexpected-error
                            // text is shown with the suffix " (X12)".
                            CardApplyErrorPageViewModel view = new CardApplyErrorPageViewModel(
                            message: StringResources.error_message_unexpected + " (X12)",
                            nextPage: null,
                            title: TravelCardResources.vbv_on_off_fail_header,
                            nextButtonText: TravelCardResources.card_apply_retry,
                            errorImage: TravelCardResources.card_apply_alert_failed_image,
                            nextPageMode: NextPageMode.ToMainPage);

                            await page.Navigation.PushAsync(new CardApplyErrorPage(view));
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from either server call or from navigation are shown as a dialog.
                    // The waiting sign is still removed below.
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }

                FullWaitingSign.RemoveWaitingSign(page);
            });

            return true;
        }

        /// <summary>
        /// Called only for the M0293 and K0293 codes. The server check runs off the main thread,
        /// and all dialogs and navigation are queued back onto it.
        /// </summary>
        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            bool isSuccess = true;
            // StateFlow 1 leads to the unlock submenu, 2 to the ZENVARO flow and 3 to the
            // BELNERIO flow; 1 is also the default when the check succeeds with Result true.
            int StateFlow = 1;
            // OK continues to the CASA check; Cancel takes the logout branch at the end.
            var isTrue = await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel);
            if (isTrue)
            {
                // The awaited task finishes once the UI work is queued, so this method can return
                // before any unlock page is pushed.
                await Task.Run(async () =>
                {
                    ResultEntity response = new ResultEntity();

                    response = await connection.CheckExistCasa(connection.CustomerID);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null reply falls back to the generic unexpected-error text. A failed
                        // check still reaches the page removal below, so the OTP page is closed
                        // either way.
                        if (response == null || response.IsError())
                        {
                            isSuccess = false;
                            await page.DisplayAlert("", response != null ? response.ErrorMessage : StringResources.error_message_unexpected, StringResources.button_ok);
                        }
                        else
                        {
                            //CASA
                            isSuccess = true;
                            // Worked cases: Result true gives 1 (submenu); Result false with
                            // ResultID "-1" gives 2 (ZENVARO); Result false with any other
                            // ResultID gives 3 (BELNERIO).
                            if (response.Result)
                            {
                                StateFlow = 1;
                            }
                            else if (response.ResultID == "-1")
                            {
                                StateFlow = 2;
                            }
                            else
                            {
                                StateFlow = 3;
                            }

                            if (isSuccess)
                            {
                                if (StateFlow == 2)
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack()));
                                }
                                else if (StateFlow == 3)
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack()));
                                }
                                else
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(Common.ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack()));
                                }
                            }
                        }

                        // The OTP page is taken off the stack after the dialog or the push, so
                        // going back from the unlock screens skips it.
                        page.Navigation.RemovePage(page);
                    });

                });
            }
            else
            {
                // Declining the unlock clears the entered OTP, logs the user out, and only then
                // returns to the login page.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }

        }
    }
}
