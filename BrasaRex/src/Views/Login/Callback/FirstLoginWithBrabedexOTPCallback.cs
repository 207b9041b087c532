/*
 * Checks the OTP entered during a first login with BRABEDEX. Error code M0293 is handed to
 * LoginHelper's locked-OTP handling, other errors show a dialog, and a non-error response whose
 * Result is false shows the unexpected-error popup. Only an accepted OTP leads on to the PIN
 * instruction page, and only that case returns true.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    /// <summary>
    /// OTP step of the first login with BRABEDEX; on success it leads to PIN setup in the
    /// FirstLoginWithBRABEDEX flow.
    /// </summary>
    public class FirstLoginWithBrabedexOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// ประเภทการลงทะเบียน
        /// </summary>
        private readonly RegisterType? userType;

        /// <summary>
        /// Constructor
        /// </summary>
        public FirstLoginWithBrabedexOTPCallback(RegisterType? userType)
        {
            // userType may be null, but its .Value is read on the locked-OTP path, so that path
            // needs it set.
            this.userType = userType;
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

            // Stays false on every path except the one that navigates to PIN setup.
            var isOtpVailid = false;  
            var response = await PrinoMex.Current.Connection.CheckOTPAuthenAuthorize(otpRefNo, otp);

            if (response == null)
            {
                await page.SafeShowErrorDialog(response);
            }
            else if (response.IsError())
            {
                // M0293 passes the server's ResultID and this callback to LoginHelper, which then
                // handles the locked OTP.
                if (response.ErrorCode == "M0293")
                {
                    var resultID = response.ResultID;
                    await LoginHelper.HandleOtpLockedUnauthenOtpPage(
                        page,
                        userType.Value, 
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
                // The SetPinCallback is given the activate-username failure text as its unsuccess
                // title.
                var setPinCallback = new SetPinCallback(LoginResources.activate_username_unsuccessful, SetPinCallback.SetPinFlow.FirstLoginWithBRABEDEX);
                var nagviationParam = new NavigationParam { IsRemoveCurrentPage = true };
                // The OTP counts as valid once the SafeInvoke-wrapped navigation has been awaited.
                await TaskUtils.SafeInvoke(() => NavigationUtils.GoToPinInstructionPage(page, setPinCallback, null, nagviationParam));
                isOtpVailid = true;
            }

            // The entry is cleared and the waiting sign removed on every path, including success.
            page.ClearOTP();
            page.UpdateWaitingSign(false);

            return isOtpVailid;
        }
    }
}
