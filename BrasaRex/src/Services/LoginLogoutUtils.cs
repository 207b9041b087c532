/*
 * Drives sign-in and sign-out for the app. It authenticates through the shared connection on
 * `PrinoMex.Current`. After a successful login it loads greeting image, profile, mask/notification
 * status and terms version in parallel, stores them on shared app state, and picks the page to
 * show next. That page comes from `SetNextPageWithPushNotiInfo`, which completes a
 * `TaskCompletionSource` from main-thread callbacks; a privacy-notice or reconsent page may then
 * replace it. Login failures are routed by error code to dialogs, PIN-unlock, identity
 * verification, or a device reset plus `BackToLoginPage`. The new-device path and `LoginFailed`
 * both rely on `LoginHelper.CurrentNewDeviceLoginCallback` having been set first.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.MakeAPay;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.AccountInfo;
using BrasaRex.Views.BillAlert;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DVP;
using BrasaRex.Views.Login;
using BrasaRex.Views.Login.Callback;
using BrasaRex.Views.MakeAPay;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDID.DStatement;
using BrasaRex.Views.NDID.IDP;
using BrasaRex.Views.Notification;
using BrasaRex.Views.Overview;
using BrasaRex.Views.PDPA;
using BrasaRex.Views.Register;
using BrasaRex.Views.Register.Step2;
using BrasaRex.Views.RTP;
using BrasaRex.Views.Scan;
using BrasaRex.Views.TravelCard.Activation;
using BrasaRex.Views.TravelCard.CardActive;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransferSwift;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BrasaRex.Views.Login.LoginHelper;

namespace BrasaRex.Services
{
    /// <summary>
    /// All methods are static and share state only through `PrinoMex.Current`,
    /// `PushNotificationInfo.Current` and the static callback from `LoginHelper`, so creating an
    /// instance adds nothing.
    /// </summary>
    public class LoginLogoutUtils
    {
        /// <summary>
        /// Static, process-wide login flow value that can be read or replaced from anywhere; it
        /// keeps its value for the life of the app unless reassigned.
        /// </summary>
        public static LoginFlow CurrentLoginFlow { get; set; }

        public LoginLogoutUtils()
        {


        }
        /// <summary>
        /// Replaces the whole navigation stack with a fresh login page. It pushes the new page
        /// first, then removes every page that was there before, so the login page ends up as the
        /// only page. Any exception is shown as an error dialog instead of reaching the caller.
        /// </summary>
        public static async Task BackToLoginPage()
        {
            try
            {
                // Closing popups sits in its own try so a failure there cannot stop the return to
                // the login page.
                try
                {
                    /// close all popup page and raise even of page appearing or disappearing
                    if (PopupNavigation.Instance.PopupStack.Any())
                    {
                        await PopupNavigation.Instance.PopAllAsync(false);
                    }
                }
                catch (Exception)
                {
                }

                // Resets shared state before login shows again. Clearing the pending push
                // notification means the next login will not route to a stale target in
                // `SetNextPageWithPushNotiInfo`, which only acts when
                // `PushNotificationInfo.Current` is non-null.
                PrinoMex.Current.ShownJailBreak = true;
                PushNotificationInfo.Current = null;
                // Assumes the app's main page is a `NavigationPage`. If it is not,
                // `mainNavigation` is null, the next line throws, and the outer catch shows the
                // error dialog.
                var mainNavigation = App.Current.MainPage as NavigationPage;
                // The stack is copied into a list because the stack itself changes later (a push,
                // then removals). Removing pages while enumerating the live stack would invalidate
                // the enumeration.
                var pages = new List<Page>();
                // The former top page is captured before the push so its modal stack can still be
                // reached after the new login page is on top.
                var currentPage = mainNavigation.Navigation.NavigationStack.LastOrDefault();

                foreach (var page in mainNavigation.Navigation.NavigationStack)
                {
                    pages.Add(page);
                }

                Page nextPage;
                // `IsReturning()` chooses between the returning-user login page and the full login
                // page.
                if (PrinoMex.Current.IsReturning())
                {
                    nextPage = new LoginReturningPage();
                }
                else
                {
                    nextPage = new LoginPage();
                }

                // Caches are cleared before the login page is pushed, so anything the page loads
                // starts from empty caches rather than the previous session's data.
                ObjectCacheContext.ClearAll();
                MutualFundUtils.ClearCache();

                // Pushing before removing keeps the stack non-empty throughout and puts the new
                // page above every page in the snapshot.
                await mainNavigation.Navigation.PushAsync(nextPage);

                // Unwinds any modal opened from the former top page.
                await PopModalPage(currentPage);

                // Removes only the snapshot pages. The new login page is not in the list, so it
                // survives as the sole page.
                foreach (var page in pages)
                {
                    mainNavigation.Navigation.RemovePage(page);
                }

                // Pops modals still held on the main navigation, each unwound the same way as in
                // `PopModalPage`.
                foreach (var page in mainNavigation.Navigation.ModalStack)
                {
                    await PopModalPage(page);
                }

                // Debug builds log the resulting stack so the reset can be checked.
                if (PrinoMex.Current.IsDebugMode)
                {
                    NavigationUtils.DumpMainNavigationStack();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported on whatever page is current at this point, which may already
                // be the new login page.
                await ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), ex);
            }
        }

        /// <summary>
        /// Unwinds the first modal on the given page's navigation. It pops every page of that
        /// modal's inner navigation stack and then closes the modal itself, without animation. Any
        /// exception is swallowed, including the null reference raised when the first modal is not
        /// a `NavigationPage`. In that case the modal is simply left open.
        /// </summary>
        private static async Task PopModalPage(Page currentPage)
        {
            try
            {
                if (currentPage.Navigation.ModalStack.Count > 0)
                {
                    // Only index 0, the bottom-most modal, is handled; deeper modals are reached
                    // by the caller's loop over `ModalStack`.
                    var modalNavigation = currentPage.Navigation.ModalStack[0] as NavigationPage;
                    var pages = new List<Page>();
                    // The inner stack is copied first because each `PopAsync` below removes from
                    // it.
                    foreach (var page in modalNavigation.Navigation.NavigationStack)
                    {
                        pages.Add(page);
                    }

                    foreach (var page in pages)
                    {
                        // Each pop goes through the page's own `Navigation` with animation off, so
                        // unwinding is not visible.
                        await page.Navigation.PopAsync(false);
                    }

                    // The modal is closed only after its inner pages are popped.
                    await currentPage.Navigation.PopModalAsync(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PIN/password login. It shows the waiting sign if asked and authenticates with
        /// `AuthenUserNew`. On error it dispatches by code in `HandleLoginError`; on success it
        /// runs `ContinueLoginProcess`. Returns true only when the follow-up profile step succeeds,
        /// so an authenticated session with a bad profile still yields false.
        /// </summary>
        public static async Task<bool> LogIn(LoginParam param)
        {
            if (param.UseWaitingSign)
            {
                FullWaitingSign.ShowWaitingSign(param.CurrentPage);
            }

            // `ConfigureAwait(false)` lets everything after this line, including removal of the
            // waiting sign, run off the UI thread. Handlers that touch pages marshal back through
            // `BeginInvokeOnMainThread`.
            var loginResponse = await PrinoMex.Current.Connection.AuthenUserNew(param).ConfigureAwait(false);

            bool loginSuccess = false;

            // On error, `loginSuccess` stays false whatever the handler does.
            if (loginResponse.IsError())
            {
                await HandleLoginError(loginResponse, param);
            }
            else
            {
                // Navigation itself is queued inside `ContinueLoginProcess`, so true here means
                // the profile was valid, not that the next page is already shown.
                loginSuccess = await ContinueLoginProcess(param);
            }

            // The waiting sign is removed on both the error and success paths. An exception thrown
            // by the calls above would skip this removal.
            if (param.UseWaitingSign)
            {
                FullWaitingSign.RemoveWaitingSign(param.CurrentPage);
            }

            return loginSuccess;
        }

        /// <summary>
        /// Same sequence as `LogIn`, but authenticates with `AuthenUserSignature`; error routing,
        /// follow-up and return value are identical.
        /// </summary>
        public static async Task<bool> LogInSignature(LoginParam param)
        {
            if (param.UseWaitingSign)
            {
                FullWaitingSign.ShowWaitingSign(param.CurrentPage);
            }

            // As in `LogIn`, the code after this runs without returning to the caller's
            // synchronization context.
            var loginResponse = await PrinoMex.Current.Connection.AuthenUserSignature(param).ConfigureAwait(false);

            bool loginSuccess = false;

            if (loginResponse.IsError())
            {
                await HandleLoginError(loginResponse, param);
            }
            else
            {
                loginSuccess = await ContinueLoginProcess(param);
            }

            if (param.UseWaitingSign)
            {
                FullWaitingSign.RemoveWaitingSign(param.CurrentPage);
            }
            return loginSuccess;
        }

        /// <summary>
        /// Login on a device not yet bound to the user. The PIN is checked first. A positive result
        /// returns customer and device identifiers, which are stored with `SetUserOnDevice`; only
        /// then does a normal `AuthenUserNew` login run. Errors after the PIN check go through
        /// `LoginFailed`, which clears the device user and notifies
        /// `CurrentNewDeviceLoginCallback`. Returns true only when `ContinueLoginProcess` succeeds.
        /// </summary>
        public static async Task<bool> LogInNewDevice(ContentPage page, RegisterType registerType, string pin)
        {
            bool isLoginSuccess = false;
            // No `ConfigureAwait` here, so the branches below resume on the caller's context
            // before any dialog is shown.
            var checkPinResult = await PrinoMex.Current.Connection.CheckPinNewDevice(pin);

            // Error codes "M0003" and "M0115" are the same pair that `HandleLoginError` sends to
            // the locked-user path. Here they show the PIN-locked alert and open the forgot/locked
            // PIN flow for the given `registerType`.
            if (checkPinResult == null || checkPinResult.IsError())
            {
                if (checkPinResult == null)
                {
                    LoginAnalyticHelper.PostEventNewDeviceLoginFail(checkPinResult.GetFailEventValue());
                    await page.SafeShowErrorDialog(checkPinResult);
                }
                else if (checkPinResult.ErrorCode == "M0003" ||
                    checkPinResult.ErrorCode == "M0115")
                {
                    await page.SafeDisplayAlert(LoginResources.pin_locked, LoginResources.please_unlock_pin, LoginResources.ok);
                    await LoginHelper.HandleForgotPinOrPinLocked(page, registerType, true, false, null);
                }
                else
                {
                    LoginAnalyticHelper.PostEventNewDeviceLoginFail(checkPinResult.GetFailEventValue());
                    await page.SafeShowErrorDialog(checkPinResult);
                }
            }
            else if (checkPinResult.Result)
            {
                // All four identifiers are required. The guard below turns any blank one into a
                // failed login before anything is written to the device.
                var deviceId = checkPinResult.Guid;
                var deviceToken = checkPinResult.Token;
                var custId = checkPinResult.CustID;
                var custIdMd5 = checkPinResult.CustMD5;

                // Example: a result with `Token` set to whitespace fails here. `LoginFailed` then
                // clears the device user and calls the callback's `OnLoginError`, and the method
                // returns false.
                if (custId.IsNullOrWhiteSpace() ||
                    custIdMd5.IsNullOrWhiteSpace() ||
                    deviceId.IsNullOrWhiteSpace() ||
                    deviceToken.IsNullOrWhiteSpace())
                {
                    await LoginFailed(StringResources.add_new_device_unsuccess);
                    return isLoginSuccess;
                }

                // Binds the user to this device. The `LoginParam` below reads `CustIdMd5` back
                // from `SyrorelIdentity`, so this step must succeed first.
                var clearResult = await TransactionUtil.SetUserOnDevice(custId, custIdMd5, deviceId, deviceToken).ConfigureAwait(false);
                if (!clearResult.isSuccess)
                {
                    // The error message returned by `SetUserOnDevice` is passed to `LoginFailed`
                    // for logging and analytics.
                    await LoginFailed(clearResult.errorMessage);
                    return isLoginSuccess;
                }

                // CustIdMd5 is read from SyrorelIdentity after SetUserOnDevice has run. LoginFrom
                // comes from CurrentNewDeviceLoginCallback, so that callback must already be set.
                var param = new LoginParam
                {
                    CurrentPage = page,
                    CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                    Password = pin,
                    LoginBy = LoginBy.Automatic,
                    LoginType = LoginType.PIN,
                    LoginForm = LoginHelper.CurrentNewDeviceLoginCallback.LoginFrom,
                    IsNextPage = false,
                    UseWaitingSign = false
                };

                // Unlike `LogIn`, errors here skip `HandleLoginError`. Every failure is logged
                // through `LoginFailed` and then shown as a dialog.
                var loginResult = await PrinoMex.Current.Connection.AuthenUserNew(param).ConfigureAwait(false);
                // A null response is logged with the fixed text "No response" instead of an error
                // message.
                if (loginResult == null || (loginResult != null && loginResult.IsError()))
                {
                    await LoginFailed(loginResult == null ? "No response" : loginResult.ErrorMessage);
                    await page.SafeShowErrorDialog(loginResult);
                }
                else
                {
                    // Passing false stops a profile error from resetting to the login page,
                    // because `LoginFailed` below already handles the new-device failure through
                    // the callback.
                    isLoginSuccess = await ContinueLoginProcess(param, false);
                    if (!isLoginSuccess)
                    {
                        await LoginFailed("Get profile account error");
                    }
                }
            }
            else
            {
                // Reached when the PIN check has no error but `Result` is false; this is treated
                // as an unexpected response.
                await ErrorUtils.PopupUnexcpectedError(page, checkPinResult);
            }

            return isLoginSuccess;
        }

        /// <summary>
        /// Verifies a temporary password for an account number. On error it logs a "login.failed"
        /// event, posts analytics, shows the error and returns false. On success it pushes
        /// `PassbookDetailsPage` and returns true; no session follow-up (`ContinueLoginProcess`)
        /// runs on this path.
        /// </summary>
        public static async Task<bool> LogInTempPwd(ContentPage currentPage, string accountNo, string password)
        {
            var verifyResult = await PrinoMex.Current.Connection.VerifyTempPassword(accountNo, password).ConfigureAwait(false);
            if (verifyResult.IsError())
            {
                PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", verifyResult.ErrorMessage, DateTime.Now);
                RegisterAnalyticHelper.PostEventVerifyTempPasswordFail(verifyResult);
                await currentPage.SafeShowErrorDialog(verifyResult);
                return false;
            }

            // Success is returned after the push is requested, whether or not `SafePushAsync`
            // managed to show the page.
            await currentPage.SafePushAsync(new PassbookDetailsPage());
            return true;
        }

        /// <summary>
        /// Asks the platform `ITouchIDService` registered with `DependencyService`; the result
        /// mirrors that service's answer.
        /// </summary>
        public static bool IsTouchIDEnabled()
        {
            var iTouchID = false;
            if (DependencyService.Get<ITouchIDService>().IsTouchIDEnabled())
            {
                iTouchID = true;
            }

            return iTouchID;
        }

        /// <summary>
        /// ใช้โดย FB Pay หน้า Login
        /// </summary>
        public static async Task<bool> LoginFacebook(string custIdMd5, string password, LoginBy loginby, LoginType loginType, string loginForm, bool isNextPage = true, bool useWaitingSign = true, Page forceNextPage = null)
        {
            // Facebook-pay login. It resets the unread badge count, authenticates, and on error
            // logs the failure and shows the Facebook-pay unsuccess page. After a successful
            // authentication it reads the profile only to copy the OTP mobile number into the
            // Facebook-pay transaction entity. No overview navigation or other session data is set
            // up.
            PrinoMex.Current.CacheUnreadNotiMessage = 0;

            LoginParam param = new LoginParam { CustIdMd5 = custIdMd5, Password = password, LoginForm = loginForm, LoginBy = loginby, LoginType = loginType };

            // Without `ConfigureAwait(false)`, this continuation returns to the caller's context,
            // which the unsuccess-page calls below rely on.
            var result = await PrinoMex.Current.Connection.AuthenUserNew(param);

            if (result.IsError())
            {
                PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", result.ErrorMessage, DateTime.Now);

                await ErrorUtils.FBShowUnsuccessPage("failure", result.ErrorMessage, null, null, null, true);

                return false;
            }

            // A profile error shows the unsuccess page but the method still returns true, because
            // authentication itself has already succeeded.
            var custInfo = await PrinoMex.Current.Connection.GetProfileAccount();
            if (custInfo.IsError())
            {
                await ErrorUtils.FBShowUnsuccessPage("failure", custInfo.ErrorMessage, null, null, null, true);
            }
            else
            {
                // `TransFacebookPayEntity` must already exist on the shared state before this
                // login runs, since only its `MobileNo` is assigned here.
                PrinoMex.Current.TransFacebookPayEntity.MobileNo = custInfo.MobileNoOTP;
            }

            return true;
        }

        /// <summary>
        /// Make-a-pay login. It works like `LoginFacebook`, but on an authentication error
        /// `IsUnsuccessPage` picks between the full unsuccess page and a plain dialog. On success
        /// it stores mobile number and customer ID, and sets the mask flag from `GetMaskAndNoti`
        /// when that call succeeds.
        /// </summary>
        public static async Task<bool> LoginMakeAPay(string custIdMd5, string password, LoginBy loginby, LoginType loginType, string loginForm, bool isNextPage = true, bool useWaitingSign = true, Page forceNextPage = null)
        {
            PrinoMex.Current.CacheUnreadNotiMessage = 0;

            LoginParam param = new LoginParam { CustIdMd5 = custIdMd5, Password = password, LoginForm = loginForm, LoginBy = loginby, LoginType = loginType };

            var result = await PrinoMex.Current.Connection.AuthenUserNew(param);

            if (result.IsError())
            {
                PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", result.ErrorMessage, DateTime.Now);

                // Only an explicit true shows the unsuccess page; false or null falls back to the
                // dialog on the main page.
                if (result.IsUnsuccessPage == true)
                {
                    await ErrorUtils.MakeAPayShowUnsuccessPage("failure", result.ErrorMessage, null, null, null, true);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(App.Current.MainPage, result);
                }

                return false;
            }

            var custInfo = await PrinoMex.Current.Connection.GetProfileAccount();
            // As in `LoginFacebook`, a profile error is shown but does not change the true result.
            if (custInfo.IsError())
            {
                await ErrorUtils.MakeAPayShowUnsuccessPage("failure", custInfo.ErrorMessage, null, null, null, true);
            }
            else
            {
                PrinoMex.Current.MobileNo = custInfo.MobileNoOTP;
                PrinoMex.Current.custID = custInfo.CustomerID;
            }

            // A failed or null mask/notification response leaves `IsMask` at its previous value.
            var notiAndMask = await PrinoMex.Current.Connection.GetMaskAndNoti();

            if (notiAndMask != null && !notiAndMask.IsError())
            {
                PrinoMex.Current.IsMask = Convert.ToBoolean(notiAndMask.MarkAcc);
            }

            return true;
        }

        /// <summary>
        /// Authentication-only login for the deeplink verify flow. On error it shows the D4V
        /// unsuccess page when `IsUnsuccessPage` is true, otherwise a dialog on the main page. On
        /// success it returns true without loading the profile or navigating.
        /// </summary>
        public static async Task<bool> LoginDeeplink4Verify(string custIdMd5, string password, LoginBy loginby, LoginType loginType, string loginForm, bool isNextPage = true, bool useWaitingSign = true, Page forceNextPage = null)
        {
            LoginParam param = new LoginParam { CustIdMd5 = custIdMd5, Password = password, LoginForm = loginForm, LoginBy = loginby, LoginType = loginType };
            var result = await PrinoMex.Current.Connection.AuthenUserNew(param);

            if (result.IsError())
            {
                if (result.IsUnsuccessPage == true)
                {
                    await ErrorUtils.D4VShowUnsuccessPage(null, result.ErrorMessage);
                    return false;
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(App.Current.MainPage, result);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Signs the user out on the server and resets the unread badge count. It does not change
        /// navigation; callers that need the login page call `BackToLoginPage` themselves.
        /// </summary>
        public static async Task LogOut(ContentPage currentPage, bool isShowWaitingSign = true)
        {
            if (isShowWaitingSign)
            {
                FullWaitingSign.ShowWaitingSign(currentPage);
            }

            PrinoMex.Current.CacheUnreadNotiMessage = 0;

            // The waiting sign is removed after the server call finishes, so it stays up for the
            // whole logout request.
            await PrinoMex.Current.Connection.LogOut();

            if (isShowWaitingSign)
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
        }

        /// <summary>
        /// Runs after successful authentication. It loads greeting image, profile,
        /// mask/notification status and the terms check in parallel, and requires a valid profile.
        /// It then stores the results on shared state and either hands navigation over to a pending
        /// deeplink transaction or queues navigation to the chosen page. Returns false, after
        /// `HandleProfileAccountError` has logged the user out, when the profile is missing, in
        /// error, or has a blank `CustomerID`.
        /// </summary>
        private static async Task<bool> ContinueLoginProcess(LoginParam param, bool backToLoginPageIfProfileAccountError = true)
        {
            // These locals are written from pool threads inside `Task.Run` and read only after
            // `WhenAll`, which makes the writes visible here.
            BackgroundImageEntity backgroundImage = null;
            CustInfoBusEntity custInfo = null;
            RequestStatusNotiAndMask RequestNotiAndMask = null;

            Task t1 = Task.Run(async () =>
            {
                var result = await PrinoMex.Current.Connection.GetGreetingForOverview().ConfigureAwait(false);
                backgroundImage = result;
            });

            Task t2 = Task.Run(async () =>
            {
                var result = await PrinoMex.Current.Connection.GetProfileAccount().ConfigureAwait(false);
                custInfo = result;
            });

            Task t3 = Task.Run(async () =>
            {
                var result = await PrinoMex.Current.Connection.GetMaskAndNoti().ConfigureAwait(false);
                RequestNotiAndMask = result;
            });

            Task t4 = Task.Run(async () =>
            {
                // The terms-version check runs alongside the three requests. An exception in it,
                // as in any of the four tasks, makes `WhenAll` throw and ends this method.
                await CheckTermAndConVersion(SubTypeTermandConditions.ConsentLoginByPin).ConfigureAwait(false);
            });

            // All four requests must finish before anything is stored, so shared state is never
            // left half-updated from this step.
            await Task.WhenAll(t1, t2, t3, t4).ConfigureAwait(false);

            // Example: a profile response without error but with `CustomerID` = " " counts as a
            // failure. It takes the session-timeout branch of `HandleProfileAccountError`.
            if (custInfo == null || custInfo.IsError() || custInfo.CustomerID.IsNullOrWhiteSpace())
            {
                await HandleProfileAccountError(param, custInfo, backToLoginPageIfProfileAccountError);
                return false;
            }

            // Only PIN logins clear the locally cached card faces; other login types keep them.
            if (param.LoginType == LoginType.PIN)
            {
                ClearCardFaceSQLite();
            }

            // Greeting image and mask flag are optional. Their setters ignore a null or error
            // result and keep the previous values.
            SetOverviewBackgroundImage(backgroundImage);

            SetIsMaskFlag(RequestNotiAndMask);

            PrinoMex.Current.SetProfileAccount(custInfo);

            // Resets the unread badge count once more after the profile is set.
            PrinoMex.Current.CacheUnreadNotiMessage = 0;

            // Read before the push-info step, which clears it once it has scheduled the transaction.
            bool transactionAfterLogin = PrinoMex.Current.TransactionUtilAfterLogin != null;
            // `GetLoginNavigation` waits until a page has been chosen. Along the way it may
            // schedule the pending deeplink transaction and clear `TransactionUtilAfterLogin`.
            var result = await GetLoginNavigation(param);
            Page nextPage = result.nextPage;
            NavigationUtils.Tabs defaultTapValue = result.defaultTapValue;
            // When a deeplink transaction was pending, its own flow navigates, so the normal push
            // below is skipped.
            if (transactionAfterLogin)
            {
                return true;
            }
            // Queued on the main thread; this method returns before the page is actually pushed.
            ProcessLoginNavigation(param, defaultTapValue, nextPage);

            return true;
        }

        /// <summary>
        /// Chooses the page to open after login. `SetNextPageWithPushNotiInfo` returns the tab
        /// immediately and completes `nextPageCompletionSource` later on the main thread. Once the
        /// page is known, `IsLoginToOverviewPage` is set, and only then do the privacy-notice and
        /// reconsent checks run in parallel, because both read that flag. Each check may offer a
        /// page; the lowest priority number wins.
        /// </summary>
        private static async Task<(Page nextPage, NavigationUtils.Tabs defaultTapValue)> GetLoginNavigation(LoginParam param)
        {
            var nextPageCompletionSource = new TaskCompletionSource<Page>();
            // A null tab from the notification handler means the overview tab.
            var defaultTapValue = (await SetNextPageWithPushNotiInfo(param.CurrentPage, nextPageCompletionSource)).GetValueOrDefault(NavigationUtils.Tabs.OverviewTab);
            // Waits here until some branch calls `SetResult` or `TrySetResult`; the page may be
            // created well after the tab is known.
            var piped_nextPage = await nextPageCompletionSource.Task.ConfigureAwait(false);
            // A null page is replaced with a new main page built through `TaskUtils.SafeInvoke`.
            if (piped_nextPage == null)
            {
                piped_nextPage = await TaskUtils.SafeInvoke(() =>
                {
                    return NavigationUtils.CreateMainPage();
                });
            }

            var nextPage = piped_nextPage;
            // Example: a main page with the overview tab, no `GoToMenuAfterLogin` and no privilege
            // redirect gives true, so the consent checks may run. A type "6" push sets
            // `GoToMenuAfterLogin`, gives false, and no consent page can appear.
            PrinoMex.Current.IsLoginToOverviewPage = nextPage is MainPage && defaultTapValue == NavigationUtils.Tabs.OverviewTab && PrinoMex.Current.GoToMenuAfterLogin == null && !PrinoMex.Current.IsGotoPrivilege;
            /// privacy notice and reconsent page from circuit breaker are check if we are going to redirect to main/overview page instread.
            List<(int priority, Page nextPage)> newNextPageList = new List<(int priority, Page nextPage)>();
            // Both checks run on pool threads and add to the same list.
            await Task.WhenAll(new List<Task>() {
                        Task.Run(async () =>
            {
                var privacyNoticePage = await GetNextPageByPrivacyNoticeProcess(param, nextPage).ConfigureAwait(false);
                // The lock keeps the two concurrent `Add` calls on `List<T>`, which is not
                // thread-safe, from corrupting the list.
                lock (newNextPageList)
                {
                    newNextPageList.Add((1, privacyNoticePage));
                }
            }),
            Task.Run(async () =>
            {
                var reconsentPage = await GetNextPageByReconsentProcess(param, nextPage).ConfigureAwait(false);
                lock (newNextPageList)
                {
                    newNextPageList.Add((2, reconsentPage));
                }
            })
            }).ConfigureAwait(false);
            // A check that offers no page adds null, and those entries are dropped here.
            newNextPageList.RemoveAll(nextPageInfo => nextPageInfo.nextPage == null);

            if (newNextPageList.Count > 0)
            {
                // Example: if both checks return a page, priority 1 (privacy notice) beats 2
                // (reconsent), and the reconsent page is discarded. If only reconsent returns a
                // page, it replaces the main page.
                nextPage = newNextPageList.OrderBy(nextPageInfo => nextPageInfo.priority).First().nextPage;
            }
            return (nextPage, defaultTapValue);
        }

        /// <summary>
        /// Returns a privacy notice page only on the overview route for returning-user logins. All
        /// of these must hold: the circuit breaker allows it, the app version needs it, the server
        /// says to show it, and the server accepts the display confirmation. Every other case
        /// returns null, leaving the original next page in place.
        /// </summary>
        private static async Task<Page> GetNextPageByPrivacyNoticeProcess(LoginParam param, Page nextPage)
        {
            BrasaRex.DTO.PDPA.ShowResultEntity showResult = null;
            Page privacyNoticePage = null;
            // `IsLoginToOverviewPage` must already be set by `GetLoginNavigation` before this
            // check runs.
            if (PrinoMex.Current.IsLoginToOverviewPage && PDPAHelper.IsPrivacyNoticeEnabledByCircuitBreaker())
            {
                var loginForm = param.LoginForm;
                // Only these two `LoginForm` values qualify; any other login form gets no privacy
                // notice.
                if (loginForm == "Returning-PIN" || loginForm == "Returning-Touch")
                {
                    if (await PDPAHelper.ShouldShowPrivacyNoticeOnCurrentAppVersion())
                    {
                        (showResult, _) = await PrinoMex.Current.Connection.CheckShowPrivacyNotice().TimeoutAfter(TimeSpan.FromSeconds(10), false);

                        // The server check is capped at ten seconds, and a timed-out or failed
                        // check leaves `showResult` null or in error. All four conditions must
                        // hold: a result, no error, `ShowStatus` true, and a notice body.
                        if (showResult != null && !showResult.IsError() && showResult.ShowStatus == true && showResult.PrivacyNotice != null)
                        {
                            // The server is told the notice is being displayed before the page is
                            // built; if that confirmation fails, no page is returned.
                            var confirmPrivacyNoticeResult = await PrinoMex.Current.Connection.ConfirmDisplayPrivacyNotice();
                            if (confirmPrivacyNoticeResult != null && !confirmPrivacyNoticeResult.IsError() && confirmPrivacyNoticeResult.Result)
                            {
                                // The callback gets the original next page cast to `MainPage`; for
                                // any other page type it receives null.
                                LoginReturningPrivacyNoticePageCallback callback = new LoginReturningPrivacyNoticePageCallback(nextPage as MainPage);
                                // The page is built on the main thread, and the assignment inside
                                // the lambda makes it the value returned below.
                                await TaskUtils.AwaitableBeginInvokeOnMainThread(() =>
                                {
                                    return privacyNoticePage = new PrivacyNoticePage(showResult.PrivacyNotice, callback);
                                });
                                return privacyNoticePage;
                            }
                        }
                    }
                }
            }
            return privacyNoticePage;
        }

        /// <summary>
        /// Returns a reconsent page under the same overview-route and returning-login conditions as
        /// the privacy notice, gated by the consent circuit breaker. It has no app-version check
        /// and no confirmation call. It returns null whenever the server result is missing, in
        /// error, or `ConsentResult` is not true.
        /// </summary>
        private static async Task<Page> GetNextPageByReconsentProcess(LoginParam param, Page nextPage)
        {
            BrasaRex.DTO.PDPA.ConsentResultEntity returningConsent = null;
            Page reconsentPage = null;
            // The consent circuit breaker is read before the overview check.
            var isPDPAEnabledByCircuitBreaker = PDPAHelper.IsConsentEnabledByCircuitBreaker();
            if (PrinoMex.Current.IsLoginToOverviewPage && isPDPAEnabledByCircuitBreaker)
            {
                var loginForm = param.LoginForm;
                if (loginForm == "Returning-PIN" || loginForm == "Returning-Touch")
                {
                    /// check reconsent
                    (returningConsent, _) = await PrinoMex.Current.Connection.GetReturningConsent().TimeoutAfter(TimeSpan.FromSeconds(10), false);

                    // The consent lookup is capped at ten seconds; a timeout leaves
                    // `returningConsent` null, so no page is offered.
                    if (returningConsent != null && !returningConsent.IsError() && returningConsent.ConsentResult == true)
                    {
                        // Built on the main thread; the wrapped next page is null when it is not a
                        // `MainPage`.
                        await TaskUtils.AwaitableBeginInvokeOnMainThread(() =>
                        {
                            return reconsentPage = new ReconsentPage(returningConsent, nextPage as MainPage);
                        });
                    }
                }
            }
            return reconsentPage;
        }

        /// <summary>
        /// Maps authentication error codes to handlers. The device-removed and temp-PIN handlers
        /// queue work on the main thread and return at once, so the caller removes its waiting sign
        /// before their dialogs are dismissed. Any code not listed just shows the error.
        /// </summary>
        private static async Task HandleLoginError(AuthenResultEntity loginResponse, LoginParam param)
        {
            switch (loginResponse.ErrorCode)
            {
                case "M0298":
                    // Not awaited: `HandleDeviceRemovedError` is a void method that schedules its
                    // work.
                    HandleDeviceRemovedError(loginResponse, param);
                    break;
                case "M0552":
                    HandleTempPinError(loginResponse, param);
                    break;
                case "M0543":
                    await HandleInactiveUserError(loginResponse, param);
                    break;
                case "M0003":
                case "M0115":
                    // Same code pair as the PIN-locked check in `LogInNewDevice`.
                    await HandleLockedUserError(loginResponse, param);
                    break;
                default:
                    await param.CurrentPage.SafeShowErrorDialog(loginResponse);
                    break;
            }
        }

        /// <summary>
        /// Queued on the main thread. It shows the error first, then clears the stored user from
        /// the device, then resets navigation to the login page, in that order, so the message is
        /// read before the stack is replaced. Exceptions inside the queued work are swallowed.
        /// </summary>
        private static void HandleDeviceRemovedError(AuthenResultEntity loginResponse, LoginParam param)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await ErrorUtils.ShowErrorDialog(param.CurrentPage, loginResponse);
                    await TransactionUtil.ClearUserOnDevice($"{nameof(TransactionUtil)}.cs-ClearUserOnDevice");
                    await BackToLoginPage();

                }
                catch
                {
                }


            });
        }

        /// <summary>
        /// Queued on the main thread. It shows the error, then opens the temporary-PIN terms flow
        /// from the current page.
        /// </summary>
        private static void HandleTempPinError(AuthenResultEntity loginResponse, LoginParam param)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ErrorUtils.ShowErrorDialog(param.CurrentPage, loginResponse);
                await LoginHelper.GoToTermLoginTempPin(param.CurrentPage);
            });
        }

        /// <summary>
        /// Handles a login by an inactive user. `UserType` decides the activation route:
        /// `CASAWOCard` goes straight to the OTP step with no waiting sign. Other types go through
        /// identity verification when a callback exists for them, and get an unexpected-error popup
        /// otherwise. A response without `UserType` also ends in the unexpected-error popup.
        /// </summary>
        private static async Task HandleInactiveUserError(AuthenResultEntity loginResponse, LoginParam param)
        {
            LoginAnalyticHelper.PostEventActivateUserInactiveAlert();

            await param.CurrentPage.SafeShowErrorDialog(loginResponse);

            // The error dialog is awaited first, so it appears before any other popup.
            if (!loginResponse.UserType.HasValue)
            {
                await ErrorUtils.PopupUnexcpectedError(param.CurrentPage, loginResponse);
                return;
            }

            // The numeric `UserType` from the server is cast directly to `RegisterType`.
            var userType = (RegisterType)loginResponse.UserType.Value;

            if (userType == RegisterType.CASAWOCard) /// iconfirm id card verify 
            {
                await showLoginPinInactiveOTPPage(param.CurrentPage, userType, false);
            }
            else
            {
                // A null callback means this user type has no verify-identity route.
                var callback = VerifyIdentityCallbackHelper.GetLoginPinInactiveVerifyIdentityCallback(userType);
                if (callback != null)
                {
                    var verifyIdentityParam = new VerifyIdentityParam<OTPEntity>();
                    // The parameters are first mapped from the callback, and then the callback
                    // configures them itself, so its own settings are applied last.
                    verifyIdentityParam.MappingParamByVeirfyCallback(callback);
                    callback?.ConfigureParam(verifyIdentityParam);
                    // When the user has no debit card, verification continues straight to the OTP
                    // step, this time with a waiting sign.
                    verifyIdentityParam.NoDebitCardInfoExecute += async (page, accountInfoViewModel) =>
                    {
                        await showLoginPinInactiveOTPPage(page, userType);
                    };

                    verifyIdentityParam.PageAppearing += (sender, e) =>
                    {
                        LoginAnalyticHelper.PostPageActivateUserAccountInfo(userType);
                    };

                    // A Touch returning login is recorded as a PIN returning login. Example:
                    // "Returning-Touch" becomes "Returning-PIN", while "Returning-PIN" or any
                    // other value stays unchanged.
                    var loginFrom = param.LoginForm;
                    if (param.LoginForm == "Returning-Touch")
                    {
                        loginFrom = "Returning-PIN";
                    }
                    // Stored statically so later steps of the activation flow and `LoginFailed`
                    // can read `LoginFrom`.
                    CurrentNewDeviceLoginCallback = new NewDeviceLoginCallback(loginFrom);

                    // Pushed on the main thread, because this method may be running on a pool
                    // thread after `ConfigureAwait(false)` in `LogIn`.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var page = NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<OTPEntity>>(verifyIdentityParam);
                        await param.CurrentPage.PushPageWithoutTabBar(page);
                    });
                }
                else
                {
                    await ErrorUtils.PopupUnexcpectedError(param.CurrentPage, $"HandleInactiveUserError unsupport user type : {userType}");
                }
            }
        }

        /// <summary>
        /// Requests an OTP reference for activating an inactive account and routes the result.
        /// Error "M0293" goes to the OTP-locked flow, "M0363" to the force-update page, and other
        /// errors to a dialog. A result missing the reference or mobile number gives an
        /// unexpected-error popup, and a complete one opens the OTP page. Exceptions are swallowed,
        /// so the waiting sign is always removed afterwards.
        /// </summary>
        async static Task showLoginPinInactiveOTPPage(Page page, RegisterType userType, bool showWaitingSign = true)
        {
            if (showWaitingSign)
            {
                FullWaitingSign.ShowWaitingSign(page);
            }

            try
            {
                // The request runs through `Task.Run`, so it starts on the thread pool.
                var otpResult = await Task.Run(() =>
                {
                    return PrinoMex.Current.Connection.GetOTPRefNoInactiveCASAwoCard();
                });

                if (otpResult == null)
                {
                    await page.SafeShowErrorDialog(otpResult);
                }
                else if (otpResult.IsError())
                {
                    if (otpResult.ErrorCode == "M0293")
                    {
                        // Both the OTP-locked flow and the OTP page below get a
                        // `LoginPinInactiveOTPCallback` for the same user type.
                        await LoginHelper.HandleOtpLockedUnauthenBeforeEnterOtpPage(page, userType, otpResult.RefNo, new LoginPinInactiveOTPCallback(true, userType), null, false);
                    }
                    else if (otpResult.ErrorCode == "M0363")
                    {
                        await NavigationUtils.GoToForceUpdateAppPage(page);
                    }
                    else
                    {
                        await page.SafeShowErrorDialog(otpResult);
                    }
                }
                else if (otpResult.OTPRefNo.IsNullOrWhiteSpace() ||
                   otpResult.MobileNo.IsNullOrWhiteSpace())
                {
                    // Both `OTPRefNo` and `MobileNo` are needed by the OTP page; a blank value in
                    // either stops here.
                    await ErrorUtils.PopupUnexcpectedError(page, otpResult);
                }
                else
                {
                    await LoginHelper.GoToOtpPage(page, otpResult, new LoginPinInactiveOTPCallback(true, userType), null, false, true);
                }
            }
            catch (Exception) { }

            // Only reached after the try/catch, which catches every exception, so showing and
            // removing the waiting sign stay paired.
            if (showWaitingSign)
            {
                FullWaitingSign.RemoveWaitingSign(page);
            }
        }

        /// <summary>
        /// Handles a locked user. It records the login origin in `CurrentNewDeviceLoginCallback`,
        /// with Touch mapped to PIN as in `HandleInactiveUserError`. It then shows the error and
        /// opens the forgot/locked PIN flow for the user's type. `UserType.Value` throws
        /// `InvalidOperationException` when the response carries no user type.
        /// </summary>
        private static async Task HandleLockedUserError(AuthenResultEntity loginResponse, LoginParam param)
        {
            var loginFrom = param.LoginForm;
            if (param.LoginForm == "Returning-Touch")
            {
                loginFrom = "Returning-PIN";
            }
            // Set before the dialog so the PIN flow and any later `LoginFailed` call find it in
            // place.
            CurrentNewDeviceLoginCallback = new NewDeviceLoginCallback(loginFrom);
            await param.CurrentPage.SafeShowErrorDialog(loginResponse);
            await LoginHelper.HandleForgotPinOrPinLocked(param.CurrentPage, (RegisterType)loginResponse.UserType.Value, true, true, null);
        }

        /// <summary>
        /// Compares the latest terms version from the server with versions stored locally. The enum
        /// member's hash code, as text, is sent as the subtype. The result is true when no stored
        /// row matches the server's version, meaning these terms have not been read yet, and false
        /// when a row matches. Example: server version "3.1" with no "3.1" row gives true.
        /// </summary>
        private static async Task<bool> CheckTermAndConVersion(SubTypeTermandConditions _subType)
        {
            string _subtypeterm = _subType.GetHashCode().ToString();
            bool _checkVersionTermAndConResult = false;
            var _language = PrinoMex.Current.Language;

            await Task.Run(async () =>
            {
                //Find the latest term from API
                var content1 = await PrinoMex.Current.Connection.GetContentTermAndCond(_subtypeterm, _language);

                //Find term version in the database
                var db = DependencyService.Get<ISQLite>().GetConnection();
                // `CreateTable` only creates the table when it is missing, so the query below
                // cannot fail on a first run with an empty database.
                db.CreateTable<TermandConditionVersion>();

                // The version is matched with `LIKE`, so any `%` or `_` in it act as wildcards.
                var databaseResult = db.Query<TermandConditionVersion>("select * from TermandConditionVersion where TCVersion like ?", content1.Version);

                if (databaseResult.Count() == 0)
                {
                    /*ไม่เคยอ่านมาก่อน*/
                    _checkVersionTermAndConResult = true;
                }
                else
                {
                    /*ข้อกำหนดและเงื่อนไขนี้เคยอ่านแล้ว*/
                    _checkVersionTermAndConResult = false;
                }
            });
            // The flag is written inside `Task.Run` and read here only after that task has been
            // awaited.
            return _checkVersionTermAndConResult;
        }

        /// <summary>
        /// Reports a profile failure after a successful authentication. A null or error profile
        /// shows the error dialog; a profile with a blank `CustomerID` shows the session-timeout
        /// alert. Either may then reset to the login page. The server logout always runs last,
        /// after any dialog and reset, so the half-established session is closed.
        /// </summary>
        private static async Task HandleProfileAccountError(LoginParam param, CustInfoBusEntity custInfo, bool backToLoginPage)
        {
            if (custInfo == null || custInfo.IsError())
            {
                await TaskUtils.SafeInvoke(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(param.CurrentPage, custInfo);
                    if (backToLoginPage)
                    {
                        await BackToLoginPage();
                    }
                });
            }
            else
            {
                await TaskUtils.SafeInvoke(async () =>
                {
                    // The timeout alert has no title and uses the shared OK text.
                    await param.CurrentPage.DisplayAlert(null, StringResources.message_session_timeout, StringResources.error_button_ok);
                    if (backToLoginPage)
                    {
                        await BackToLoginPage();
                    }
                });
            }

            // Runs even when `backToLoginPage` is false, as on the new-device path.
            await PrinoMex.Current.Connection.LogOut();
        }

        /// <summary>
        /// Removes cached card-face data. Rows are deleted only when `GetTableInfo` reports
        /// columns, which means the table exists, so a device that never cached card faces does not
        /// error. The stored property key goes away together with the rows.
        /// </summary>
        private static void ClearCardFaceSQLite()
        {
            var db = DependencyService.Get<ISQLite>().GetConnection();
            if (db.GetTableInfo(nameof(CardFaceEntity)).Count > 0)
            {
                db.DeleteAll<CardFaceEntity>();
            }
            Application.Current.Properties.Remove("lastupdatecardface");
        }

        /// <summary>
        /// Only a valid image replaces the stored overview background; a null or error result keeps
        /// the previous image.
        /// </summary>
        private static void SetOverviewBackgroundImage(BackgroundImageEntity backgroundImage)
        {
            if (backgroundImage != null && !backgroundImage.IsError())
            {
                PrinoMex.Current.OverviewBackgroundImage = backgroundImage;
            }
        }

        /// <summary>
        /// Only a valid response updates `IsMask`; `MarkAcc` is converted with `Convert.ToBoolean`.
        /// </summary>
        private static void SetIsMaskFlag(RequestStatusNotiAndMask RequestNotiAndMask)
        {
            if (RequestNotiAndMask != null && !RequestNotiAndMask.IsError())
            {
                PrinoMex.Current.IsMask = Convert.ToBoolean(RequestNotiAndMask.MarkAcc);
            }
        }

        /// <summary>
        /// Chooses the post-login page from a pending push notification. The method returns the
        /// default tab at once, and the page arrives later through `nextPageCompletionSource`, set
        /// in main-thread callbacks. Several branches also set shared flags such as
        /// `IsNewOverviewGridPage`, `GoToMenuAfterLogin` or payment modes, which later screens
        /// read. With no notification, or a type outside `acceptType`, a pending deeplink
        /// transaction is scheduled, or otherwise the main page is used.
        /// </summary>
        private static async Task<NavigationUtils.Tabs?> SetNextPageWithPushNotiInfo(Page currentPage, TaskCompletionSource<Page> nextPageCompletionSource)
        {
            var acceptType = new string[] {
                        ("3"), // Reward
                        ("4"), //Withdraw
                        ("5"), // Transfer
                        ("6"), //eDoc notification
                        ("7"), //Request ref
                        ("8"), // Announcement
                        ("9"), // using for TVC Activate
                        ("10"), // Pay2Pay 
                        ("16"), // Swift - status
                        ("21"), // code 21 is EPayment noti
                        ("22"), // Notification
                        ("23"), // DVP
                        ("26"), // BillAlert Notification
                        ("37"), // NDID Request New
                        ("39"), // NDID Request Statement
                    };

            NavigationUtils.Tabs? defaultTap = null;
            // Example: type "2" is not listed, so the method skips to the deeplink check and then
            // to the plain main-page branch below.
            if (PushNotificationInfo.Current != null && !PushNotificationInfo.Current.NotificationType.IsNullOrEmpty() && acceptType.Contains(PushNotificationInfo.Current.NotificationType))
            {
                // Type "3": a bill-payment request opens its detail page as a payment; any other
                // RTP type opens it as a transfer.
                if (PushNotificationInfo.Current.NotificationType == "3")
                {
                    PrinoMex.Current.IsNewOverviewGridPage = true;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        RTPRequest reqType;
                        reqType = RTPRequest.BillTransfer;
                        if (PushNotificationInfo.Current.RTPEntity.RTPType == RTPType.BillPayment)
                        {
                            reqType = RTPRequest.BillPayment;
                        }

                        else
                        {
                            reqType = RTPRequest.BillTransfer;
                        }

                        nextPageCompletionSource.SetResult(new RTPDetailPage(reqType, PushNotificationInfo.Current.RTPEntity));
                    });

                }
                else if (PushNotificationInfo.Current.NotificationType == "4" || PushNotificationInfo.Current.NotificationType == "5")
                {
                    // A null `PushGoto` counts as 0 and opens the main page on its default tab.
                    if (PushNotificationInfo.Current.PushGoto.GetValueOrDefault() == 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                        });
                    }
                    else if (PushNotificationInfo.Current.PushGoto == 1) // notification page
                    {
                        // `PushGoto` 1 opens the main page on the notification tab, with the
                        // grid-page flag off, unlike the other branches.
                        PrinoMex.Current.IsNewOverviewGridPage = false;
                        defaultTap = NavigationUtils.Tabs.NotificationTab;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                        });
                    }
                    else if (PushNotificationInfo.Current.PushGoto == 2) // notification detail
                    {
                        // `PushGoto` 2 opens the detail page of the notified item directly.
                        PrinoMex.Current.IsNewOverviewGridPage = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            nextPageCompletionSource.SetResult(new NotificationDetailPage(PushNotificationInfo.Current.NotificationID, true));
                        });
                    }
                }
                else if (PushNotificationInfo.Current?.NotificationType == "6") // eDoc mobile
                {
                    PrinoMex.Current.IsNewOverviewGridPage = true;
                    // The app-flow value is turned into a string with `ObjToStr` before the
                    // comparisons below.
                    var eDocFlow = PushNotificationInfo.Current?.DglAppFlow.ObjToStr();

                    // The `Equals` checks ignore case, but `Contains` is case-sensitive. Example:
                    // "ESIGN-X" matches none of them and falls to the document menu, while
                    // "esign-x" matches through `Contains`.
                    if ("esign".Equals(eDocFlow, StringComparison.OrdinalIgnoreCase) ||
                        "esign-iconfirm".Equals(eDocFlow, StringComparison.OrdinalIgnoreCase) ||
                        "esign-app-status".Equals(eDocFlow, StringComparison.OrdinalIgnoreCase) ||
                        eDocFlow.Contains("esign"))
                    {
                        if ("esign-app-status".Equals(eDocFlow, StringComparison.OrdinalIgnoreCase))
                        {
                            PrinoMex.Current.GoToMenuAfterLogin = "41"; //Status Menu (workaround haven't entitlement)
                        }
                        else
                        {
                            // For flows other than app status, the existing-customer e-signature
                            // flow chooses between the two menu codes.
                            PrinoMex.Current.GoToMenuAfterLogin = IFinModel.Instance.EsigFlow == ESignatureFlow.ExistingCustomer ? "41" : "48"; //Esigntature & Esigntature iconfirmation
                        }
                    }
                    else
                    {
                        PrinoMex.Current.GoToMenuAfterLogin = "8"; //Document Menu
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                    });
                }
                else if ((PushNotificationInfo.Current.NotificationType == "7" || PushNotificationInfo.Current.NotificationType == "37") && PushNotificationInfo.Current.IDPRefNo != null)// NDID new only need to display only IDP Page
                {
                    // Types "7" and "37" with an IDP reference store it, switch the NDID flow to
                    // IDP, and run the approval check before the main page opens. Without a
                    // reference they fall through to the catch-all branch.
                    PrinoMex.Current.IDPRefNo = PushNotificationInfo.Current.IDPRefNo;
                    NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.IDP;
                    PrinoMex.Current.IsNewOverviewGridPage = true;
                    IDPUtils.IsFromMenu = false;
                    IDPUtils.CheckApproveIDPFlow();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "39" && PushNotificationInfo.Current.IDPRefNo != null)
                {
                    // Type "39" stores the reference as `ReferenceID`, switches the NDID flow to
                    // statement, and runs the PDPA statement check.
                    PrinoMex.Current.ReferenceID = PushNotificationInfo.Current.IDPRefNo;
                    NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Statement;
                    PrinoMex.Current.IsNewOverviewGridPage = true;
                    IDPUtils.IsFromMenu = false;
                    DStatementUtils.CheckPDPAStatement(PrinoMex.Current.ReferenceID);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "9" && PushNotificationInfo.Current.PushGoto.HasValue)
                {
                    // Type "9" with a `PushGoto` value starts from the main page. It switches to
                    // the card activation page only when `isCircuitBreaker` returns true for these
                    // arguments, the travel-card check for the activate menu returns false, and at
                    // least one account is in TRACKING status.
                    PrinoMex.Current.IsNewOverviewGridPage = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Page piped_nextPage = NavigationUtils.CreateMainPage();

                        if (PrinoMex.Current.isCircuitBreaker("39", currentPage, true, "MENU"))
                        {
                            if (PrinoMex.Current.TVCCircuitBreakers == null || PrinoMex.Current.TVCCircuitBreakers.IsError())
                            {
                                // Travel-card circuit-breaker data is fetched only when it is
                                // missing or in error, and is then kept on shared state for later
                                // checks.
                                PrinoMex.Current.TVCCircuitBreakers = await PrinoMex.Current.Connection.GetTVCCircuitBreaker();
                            }

                            if (!PrinoMex.Current.Connection.CheckCircuitBreaker(PrinoMex.Current.TVCCircuitBreakers, BrasaRex.DTO.TravelCard.TravelCardMenu.Activate_Card, currentPage, true))
                            {
                                var result = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                                if (result != null && result.Account != null && result.Account.Count > 0)
                                {
                                    // Only the first TRACKING account is looked at; any such
                                    // account is enough to open the activation page.
                                    var cardTracking = result.Account.Where(accounts => accounts.CardStatus == BrasaRex.DTO.TravelCard.CardStatus.TRACKING).FirstOrDefault();
                                    if (cardTracking != null)
                                    {
                                        piped_nextPage = new CardActivePage();
                                    }
                                }
                            }
                        }

                        // Completed in every case, whichever page was chosen.
                        nextPageCompletionSource.SetResult(piped_nextPage);
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "8")
                {
                    // Type "8" opens the main page on the notification tab.
                    PrinoMex.Current.IsNewOverviewGridPage = true;
                    defaultTap = NavigationUtils.Tabs.NotificationTab;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "10")
                {
                    // Type "10" is a push payment. It clears earlier make-a-pay state, stores the
                    // token, turns push-payment mode on, and runs the pre-payment check. Errors
                    // with `PaymentStatusMAP` 1, 2 or 3 open the make-a-pay detail page; other
                    // errors open the transfer-unsuccess page. On success, display details go into
                    // a fresh `TransMakeAPayEntity` and the preview page opens.
                    PrinoMex.Current.IsNewOverviewGridPage = true;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        PrinoMex.Current.MAPModeClear();
                        PrinoMex.Current.MakeAPayTokenId = PushNotificationInfo.Current.PushToPayToken;
                        PrinoMex.Current.IsPushPaymentMode = true;

                        try
                        {
                            // The start and end dates are both today, recurrence is `Now`, and the
                            // token comes from the push.
                            var preBillPayResult = await PrinoMex.Current.Connection.MakeAPayPreBillPayment(TransactionType.TransferMakeAPay, RecurringType.Now, DateTime.Today, DateTime.Today, "", "", PrinoMex.Current.MakeAPayTokenId);

                            if (preBillPayResult.IsError())
                            {
                                // Example: an error with status 2 opens `MakeAPayDetailPage`,
                                // while status 0 or 4 opens `TransferUnsuccessPage`.
                                if (preBillPayResult.PaymentStatusMAP.Equals(1) || preBillPayResult.PaymentStatusMAP.Equals(2) || preBillPayResult.PaymentStatusMAP.Equals(3))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var unsuccessPage = new MakeAPayDetailPage(preBillPayResult, new AccountEntity(), null, false);
                                        nextPageCompletionSource.SetResult(unsuccessPage);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var unsuccessPage = new TransferUnsuccessPage(preBillPayResult, true);
                                        nextPageCompletionSource.SetResult(unsuccessPage);
                                    });
                                }
                            }
                            else
                            {
                                // A new entity replaces any earlier one, so fields from a previous
                                // payment cannot carry over.
                                PrinoMex.Current.TransMakeAPayEntity = new TransMakeAPayEntity();
                                PrinoMex.Current.TransMakeAPayEntity.ShopImageUrl = preBillPayResult.ShopImageUrl;
                                PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPath = preBillPayResult.SyrorelLogoPath;
                                PrinoMex.Current.TransMakeAPayEntity.CallBackPartnerUrl = preBillPayResult.CallBackPartnerUrl;
                                PrinoMex.Current.TransMakeAPayEntity.BillerNameEng = preBillPayResult.BillerNameEng;
                                PrinoMex.Current.TransMakeAPayEntity.BillerNameThai = preBillPayResult.BillerNameThai;
                                PrinoMex.Current.TransMakeAPayEntity.BtnBillerEng = preBillPayResult.BtnBillerEng;
                                PrinoMex.Current.TransMakeAPayEntity.BtnBillerThai = preBillPayResult.BtnBillerThai;

                                var param = new MakeAPayTransferConfirmParam(preBillPayResult);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    var page = NavigationUtils.InitializePage<MakeAPayPreviewTransferPage, MakeAPayPreviewTransferViewModel>(param);
                                    nextPageCompletionSource.SetResult(page);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                        }
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "16")
                {
                    // Type "16" needs a non-blank transaction code and a positive status;
                    // otherwise the main page opens. An error "M0612" also opens the main page,
                    // any other error or null result opens the SWIFT history list, and success
                    // opens the detail page built from the history record.
                    var tranCode = PushNotificationInfo.Current.TranCode;
                    var status = PushNotificationInfo.Current.SwiftStatus;
                    if (!tranCode.IsNullOrEmptyOrWhiteSpace() && status > 0)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The waiting sign covers the history lookup and is removed after the
                            // page has been chosen.
                            FullWaitingSign.ShowWaitingSign(currentPage);

                            var resulthistorydetail = await PrinoMex.Current.Connection.GetTransactionHistorySwiftDetail(tranCode, status);
                            if (resulthistorydetail == null || resulthistorydetail.IsError())
                            {
                                if (resulthistorydetail?.ErrorCode == "M0612")
                                {
                                    nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                                }
                                else
                                {
                                    nextPageCompletionSource.SetResult(new SwiftHistoryListPage());
                                }
                            }
                            else
                            {
                                // A rate that fails to parse under the current culture leaves
                                // `rate` at 0, for example "n/a" gives 0.
                                decimal.TryParse(resulthistorydetail.ExchangeRate, out var rate);

                                // Nullable amounts and fees in the history record become 0 when
                                // absent; the charge type is carried over as an ID only.
                                TransferSwiftInfoEntity logdata = new()
                                {
                                    SenderAccNo = resulthistorydetail.FrAccNo,
                                    SenderName = resulthistorydetail.FrAccName,
                                    SenderEmail = resulthistorydetail.SenderEmail,
                                    SenderAddress = resulthistorydetail.SenderAddress,
                                    SenderPurpose = resulthistorydetail.ObjectiveEN,
                                    SenderPurposeID = resulthistorydetail.TransferObjective ?? 0,
                                    SenderPurposeOther = resulthistorydetail.TransferObjectiveOther,
                                    BeneficiaryAccNo = resulthistorydetail.ToAccNo,
                                    BeneficiaryName = resulthistorydetail.ToAccName,
                                    BeneficiaryAddress = resulthistorydetail.BeneficiaryAddress,
                                    BeneficiaryCity = resulthistorydetail.BeneficiaryCity,
                                    BeneficiaryCountry = resulthistorydetail.BeneficiaryCountryName,
                                    CountryCode = resulthistorydetail.BeneficiaryCountry,
                                    ToBankName = resulthistorydetail.ToBankName,
                                    ToBankCode = resulthistorydetail.ToBankBranchCode,
                                    IBAN = resulthistorydetail.ToIBANCode,
                                    ToBankAddress = resulthistorydetail.ToBankAddress,
                                    BankCountryCode = resulthistorydetail.BankCountry,
                                    ToBankCountry = resulthistorydetail.BankCountryName,
                                    SpecifyOtherToBankName = resulthistorydetail.OtherBank,
                                    CCY = resulthistorydetail.ToCurrencyCode,
                                    ForeignBankCharges = resulthistorydetail.ForeignChargeFee ?? 0,
                                    Commission = resulthistorydetail.TransactionFee ?? 0,
                                    CommissionInLieuOfExchange = resulthistorydetail.CommissionCharge ?? 0,
                                    BahtnetFee = resulthistorydetail.BahtnetFee,
                                    SpecialAccTransferFee = resulthistorydetail.WithdrawFee ?? 0,
                                    TotalAmountWithoutFeeCCY = resulthistorydetail.AmountByCurrency ?? 0,
                                    TotalAmountWithoutFee = resulthistorydetail.Amount ?? 0,
                                    TotalAmount = resulthistorydetail.NetAmount ?? 0,
                                    TotalTransactionFee = resulthistorydetail.TransferFee ?? 0,
                                    Rate = rate,
                                    TransferRefNo = resulthistorydetail.TranCode,
                                    TransactionDateTime = resulthistorydetail.TranDateTime,
                                    TransferMemo = resulthistorydetail.Memo,
                                    ChannelDisplay = resulthistorydetail.Channel.ToString(),
                                    Status = resulthistorydetail.Status,
                                    BankChargeType = new BankChargeTypeSwiftEntity()
                                    {
                                        ID = resulthistorydetail.ChargeType
                                    }
                                };

                                PrinoMex.Current.IsNewOverviewGridPage = true;

                                var historyPage = new SwiftHistoryDetailPage(logdata); ;
                                nextPageCompletionSource.SetResult(historyPage);
                            }

                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                        });
                    }
                }
                else if (PushNotificationInfo.Current.NotificationType == "21")
                {
                    // Type "21" stores the e-payment auth type and QR key, then starts e-payment
                    // authentication with a new main page.
                    PrinoMex.Current.EPayAuthenType = PushNotificationInfo.Current.EPayAuthenType;
                    PrinoMex.Current.EPayQrRefKey = PushNotificationInfo.Current.EPayQrRefKey;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        TransactionUtil.ExecuteEPayAuthen(NavigationUtils.CreateMainPage(), "pushNoti");
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "22")
                {
                    // Type "22" opens the main page on the notification tab; `TrySetResult` does
                    // nothing if the source is already completed, where `SetResult` would throw.
                    PrinoMex.Current.IsNewOverviewGridPage = true;
                    defaultTap = NavigationUtils.Tabs.NotificationTab;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        nextPageCompletionSource.TrySetResult(NavigationUtils.CreateMainPage());
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "23" && PushNotificationInfo.Current.DVPToken != null)
                {
                    // Type "23" with a DVP token stores the token and lets `DVPRedirectPage` do
                    // the navigation, under a waiting sign.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        PrinoMex.Current.DVPToken = PushNotificationInfo.Current.DVPToken;
                        await DVPUtils.DVPRedirectPage();
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "26")
                {
                    // Type "26" is a bill-alert payment. Error "X03" only shows a dialog. Errors
                    // with status Success, Cancelled or Expire open the bill-alert detail page,
                    // and other errors open the transfer-unsuccess page. On success a locked-down
                    // `TransferPage` is built from the pre-payment result and bill-alert push mode
                    // is turned on.
                    PrinoMex.Current.IsNewOverviewGridPage = true;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var preBillPayResult = await PrinoMex.Current.Connection.PreBillPaymentBillAlert(TransactionType.BillAlertPayment, PushNotificationInfo.Current.BillAlertreferenceID, "", "", "");

                            if (preBillPayResult.IsError())
                            {
                                if (preBillPayResult.ErrorCode == "X03")
                                {
                                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, preBillPayResult);
                                }
                                else if (preBillPayResult.BillAlertStatus == BillAlertStatus.Success || preBillPayResult.BillAlertStatus == BillAlertStatus.Cancelled || preBillPayResult.BillAlertStatus == BillAlertStatus.Expire)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var unsuccessBillAlertPage = new BillAlertDetailPage(preBillPayResult, new AccountEntity(), null, false);
                                        nextPageCompletionSource.SetResult(unsuccessBillAlertPage);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var unsuccessPage = new TransferUnsuccessPage(preBillPayResult, true);
                                        nextPageCompletionSource.SetResult(unsuccessPage);
                                    });
                                }
                            }
                            else
                            {
                                // `fromAccount` takes the result's To number and Thai name.
                                // `toAccount` takes the Fr number, Thai name and ledger balance.
                                // The two are passed to `TransferPage` as `toAccount` first, then
                                // `fromAccount`.
                                var fromAccount = new AccountEntity();
                                fromAccount.AccNo = preBillPayResult.ToAccNo;
                                fromAccount.AccName = preBillPayResult.ToAccNameTH;

                                var toAccount = new AccountEntity();
                                toAccount.AccNo = preBillPayResult.FrAccNo;
                                toAccount.AccName = preBillPayResult.FrAccNameTH;
                                toAccount.LedgerBal = preBillPayResult.FrLedgerBal;

                                string amountText = null;
                                bool isFixAmount = false;
                                var fromAccountState = TransferPage.TransferPageState.Preview;
                                var toAccountState = TransferPage.TransferPageState.EnterAmount;
                                // Example: `Amount` 150 with `IsFixAmount` true fills the amount
                                // text, sets both states to `Preview` and fixes the amount.
                                // `Amount` 150 without a fixed flag keeps `EnterAmount`. A null or
                                // 0 amount leaves the amount text null.
                                if (preBillPayResult.Amount.HasValue && preBillPayResult.Amount.Value > 0)
                                {
                                    amountText = preBillPayResult.Amount.Value.ToDisplayAmount();

                                    if (preBillPayResult.IsFixAmount == true)
                                    {
                                        isFixAmount = true;
                                        fromAccountState = TransferPage.TransferPageState.Preview;
                                        toAccountState = TransferPage.TransferPageState.Preview;
                                    }
                                }

                                var pageCallback = new BillAlertTransferPageCallback(preBillPayResult);

                                // Set before the page is built, so the shared state already
                                // reflects the bill-alert flow.
                                PrinoMex.Current.IsBillAlertPushMode = true;
                                var page = new TransferPage(TransferResources.transfer_scantopay_header,
                                    StringResources.button_back,
                                    toAccount,
                                    fromAccount,
                                    amountText,
                                    pageCallback,
                                    fromAccountState,
                                    toAccountState,
                                    isNewConfirm: true,
                                    tranentity: preBillPayResult)
                                {
                                    ForceAllowChangeFromAccount = true,
                                    FixedFromAccount = true,
                                    FixedAmount = isFixAmount,
                                    FixedToAccount = true,
                                };

                                // The schedule option is hidden and the next button is enabled
                                // from the start, since all accounts are fixed.
                                page.HideSchedule();
                                page.isNewConfirm = true;
                                page.NextButtonEnabled = true;
                                page.isBillAlertPushFlow = true;

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    nextPageCompletionSource.SetResult(page);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                        }
                    });
                }
                else if (PushNotificationInfo.Current.NotificationType == "9")
                {
                    // Type "9" without a `PushGoto` value lands here and opens the main page
                    // through a nested main-thread call.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PrinoMex.Current.IsNewOverviewGridPage = true;
                        defaultTap = NavigationUtils.Tabs.OverviewTab;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            nextPageCompletionSource.TrySetResult(NavigationUtils.CreateMainPage());
                        });
                    });
                }
                else
                {
                    // Listed types whose extra conditions fail end here; for example, type "39"
                    // without an IDP reference opens the main page.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                    });
                }
            }
            else if (PrinoMex.Current.TransactionUtilAfterLogin != null)
            {
                // A pending deeplink transaction opens the main page, starts e-payment
                // authentication, and then clears the pending flag. `ContinueLoginProcess` read
                // that flag beforehand and skips its own navigation in this case.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // A failure to complete the page is only logged through
                        // `Helper.DebugError`, so the transaction still starts.
                        nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                    }
                    catch (Exception ex) { Helper.DebugError(currentPage, ex); }

                    /// Workaround for Xamarin crash. Delay to invove TransactionUtil.ExecuteEPayAuthen
                    TransactionUtil.ExecuteEPayAuthen(NavigationUtils.CreateMainPage(), "deeplink");
                    PrinoMex.Current.TransactionUtilAfterLogin = null;
                });
            }
            else
            {
                // No notification and no pending transaction: the plain main page opens.
                Device.BeginInvokeOnMainThread(() =>
                {
                    nextPageCompletionSource.SetResult(NavigationUtils.CreateMainPage());
                });
            }

            // Only types "4"/"5" with `PushGoto` 1, "8" and "22" set the notification tab before
            // returning; every other path returns null, read as the overview tab.
            return defaultTap;
        }

        /// <summary>
        /// Queues the post-login push on the main thread and, when `IsRemovePageAfterLogin` is set,
        /// then removes the current and login pages. Any exception becomes an error dialog on the
        /// current page.
        /// </summary>
        private static void ProcessLoginNavigation(LoginParam param, NavigationUtils.Tabs defaultTap, Page nextPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await GoToNextPageAfterLogin(param, defaultTap, nextPage);

                    if (param.IsRemovePageAfterLogin)
                    {
                        RemovePageAfterLogin(param);
                    }
                }
                catch (Exception ex)
                {
                    await ErrorUtils.ShowErrorDialog(param.CurrentPage, ex);
                }
            });
        }

        /// <summary>
        /// With `IsNextPage`, it pushes the chosen page and switches tab if needed. Otherwise it
        /// pushes `ForceNextPage` when one is given, and does nothing when neither applies.
        /// </summary>
        private static async Task GoToNextPageAfterLogin(LoginParam param, NavigationUtils.Tabs defaultTap, Page nextPage)
        {
            if (param.IsNextPage)
            {
                await param.CurrentPage.Navigation.PushAsync(nextPage);

                // The overview tab needs no switch; other tabs, such as the notification tab from
                // types "8" or "22", are selected after the push.
                if (defaultTap != NavigationUtils.Tabs.OverviewTab)
                {
                    NavigationUtils.SetSelectedMainTab(defaultTap);
                }
            }
            else if (param.ForceNextPage != null)
            {
                await param.CurrentPage.Navigation.PushAsync(param.ForceNextPage);
            }
        }

        /// <summary>
        /// Removes the page login started from, then the root login page if there is one; both
        /// removals happen after the new page is pushed.
        /// </summary>
        private static void RemovePageAfterLogin(LoginParam param)
        {
            param.CurrentPage.Navigation.RemovePage(param.CurrentPage);
            RemoveLoginPage();
        }

        /// <summary>
        /// Only the bottom page of the main navigation is checked, and it is removed only when it
        /// is one of the two login page types, so any other root page stays.
        /// </summary>
        private static void RemoveLoginPage()
        {
            var mainPage = Application.Current.MainPage;
            var firstPage = mainPage.Navigation.NavigationStack[0];

            if (firstPage != null)
            {
                if (firstPage is LoginPage || firstPage is LoginReturningPage)
                {
                    mainPage.Navigation.RemovePage(firstPage);
                }
            }
        }

        /// <summary>
        /// Records a failed new-device login in the event log and analytics, clears the user bound
        /// to the device, and notifies `CurrentNewDeviceLoginCallback`. That callback must be set
        /// beforehand or a null reference is thrown.
        /// </summary>
        internal static async Task LoginFailed(string errorMessage)
        {
            PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", errorMessage, DateTime.Now);
            LoginAnalyticHelper.PostEventNewDeviceLoginFail(errorMessage);
            // The device user is cleared before the callback runs, so the callback sees the device
            // already unbound.
            await ClearUserOnNewDevice();
            await CurrentNewDeviceLoginCallback.OnLoginError();
        }

        /// <summary>
        /// Clears the user bound to the device and tags the request with the login origin. Example:
        /// `LoginFrom` "Returning-PIN" gives the tag "LogInNewDevice-Returning-PIN".
        /// </summary>
        internal static async Task ClearUserOnNewDevice()
        {
            await TransactionUtil.ClearUserOnDevice($"{nameof(LogInNewDevice)}-{CurrentNewDeviceLoginCallback.LoginFrom}");
        }
    }
}
