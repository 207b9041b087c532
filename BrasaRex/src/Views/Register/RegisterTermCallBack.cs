/*
 * Handles the callbacks of a terms-and-conditions page across registration, temporary-user,
 * PIN-setup and new-device flows, with registerProduct choosing which flow applies. In the
 * new-device flow OnLoadingTerms runs a 15-second CheckMSISDNUrl check and stores its ResultID in
 * msisdnValue. AgreeButtonClick later sends that value together with the page's TCVersion, so the
 * load step must come first; in other flows msisdnValue stays null. After a successful accept, the
 * switch on registerProduct picks the next page, and disagree or close both return to the login
 * page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using BrasaRex.Views.PDPA;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;

namespace BrasaRex.Views.Register
{
    public class RegisterTermCallBack : TermandConditionsPageCallBack
    {
        readonly RegisterProduct registerProduct;
        /// <summary>
        /// Assigned only when the new-device check in OnLoadingTerms succeeds with a true Result;
        /// otherwise it is still null when AgreeButtonClick sends it.
        /// </summary>
        string msisdnValue;

        public RegisterTermCallBack(RegisterProduct registerProduct)
        {
            this.registerProduct = registerProduct;
        }

        /// <summary>
        /// Leaves registerProduct at the enum's default value, so the flow depends on which member
        /// that is, or falls to the switch's default branch.
        /// </summary>
        public RegisterTermCallBack() { }

        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            // The waiting sign stays up through the network call and navigation and is removed
            // after every branch below has finished.
            FullWaitingSign.ShowWaitingSign(page);
            var rs = await PrinoMex.Current.Connection.AcceptTermAndCond(page.TCVersion, msisdnValue);

            // A null response counts as an error, which is why the branches below use rs?. and may
            // pass a null rs to ShowErrorDialog.
            if (rs == null || rs.IsError())
            {
                // Only a response flagged IsUnsuccessPage leads to the unsuccess page, whose
                // action returns to login; every other failure shows an error dialog and leaves
                // the user on the terms page.
                if (rs?.IsUnsuccessPage == true)
                {
                    await ExtentionStaticClass.GoToUnsuccessPage(page,
                        LoginResources.new_device_unsuccess_title,
                        rs.ErrorMessage,
                        true, 1, unsuccessPage => LoginLogoutUtils.BackToLoginPage(), true);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(page, rs);
                }
            }
            else
            {
                switch (registerProduct)
                {
                    case RegisterProduct.SetupPinUser:

                        await page.SafePushAndRemoveCurrentPage(
                            NavigationUtils.InitializePage<LoginTempPinPage, ViewModels.Login.LoginTempPinViewModel>());
                        break;
                    case RegisterProduct.TemporaryUser:

                        await NavigationUtils.PushAndRemoveNavigationStack(page, new LoginTempPasswordPage(), 2);
                        break;
                    case RegisterProduct.NewDevice:
                        
                        var param = new ViewModels.Login.VerifyNewDeviceParam
                        {
                            Flow = ViewModels.Login.VerifyNewDeviceViewModel.Flow.Normal
                        };

                        await NavigationUtils.PushAndRemoveNavigationStack(page, NavigationUtils.InitializePage<Login.VerifyNewDevicePage, ViewModels.Login.VerifyNewDeviceViewModel>(param), 1);

                        break;
                    default:
                        // Any product not listed above, including the plain register flow, tries
                        // the privacy notice first and falls back to the consent or register page
                        // only when that notice is not shown.
                        if (!await TryGoToPrivacyNoticePage(page))
                        {
                            await PDPAHelper.TryGoToRegisterConsentPageOrRegisterPage(page);
                        }

                        break;
                }
            }

            FullWaitingSign.RemoveWaitingSign(page);
        }

        /// <summary>
        /// Returns true only when the app version and circuit breaker both allow the notice, the
        /// notice loads without error, and the confirm call succeeds with a true Result; any other
        /// outcome returns false without navigating.
        /// </summary>
        private async Task<bool> TryGoToPrivacyNoticePage(Page currentPage)
        {
            var isGoToPrivacyNotice = false;

            var shouldShowPrivacyNoticeFromAppVesion =
                await PDPAHelper.ShouldShowPrivacyNoticeOnCurrentAppVersion();
            var isPrivacyNoticeEnabledByCircuitBreaker = PDPAHelper.IsPrivacyNoticeEnabledByCircuitBreaker();

            if (shouldShowPrivacyNoticeFromAppVesion && isPrivacyNoticeEnabledByCircuitBreaker)
            {
                // The timeout flag is discarded, so only the returned notice's null or error state
                // decides whether to continue.
                var (privacyNotice, _) = await ExtentionStaticClass.TimeoutAfter(
                    PrinoMex.Current.Connection.GetRegisterPrivacyNotice(), TimeSpan.FromSeconds(5));
                if (privacyNotice != null && !privacyNotice.IsError())
                {
                    var confirmResult =
                        await PrinoMex.Current.Connection.ConfirmDisplayRegisterPrivacyNotice();
                    if (confirmResult != null && !confirmResult.IsError() && confirmResult.Result)
                    {
                        var callback = new Views.Register.Callback.RegisterPrivacyNoticePageCallback();
                        await currentPage.SafePushAsync(new PDPA.PrivacyNoticePage(privacyNotice, callback));
                        isGoToPrivacyNotice = true;
                    }
                }
            }

            return isGoToPrivacyNotice;
        }

        public override void OnAfterLoadTerms(TermandConditionsPage page, SubTypeTermandConditions subTypeTerm)
        {
            bool IsRegisterFlow() => subTypeTerm == SubTypeTermandConditions.Register;

            // A PromoteTemp load in the new-device product is excluded here, so it falls through
            // to the new-device analytics event instead.
            bool IsRegisterTempFlow() => subTypeTerm == SubTypeTermandConditions.PromoteTemp && registerProduct != RegisterProduct.NewDevice;
            
                
            if (IsRegisterFlow()) 
                RegisterAnalyticHelper.PostPageTAndC();
            else if (IsRegisterTempFlow())
                RegisterAnalyticHelper.PostPageTAndCTempUser();
            else if (IsNewDeviceFlow())
                LoginAnalyticHelper.PostPageNewDeviceTAndC();
            
        }

        /// <summary>
        /// Disagreeing has the same effect as closing: the user goes back to the login page and no
        /// acceptance is sent.
        /// </summary>
        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            await LoginLogoutUtils.BackToLoginPage();
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await LoginLogoutUtils.BackToLoginPage();
        }

        public override async Task<(bool, bool)> OnLoadingTerms(TermandConditionsPage page, string termsUrl)
        {
            // Only the new-device flow checks anything before the terms load; every other flow
            // returns (true, true) at once.
            if (IsNewDeviceFlow())
            {
                var (rs, isTimeout) =
                    await ExtentionStaticClass
                        .TimeoutAfter(PrinoMex.Current.Connection.CheckMSISDNUrl(), TimeSpan.FromSeconds(15))
                        .ConfigureAwait(false);

                // A timeout is checked before the result's contents, and it shows the
                // unexpected-error popup.
                if (isTimeout)
                {
                    await ErrorUtils.PopupUnexcpectedError(page, rs);
                    return (false, true);
                }

                if (rs != null && !rs.IsError())
                {
                    // A response without error but with a false Result is still a failure and
                    // leaves msisdnValue unset.
                    if (rs.Result)
                    {
                        msisdnValue = rs.ResultID;
                        return (true, true);
                    }

                    await ErrorUtils.PopupUnexcpectedError(page, rs);
                    return (false, true);
                }

                if (rs != null && rs.IsUnsuccessPage == true)
                {
                    await ExtentionStaticClass.GoToUnsuccessPage(page,
                        LoginResources.new_device_unsuccess_title,
                        rs.ErrorMessage,
                        true, 1, unsuccessPage => LoginLogoutUtils.BackToLoginPage(), true);
                    // This is the only path that returns false as the second value, after the user
                    // has been sent to the unsuccess page.
                    return (false, false);
                }

                await ExtentionStaticClass.SafeShowErrorDialog(page, rs);
                return (false, true);
            }

            return (true, true);
        }

        private bool IsNewDeviceFlow() => this.registerProduct == RegisterProduct.NewDevice;

    }
}
