/*
 * Verifies the OTP when a user's login PIN is inactive and continues to activation. In the
 * CASA-without-card flow the server's ResultID opens a ticket page; otherwise the PIN instruction
 * page opens for ActivateUserLoginPin. A locked OTP, other errors and an unsuccessful result are
 * handled before either route is reached. Each appearance posts the activate-user confirm-OTP
 * event.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    public class LoginPinInactiveOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Chooses the ticket route after a valid OTP.
        /// </summary>
        private readonly bool isFlowCASAWOCard;

        /// <summary>
        /// Non-nullable, so it is passed straight to the locked-OTP handler.
        /// </summary>
        private readonly RegisterType userType;

        public LoginPinInactiveOTPCallback(bool isFlowCASAWOCard, RegisterType userType)
        {
            this.isFlowCASAWOCard = isFlowCASAWOCard;
            this.userType = userType;
        }

        /// <summary>
        /// Interface Method : เมื่อกดปุ่ม Back จาก Resource
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Back removes only this page from the navigation stack.
            page.Navigation.RemovePage(page);
        }

        /// <summary>
        /// Interface Method : เมื่อกดยืนยัน OTP
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpRefNo, string otp)
        {
            page.UpdateWaitingSign(true);

            var isOtpVailid = false;
            var response = await PrinoMex.Current.Connection.CheckOTPAuthenAuthorize(otpRefNo, otp);
            if (response == null)
            {
                await page.SafeShowErrorDialog(response);
            }
            else if (response.IsError())
            {
                if (response.ErrorCode == "M0293")
                {
                    var resultID = response.ResultID;
                    await LoginHelper.HandleOtpLockedUnauthenOtpPage(
                        page,
                        userType,
                        resultID,
                        this);
                }
                else
                {
                    await page.SafeShowErrorDialog(response);
                }
            }
            else if (!response.Result)
            {
                await ErrorUtils.PopupUnexcpectedError(page, response);
            }
            else
            {
                if (isFlowCASAWOCard)
                {
                    var ticketID = response.ResultID;
                    // ResultID serves as the ticket ID; a blank one shows the unexpected-error
                    // popup instead of the ticket page.
                    if (ticketID.IsNullOrWhiteSpace())
                    {
                        await ErrorUtils.PopupUnexcpectedError(page, response);
                    }
                    else
                    {
                        await NavigationUtils.GoToTicketPage(page, ticketID, RefNoType.Activate);
                    }
                }
                else
                {
                    var setPinCallback = new SetPinCallback(LoginResources.activate_username_unsuccessful,
                        SetPinCallback.SetPinFlow.ActivateUserLoginPin);
                    var nagviationParam = new NavigationParam { IsRemoveCurrentPage = true };
                    await TaskUtils.SafeInvoke(() =>
                        NavigationUtils.GoToPinInstructionPage(page, setPinCallback, null, nagviationParam));
                }

                // Counted as valid even when the ticket ID was blank, because the OTP itself was
                // accepted.
                isOtpVailid = true;
            }

            // The entry is cleared and the waiting sign removed on every path.
            page.ClearOTP();
            page.UpdateWaitingSign(false);
            return isOtpVailid;
        }

        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            LoginAnalyticHelper.PostPageActivateUserConfirmOtp();
        }
    }
}
