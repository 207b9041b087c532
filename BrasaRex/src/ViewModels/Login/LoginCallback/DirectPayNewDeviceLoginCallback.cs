/*
 * Finishes a new-device login that began from a DirectPay request. On success it checks whether
 * the customer exists for DirectPay, using the stored mobile number and DirectPay token. From that
 * check it picks one of three next pages: an error page, the terms page, or account registration.
 * GoToNextPage, also handed out as the Touch ID callback, navigates to that stored page. It
 * therefore depends on OnLoginSuccess having finished. On login error a PIN page opens, and
 * closing it closes the app.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.DirectPay;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.DirectPay;
using BrasaRex.Views.Login;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.ViewModels.Helper;

namespace BrasaRex.ViewModels.Login.LoginCallback
{
    public class DirectPayNewDeviceLoginCallback : INewDeviceLoginCallback
    {
        public string LoginFrom => "DirectPay-NewDevice";

        /// <summary>
        /// Set only by OnLoginSuccess. Until that has finished it is null, and GoToNextPage would
        /// navigate with null.
        /// </summary>
        private Page nextPage;

        public async Task OnLoginSuccess()
        {
            // Both the mobile number and the DirectPay token are read from shared app state, not
            // from parameters.
            var entity = await PrinoMex
                .Current
                .Connection
                .CheckCustomerDRPExists(PrinoMex.Current.MobileNo, PrinoMex.Current.DirectPayTokenId);

            // The error branch is checked first, so an error result never reaches the terms check.
            if (entity.IsError())
            {
                // The page shows the error code and message under the DirectPay error title. The
                // two false flags are passed unchanged to ErrorUtils.
                nextPage = ErrorUtils
                    .DirectPayGetUnsuccessPage(
                        "failure",
                        entity.ErrorCode,
                        entity.ErrorMessage,
                        MakeAPayResources.directpay_error_title,
                        false,
                        false);
            }
            else if (!entity.IsAcceptTC)
            {
                nextPage = NavigationUtils
                    .InitializePage
                        <DirectPayTermAndConditionsPage,
                         DirectPayTermAndConditionsViewModel>(new Dictionary<string, object>()
                {
                    { "subtype", SubTypeTermandConditions.DirectPay },
                    { "entity", entity },
                }, true, null);
            }
            else
            {
                // This page is created directly, so no parameters are passed. It is reached only
                // when there is no error and the terms are accepted.
                nextPage = new DirectPayRegisterAccount();
            }
        }

        public NavigationParam GetTouchIdNavigationParam()
        {
            // Touch ID and normal login both end in GoToNextPage and the same stored page.
            return new NavigationParam()
            {
                GoToNextPageCallback = GoToNextPage,
            };
        }

        public async Task GoToNextPage(Page currentPage)
        {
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
            // Closing the PIN page closes the app, so the user cannot go back into a half-finished
            // DirectPay flow.
            pinParam.ClosePage += (s, ev) =>
            {
                PrinoMex.Current.MakeAPayCloseApp();
            };

            await TaskUtils.SafeInvoke(async () =>
            {
                // DirectPayLoginPINCallback is passed here, so the result of PIN entry is handled
                // by the DirectPay helper, not by this class.
                return await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(
                    pinParam,
                    true,
                    false,
                    new System.Action<object>(DirectPayViewModelCallbackHelper.DirectPayLoginPINCallback));
            });
        }
    }
}
