/*
 * Verifies the OTP when activating a user on a new device. On success it opens the PIN instruction
 * page for ActivateUserNewDevice and removes the current page. A locked OTP goes to LoginHelper
 * with a note chosen by user type, other errors show a dialog, and a non-error unsuccessful result
 * shows the unexpected-error popup.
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
    public class NewDeviceInactivateOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Nullable. Its .Value is read only on the locked-OTP path, while GetOtpNoteByUserType
        /// receives the nullable value itself.
        /// </summary>
        private readonly RegisterType? userType;

        public NewDeviceInactivateOTPCallback(RegisterType? userType)
        {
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

            // Stays false on every path except success.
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
                    // Unlike the other OTP callbacks, this call also passes an OTP note derived
                    // from userType.
                    await LoginHelper.HandleOtpLockedUnauthenOtpPage(
                        page,
                        userType.Value,
                        resultID,
                        this,
                        LoginHelper.GetOtpNoteByUserType(userType));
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
                var setPinCallback = new SetPinCallback(LoginResources.activate_username_unsuccessful,
                    SetPinCallback.SetPinFlow.ActivateUserNewDevice);
                var nagviationParam = new NavigationParam { IsRemoveCurrentPage = true };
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
