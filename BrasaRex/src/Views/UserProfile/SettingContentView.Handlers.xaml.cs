/*
 * Handlers for the settings screen's menu items and switches. Most menu handlers animate the
 * tapped ListItemMenu and disable it while a page is pushed, then re-enable it so that repeated
 * taps cannot push the same page twice. The mask and biometric switches send the new value to the
 * server through PrinoMex.Current.Connection. On failure they set the bound property back to its
 * previous value. A flag is held for the whole call, so a Toggled event raised meanwhile returns
 * without another request. Several handlers show a full-screen waiting sign and disable the main
 * tab bar, and undo both in finally.
 */
using System;
using Rg.Plugins.Popup.Services;
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Validations;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.EmailVerification;
using BrasaRex.Views.UserProfile.Helps;
using static BrasaRex.Views.Overview.MainPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.PDPA;
using BrasaRex.Views.UserProfile.BillAlert;
using BrasaRex.Views.NotificationEmail;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.UserProfile
{
    public partial class SettingContentView : ContentView, OnTabBarItemAppearing
    {
        /// <summary>
        /// Opens the profile edit page. The item stays disabled until the awaited push completes,
        /// and the catch re-enables it if the push throws.
        /// </summary>
        protected async void EditProfile_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // The tap animation runs before the IsEnabled check, so a tap on an item that is
                // already busy still animates but does nothing else.
                this.AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled == true)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    EmailVerificationEditInfoPage emailVerificationEditInfoPage = new EmailVerificationEditInfoPage(false, true);
                    await this.PushPageWithoutTabBar(emailVerificationEditInfoPage);
                    ((ListItemMenu)sender).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }

        private async void ManageAccount_OnClicked(object sender, EventArgs e)
        {
            try
            {
                this.AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled == true)
                {
                    (sender as ListItemMenu).IsEnabled = false;
                    // Same disable, push, re-enable pattern as the profile edit handler, for the
                    // account management page.
                    await this.PushPageWithoutTabBar(new ManageAccountPage());
                    (sender as ListItemMenu).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Shows the device GUID from SyrorelIdentity and the device token in a plain alert
            // with a single OK button.
            await NavigationUtils.GetPage(this).DisplayAlert(null, "MY_GUID: " + SyrorelIdentity.Current.MyDeviceGuid + ", Token: " + DeviceInfo.Current.DeviceToken, StringResources.button_ok);
        }

        private async void Helps_OnClicked(object sender, EventArgs e)
        {
            try
            {
                this.AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled == true)
                {
                    (sender as ListItemMenu).IsEnabled = false;
                    // Unlike the other menu pages, the help page is pushed modally on this view's
                    // Navigation rather than through PushPageWithoutTabBar.
                    await Navigation.PushModalAsync(new HelpsPage(true));
                    (sender as ListItemMenu).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }

        /// <summary>
        /// Fetches the withdraw-consent menu before opening it, behind a waiting sign, so the page
        /// is only opened with a valid server result.
        /// </summary>
        private async void WithdrawConsent_OnClicked(object sender, EventArgs e)
        {
            try
            {
                this.AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled == true)
                {
                    (sender as ListItemMenu).IsEnabled = false;
                    var currentPage = NavigationUtils.GetPage(this);
                    FullWaitingSign.ShowWaitingSign(currentPage);
                    WithdrawResultEntity res = await PrinoMex.Current.Connection.GetWithdrawConsentMenu();
                    // A null result and a result that reports an error both go to
                    // ErrorUtils.ShowErrorDialog, which receives the possibly null result.
                    if (res == null || res.IsError())
                    {
                        ErrorUtils.ShowErrorDialog(currentPage, res);
                    }
                    else
                    {
                        // A successful call that returns WithdrawResult false is treated as an
                        // unexpected error, and no page is pushed.
                        if (res.WithdrawResult == false)
                        {
                            // Not Open Withdraw PDPA
                            ErrorUtils.PopupUnexcpectedError(currentPage, res);
                        }
                        else
                        {
                            await this.PushPageWithoutTabBar(new WithdrawConsentMenuPage(res));
                        }
                    }
                    // The waiting sign is removed here on the normal path after any of the three
                    // outcomes, before the item is re-enabled.
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    (sender as ListItemMenu).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                (sender as ListItemMenu).IsEnabled = true;
            }
        }

        /// <summary>
        /// Sends the requested mask state to the server and then takes one of three paths: accepted
        /// at once, confirmed without user input, or confirmed through a PIN page.
        /// </summary>
        private async void Mask_Account_OnToggled(object sender, ToggledEventArgs e)
        {
            // Guard for re-entry: while a request is in flight, including when the handler itself
            // resets Is_mask, any further Toggled event returns here.
            if (changingIsMask)
            {
                return;
            }
            changingIsMask = true;
            try
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(false);

                // Convert.ToInt32 on the switch value sends 1 for on and 0 for off.
                MaskEntity maskResult = await PrinoMex.Current.Connection.UpdateLogMask(Convert.ToInt32(e.Value));
                if (maskResult == null)
                {
                    // Restores the switch to its state before the toggle, for example back to off
                    // when the user turned it on and got no response.
                    Is_mask = !e.Value;
                    await NavigationUtils.GetPage(this).DisplayAlert("", UserProfileResources.ErrorMessage, StringResources.button_ok);
                    // Returning from inside try still runs finally, which removes the waiting
                    // sign, re-enables the tab bar and clears changingIsMask.
                    return;
                }
                else if (maskResult.IsError())
                {
                    Is_mask = !e.Value;
                    await NavigationUtils.GetPage(this).DisplayAlert("", maskResult.ErrorMessage, StringResources.button_ok);
                    return;
                }
                else
                {
                    if (maskResult.Result == false)
                    {
                        // The callback carries this view and the requested value. It is used only
                        // in the PIN confirmation path below.
                        MaskAccountCallBack callBack = new MaskAccountCallBack(this, e.Value);
                        string pin;
                        // A ConfirmFlow of -1 means the change is confirmed by a second call to
                        // UpdateLogMaskWithPin without asking the user for a PIN.
                        if (maskResult.ConfirmFlow == -1)
                        {
                            pin = "";
                            BaseEntity maskResult_OTP = await PrinoMex.Current.Connection.UpdateLogMaskWithPin(pin);
                            if (maskResult_OTP.IsError())
                            {
                                Is_mask = !e.Value;
                                await NavigationUtils.GetPage(this).DisplayAlert("", UserProfileResources.ErrorMessage, StringResources.button_ok);
                                return;
                            }
                            else
                            {
                                // Only after the confirming call succeeds is the global IsMask
                                // updated and the label rebuilt from the resource prefix plus the
                                // type returned for _number.
                                PrinoMex.Current.IsMask = e.Value;
                                Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);
                                return;
                            }
                        }
                        else
                        {
                            SyrorelOTPBox.OTPFlow confirmFlow = SyrorelOTPBox.OTPFlow.PIN;
                            string pinLabel = StringResources.OTPBox_Pin;
                            // In the PIN path the switch goes back to its old state while the
                            // confirmation page is open. The requested value travels in callBack
                            // and, as the string "1" or "0", in the page arguments.
                            Is_mask = !e.Value;
                            Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);
                            var confirmOTPNewPage = new ConfirmOTPNewPage(UserProfileResources.UserProfile_button_back, pinLabel, Convert.ToInt32(e.Value).ToString(), callBack, confirmFlow);
                            await this.PushPageWithoutTabBar(confirmOTPNewPage);
                        }
                    }
                    else
                    {
                        // Result true means the server accepted the change directly, so the global
                        // state and label are updated without any confirmation.
                        PrinoMex.Current.IsMask = e.Value;
                        Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);
                    }
                }
            }
            catch (Exception)
            {
                /* SKIP */
            }
            finally
            {
                // Runs on every exit path, including the early returns and swallowed exceptions,
                // so the screen is never left blocked.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(true);
                changingIsMask = false;
            }
        }

        /// <summary>
        /// Loads the current notification settings and opens the notification email page with its
        /// flags preset from them.
        /// </summary>
        private async void NotificationEmail_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // The waiting sign and tab bar lock are applied before the IsEnabled check, and
                // finally undoes them even when the item was already busy.
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(false);
                this.AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled == true)
                {
                    (sender as ListItemMenu).IsEnabled = false;
                    // The result is used without a null or error check. An exception from the call
                    // or from reading its fields goes to the catch, and finally still clears the
                    // waiting sign.
                    var reqStatus = await PrinoMex.Current.Connection.GetMaskAndNoti();
                    var notificationPage = new NotificationEmailPage(reqStatus);
                    // Convert.ToBoolean turns each status field into the matching page flag. The
                    // result object is also passed to the page constructor.
                    notificationPage.IsAllowAll = Convert.ToBoolean(reqStatus.NotiAll);
                    notificationPage.Islogin = Convert.ToBoolean(reqStatus.NotiLogin);
                    notificationPage.IsFinancialTransaction = Convert.ToBoolean(reqStatus.NotiTransaction);
                    notificationPage.IsAppSetting = Convert.ToBoolean(reqStatus.NotiSetting);
                    await this.PushPageWithoutTabBar(notificationPage);
                    (sender as ListItemMenu).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                /* SKIP */
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }
        /// <summary>
        /// Opens the bill alert settings only when PrinoMex.Current.isCircuitBreaker returns true
        /// for "64" with alert set. Otherwise nothing but finally runs.
        /// </summary>
        private async void BillAlert_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (PrinoMex.Current.isCircuitBreaker("64", NavigationUtils.GetCurrentPage(), alert: true, _category: "MENU"))
                {
                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(false);
                    this.AnimateButtonTap(sender as ListItemMenu);
                    if ((sender as ListItemMenu).IsEnabled == true)
                    {
                        (sender as ListItemMenu).IsEnabled = false;
                        var isStatus = await PrinoMex.Current.Connection.GetGlobalStatus();
                        // On success the global status is handed to the bill alert page. On error
                        // the server message is shown and no page is opened.
                        if (!isStatus.IsError())
                        {
                            var notificationPage = new BillAlertSettingPage(isStatus);
                            await this.PushPageWithoutTabBar(notificationPage);
                        }
                        else
                        {
                            // The item is re-enabled after either outcome, once the alert or the
                            // pushed page has been awaited.
                            await NavigationUtils.GetPage(this).DisplayAlert("", isStatus.ErrorMessage, StringResources.button_ok);
                        }
                        (sender as ListItemMenu).IsEnabled = true;
                    }
                }
            }
            catch (Exception)
            {
                (sender as ListItemMenu).IsEnabled = true;
            }
            finally
            {
                // Runs even when the circuit-breaker check failed, so it can remove a waiting sign
                // that was never shown here.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }

        /// <summary>
        /// Pushes the transaction limit page with the tab bar locked during the push. There is no
        /// tap animation and no IsEnabled guard on the item.
        /// </summary>
        private async void TransactionLimit_OnClicked(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.SetMainTabBarEnabled(false);
                await NavigationUtils.PushPageWithoutTabBar(this, new TransactionLimitMain());
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }
        /// <summary>
        /// Sends the new biometric state to the server. The _isInitialRevoke flag stops Toggled
        /// events raised while the call runs, including those from resetting IsEnableBiometric,
        /// from sending a second request.
        /// </summary>
        protected async void IsEnableBiometric_OnToggled(object sender, ToggledEventArgs e)
        {

            if (_isInitialRevoke == false)
            {
                _isInitialRevoke = true;
                try
                {
                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(false);
                    var result = await PrinoMex.Current.Connection.UpdateStatusBiometric(e.Value);
                    if (!result.IsError())
                    {
                        // On success the switch takes the server's Result rather than the
                        // requested value, so the server decides the final state.
                        this.IsEnableBiometric = result.Result;
                        await NavigationUtils.GetPage(this).DisplayAlert("", UserProfileResources.Setting_menu_revokeBio_success_popup, StringResources.button_ok);
                    }
                    else if (result.IsError())
                    {
                        // Error code M0565 is handled like a result: the switch takes the server's
                        // Result and a dedicated error popup is shown instead of the server
                        // message.
                        if (result.ErrorCode == "M0565")
                        {
                            this.IsEnableBiometric = result.Result;
                            await NavigationUtils.GetPage(this).DisplayAlert("", UserProfileResources.Setting_menu_revokeBio_error_popup, StringResources.button_ok);
                        }
                        else
                        {
                            // Any other error reverts the switch. For example, a user turning
                            // biometrics off (e.Value false) sees the switch return to on.
                            this.IsEnableBiometric = !e.Value;
                            await NavigationUtils.GetPage(this).DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                        }
                    }
                    // Copies the final switch state to the global BiometricStatus, so the global
                    // value and the switch agree after every non-throwing path.
                    PrinoMex.Current.BiometricStatus = this.IsEnableBiometric;
                }
                catch (Exception)
                {
                    /* SKIP */
                }
                finally
                {
                    // The flag is cleared only after the call, alerts and state updates have
                    // finished, so later toggles are handled again.
                    _isInitialRevoke = false;
                    NavigationUtils.SetMainTabBarEnabled(true);
                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                }
            }
        }
    }
}
