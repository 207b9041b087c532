/*
 * Runs the PIN step of signing in on a new device, with ConfirmOTPNewPage calling back into it on
 * appearing, on going back, on PIN entry and on the action button. OnConfirmOTP binds the device
 * through LoginLogoutUtils.LogInNewDevice with the stored registerType. On success it records the
 * sign-in and runs the current new-device login callback's success hook. Unless a transaction was
 * already waiting, it then moves on to Touch ID setup or to that callback's next page. The action
 * button opens a forgot-PIN path that reuses the same registerType.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Login;
using BrasaRex.Views.Common;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    public class NewDeviceLoginPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Fixed at construction and passed to both the device sign-in and the forgot-PIN handler,
        /// so both work on the same registration type.
        /// </summary>
        private readonly RegisterType registerType;
        
        public NewDeviceLoginPinCallback(RegisterType registerType)
        {
            this.registerType =registerType;
        }
        
        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            LoginAnalyticHelper.PostPageNewDeviceVerifyPin();
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Going back takes this page out of the navigation stack directly instead of popping
            // it.
            page.Navigation.RemovePage(page);
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pin)
        {
            // The waiting sign stays up for the whole attempt. It is hidden, and the box cleared,
            // on every path: an empty PIN, a failed sign-in or a success. The method returns true
            // in all of them.
            page.UpdateWaitingSign(true);
            if (!string.IsNullOrEmpty(pin))
            {
                // A transaction waiting for the sign-in (the e-payment link) opens its own page once
                // the PIN has bound the device, as on a returning start; the sign-in clears it.
                bool transactionAfterLogin = PrinoMex.Current.TransactionUtilAfterLogin != null;
                if (await LoginLogoutUtils.LogInNewDevice(page, registerType, pin))
                {
                    PrinoMex.Current.EvdemexEvent("login", "Log in", "Success", "Login with AccNo/CID",
                        System.DateTime.Now);
                    
                    // evdemex
                    DependencyService.Get<IEvdemexService>().UserIdentify(SyrorelIdentity.Current.CustIdMd5);
                    
                    // The success hook runs even when a transaction is waiting; only the
                    // navigation below is skipped in that case.
                    await LoginHelper.CurrentNewDeviceLoginCallback.OnLoginSuccess();
                    if (!transactionAfterLogin)
                    {
                        await NavigateToNextPage(page, pin);
                    }
                }
            }
            page.ClearOTP();
            page.UpdateWaitingSign(false);
            return true;
        }

        private async Task<bool> NavigateToNextPage(ConfirmOTPNewPage page, string pin)
        {
            // With Touch ID enabled, the setup page gets the callback's Touch ID navigation
            // parameter. It uses that to continue after setup and posts analytics when the setup
            // page and its result page appear.
            if (LoginLogoutUtils.IsTouchIDEnabled())
            {
                var param = new LoginTouchSetupParam
                {
                    NextTouchIdPageParam = LoginHelper.CurrentNewDeviceLoginCallback.GetTouchIdNavigationParam()
                };
                param.PageAppearing += (sender, e) =>
                {
                    LoginAnalyticHelper.PostPageNewDeviceEnableTouchId();
                };
                param.ResultPageAppearing += (sender, e) => LoginAnalyticHelper.PostPageNewDeviceTouchIdSuccess();
                var loginTouchSetupPage =
                    NavigationUtils
                        .InitializePage<LoginTouchSetupPage, LoginTouchSetupViewModel>(param);
                await page.SafePushAndRemoveNavigationStack(loginTouchSetupPage,1);
            }
            else
            {
                // Without Touch ID, the choice of the next page is left entirely to the current
                // new-device login callback.
                await LoginHelper.CurrentNewDeviceLoginCallback.GoToNextPage(page);
            }
            // Always true, and OnConfirmOTP awaits this call without reading the result.
            return true;
        }

        /// <summary>
        /// The override returns void, so the forgot-PIN dialog is started from an async void method
        /// and the page does not wait on it.
        /// </summary>
        public override async void OnActionClick(ConfirmOTPNewPage page)
        {
            await HandleForgotPinClick(page);
        }

        private async Task HandleForgotPinClick(Page page)
        {
            // The forgot-PIN handling runs only when the alert returns true, which is the OK
            // choice. Cancel leaves the user on the PIN page.
            if (await page.SafeDisplayAlert(LoginResources.forgot_pin,
                LoginResources.please_set_up_new_pin,
                LoginResources.ok,
                StringResources.button_Cancel))
            {
                await LoginHelper.HandleForgotPinOrPinLocked(page, registerType, true);
            }
        }
    }
}
