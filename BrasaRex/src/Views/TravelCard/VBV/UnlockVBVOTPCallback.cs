/*
 * Confirms the OTP a user entered to unlock VBV and routes them to the next screen based on the
 * outcome. OnConfirmOTP does its work on the main thread: it sends the OTP through the view model,
 * loads the VBV card info, and then shows a success page, an alert, an error page or the
 * unlock-OTP flow, depending on the error code. For certain codes it hands off to UnlockOTPMethod.
 * That method asks the user to confirm, checks CASA existence through the shared connection, and
 * pushes the matching unlock page. If the user declines, it logs them out.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Views.Common;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.DTO.TravelCard;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.ViewModels.TravelCard.VBV;
using BrasaRex.SAL;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;

namespace BrasaRex.Views.TravelCard.VBV
{
    public class UnlockVBVOTPCallback : ConfirmOTPCallbackNew
    {
        private VBVUnlockOTPViewModel vm;
        /// <summary>
        /// The field initializer reads the current connection once, when the callback is
        /// constructed, and the unlock flow reuses it.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        public UnlockVBVOTPCallback()
        {
            vm = new VBVUnlockOTPViewModel();
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // PopAsync is not awaited, so the method returns before the pop animation finishes.
            page.Navigation.PopAsync();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            // The work is only queued here, and true is returned at once, so the caller cannot
            // learn from the return value whether the OTP was accepted.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                try
                {
                    ResultEntity result = await vm.ConfirmUnlockOTP(otpPasword);
                    // The VBV info is fetched whatever the confirmation result is, because both
                    // the success branch and the null-result branch build a VBVMainPage from it.
                    VBVCardInfoResponse vbvInfo = await vm.GetVBVInfo();

                    if (result != null && !result.IsError())
                    {
                        CardApplyErrorPageViewModel viewModel = new CardApplyErrorPageViewModel(vm.SuccessMsg, new VBVMainPage(vbvInfo.EnrollmentStatus, vbvInfo.ActiveStatus)
                                                                        , vm.SuccessHeader, vm.BtnDone, vm.SuccessImage, NextPageMode.ToNextPage, null);
                        await NavigationUtils.PushPageWithoutTabBar(page, new CardApplyErrorPage(viewModel));
                    }
                    else
                    {
                        if (result != null)
                        {
                            if (result.ErrorCode == "X03")
                            {
                                return;
                            }
                            else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                            {
                                // These two codes do not show an error. They start the unlock-OTP
                                // flow instead.
                                await UnlockOTPMethod(page);
                            }
                            else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                            {
                                // The typed OTP is cleared so the user can enter it again on the
                                // same page, and the server's message is shown as is.
                                page.ClearOTP();
                                await page.DisplayAlert("", result.ErrorMessage, "OK");
                            }
                            else
                            {
                                // Code M0495 gets the OK label and every other code gets the retry
                                // label; both go to an error page that leads back to the main
                                // page.
                                string btnString = result.ErrorCode == "M0495" ? TravelCardResources.account_detail_ok : TravelCardResources.card_apply_retry;
                                CardApplyErrorPageViewModel viewModel = new CardApplyErrorPageViewModel(result.ErrorMessage, null,
                                                                        TravelCardResources.vbv_on_off_fail_header, btnString,
                                                                        TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage, null);
                                // Plain PushAsync is used here, unlike the success and null-result
                                // branches, which push without the tab bar.
                                await page.Navigation.PushAsync(new CardApplyErrorPage(viewModel));
                            }
                        }
                        else
                        {
                            // This branch runs only when result is null, so result?.ErrorMessage
                            // is null and the message is always the unexpected-error text with "
                            // (X12)" appended.
                            CardApplyErrorPageViewModel viewModel2 = new CardApplyErrorPageViewModel(string.IsNullOrEmpty(result?.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : result.ErrorMessage, new VBVMainPage(vbvInfo.EnrollmentStatus, vbvInfo.ActiveStatus)
                                                                        , vm.UnSuccessHeader, vm.BtnDone, vm.FailImage, NextPageMode.ToNextPage, null);
                            await NavigationUtils.PushPageWithoutTabBar(page, new CardApplyErrorPage(viewModel2));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception thrown by either service call or by navigation ends up here,
                    // and the waiting sign is still removed afterwards.
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }

                FullWaitingSign.RemoveWaitingSign(page);
            });
            return true;
        }

        private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
        {
            int flowTrackingType = 1;
            bool isConfirm = await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc,
                    StringResources.button_ok, StringResources.button_Cancel);

            if (isConfirm)
            {
                ResultEntity result = new ResultEntity();
                // The CASA check picks the unlock flow. Result true gives type 1 (unlock submenu).
                // Otherwise ResultID "-1" gives type 2 (ZENVARO account flow), and any other
                // value gives type 3 (BELNERIO account flow).
                result = await connection.CheckExistCasa(connection.CustomerID);
                // When result is null, the alert is shown with a null message.
                if (result == null || result.IsError())
                {
                    await page.DisplayAlert("", result?.ErrorMessage, StringResources.button_ok);
                }
                else
                {
                    bool isClean = true;
                    if (result.Result)
                    {
                        flowTrackingType = 1;
                    }
                    else if (result.ResultID == "-1")
                    {
                        flowTrackingType = 2;
                    }
                    else
                    {
                        flowTrackingType = 3;
                    }

                    if (isClean)
                    {
                        if (flowTrackingType == 2)
                        {
                            // The two account flows pass identical callback arguments and differ
                            // only in the AccountFlow value.
                            await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                        }
                        else if (flowTrackingType == 3)
                        {
                            await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                        }
                        else
                        {
                            await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false)));
                        }
                    }
                }
                // This runs after either the error alert or the push, taking the OTP page off the
                // navigation stack so going back does not return to it.
                page.Navigation.RemovePage(page);
            }
            else
            {
                // Declining the unlock clears the OTP, logs out, and only then navigates back to
                // the login page.
                page.ClearOTP();
                await LoginLogoutUtils.LogOut(page);
                await LoginLogoutUtils.BackToLoginPage();
            }
        }
    }
}
