/*
 * Runs the OTP step of a new-device sign-in, and the change-mobile detour from it. OnConfirmOTP
 * checks the code with the server and shows errors for a null or failed result. The one error code
 * M0293 goes to the locked-OTP handling. On success it replaces this page with a PIN page driven
 * by NewDeviceLoginPinCallback. OnChangeMobileClick first (re)subscribes a single static
 * MessagingCenter listener under a fixed tag, then opens the change-mobile pages with that tag.
 * When those pages send a ResultAppFromPage under the tag, the listener puts the same PIN page in
 * place of the OTP page.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.SAL;
using BrasaRex.Utilities.MessagingCenter;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Login.Callback.ChangeMobile;
using BrasaRex.Views.Loan;
using BrasaRex.Views.Shared;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UserProfile.ChangeMobile;
using BrasaRex.Services;

namespace BrasaRex.Views.Login.Callback
{
    public class NewDeviceOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// The same tag is used for the subscription and is handed to the change-mobile pages, so
        /// the message they send reaches the listener set up below.
        /// </summary>
        private const string ChangeMobileOnSubmitMessagingTag = "new-device-change-mobile";
        /// <summary>
        /// Static, so every instance shares one subscriber object. Resubscribing from any instance
        /// replaces the earlier handler, and the handler captures the page and registerType of the
        /// instance that subscribed last.
        /// </summary>
        private static object changeMobileSubscriber;
        private readonly RegisterType registerType;
        /// <summary>
        /// Used here only to pass on to the locked-OTP handler.
        /// </summary>
        private readonly bool isShowChangeMobile;
        
        public NewDeviceOTPCallback(RegisterType registerType, bool isShowChangeMobile)
        {
            this.registerType = registerType;
            this.isShowChangeMobile = isShowChangeMobile;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.PopPage();
        }

        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            LoginAnalyticHelper.PostPageNewDeviceConfirmOtp();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpRefNo, string otp)
        {
            page.UpdateWaitingSign(true);
            // Stays false on every branch except a valid OTP, which is what the method returns.
            bool isOtpVailid = false;
            var entity = await PrinoMex.Current.Connection.CheckOTPAuthenAuthorize(otpRefNo, otp);
            // A null response is logged as a failed login, and the null entity is still handed to
            // the error dialog.
            if (entity == null)
            {
                PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed",
                    LoginResources.validate_username_password_error,
                    System.DateTime.Now);
                await page.SafeShowErrorDialog(entity);
            }
            else if (entity.IsError())
            {
                PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed",
                    LoginResources.validate_username_password_error,
                    System.DateTime.Now);
                // Error code M0293 goes to the locked-OTP handler together with the result ID,
                // this callback and the change-mobile flag. Every other error code just shows the
                // error dialog.
                if (entity.ErrorCode == "M0293")
                {
                    await LoginHelper.HandleOtpLockedUnauthenOtpPage(page, registerType, entity.ResultID, this, null,
                        isShowChangeMobile);
                }
                else
                {
                    await page.SafeShowErrorDialog(entity);
                }
            }
            else if (!entity.Result)
            {
                // The call returned no error yet reported a false result, which is shown as an
                // unexpected error.
                await ErrorUtils.PopupUnexcpectedError(page, entity);
            }
            else
            {
                var pageConfirmPin = new ConfirmOTPNewPageBuilder()
                    .SetTitlePageHeader(StringResources.OTPPage_header_page)
                    .SetCallback(new NewDeviceLoginPinCallback(registerType))
                    .SetMode(SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN)
                    .Build();
                // The OTP page is replaced rather than kept, so going back from the PIN page does
                // not return to OTP entry.
                await page.SafePushAndRemoveCurrentPage(pageConfirmPin);
                isOtpVailid = true;
            }
            // Runs after every branch, so the entered code is wiped and the waiting sign hidden
            // whether the check passed or failed.
            page.ClearOTP();
            page.UpdateWaitingSign(false);
            return isOtpVailid;
        }

        public override void OnChangeMobileClick(ConfirmOTPNewPage page)
        {
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                // The listener is in place before any change-mobile page is pushed, so their
                // result message cannot be missed.
                InitChangeMobileMessagingCenter(page);
                // Cardless CASA goes straight to editing the mobile number. Every other type must
                // first pass identity verification, whose callback depends on the type.
                if (registerType == RegisterType.CASAWOCard) //CASA CARDLESS
                {
                    await page.SafePushAsync(
                        new EditMobilePage(EditMobilePage.ChangeMobileFlow.Unauthen,
                            RegisterType.CASAWOCard,
                            ChangeMobileOnSubmitMessagingTag));
                }
                else
                {
                    var callback = VerifyIdentityCallbackHelper.GetChangeMobileVerifyIdentityCallback(registerType,
                        EditMobilePage.ChangeMobileFlow.Unauthen,
                        ChangeMobileOnSubmitMessagingTag);
                    // A type with no change-mobile callback shows an unexpected-error popup and
                    // stops. The subscription made above stays in place.
                    if (callback == null)
                    {
                        await ErrorUtils.PopupUnexcpectedError(page, "null callback");
                        return;
                    }
                    var pageParam = ChangeMobileHelper.BuildChangeMobileVerifyPageParam(callback, ChangeMobileOnSubmitMessagingTag);
                    await page.SafePushAsync(NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<ResultEntity>>(pageParam));
                }
            });
        }

        private void InitChangeMobileMessagingCenter(ConfirmOTPNewPage page)
        {
            if (changeMobileSubscriber == null)
            {
                changeMobileSubscriber = new object();
            }
            // Unsubscribing first means repeated taps leave exactly one handler for the tag
            // instead of stacking them.
            MessagingCenter.Unsubscribe<ResultAppFromPage>(changeMobileSubscriber, ChangeMobileOnSubmitMessagingTag);
            MessagingCenter.Subscribe<ResultAppFromPage>(changeMobileSubscriber,
                ChangeMobileOnSubmitMessagingTag,
                resultPage =>
                {
                    // The handler may be called off the UI thread, and it changes the navigation
                    // stack, so its work is moved to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(resultPage);
                        ConfirmOTPNewPage pageConfirmPin;
                        
                        pageConfirmPin = new ConfirmOTPNewPageBuilder()
                            .SetTitlePageHeader(StringResources.OTPPage_header_page)
                            .SetCallback(new NewDeviceLoginPinCallback(registerType))
                            .SetMode(SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN)
                            .Build();
                        
                        // Example stack: [OTP, Verify, Edit, Result] becomes [PIN, OTP, Verify,
                        // Edit, Result] after the insert. Popping the result page's stack until
                        // the PIN page is on top then leaves [PIN], removing the OTP page and
                        // every change-mobile page.
                        page.Navigation.InsertPageBefore(pageConfirmPin, page);
                        await NavigationUtils.PopToPage(resultPage.Navigation, anotherPage => anotherPage == pageConfirmPin);
                    });
                },
                null);
        }
    }
}
