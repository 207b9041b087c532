/*
 * Verifies the OTP in forgot-PIN and related flows and routes the user onward. If
 * IsGoToTicketActivateForgotPinPage is set the user goes to a ticket page; otherwise they go to
 * the PIN instruction page with a SetPinCallback for the same setPinFlow. A locked OTP (M0293)
 * uses the old unlock handler or LoginHelper's locked-OTP page, depending on useOldUnlockOTP. The
 * change-mobile action opens identity verification after registering a MessagingCenter
 * subscription under a fixed tag. When that tag is published, the subscriber goes straight to PIN
 * setup. setPinFlow also chooses the analytics events and the unsuccess page titles.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Login.Callback.ChangeMobile;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.Ticket;
using BrasaRex.Views.UserProfile.ChangeMobile;
using Rg.Plugins.Popup.Contracts;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    public class ForgotPinOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// One tag is shared by the verify-identity callback, the verify page param and the
        /// subscription below, so the published result reaches this class.
        /// </summary>
        private const string ChangeMobileOnSubmitMessagingTag = "forgot-pin-change-mobile";

        /// <summary>
        /// Static, so every instance shares one subscriber key; subscribing again after Unsubscribe
        /// replaces the earlier handler instead of adding another.
        /// </summary>
        private static object changeMobileSubscriber;
        private readonly SetPinCallback.SetPinFlow setPinFlow;
        /// <summary>
        /// Set by the caller after construction. When true it takes precedence over setPinFlow for
        /// both navigation and the unsuccess title.
        /// </summary>
        public bool IsGoToTicketActivateForgotPinPage { get; set; }

        private readonly RegisterType? userType;

        /// <summary>
        /// Chooses which locked-OTP handling is used for M0293.
        /// </summary>
        private readonly bool useOldUnlockOTP;

        public ForgotPinOTPCallback(SetPinCallback.SetPinFlow setPinFlow, RegisterType? userType, bool useOldUnlockOTP)
        {
            this.setPinFlow = setPinFlow;
            this.userType = userType;
            this.useOldUnlockOTP = useOldUnlockOTP;
        }

        /// <summary>
        /// Interface Method : เมื่อหน้าการทำงาน Appear ขึ้นมา
        /// </summary>
        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            if (LoginHelper.IsFogotPinFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageForgotPinConfirmOtp();
            }
            else if (LoginHelper.IsActivateUserFlow(setPinFlow))
            {
                LoginAnalyticHelper.PostPageActivateUserConfirmOtp();
            }
        }

        /// <summary>
        /// Interface Method : เมื่อกดปุ่ม Back จาก Resource
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.PopPage();
        }

        /// <summary>
        /// Interface Method : เมื่อกดยืนยัน OTP
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpRefNo, string otp)
        {
            page.UpdateWaitingSign(true);

            // Becomes true only on the success path.
            var isOtpVailid = false;

            var otpConfirmResult = await PrinoMex.Current.Connection.CheckOTPAuthenAuthorize(otpRefNo, otp);
            if (otpConfirmResult == null)
            {
                await page.SafeShowErrorDialog(otpConfirmResult);
            }
            else if (otpConfirmResult.IsError())
            {
                if (otpConfirmResult.ErrorCode == "M0293")
                {
                    // The older handler receives only the page, with no user type or ResultID.
                    if (useOldUnlockOTP)
                    {
                        await LoginHelper.HandleForgotPinOtpLockedErrorOld(page);
                    }
                    else
                    {
                        var resultID = otpConfirmResult.ResultID;
                        // userType.Value is read here, so this path needs a non-null userType.
                        await LoginHelper.HandleOtpLockedUnauthenOtpPage(
                            page,
                            userType.Value,
                            resultID,
                            this);
                    }
                }
                else if (otpConfirmResult.IsUnsuccessPage == true)
                {
                    // Server-flagged unsuccess failures post a forgot-PIN fail event whatever
                    // setPinFlow is, then open an unsuccess page titled by GetUnsuccessPageTitle.
                    LoginAnalyticHelper.PostEventForgetPinFail(otpConfirmResult.GetFailEventValue());
                    await page.GoToUnsuccessPage(GetUnsuccessPageTitle(), otpConfirmResult.ErrorMessage);
                }
                else
                {
                    await page.SafeShowErrorDialog(otpConfirmResult);
                }
            }
            else if (!otpConfirmResult.Result)
            {
                await ErrorUtils.PopupUnexcpectedError(page, otpConfirmResult);
            }
            else
            {
                // Navigation is awaited before the OTP is counted as valid.
                await GoToNextPage(page, otpConfirmResult);
                isOtpVailid = true;
            }

            page.ClearOTP();
            page.UpdateWaitingSign(false);

            return isOtpVailid;
        }

        public override void OnChangeMobileClick(ConfirmOTPNewPage page)
        {
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                // The subscription is registered before the verify page is pushed, so a result
                // published later in that flow is received.
                InitChangeMobileMessagingCenter(page);

                var callback = VerifyIdentityCallbackHelper.GetChangeMobileVerifyIdentityCallback(
                    userType,
                    EditMobilePage.ChangeMobileFlow.Unauthen,
                    ChangeMobileOnSubmitMessagingTag);
                // If the helper returns no callback, an unexpected-error popup is shown and
                // nothing is pushed.
                if (callback == null)
                {
                    await ErrorUtils.PopupUnexcpectedError(page, "null callback");
                    return;
                }

                var param = ChangeMobileHelper.BuildChangeMobileVerifyPageParam(
                    callback,
                    ChangeMobileOnSubmitMessagingTag);

                await page.SafePushAsync(NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<ResultEntity>>(param));
            });
        }

        /// <summary>
        /// The ticket page comes first. Otherwise only the three forgot-PIN flows continue to PIN
        /// setup, and any other flow finishes without navigating.
        /// </summary>
        private Task GoToNextPage(Page page, ResultEntity otpResult)
        {
            if (IsGoToTicketActivateForgotPinPage)
            {
                return NavigationUtils.GoToTicketPage(page, otpResult.ResultID, RefNoType.ForgotPinActivate);
            }

            switch (this.setPinFlow)
            {
                case SetPinCallback.SetPinFlow.ActivateUserForgotPin:
                case SetPinCallback.SetPinFlow.TempPinForgotPin:
                case SetPinCallback.SetPinFlow.ForgotPin:
                    var callback = new SetPinCallback(
                        GetUnsuccessPageTitle(),
                        setPinFlow);
                    var nextPage = NavigationUtils.CreatePinInstructionPage(callback);
                    // Pushes the instruction page and removes one page beneath it.
                    return page.SafePushAndRemoveNavigationStack(nextPage, 1);

                default:
                    // Returns an already completed task, so the caller's await returns at once.
                    return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Chooses the unsuccess title. Ticket mode and ActivateUserForgotPin both use
        /// GetForgotPinUnsuccessTitle(false), and ForgotPin uses GetForgotPinUnsuccessTitle(true).
        /// TempPinForgotPin uses the temp-PIN text, and any other flow gets an empty string.
        /// </summary>
        private string GetUnsuccessPageTitle()
        {
            if (IsGoToTicketActivateForgotPinPage)
            {
                return LoginHelper.GetForgotPinUnsuccessTitle(false);
            }

            switch (this.setPinFlow)
            {
                case SetPinCallback.SetPinFlow.ActivateUserForgotPin:
                    return LoginHelper.GetForgotPinUnsuccessTitle(false);
                case SetPinCallback.SetPinFlow.TempPinForgotPin:
                    return LoginResources.login_with_temp_pin_unsuccessful;
                case SetPinCallback.SetPinFlow.ForgotPin:
                    return LoginHelper.GetForgotPinUnsuccessTitle(true);
                default:
                    return "";
            }
        }

        private void InitChangeMobileMessagingCenter(ConfirmOTPNewPage page)
        {
            if (changeMobileSubscriber == null)
            {
                changeMobileSubscriber = new object();
            }

            // Unsubscribing first means repeated change-mobile taps still leave only one handler.
            MessagingCenter.Unsubscribe<ResultAppFromPage>(changeMobileSubscriber, ChangeMobileOnSubmitMessagingTag);

            MessagingCenter.Subscribe<ResultAppFromPage>(
                changeMobileSubscriber,
                ChangeMobileOnSubmitMessagingTag,
                (resultPage) =>
                {
                    // The handler posts its work to the main thread before showing the waiting
                    // sign and navigating.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The waiting sign is shown on the page that published the result, not on
                        // the OTP page.
                        FullWaitingSign.ShowWaitingSign(resultPage);

                        var callback = new SetPinCallback(
                            GetUnsuccessPageTitle(),
                            setPinFlow);
                        var nextPage = NavigationUtils.CreatePinInstructionPage(callback);
                        // Navigation starts from the OTP page captured when the subscription was
                        // made.
                        await page.SafePushAndRemoveNavigationStack(nextPage, 1);
                    });
                });
        }
    }
}
