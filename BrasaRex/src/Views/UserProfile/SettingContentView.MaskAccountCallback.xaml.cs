/*
 * Handles the OTP confirmation that turns account masking on or off for the settings view. The
 * nested callback sends the entered PIN to the server. On an error or a false result it clears the
 * OTP and shows an alert. On success it stores the new mask state globally and on the settings
 * view, sets the view's label, and pops the OTP page, all on the main thread.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using static BrasaRex.Views.Overview.MainPage;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SAL = BrasaRex.SAL;
using DTO = BrasaRex.DTO;
using AccountUtils = BrasaRex.Services.AccountUtils;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.UserProfile
{
    public partial class SettingContentView : ContentView, OnTabBarItemAppearing
    {
        /// <summary>
        /// Keeps the settings view and the requested mask state, so a confirmed OTP can apply that
        /// state back to the view.
        /// </summary>
        private class MaskAccountCallBack : ConfirmOTPCallbackNew
        {
            bool result = false;
            SettingContentView _settingPage;
            bool _isMask;
            public MaskAccountCallBack(SettingContentView settingPage, bool isMask)
            {
                _isMask = isMask;
                _settingPage = settingPage;
            }
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string statusMask, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                var response = await SAL.PrinoMex.Current.Connection.UpdateLogMaskWithPin(otpPasword);
                FullWaitingSign.RemoveWaitingSign(page);
                // The server's Result decides the outcome: an error response gets a generic
                // message, while a false Result gets the server's own error message.
                result = response.Result;
                if (response.IsError())
                {
                    page.ClearOTP();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", UserProfileResources.ErrorMessage, StringResources.button_ok);
                    });
                    // Forces failure on an error response even when Result was true.
                    result = false;
                }
                else if (!result)
                {
                    page.ClearOTP();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert(null, response.ErrorMessage, UserProfileResources.error_button_ok);
                    });
                }
                else
                {
                    // BeginInvokeOnMainThread only queues this block, so result is returned
                    // without waiting for these updates or the pop.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SAL.PrinoMex.Current.IsMask = _isMask;
                        // The flag stays true while Is_mask and Mask_L change and until the pop
                        // completes.
                        _settingPage.changingIsMask = true;
                        _settingPage.Is_mask = _isMask;
                        _settingPage.Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount("0011999999");
                        await page.Navigation.PopAsync();
                        _settingPage.changingIsMask = false;
                    });
                }
                return result;
            }
        }
    }
}
