/*
 * Sends the entered PIN for a BRABEDEX QR login and handles the server response. Error M0293 shows
 * the error and then starts unlock-PIN routing, where a CheckExistCasa lookup chooses between two
 * UnlockOTPPage account flows and the unlock-PIN submenu. Other errors show a dialog or an
 * unsuccess page. Every path of OnConfirmOTP clears the entry, removes the waiting sign and
 * returns true.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.BRABEDEX;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    /// <summary>
    /// Confirms the PIN for a BRABEDEX QR-code login; on success it logs out of the app session in the
    /// background and shows the result page.
    /// </summary>
    public class LoginBRABEDEXConfirmPinCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.PopPage();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpRefNo, string pin)
        {
            page.UpdateWaitingSign(true);
            // Only the PIN is sent; the OTP reference number is not used.
            var response = await PrinoMex.Current.Connection.ConfirmPINScanQRLoginBRABEDEX(pin);
            if (response == null)
            {
                page.SafeShowErrorDialog(response);
            }
            else if (response.IsError())
            {
                if (response.ErrorCode == "M0293")
                {
                    // After the dialog the user is taken into the unlock-PIN routing.
                    await page.SafeShowErrorDialog(response);
                    await GoUnlockPIN(page);
                }
                else if (response.IsUnsuccessPage == true)
                {
                    // The error message is passed as the unsuccess page's title, and the second
                    // argument is null.
                    await page.GoToUnsuccessPage(response.ErrorMessage, null);
                }
                else
                {
                    page.SafeShowErrorDialog(response);
                }
            }
            else if (!response.Result)
            {
                ErrorUtils.PopupUnexcpectedError(page, (string)null);
            }
            else
            {
                // LogOut runs on the thread pool and is not awaited, so the result page is pushed
                // without waiting for the logout.
                Task.Run(() =>
                {
                    return PrinoMex.Current.Connection.LogOut();
                });
                var nextPage = NavigationUtils.InitializePage<LoginBRABEDEXResultPage, ViewModels.Login.LoginBRABEDEXResultViewModel>();
                await page.SafePushAndRemoveNavigationStack(nextPage, 0);
            }
            ClearPinAndRemoveWaitingSign(page);
            // Returns true on every path, including errors.
            return true;
        }

        /// <summary>
        /// Looks up the current customer by the MD5 form of CustomerID and chooses the unlock route
        /// from the reply.
        /// </summary>
        protected async Task GoUnlockPIN(ConfirmOTPNewPage page)
        {
            try
            {
                var response = await PrinoMex.Current.Connection.CheckExistCasa(PrinoMex.Current.Connection.CustomerID.ToCustMD5());
                await TaskUtils.SafeInvoke(async () =>
                {
                    // A null or error reply shows an error dialog and resets the entry, with no
                    // navigation.
                    if (response == null || response.IsError())
                    {
                        ErrorUtils.ShowErrorDialog(page, response);
                        ClearPinAndRemoveWaitingSign(page);
                    }
                    else
                    {
                        // Result true gives 1 (unlock-PIN submenu). Otherwise ResultID "-1" gives
                        // 2 (ZENVARO), and any other ResultID gives 3 (BELNERIO). For example,
                        // Result false with ResultID "0" gives 3.
                        int iRes = response.Result ? 1 : response.ResultID == "-1" ? 2 : 3;
                        if (iRes == 2)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockPIN), 1);
                        }
                        else if (iRes == 3)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockPIN), 1);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new SubMenuPage(ProcessMode.UserProfile_UnlockPin, new UnlockPINMenuCallBack()), 1);
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared cleanup for the end of OnConfirmOTP and for the failed lookup in GoUnlockPIN.
        /// </summary>
        private void ClearPinAndRemoveWaitingSign(ConfirmOTPNewPage page)
        {
            page.ClearOTP();
            page.UpdateWaitingSign(false);
        }
    }
}
