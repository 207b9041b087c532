/*
 * Confirms personal info on the new-device path by requesting an OTP reference and sending the
 * user to the OTP page. The callback and the note come from the optional register type given to
 * the constructor. A null response shows an error dialog. Error code M0293 goes to the locked-OTP
 * handler when both a register type and a reference number are present, and to an unexpected-error
 * popup otherwise. Any other error shows the dialog and stops before the OTP page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using BrasaRex.Views.Login.Callback;
using BrasaRex.Views.Register;
using Xamarin.Forms;
using BrasaRex.ViewModels.Parameters;

namespace BrasaRex.ViewModels.Register.PersonalConfirmation
{
    public class PersonalConfirmNewDeviceAction : IPersonalConfirmAction
    {
        /// <summary>
        /// May be null. When it is null, an M0293 error cannot reach the locked-OTP handler, which
        /// needs the value.
        /// </summary>
        private readonly RegisterType? userType;

        public PersonalConfirmNewDeviceAction(RegisterType? userType)
        {
            this.userType = userType;
        }

        public async Task ConfirmRegisterPersonal(Page page, RegisterPersonalViewModel personalViewModel)
        {
            OTPEntity otpResult = await PrinoMex.Current.Connection.GetOTPRefNo();
            if (otpResult == null)
            {
                await page.SafeShowErrorDialog(otpResult);
            }
            else
            {

                // The callback and the note are built before the error check because both the
                // locked-OTP handler and the OTP page use them.
                var otpCallback = new NewDeviceInactivateOTPCallback(this.userType);
                var description = LoginHelper.GetOtpNoteByUserType(this.userType);
                if (otpResult.IsError())
                {
                    if (otpResult.ErrorCode == "M0293")
                    {
                        if (this.userType.HasValue && !otpResult.RefNo.IsNullOrWhiteSpace())
                        {
                            await LoginHelper.HandleOtpLockedUnauthenBeforeEnterOtpPage(page, this.userType.Value, otpResult.RefNo, otpCallback, description, false);
                        }
                        else
                        {
                            await ErrorUtils.PopupUnexcpectedError(page, otpResult);
                        }

                    }
                    else
                    {
                        await page.SafeShowErrorDialog(otpResult);
                    }
                    // Returning here keeps every error case from reaching the OTP page below.
                    return;
                }
                await LoginHelper.GoToOtpPage(page, otpResult, otpCallback, description, false);
            }


        }
    }
}
