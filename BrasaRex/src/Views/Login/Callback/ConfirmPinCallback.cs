/*
 * Handles the second PIN entry of a PIN-setting flow. The entry must match page.FirstPin; the PIN
 * is then reset on the server, the returned identity is stored on the device, and the user is
 * logged in automatically. The setPinFlow given at construction only chooses which analytics
 * events are sent (forgot-PIN or activate-user) for page views and failures, and any other flow
 * sends none. After a successful login the user goes either to Touch ID setup or to the next page
 * chosen by LoginHelper.CurrentNewDeviceLoginCallback. Failures lead to an unsuccess page, an
 * error dialog, a pop of this page, or back to the login page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Login;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Contracts;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    public class ConfirmPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Title Page เมื่อการทำงานไม่สำเร็จ
        /// </summary>
        private readonly string unsuccessPageTitle;

        /// <summary>
        /// ลำดับขึ้นตอนการเปลี่ยน PIN ใหม่
        /// </summary>
        private readonly SetPinCallback.SetPinFlow setPinFlow;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfirmPinCallback(string unsuccessPageTitle, SetPinCallback.SetPinFlow setPinFlow)
        {
            // The same title is used for every unsuccess page opened from ResetPin.
            this.unsuccessPageTitle = unsuccessPageTitle;
            this.setPinFlow = setPinFlow;
        }

        /// <summary>
        /// Interface Method : เมื่อหน้าการทำงาน Appear ขึ้นมา
        /// </summary>
        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            // Only forgot-PIN and activate-user flows post a page-view event; any other flow posts
            // nothing.
            if (LoginHelper.IsFogotPinFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageForgotPinConfirmPin();
            }
            else if (LoginHelper.IsActivateUserFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageActivateUserConfirmPin();
            }
        }

        /// <summary>
        /// Interface Method : เมื่อกดปุ่ม Back จาก Resource
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Back pops this page, which leaves the first PIN entry as the previous page.
            page.PopPage();
        }

        /// <summary>
        /// Interface Method : เมื่อกดยืนยัน PIN
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string secondPin)
        {
            // The waiting sign stays on across the whole server exchange in ResetPin and is turned
            // off below on both branches.
            page.UpdateWaitingSign(true);

            var isPinVailid = true;
            // Compares with the PIN typed on the previous step; for example, a first entry of
            // "123456" and a second of "123457" take the else branch, and the user must re-enter
            // the confirmation.
            if (secondPin == page.FirstPin)
            {
                await ResetPin(page);
            }
            else
            {
                // On a mismatch no server call is made; the method returns false after the alert
                // and the cleared entry.
                isPinVailid = false;
                await page.SafeDisplayAlert("", RegisterResources.Error_Confirm_PIN_new, RegisterResources.OK);
                page.ClearOTP();
            }

            page.UpdateWaitingSign(false);

            // True only means the two entries matched; ResetPin may still have failed and shown
            // its own error.
            return isPinVailid;
        }

        /// <summary>
        /// Sends the new PIN to the server and, depending on the response, finishes device setup
        /// and login or shows the failure. It returns no value, so OnConfirmOTP learns nothing of
        /// its outcome.
        /// </summary>
        private async Task ResetPin(ConfirmOTPNewPage page)
        {
            // The first entry is sent; at this point it equals secondPin.
            RegisterResultEntity result = await PrinoMex.Current.Connection.ResetPin(page.FirstPin);
            // A null response ends with an error dialog and a cleared entry, without any fail
            // event.
            if (result == null)
            {
                await page.SafeShowErrorDialog(result);
                page.ClearOTP();
                return;
            }

            // Result true means the reset succeeded, and all four identity values are then needed
            // to set up the user on this device.
            if (result.Result)
            {
                var guId = result.Guid;
                var token = result.Token;
                var custId = result.CustID;
                var custMd5 = result.CustMD5;
                // If any of the four values is missing or blank, the flow stops at the unsuccess
                // page with the add-new-device message and a matching fail event.
                if (guId.IsNullOrWhiteSpace() || token.IsNullOrWhiteSpace() || custId.IsNullOrWhiteSpace() || custMd5.IsNullOrWhiteSpace())
                {
                    PostEventFail(StringResources.add_new_device_unsuccess);
                    await page.GoToUnsuccessPage(unsuccessPageTitle, StringResources.add_new_device_unsuccess);
                    return;
                }

                (bool isSetUserSuccess, string setUserFailMessage) = await TransactionUtil.SetUserOnDevice(custId, custMd5, guId, token).ConfigureAwait(false);
                // SetUserOnDevice was awaited with ConfigureAwait(false), so from here the code
                // may run off the UI thread; this is why the return to the login page is posted to
                // the main thread.
                if (!isSetUserSuccess)
                {
                    PostEventFail(setUserFailMessage);
                    Device.BeginInvokeOnMainThread(async () => await LoginLogoutUtils.BackToLoginPage());
                    return;
                }

                // Logs in with the PIN that was just set, without user action. IsNextPage and
                // UseWaitingSign are false because this callback does its own navigation and
                // already shows a waiting sign.
                var isLoginSuccess = await LoginLogoutUtils.LogIn(new LoginParam
                {
                    CurrentPage = page,
                    CustIdMd5 = custMd5,
                    Password = page.FirstPin,
                    LoginBy = LoginBy.Automatic,
                    LoginType = LoginType.PIN,
                    LoginForm = LoginHelper.CurrentNewDeviceLoginCallback.LoginFrom,
                    IsNextPage = false,
                    UseWaitingSign = false
                });
                if (isLoginSuccess)
                {
                    // The new-device callback is told of the success before CustomerID is stored
                    // on the connection.
                    await LoginHelper.CurrentNewDeviceLoginCallback.OnLoginSuccess();
                    PrinoMex.Current.Connection.CustomerID = custId;
                    // With Touch ID enabled, the Touch ID setup page comes first and receives the
                    // navigation param that the new-device callback would otherwise use.
                    if (LoginLogoutUtils.IsTouchIDEnabled())
                    {
                        var param = new LoginTouchSetupParam
                        {
                            NextTouchIdPageParam = LoginHelper.CurrentNewDeviceLoginCallback.GetTouchIdNavigationParam()
                        };

                        // These handlers post flow-specific analytics when the setup page and its
                        // result page appear.
                        param.PageAppearing += (sender, e) => { PostPageEnableTouchId(); };
                        param.ResultPageAppearing += (sender, e) => { PostPageTouchIdSuccess(); };

                        var nextPage = NavigationUtils.InitializePage<LoginTouchSetupPage, LoginTouchSetupViewModel>(param);
                        // Pushes the setup page and removes one page beneath it from the stack.
                        await page.SafePushAndRemoveNavigationStack(nextPage, 1);
                    }
                    else
                    {
                        await LoginHelper.CurrentNewDeviceLoginCallback.GoToNextPage(page);
                    }
                }
                else
                {
                    // If the automatic login fails, the user is sent back to the login page on the
                    // main thread.
                    Device.BeginInvokeOnMainThread(async () => await LoginLogoutUtils.BackToLoginPage());
                }
            }
            else if (result.ErrorCode == "M0300")
            {
                await page.SafeDisplayAlert("", result.ErrorMessage, RegisterResources.OK);
                await page.SafePopPage();
            }
            else
            {
                // Ensures a non-empty message for both the unsuccess page and the dialog below.
                if (result.ErrorMessage.IsNullOrWhiteSpace())
                {
                    result.ErrorMessage = StringResources.error_message_unexpected;
                }

                // The server's IsUnsuccessPage flag decides whether the failure ends the flow on a
                // full page with a fail event or only needs a dialog.
                if (result.IsUnsuccessPage == true)
                {
                    PostEventFail(result);
                    await page.GoToUnsuccessPage(unsuccessPageTitle, result.ErrorMessage);
                }
                else
                {
                    await page.SafeShowErrorDialog(result);
                }
            }
        }

        /// <summary>
        /// Builds the event value from the response entity and posts it through the string
        /// overload.
        /// </summary>
        private void PostEventFail(BaseEntity baseEntity)
        {
            PostEventFail(baseEntity.GetFailEventValue());
        }

        /// <summary>
        /// Posts the fail event that matches setPinFlow; other flows post nothing.
        /// </summary>
        private void PostEventFail(string errorMessage)
        {
            if (LoginHelper.IsFogotPinFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostEventForgetPinFail(errorMessage);
            }
            else if (LoginHelper.IsActivateUserFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostEventActivateUserFail(errorMessage);
            }
        }

        /// <summary>
        /// Runs when the Touch ID setup page appears.
        /// </summary>
        private void PostPageEnableTouchId()
        {
            if (LoginHelper.IsFogotPinFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageForgotPinEnableTouchId();
            }
            else if (LoginHelper.IsActivateUserFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageActivateUserEnableTouchId();
            }
        }

        /// <summary>
        /// Runs when the Touch ID result page appears.
        /// </summary>
        private void PostPageTouchIdSuccess()
        {
            if (LoginHelper.IsFogotPinFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageForgotPinTouchIdSuccess();
            }
            else if (LoginHelper.IsActivateUserFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageActivateUserTouchIdSuccess();
            }
        }
    }
}
