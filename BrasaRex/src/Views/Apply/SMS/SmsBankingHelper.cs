/*
 * Routes the user to the OTP unlock screens after an SMS Banking call comes back with an OTP-lock
 * result. HandleCaseOTPLock either shows an unsuccess page whose action is
 * GoToUnlockOTPSettingMenu, or shows an error dialog and then calls GoToUnlockOTPSettingMenu
 * directly unless IsSessionTimeOut matches. GoToUnlockOTPSettingMenu selects the Settings tab,
 * calls CheckExistCasa and picks the target page from the reply. A full-screen waiting sign covers
 * that check and is removed on every exit path.
 */
using BrasaRex.DTO;
using BrasaRex.Helpers.SmartOTP;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using static BrasaRex.Views.Common.AccountFlow;
using static BrasaRex.Views.Common.ModuleFlow;

namespace BrasaRex.Views.Apply.SMS
{
    public class SmsBankingHelper
    {
        /// <summary>
        /// The private constructor blocks instances, so callers use only the static members.
        /// </summary>
        private SmsBankingHelper()
        {
        }

        #region Handle OTP

        public static async Task HandleCaseOTPLock(Page currentPage, BaseEntity result, SmsBankingFlow flow)
        {
            if (result.IsUnsuccessPage == true)
            {
                // Only the Apply flow gets the apply title; every other SmsBankingFlow value gets
                // the cancel title.
                string title = flow == SmsBankingFlow.Apply
                    ? Resources.ApplyResources.apply_sms_result_title_unsuccessful
                    : Resources.ApplyResources.apply_sms_cancel_result_title_unsuccessful;

                // GoToUnlockOTPSettingMenu is passed as a method group, so the unlock navigation
                // runs only when the unsuccess page triggers it.
                await  currentPage.GoToUnsuccessPage(
                    title,
                    result.ErrorMessage,
                    true,
                    1,
                    GoToUnlockOTPSettingMenu, false);
            }
            else
            {
                // The dialog is awaited first, so routing happens on the calling context after it closes.
                await currentPage.SafeShowErrorDialog(result);
                // When the error code is X03, navigation is skipped and the dialog is the last
                // step.
                if (IsSessionTimeOut(result) == false) await GoToUnlockOTPSettingMenu(currentPage);
            }
        }

        public async static Task GoToUnlockOTPSettingMenu(Page currentPage)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(currentPage);

                NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.SettingsTab);

                SyrorelConnection conn = PrinoMex.Current.Connection;
                // The customer ID is sent as the output of ToCustMD5, not as the raw value.
                ResultEntity response = await conn.CheckExistCasa(ExtentionStaticClass.ToCustMD5(conn.CustomerID));
                if (response == null || response.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    await ErrorUtils.ShowErrorDialog(currentPage, response);
                    // An X03 error leaves the user on the current page; any other error returns to
                    // the main page.
                    if (IsSessionTimeOut(response) == false) NavigationUtils.GoToMainPage();

                    return;
                }

                // Result true gives 1 (SubMenuPage). Otherwise ResultID "-1" gives 2 (ZENVARO),
                // and any other ResultID gives 3 (BELNERIO).
                int status;
                if (response.Result == true)
                {
                    status = 1;
                }
                else if (response.ResultID == "-1")
                {
                    status = 2;
                }
                else
                {
                    status = 3;
                }


                if (status == 2)
                {
                    await currentPage.SafePushAndRemoveNavigationStack(new UnlockOTPPage(
                        AccountFlow.ZENVARO,
                        ModuleFlow.UnlockOTP,
                        new UnlockOTPPageCallBack(0, false)
                        ),
                        fromIndex: 1);
                }
                else if (status == 3)
                {
                    await currentPage.SafePushAndRemoveNavigationStack(new UnlockOTPPage(
                        AccountFlow.BELNERIO,
                        ModuleFlow.UnlockOTP,
                        new UnlockOTPPageCallBack(0, false)
                        ),
                        fromIndex: 1);
                }
                else
                {
                    await currentPage.SafePushAndRemoveNavigationStack(new SubMenuPage(
                        ProcessMode.UserProfile_UnlockOTP,
                        new UnlockOTPMenuCallBack(0, false)
                        ),
                        fromIndex: 1);
                }

                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
        }

        public static bool IsSessionTimeOut(BaseEntity result)
        {
            // A null result gives null on the left side, so the method returns false.
            return result?.ErrorCode == "X03";
        }

        #endregion
    }

}
