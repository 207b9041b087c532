/*
 * Finishes a new-device login that began with a D4V verification token. On success it verifies the
 * token and picks the next page, either the D4V result page or an error page, and stores it.
 * GoToNextPage, which is also the Touch ID callback, then navigates to that stored page.
 * OnLoginSuccess must complete before GoToNextPage runs, or navigation gets a null page. On login
 * error it opens the login PIN page, and closing that page closes the app.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Deeplink4Verify;
using BrasaRex.Views.Login;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.Login.LoginCallback
{
    public class D4VNewDeviceLoginCallback : INewDeviceLoginCallback
    {
        public string LoginFrom => "D4V-NewDevice";

        /// <summary>
        /// Written only by OnLoginSuccess and read by GoToNextPage. Each successful login
        /// overwrites it.
        /// </summary>
        private Page nextPage;

        public async Task OnLoginSuccess()
        {
            // The token is read from the shared app state at this moment, not passed in.
            var verifyD4VResult = await PrinoMex.Current.Connection.VerifyD4VAsync(PrinoMex.Current.D4VTokenId);

            if (verifyD4VResult.IsError())
            {
                // The error page is built from the result and its message, and it replaces the
                // result page.
                nextPage = ErrorUtils.D4VGetUnsuccessPageForNewDeviceLogin(verifyD4VResult, verifyD4VResult.ErrorMessage);
            }
            else
            {
                // The verification result is passed under the key entity for the result view model
                // to read.
                nextPage = NavigationUtils.InitializePage<D4VResultPage, ViewModels.Deeplink4Verify.D4VResultViewModel>(
                    new Dictionary<string, object>()
                    {
                        { "entity", verifyD4VResult },
                    },
                    false,
                    null
                );
            }
        }

        public NavigationParam GetTouchIdNavigationParam()
        {
            // The Touch ID path reuses GoToNextPage, so it lands on the same stored page.
            return new NavigationParam()
            {
                GoToNextPageCallback = GoToNextPage,
            };
        }

        public async Task GoToNextPage(Page currentPage)
        {
            // Navigation is wrapped in SafeInvoke, and ConfigureAwait(false) means the code after
            // the await need not resume on the calling context.
            await TaskUtils.SafeInvoke(async () =>
            {
                return await NavigationUtils.NavigateToAsync(nextPage).ConfigureAwait(false);
            });
        }

        public async Task OnLoginError()
        {
            var pinParam = new PINViewParam
            {
                PINFlow = Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN
            };
            // Any close of the PIN page ends the app rather than returning to the previous screen.
            pinParam.ClosePage += (s, ev) =>
            {
                PrinoMex.Current.MakeAPayCloseApp();
            };

            await TaskUtils.SafeInvoke(async () =>
            {
                // The D4V PIN callback is passed in, so what happens after PIN entry is decided by
                // D4VViewModelCallbackHelper.
                return await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(
                    pinParam,
                    true,
                    false,
                    new System.Action<object>(Deeplink4Verify.D4VViewModelCallbackHelper.D4VLoginPINCallback));
            });
        }
    }
}
