/*
 * Runs the returning-user PIN screen. Entering a PIN logs in. If a revalidation flag is set, the
 * same PIN login also re-registers biometric login. On the first appearance, a biometric prompt
 * may be offered instead. When that prompt succeeds, the caller's cancellation source is cancelled
 * and the user is logged in by signature. The remaining hooks handle the iOS status bar, back
 * navigation and forgot-PIN navigation. CheckFlagPopup loads light-sensor settings into static
 * values while the stored sensor level is still zero.
 */
using BrasaRex.AppVersions;
using BrasaRex.AppVersions.Permissions;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utilities;
using BrasaRex.ViewModels.Login;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    public partial class LoginReturningPage : ContentPage
    {
        /// <summary>
        /// Supplies the hooks that ConfirmOTPNewPage calls. The fields below are per-instance
        /// state, so their guards last only as long as this callback object.
        /// </summary>
        public class LoginPINPageCallback : ConfirmOTPCallbackNew
        {
            private LoginReturningPage _page;
            /// <summary>
            /// Provided by the caller and cancelled once a biometric prompt succeeds, just before
            /// the signature login starts.
            /// </summary>
            private CancellationTokenSource _cancelSource;
            private bool goingToForgotPin = false;
            /// <summary>
            /// Set on the first OnAppearing pass where biometrics are usable, so the prompt or the
            /// revalidation flag is not repeated when the page reappears.
            /// </summary>
            private bool touchLoginShown;

            public LoginPINPageCallback(LoginReturningPage page, CancellationTokenSource cancelSource)
            {
                this._page = page;
                this._cancelSource = cancelSource;
            }

            public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
            {
                // Nothing below assigns result, so the method returns false on every path; the
                // login outcome is held in success and only drives the analytics.
                bool result = false;
                page.UpdateWaitingSign(true);
                try
                {
                    bool success;
                    // This branch runs when biometrics are usable and HandleTouchIDLogin raised
                    // the revalidation flag. Stale biometric data is cleared, a fresh signature is
                    // created, and it is sent as PersonalAuth with IsUpdatePersonalAuth alongside
                    // the PIN.
                    if (IsTouchIDEnabled() && DependencyService.Get<ITouchIDService>().HasFlagRevalidateTouchID())
                    {
                        TouchIDService.ClearLoginDataBeforeRevalidateTouchID();
                        var signature = await TouchIDService.SetupUserLogin();
                        success = await LoginLogoutUtils.LogInSignature(new LoginParam
                        {
                            CurrentPage = page,
                            CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                            IsUpdatePersonalAuth = true,
                            PersonalAuth = signature,
                            Password = otpPassword,
                            LoginBy = LoginBy.Button,
                            LoginType = LoginType.PIN,
                            LoginForm = "Returning-PIN",
                            UseWaitingSign = false,
                            IsRemovePageAfterLogin = true
                        });
                        // Success lowers the flag and keeps IsTouchID on. Failure clears the
                        // half-registered data again so the next PIN attempt starts from a clean
                        // setup.
                        if (success)
                        {
                            DependencyService.Get<ITouchIDService>().SetFlagRevalidateTouchID(false);
                            PrinoMex.Current.IsTouchID = true;
                        }
                        else
                        {
                            TouchIDService.ClearLoginDataBeforeRevalidateTouchID();
                        }

                    }
                    else
                    {
                        success = await LoginLogoutUtils.LogIn(new LoginParam
                        {
                            CurrentPage = page,
                            CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                            Password = otpPassword,
                            LoginBy = LoginBy.Button,
                            LoginType = LoginType.PIN,
                            LoginForm = "Returning-PIN",
                            UseWaitingSign = false,
                            IsRemovePageAfterLogin = true
                        });
                    }


                    if (success)
                    {
                        PrinoMex.Current.EvdemexEvent("login", "Log in", "Success", "Login with PIN", DateTime.Now);
                        DependencyService.Get<IEvdemexService>().UserIdentify(SyrorelIdentity.Current.CustIdMd5);
                        PrinoMex.Current.SendAnalyticsEvent("syrorel_login_via_pin", "complete", "Login via PIN Complete");
                    }
                }
                catch (Exception ex)
                {

                    // The dialog is queued on the main thread and the exception is not rethrown,
                    // so control still reaches the cleanup below.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ErrorUtils.ShowErrorDialog(page, ex);
                    });

                }
                // Runs after success, failure and exceptions alike: the typed PIN is cleared and
                // the waiting sign removed.
                page.ClearOTP();
                page.UpdateWaitingSign(false);
                return result;
            }
            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
            {
                base.OnLoadPage(page, otpBox, NavBack);
                try
                {
                    // If the resource key is missing or is not a Color, the cast or lookup throws,
                    // the empty catch swallows it, and the page keeps its default look.
                    page.BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
                    NavBack.Text = "";
                }
                catch
                {

                }
            }
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // Clears the pending menu target after popping, so a later login does not open a
                // menu chosen before the user backed out.
                MessagingCenter.Send<object>(this, "change-pin-back2");
                page.Navigation.PopAsync();
                PrinoMex.Current.GoToMenuAfterLogin = null;
            }
            public override void OnAppearing(ConfirmOTPNewPage page)
            {
                base.OnAppearing(page);
                PrinoMex.Current.IsLoginToOverviewPage = false;

                // The status bar is hidden only on iOS while this page is visible; OnDisappearing
                // shows it again.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
                }

                HandleTouchIDLogin(page);

            }

            /// <summary>
            /// Without a dynamic token, a signature login is not attempted; the revalidation flag
            /// is set instead, so the next PIN login re-enrolls biometrics. touchLoginShown is set
            /// whichever branch ran.
            /// </summary>
            private void HandleTouchIDLogin(ConfirmOTPNewPage page)
            {
                if (!IsTouchIDEnabled())
                {
                    return;
                }
                if (!touchLoginShown)
                {
                    if (String.IsNullOrWhiteSpace(SyrorelIdentity.Current.DynamicToken))
                    {
                        DependencyService.Get<ITouchIDService>().SetFlagRevalidateTouchID(true);
                    }
                    else
                    {

                        // The prompt is posted to the UI thread so OnAppearing returns at once.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                            // A change in the enrolled biometrics also forces revalidation through
                            // the PIN path rather than prompting.
                            if (TouchIDService.IsEnrolledTouchIDChanged())
                            {
                                DependencyService.Get<ITouchIDService>().SetFlagRevalidateTouchID(true);
                            }
                            else
                            {
                                var touchEntity = await TouchIDService.AuthenticateTouchID();
                                if (touchEntity.IsSuccess)
                                {
                                    // The full-screen waiting sign is shown before the login and
                                    // removed afterwards, whether or not login succeeds. The catch
                                    // below removes it too when an exception is thrown.
                                    FullWaitingSign.ShowWaitingSign(page);
                                    _cancelSource.Cancel();
                                    if (await LoginLogoutUtils.LogInSignature(new LoginParam
                                    {
                                        CurrentPage = page,
                                        CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                                        Signature = touchEntity.Signature,
                                        SignatureData = touchEntity.SignatureData,
                                        LoginBy = LoginBy.FingerPrint,
                                        LoginType = LoginType.BIO,
                                        LoginForm = "Returning-Touch",
                                        UseWaitingSign = false,
                                        IsRemovePageAfterLogin = true
                                    }))
                                    {
                                        PrinoMex.Current.EvdemexEvent("login.touch_id", "Log in", "Success", "Login with TouchID", DateTime.Now);
                                        DependencyService.Get<IEvdemexService>().UserIdentify(SyrorelIdentity.Current.CustIdMd5);
                                        PrinoMex.Current.SendAnalyticsEvent("syrorel_login_via_touchID", "complete", "Login via TouchID Complete");
                                    }
                                    FullWaitingSign.RemoveWaitingSign(page);
                                }
                            }
                            }
                            catch (Exception ex)
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                ErrorUtils.ShowErrorDialog(page, ex);
                            }
                        });
                    }

                    touchLoginShown = true;
                }

            }

            /// <summary>
            /// All four must hold: the app-level IsTouchID setting, the device service reporting
            /// biometrics enabled, a non-blank biometry type, and a username stored for biometric
            /// login.
            /// </summary>
            private bool IsTouchIDEnabled()
            {
                return PrinoMex.Current.IsTouchID
                    && DependencyService.Get<ITouchIDService>().IsTouchIDEnabled()
                    && !String.IsNullOrWhiteSpace(DependencyService.Get<ITouchIDService>().GetBiometryType())
                    && TouchIDService.HasUsernameLoginWithTouchID();
            }

            public override void OnDisappearing(ConfirmOTPNewPage page)
            {
                base.OnDisappearing(page);
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IStatusBarService>().SetStatusBarHidden(false);
                }
            }
            public async override void OnActionClick(ConfirmOTPNewPage page)
            {
                // Ignores taps while a push is in progress, so repeated taps do not stack several
                // ForgotPin pages. The flag resets once the await completes.
                if (!goingToForgotPin)
                {
                    goingToForgotPin = true;

                    LoginAnalyticHelper.PostEventForgotPinClicked();

                    await page.PushAndRemoveNavigationStack(NavigationUtils.InitializePage<ForgotPinPage, ForgotPinViewModel>(null));
                    goingToForgotPin = false;
                }
            }
        }

        /// <summary>
        /// Fetches the "UNIVQR" config list only while LightSensorValue is 0. Auto_TurnLight must
        /// parse as an int, and AutoTurnOn is true only for 1: "1" gives true, "2" or "abc" gives
        /// false. Level_Lux parses as a float, otherwise 0. For example, "150.5" stores 150.5 and
        /// later calls skip the fetch. A missing or unparsable Level_Lux leaves 0, so the next call
        /// fetches again.
        /// </summary>
        internal async Task CheckFlagPopup()
        {
            try
            {
                if (PrinoMex.LightSensorValue == 0f)
                {
                    // ConfigureAwait(false) lets the rest run off the UI thread; only static
                    // values are written after it.
                    var response = await PrinoMex.Current.Connection.ListConfigByConfigName("UNIVQR").ConfigureAwait(false);
                    if (response != null)
                    {
                        // An empty or null Configs list leaves both static values unchanged.
                        if (response.Configs?.Count > 0)
                        {
                            PrinoMex.AutoTurnOn = int.TryParse(response?.Configs.Find(c => string.Equals(c.ConfigName, "Auto_TurnLight", StringComparison.OrdinalIgnoreCase))?.ConfigValue, out int autoTurnOn) ? autoTurnOn == 1 : false;
                            PrinoMex.LightSensorValue = float.TryParse(response?.Configs?.Find(c => string.Equals(c.ConfigName, "Level_Lux", StringComparison.OrdinalIgnoreCase))?.ConfigValue, out float sensorValue) ? sensorValue : 0;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
